/*
 * Re-indents XML read from a stream or a string and returns a new MemoryStream of UTF-8,
 * two-space-indented output, rewound to position 0.
 */
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.IO;

internal sealed class XmlFormatter
{
	public XmlFormatter()
	{
	}

	private System.IO.Stream ReformatIfXml(System.IO.Stream memory)
	{
		if (memory == null)
		{
			return null;
		}
		// Only the first 16 characters are examined; input that doesn't start with an XML
		// declaration, ignoring case, is returned untouched.
		if (!StreamHelper.PeekString(memory, 16).StartsWith("<?xml", System.StringComparison.InvariantCultureIgnoreCase))
		{
			return memory;
		}
		return Reformat(memory);
	}

	public System.IO.MemoryStream Reformat(System.IO.Stream memory)
	{
		if (memory == null)
		{
			return null;
		}
		System.IO.StreamReader streamReader = new System.IO.StreamReader(memory, System.Text.Encoding.UTF8);
		return Reformat(streamReader.ReadToEnd());
	}

	public System.IO.MemoryStream Reformat(string xml)
	{
		// XElement.Parse throws on malformed XML and keeps no declaration; the writer then emits
		// its own.
		System.Xml.Linq.XElement xElement = System.Xml.Linq.XElement.Parse(xml);
		XmlWriterSettings settings = new XmlWriterSettings {
			OmitXmlDeclaration = false,
			Indent = true,
			IndentChars = "  ",
			NewLineOnAttributes = false,
			Encoding = Encoding.UTF8
		};
		System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
		using (System.Xml.XmlWriter xmlWriter = System.Xml.XmlWriter.Create(memoryStream, settings))
		{
			xElement.Save(xmlWriter);
		}
		// Disposing the writer flushes it, and the rewind lets callers read from the start.
		memoryStream.Seek(0L, System.IO.SeekOrigin.Begin);
		return memoryStream;
	}
}
