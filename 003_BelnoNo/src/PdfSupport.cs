using System;
using System.Drawing;
using System.Xml;

/// <summary>
/// General common utility functions.
/// </summary>
internal static class PdfSupport
{
    #region Fields...

    /// <summary>
    /// Black.
    /// </summary>
    public static readonly Color BlackColor = Color.Black;

    /// <summary>
    /// White.
    /// </summary>
    public static readonly Color WhiteColor = Color.White;

    #endregion

    #region Static Methods...

    /// <summary>
    /// Initializes an Xml namespace manager with the namespace prefixes in use.
    /// </summary>
    /// <param name="name">The Xml NameTable to reference.</param>
    public static XmlNamespaceManager CreateNamespaceManager(XmlNameTable name)
    {
        var wgi = new XmlNamespaceManager(name);
        // Both "math" and "mml" map to the same MathML namespace, so XPath queries can use either
        // prefix.
        wgi.AddNamespace("hy4-doc", "http://schemas.webalvetor.com/wg/hyphenation/4.0");
        wgi.AddNamespace("math", "http://www.w3.org/1998/Math/MathML");
        wgi.AddNamespace("mml", "http://www.w3.org/1998/Math/MathML");
        wgi.AddNamespace("x", "http://www.w3.org/1999/XSL/Transform");
        return wgi;
    }

    #endregion
}
