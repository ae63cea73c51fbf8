/*
 * Scans an XML stream at construction and turns each Relationship element that carries Id, Type
 * and Target into a lookup entry, with the source URI as base, in document order.
 */
using System;
using System.Collections.Generic;

sealed class ManifestReader
{
	private readonly System.Uri baseUri;
	public readonly List<Lookup.LookupResult> Entries = new List<Lookup.LookupResult>();
	public ManifestReader(System.Uri sourceUri, System.IO.Stream stream)
	{
		baseUri = sourceUri;
		Parse(stream);
	}
	private void Parse(System.IO.Stream stream)
	{
		// XmlReader.Create with default settings leaves the caller's stream open when the reader
		// is disposed.
		using (System.Xml.XmlReader reader = System.Xml.XmlReader.Create(stream))
		{
			while (reader.Read())
			{
				if (reader.NodeType == System.Xml.XmlNodeType.Element && reader.Name == "Relationship")
				{
					Dictionary<string, string> attributes = XmlHelpers.ReadAttributes(reader);
					string id = null;
					string type = null;
					string target = null;
					if (attributes.TryGetValue("Id", out id) && attributes.TryGetValue("Type", out type) && attributes.TryGetValue("Target", out target))
					{
						System.Uri targetUri = null;
						// A target that Uri rejects is dropped silently rather than failing the
						// whole read.
						try
						{
							targetUri = new System.Uri(NormalizeTarget(target), System.UriKind.RelativeOrAbsolute);
						}
						catch
						{
						}
						if (targetUri != null)
						{
							Entries.Add(new Lookup.LookupResult(id, type, baseUri, targetUri));
						}
					}
				}
			}
		}
	}
	private static string NormalizeTarget(string target)
	{
		if (!target.StartsWith("file://", StringComparison.CurrentCultureIgnoreCase))
		{
			return target;
		}
		while (target.EndsWith("/"))
		{
			target = target.Substring(0, target.Length - 1);
		}
		return target;
	}
}
