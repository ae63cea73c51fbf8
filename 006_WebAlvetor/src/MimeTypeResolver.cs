/*
 * Maps resource URIs to MIME type strings read from an XML stream. The stream is parsed once in
 * the constructor into two tables: one keyed by file extension and one keyed by exact relative
 * URI. A lookup checks the exact-URI table first, so such an entry wins over the entry for its
 * extension. If neither table matches, the lookup returns null.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using JM = System.Collections.Generic.Dictionary<string, object>;
using JL = System.Collections.Generic.List<object>;

internal sealed class MimeTypeResolver
{
    /// <summary>
    /// Extension keys ignore case, so the same extension in upper and lower case resolves to one
    /// entry.
    /// </summary>
    private readonly Dictionary<string, string> extensions = new Dictionary<string, string>(System.StringComparer.InvariantCultureIgnoreCase);
    /// <summary>
    /// Override keys are relative Uri objects, so a lookup matches only a Uri equal to one built
    /// from the attribute text.
    /// </summary>
    private readonly Dictionary<System.Uri, string> overrides = new Dictionary<System.Uri, string>();

    public MimeTypeResolver(Stream stream)
    {
        ParseThemeResourceDict(stream);
    }

    public string GetMimeType(System.Uri uri)
    {
        string cs;
        if (overrides.TryGetValue(uri, out cs))
        {
            return cs;
        }

        // The extension is taken from OriginalString, so it follows the text as the caller wrote
        // it.
        string ext = System.IO.Path.GetExtension(uri.OriginalString);
        if (extensions.TryGetValue(ext, out cs))
        {
            return cs;
        }

        return null;
    }

    private void ParseThemeResourceDict(Stream stream)
    {
        using (XmlReader reader = XmlReader.Create(stream))
        {
            while (reader.Read())
            {
                // Both are reset for every node, so values from an earlier element never leak into
                // the next one.
                string key = null;
                string value = null;
                if (reader.NodeType == XmlNodeType.Element)
                {
                    string name = reader.Name;
                    Dictionary<string, string> attrs;
                    if (name == ResourceStrings.GetString(-1833355928))
                    {
                        attrs = AttributeReader.ReadAttributes(reader);
                        // The element is skipped unless both attributes are present.
                        if (attrs.TryGetValue(ResourceStrings.GetString(-1833356010), out value) && attrs.TryGetValue(ResourceStrings.GetString(-1833356026), out key))
                        {
                            // Dictionary.Add throws on a repeated extension, which ends the parse
                            // inside the constructor.
                            extensions.Add(ResourceStrings.GetString(-1833330575) + value, key);
                        }
                    }
                    else if (name == ResourceStrings.GetString(-1833355976))
                    {
                        attrs = AttributeReader.ReadAttributes(reader);
                        if (attrs.TryGetValue(ResourceStrings.GetString(-1833355991), out value) && attrs.TryGetValue(ResourceStrings.GetString(-1833356026), out key))
                        {
                            // A repeated path also throws here, because two equal relative Uris
                            // form the same key.
                            overrides.Add(new System.Uri(value, System.UriKind.Relative), key);
                        }
                    }
                }
            }
        }
    }
}
