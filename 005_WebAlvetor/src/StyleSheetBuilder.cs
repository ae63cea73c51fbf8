/*
 * Collects class names per group and a set of ids while a VectorPathWriter builds a script.
 * BuildFingerprint then stores the script and an XML manifest describing it in the source document
 * and returns what WriteObject gives back. RegisterClass and RegisterId must be called before
 * BuildFingerprint for their entries to appear.
 */
using System;
using System.Collections.Generic;
using System.Text;

sealed class StyleSheetBuilder
{
	private SourceDocument sourceDocument;
	private WebAlvetor.WordGlue4.Size pageSize;
	private VectorPathWriter writer;
	private Dictionary<string, Dictionary<string, int>> classesByGroup;
	private HashSet<int> uniqueIds;
	private StyleSheetBuilder()
	{
	}
	public StyleSheetBuilder(SourceDocument document, WebAlvetor.WordGlue4.Size size)
	{
		sourceDocument = document;
		pageSize = size;
		writer = new VectorPathWriter(this);
		classesByGroup = new Dictionary<string, Dictionary<string, int>>();
		uniqueIds = new HashSet<int>();
	}
	internal SourceDocument GetSourceDocument()
	{
		return sourceDocument;
	}
	internal WebAlvetor.WordGlue4.Size GetPageSize()
	{
		return pageSize;
	}
	internal VectorPathWriter GetBitWriter()
	{
		return writer;
	}
	internal Dictionary<string, Dictionary<string, int>> GetClassesByGroup()
	{
		return classesByGroup;
	}
	internal HashSet<int> GetUniqueIds()
	{
		return uniqueIds;
	}
	public int BuildFingerprint()
	{
		// The output is read before Flush, so the stored script is what the writer held at that
		// moment.
		string script = writer.Output().ToString();
		writer.Flush();
		// The last argument is the script length divided by 4 with integer division, so 10
		// characters give 2.
		int scriptId = GetSourceDocument().WriteCompressedStream("", System.Text.Encoding.ASCII.GetBytes(script), script.Length / 4);
		StringBuilder builder = new StringBuilder();
		builder.AppendLine("<?xml version='1.0' encoding='UTF-8'?>");
		builder.AppendLine(string.Format("<bundle encoding=\"{0}\">", '@'));
		builder.AppendLine(string.Format("<scripts main=\"{0}\">", scriptId));
		builder.AppendLine("<unit><size width=\"" + VectorPathWriter.FormatNumber(pageSize.Width) + "\" height=\"" + VectorPathWriter.FormatNumber(pageSize.Height) + "\"/></unit>");
		builder.AppendLine("<xml>");
		// Groups and their entries are written in the dictionaries' enumeration order.
		foreach (KeyValuePair<string, Dictionary<string, int>> group in classesByGroup)
		{
			builder.AppendLine("<xmlns type=\"" + group.Key + "\">");
			foreach (KeyValuePair<string, int> entry in group.Value)
			{
				builder.AppendLine(string.Format("<decl tag=\"{0}\">{1}</decl>", entry.Key, entry.Value));
			}
			builder.AppendLine("</xmlns>");
		}
		builder.AppendLine("</xml>");
		// The filter element is written only when at least one id was registered.
		if (uniqueIds.Count > 0)
		{
			builder.AppendLine("<filter>");
			foreach (int id in uniqueIds)
			{
				builder.AppendLine(string.Format("<src>{0}</src>", id));
			}
			builder.AppendLine("</filter>");
		}
		return GetSourceDocument().WriteObject(builder.ToString());
	}
	public string RegisterClass(string group, int index)
	{
		// Index 0 or below is rejected, so every generated name ends in a positive number.
		if (index <= 0)
		{
			throw new ArgumentException("Must be 1 or higher");
		}
		string name = null;
		// Any group other than shape type, path or winding gets the _text prefix, while ("path",
		// 3) gives _pth3.
		if (group == "shape type")
		{
			name = "_shp";
		}
		else if (group == "path")
		{
			name = "_pth";
		}
		else if (group == "winding")
		{
			name = "_winding";
		}
		else
		{
			name = "_text";
		}
		name += index;
		Dictionary<string, int> classes = null;
		classesByGroup.TryGetValue(group, out classes);
		if (classes == null)
		{
			classes = new Dictionary<string, int>();
			classesByGroup[group] = classes;
		}
		// Registering the same group and index again just rewrites the same entry.
		classes[name] = index;
		return name;
	}
	public void RegisterId(int id)
	{
		// A repeated id is kept only once.
		uniqueIds.Add(id);
	}
}
