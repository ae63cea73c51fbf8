/*
 * Loads a content-type map from an XML stream and answers lookups by part URI. The constructor
 * reads the whole stream once and fills two tables: one keyed by exact part URI and one keyed by
 * extension. GetContentType prefers the exact part entry, falls back to the extension of the URI's
 * original string, and returns null when neither matches.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

sealed class ContentTypeMap
{
	public ContentTypeMap(Stream stream)
	{
		this.Load(stream);
	}

	public string GetContentType(Uri uri)
	{
		string contentType;
		if (this.byPart.TryGetValue(uri, out contentType))
		{
			return contentType;
		}
		// Path.GetExtension keeps the leading dot, and extension keys compare case-insensitively,
		// so an upper-case extension still matches.
		string extension = Path.GetExtension(uri.OriginalString);
		if (this.byExtension.TryGetValue(extension, out contentType))
		{
			return contentType;
		}
		return null;
	}

	private void Load(Stream stream)
	{
		using (XmlReader reader = XmlReader.Create(stream))
		{
			while (reader.Read())
			{
				string contentType = null;
				string key = null;
				if (reader.NodeType != XmlNodeType.Element)
				{
					continue;
				}
				string name = reader.Name;
				if (name == StringTable.cin(301824452))
				{
					Dictionary<string, string> attributes = XmlHelpers.ReadAttributes(reader);
					if (attributes.TryGetValue(StringTable.cin(301824442), out key) && attributes.TryGetValue(StringTable.cin(301824426), out contentType))
					{
						// Dictionary.Add throws ArgumentException on a repeated key, so a stream
						// that lists the same extension twice aborts construction.
						this.byExtension.Add(StringTable.cin(301847773) + key, contentType);
					}
				}
				else if (name == StringTable.cin(301824404))
				{
					Dictionary<string, string> attributes = XmlHelpers.ReadAttributes(reader);
					if (attributes.TryGetValue(StringTable.cin(301824389), out key) && attributes.TryGetValue(StringTable.cin(301824426), out contentType))
					{
						// The Uri constructor throws if the attribute is not a valid relative URI,
						// and a repeated part throws just like a repeated extension.
						this.byPart.Add(new Uri(key, UriKind.Relative), contentType);
					}
				}
			}
		}
	}

	private readonly Dictionary<string, string> byExtension = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);

	private readonly Dictionary<Uri, string> byPart = new Dictionary<Uri, string>();
}
