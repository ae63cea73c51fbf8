/*
 * Opens streams for the parts of a package archive: the main part by a fixed name, parts reached
 * by relationship id relative to the main part's URI, and parts by relative path. Every stream
 * passes through FormatIfXml. When the FormatXml option is on, that method replaces streams whose
 * first characters match an XML prefix with an indented in-memory copy.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using System.Text;

internal sealed class PackagePartStreams
{
    public readonly Archive Package;
    public readonly System.Uri BaseUri;
    private PackagePartStreams()
    {
    }
    public PackagePartStreams(IPackageAccess access)
    {
        Package = new Archive(access);
        Archive.ArchiveEntry entry = null;
        entry = Package.GetEntry(StringTable.Get(-1933033597));
        // BaseUri anchors the relationship-id lookups in OpenRelatedPart.
        BaseUri = entry.GetUri();
    }
    public System.IO.Stream OpenMainPart()
    {
        System.IO.Stream stream = Package.OpenStream(StringTable.Get(-1933033597));
        return FormatIfXml(stream);
    }
    public System.IO.Stream OpenRelatedPart(string relationshipId)
    {
        System.IO.Stream stream = Package.OpenStream(BaseUri, relationshipId);
        return FormatIfXml(stream);
    }
    public System.IO.Stream OpenRelativePart(string path)
    {
        System.IO.Stream stream = Package.OpenPart(new System.Uri(path, System.UriKind.Relative));
        return FormatIfXml(stream);
    }
    private System.IO.Stream FormatIfXml(System.IO.Stream stream)
    {
        if (!WebAlvetor.WordGlue4.Options.FormatXml)
        {
            return stream;
        }

        if (stream == null)
        {
            return null;
        }

        // Only the first 16 characters are checked, ignoring case; any stream that does not match
        // is returned unchanged.
        if (!EqualityHelper.ReadPrefix(stream, 16).StartsWith(StringTable.Get(-1932940049), System.StringComparison.InvariantCultureIgnoreCase))
        {
            return stream;
        }
        return Reformat(stream);
    }
    private static System.IO.MemoryStream Reformat(System.IO.Stream stream)
    {
        if (stream == null)
        {
            return null;
        }

        return Reformat(new System.IO.StreamReader(stream, System.Text.Encoding.UTF8).ReadToEnd());
    }
    /// <summary>
    /// Parses the whole text into an XElement and saves it through an indenting writer, which
    /// writes a fresh declaration and keeps attributes on their element's line. Malformed XML
    /// throws here. The result is rewound so callers read from its start.
    /// </summary>
    private static System.IO.MemoryStream Reformat(string str)
    {
        System.Xml.Linq.XElement elem = System.Xml.Linq.XElement.Parse(str);
        System.Xml.XmlWriterSettings settings = new System.Xml.XmlWriterSettings();
        settings.OmitXmlDeclaration = false;
        settings.Indent = true;
        settings.IndentChars = StringTable.Get(-1932940141);
        settings.NewLineOnAttributes = false;
        settings.Encoding = System.Text.Encoding.UTF8;
        System.IO.MemoryStream ret = new System.IO.MemoryStream();
        using (System.Xml.XmlWriter xw = System.Xml.XmlWriter.Create(ret, settings))
        {
            elem.Save(xw);
        }
        ret.Seek(0, System.IO.SeekOrigin.Begin);
        return ret;
    }
}
