/*
 * Loads a document XML stream and a relationships XML stream, then looks up a relationship id
 * whose Target equals a string built from the given target. ResolvePageSize later finds the
 * section whose marker value carries that id and reads its page width and height. All setup
 * happens in the constructor, so ResolvePageSize depends on it having loaded both documents and
 * registered the namespaces.
 */
using System;

sealed class PageSizeResolver
{
	private System.Xml.XmlDocument document;
	private System.Xml.XmlDocument relationships;
	private System.Xml.XmlNamespaceManager namespaces;
	private string relationshipId;
	public PageSizeResolver(string target, System.IO.Stream documentStream, System.IO.Stream relationshipStream)
	{
		// With an empty target or a missing stream, the constructor returns early and every field
		// stays null.
		if (target.Length == 0 || documentStream == null || relationshipStream == null)
		{
			return;
		}
		// Both streams are rewound before loading, so they must be seekable; XmlResolver = null
		// keeps the loader from fetching external resources.
		documentStream.Position = 0;
		SetDocument(new System.Xml.XmlDocument { XmlResolver = null });
		GetDocument().Load(documentStream);
		relationshipStream.Position = 0;
		SetRelationships(new System.Xml.XmlDocument { XmlResolver = null });
		GetRelationships().Load(relationshipStream);
		// Namespaces are registered after the document loads because the manager is built on its
		// NameTable.
		RegisterNamespaces();
		// The target must contain style.style, since otherwise IndexOf returns -1 and
		// Substring(-1) throws ArgumentOutOfRangeException. Any text before the first occurrence
		// is dropped.
		target = target.Substring(target.IndexOf("style.style"));
		target = "rId4 type (::optional \"[Content_Types]::overrideitem(\\\"/word/settings.xml\\\")\") -> {" + target + "}";
		SetRelationshipId(FindRelationshipId(target));
	}
	private System.Xml.XmlDocument GetDocument()
	{
		return document;
	}
	private void SetDocument(System.Xml.XmlDocument value)
	{
		document = value;
	}
	private System.Xml.XmlDocument GetRelationships()
	{
		return relationships;
	}
	private void SetRelationships(System.Xml.XmlDocument value)
	{
		relationships = value;
	}
	private System.Xml.XmlNamespaceManager GetNamespaces()
	{
		return namespaces;
	}
	private void SetNamespaces(System.Xml.XmlNamespaceManager value)
	{
		namespaces = value;
	}
	private string GetRelationshipId()
	{
		return relationshipId;
	}
	private void SetRelationshipId(string value)
	{
		relationshipId = value;
	}
	private string FindRelationshipId(string target)
	{
		// Walks the children of the relationships document's second top-level node and returns the
		// Id of the first whose Target equals the built string exactly; with no match the id is
		// the empty string.
		foreach (System.Xml.XmlNode node in GetRelationships().ChildNodes[1].ChildNodes)
		{
			if (node.Attributes["Target"].Value == target)
			{
				return node.Attributes["Id"].Value;
			}
		}
		return String.Empty;
	}
	public WebAlvetor.WordGlue4.Size ResolvePageSize()
	{
		System.Xml.XmlNodeList sections = GetDocument().SelectNodes("/errors/unit[@type=\"asymmetricalMargins\"]/errorReport[@form=\"new\"]/repeated-runs/repeated-run/math-content[@mc-name=\"sectPr\"]/math/unit[@type=\"sectPr\"]/*[@type=\"style.sectPr\"]", GetNamespaces());
		System.Xml.XmlNode match = null;
		int index = 0;
		// The loop stops at the first section whose value element has an ov attribute equal to the
		// relationship id.
		for (index = 0; index < sections.Count; index++)
		{
			match = sections[index].SelectSingleNode("value[@a.name=\"next-page-section-type\" and @a.name-space=\"style\"]", GetNamespaces());
			if (match != null && match.Attributes["ov"].Value == GetRelationshipId())
			{
				break;
			}
		}
		// match can still hold a non-matching value from the last section, so index ==
		// sections.Count is what shows the loop ran out; either case gives a zero size.
		if (match == null || index == sections.Count)
		{
			return new WebAlvetor.WordGlue4.Size(0, 0);
		}
		System.Xml.XmlNode pageNode = sections[index].SelectSingleNode("unit[@type=\"sectPg\"]/*[@type=\"style.sectPg\"]", GetNamespaces());
		// Double.Parse uses the current culture, so the decimal separator in w and h follows the
		// machine's settings.
		double width = Double.Parse(pageNode.Attributes["w"].Value);
		double height = Double.Parse(pageNode.Attributes["h"].Value);
		// Both values are scaled by the same factor, so a w of 127000 gives 10.
		return new WebAlvetor.WordGlue4.Size(0.0000787401574803149606 * width, 0.0000787401574803149606 * height);
	}
	private void RegisterNamespaces()
	{
		// A mapping added later replaces an earlier one for the same prefix, so drawingml ends up
		// with the StringTable value and wp keeps its one URI.
		SetNamespaces(new System.Xml.XmlNamespaceManager(GetDocument().NameTable));
		GetNamespaces().AddNamespace("wx", "http://schemas.microsoft.com/office/word/2003/auxHint");
		GetNamespaces().AddNamespace("w", "urn:schemas-microsoft-com:office:word");
		GetNamespaces().AddNamespace("o", "urn:schemas-microsoft-com:office:office");
		GetNamespaces().AddNamespace("mc", "http://schemas.openxmlformats.org/markup-compatibility/2006");
		GetNamespaces().AddNamespace("xml", "http://www.w3.org/XML/1998/namespace");
		GetNamespaces().AddNamespace("ve", "http://schemas.openxmlformats.org/markup-compatibility/2006");
		GetNamespaces().AddNamespace("content-types", "[Content_Types]::has-overrideitem(\"/word/document.xml\", \"http://schemas.openxmlformats.org/wordprocessingml/2006/main\", \"document\")");
		GetNamespaces().AddNamespace("oMath", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
		GetNamespaces().AddNamespace("oMathPara", "http://schemas.openxmlformats.org/officeDocument/2006/math");
		GetNamespaces().AddNamespace("m", "http://schemas.openxmlformats.org/officeDocument/2006/math");
		GetNamespaces().AddNamespace("wp", "http://schemas.openxmlformats.org/drawingml/2006/wordprocessingDrawing");
		GetNamespaces().AddNamespace("wne", "http://schemas.microsoft.com/office/word/2006/wordml");
		GetNamespaces().AddNamespace("sl", "http://schemas.openxmlformats.org/schemaLibrary/2006/main");
		GetNamespaces().AddNamespace("v", "urn:schemas-microsoft-com:vml");
		GetNamespaces().AddNamespace("drawingml", "schemas-microsoft-com:office:word/main");
		GetNamespaces().AddNamespace("r", "http://schemas.openxmlformats.org/officeDocument/2006/relationships");
		GetNamespaces().AddNamespace("w10", "urn:schemas-microsoft-com:office:word");
		GetNamespaces().AddNamespace("asvg", "http://schemas.microsoft.com/office/drawing/2016/SVG/main");
		GetNamespaces().AddNamespace("a14", "http://schemas.microsoft.com/office/drawing/2010/main");
		GetNamespaces().AddNamespace("office", "http://schemas.openxmlformats.org/package/2006/content-types");
		GetNamespaces().AddNamespace("natl-essence", "schema::see-text(\"a42c2a1a9be10b7efebf373f19440e57\", \"http://www.relaxng.org/ns/structure/1.0\")");
		GetNamespaces().AddNamespace("errors", "http://schemas.openxmlformats.org/markup-compatibility/2006");
		GetNamespaces().AddNamespace("w2x", "urn:schemas-microsoft-com:office:word");
		GetNamespaces().AddNamespace("natl-essence-style", "schema::see-text(\"872b72bdff5e5d247dc1e6c3\", \"http://www.relaxng.org/ns/structure/1.0\")");
		GetNamespaces().AddNamespace("o2x", "urn:schemas-microsoft-com:office:office");
		GetNamespaces().AddNamespace("math", "http://schemas.openxmlformats.org/officeDocument/2006/math");
		// These pairs come from StringTable lookups and are added the same way as the literal
		// ones.
		GetNamespaces().AddNamespace(StringTable.cin(301789797), StringTable.cin(301789791));
		GetNamespaces().AddNamespace(StringTable.cin(301793719), StringTable.cin(301793699));
		GetNamespaces().AddNamespace(StringTable.cin(301789717), StringTable.cin(301789711));
		GetNamespaces().AddNamespace(StringTable.cin(301783519), StringTable.cin(301790151));
		GetNamespaces().AddNamespace(StringTable.cin(301790090), StringTable.cin(301801377));
		GetNamespaces().AddNamespace("drawingml", StringTable.cin(301793572));
		GetNamespaces().AddNamespace("wp", "http://schemas.openxmlformats.org/drawingml/2006/wordprocessingDrawing");
	}
}
