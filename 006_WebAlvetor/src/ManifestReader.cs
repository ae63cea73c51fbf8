/*
 * Reads a relationships XML stream and turns each Relationship element into a
 * ContentPackage.ResourceLocator tied to the source Uri. The constructor parses the whole stream
 * at once, so Entries is complete, in document order, as soon as construction returns.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Xml;

internal sealed class ManifestReader
{
    private readonly Uri _source;

    public readonly List<ContentPackage.ResourceLocator> Entries = new List<ContentPackage.ResourceLocator>();

    public ManifestReader(Uri source, Stream istr)
    {
        _source = source;
        parse_rels_xml(istr);
    }

    private void parse_rels_xml(Stream str)
    {
        Dictionary<string, string> attr;
        using (XmlReader x = XmlReader.Create(str))
        {
            while (x.Read())
            {
                if (x.NodeType == XmlNodeType.Element && x.Name == "Relationship")
                {
                    attr = AttributeReader.ReadAttributes(x);
                    string id, type, path;
                    // Elements missing any of Id, Type or Target are skipped without error.
                    if (attr.TryGetValue("Id", out id) && attr.TryGetValue("Type", out type) && attr.TryGetValue("Target", out path))
                    {
                        Uri path_uri = null;
                        try
                        {
                            // A Target that Uri rejects leaves path_uri null, so that relationship
                            // is dropped instead of failing the whole parse.
                            path_uri = new Uri(fix_path(path), UriKind.RelativeOrAbsolute);
                        }
                        catch
                        {
                            // just means nothing we know how to handle
                        }
                        if (path_uri != null)
                        {
                            Entries.Add(new ContentPackage.ResourceLocator(id, type, _source, path_uri));
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Only targets starting with "//" are altered: every trailing ".rm" is removed, so "//x.rm.rm"
    /// becomes "//x", while "a.rm" comes back unchanged.
    /// </summary>
    private static string fix_path(string name)
    {
        if (!name.StartsWith("//", StringComparison.CurrentCultureIgnoreCase)) return name;
        while (name.EndsWith(".rm")) name = name.Substring(0, name.Length - 3);
        return name;
    }
}
