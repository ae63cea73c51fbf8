/*
 * Re-indents XML text into a new MemoryStream. FormatIfXml peeks at the first 16 characters and
 * hands back streams that don't start with a table string (ignoring case) unchanged. Matching
 * input is read as UTF-8, parsed into an XElement and written with indentation and a declaration,
 * and the result is rewound for reading.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Linq;

internal sealed class XmlFormatter
{
    public XmlFormatter()
    {
    }
    private Stream FormatIfXml(Stream a)
    {
        if (a == null)
        {
            return null;
        }
        if (!StreamUtil.PeekString(a, 16).StartsWith(StringTable.dtg(-1932940049), StringComparison.InvariantCultureIgnoreCase))
        {
            return a;
        }
        return FormatXml(a);
    }
    public MemoryStream FormatXml(Stream a)
    {
        if (a == null)
        {
            return null;
        }
        StreamReader streamReader = new StreamReader(a, Encoding.UTF8);
        // The StreamReader is not disposed, so the caller's stream stays open.
        return FormatXml(streamReader.ReadToEnd());
    }
    public MemoryStream FormatXml(string a)
    {
        // Malformed input throws XmlException to the caller. Parsing to an XElement drops any
        // original declaration, and the writer emits a new UTF-8 one.
        XElement input = XElement.Parse(a);
        XmlWriterSettings settings = new XmlWriterSettings();
        settings.OmitXmlDeclaration = false;
        settings.Indent = true;
        settings.IndentChars = StringTable.dtg(-1932940141);
        settings.NewLineOnAttributes = false;
        settings.Encoding = Encoding.UTF8;
        MemoryStream memoryStream = new MemoryStream();
        // Disposing the writer flushes it into memoryStream. CloseOutput defaults to false, so
        // memoryStream stays open.
        using (XmlWriter writer = XmlWriter.Create(memoryStream, settings))
        {
            input.Save(writer);
        }
        // The stream is rewound so callers read from the first byte rather than the end.
        memoryStream.Seek(0L, SeekOrigin.Begin);
        return memoryStream;
    }
}
