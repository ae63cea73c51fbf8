/*
 * Provides default black and white colors and builds a namespace manager with four
 * prefix/namespace pairs. These use the same resource ids as the first four pairs in
 * XmlValueParser.CreateNamespaceManager.
 */
using System.Drawing;
using System.Xml;

#nullable disable

internal static class XmlNamespaces
{
	public static readonly Color DefaultForeground = Color.Black;

	public static readonly Color DefaultBackground = Color.White;

	/// <summary>
	/// Each call builds a new manager on the caller's name table, so it shares atomized names with
	/// whatever else uses that table.
	/// </summary>
	public static XmlNamespaceManager CreateNamespaces(XmlNameTable nameTable)
	{
		XmlNamespaceManager xmlNamespaceManager = new XmlNamespaceManager(nameTable);
		xmlNamespaceManager.AddNamespace(ResourceStrings.GetString(-1833349630), ResourceStrings.GetString(-1833349580));
		xmlNamespaceManager.AddNamespace(ResourceStrings.GetString(-1833402142), ResourceStrings.GetString(-1833402131));
		xmlNamespaceManager.AddNamespace(ResourceStrings.GetString(-1833386228), ResourceStrings.GetString(-1833348339));
		xmlNamespaceManager.AddNamespace(ResourceStrings.GetString(-1833391447), ResourceStrings.GetString(-1833391277));
		return xmlNamespaceManager;
	}
}
