/*
 * Opens package parts through a Lookup built from the given access object. Relative part names are
 * anchored at the resolved URI of /word/document.xml. Each opened stream passes through
 * FormatIfXml, which re-emits XML as indented UTF-8 when the static Options.FormatXml flag is set.
 * SourceCursor holds a string, a read position and a stack of context notes, which DescribeStack
 * reports.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Xml.Linq;
using System.Xml;
using WebAlvetor.WordGlue4;

// Gives access to the parts of a document package, formatting XML parts when requested
internal sealed class PackageReader
{
	public readonly Lookup store;
	public readonly Uri baseUri;

	private PackageReader()
	{
	}

	public PackageReader(IPackageAccess filecontent)
	{
		store = new Lookup(filecontent);
		Lookup.LookupResult ufile = null;

		ufile = store.FindEntry("/word/document.xml");
		baseUri = ufile.ResolveUri();
	}

	public Stream OpenDefault()
	{
		Stream stream = store.OpenPartStream("/word/document.xml");
		return this.FormatIfXml(stream);
	}

	public Stream OpenRelative(string part)
	{
		Stream stream = store.OpenPartStream(baseUri, part);
		return this.FormatIfXml(stream);
	}

	public Stream OpenAbsolute(string part)
	{
		Stream stream = store.OpenStream(new Uri(part, UriKind.Relative));
		return this.FormatIfXml(stream);
	}

	private Stream FormatIfXml(Stream input)
	{
		// returns the stream unmodified unless it is XML and if options.FormatXml is set
		// in which case a new formatted stream is returned

		if (!Options.FormatXml)
		{
			return input;
		}
		else if (input == null)
		{
			return null;
		}

		// Only streams whose first 16 characters start with an XML declaration, compared
		// case-insensitively, are reparsed; anything else is returned as given.
		if (StreamUtil.PeekString(input, 16).StartsWith("<?xml", StringComparison.InvariantCultureIgnoreCase) == false)
		{
			return input;
		}
		else
		{
			return Reformat(input);
		}
	}

	private static System.IO.MemoryStream Reformat(Stream input)
	{
		// format an XML document

		if (input == null)
		{
			return null;
		}

		return Reformat(new StreamReader(input, Encoding.UTF8).ReadToEnd());
	}

	private static System.IO.MemoryStream Reformat(string source)
	{
		// format XML with indentation

		XElement loaded = XElement.Parse(source);
		XmlWriterSettings settings = new XmlWriterSettings();
		settings.OmitXmlDeclaration = false;
		settings.Indent = true;
		settings.IndentChars = "  ";
		settings.NewLineOnAttributes = false;
		settings.Encoding = Encoding.UTF8;

		System.IO.MemoryStream memstream = new MemoryStream();
		using (XmlWriter writer = XmlWriter.Create(memstream, settings))
		{
			loaded.Save(writer);
		}

		// Rewound so the caller reads the formatted document from its first byte.
		memstream.Seek(0, SeekOrigin.Begin);

		return memstream;
	}
}

// Tracks a position in a string together with a stack of context messages
internal sealed class SourceCursor
{
	private Stack<string> context;
	private string source;
	private int position;

	public SourceCursor(string input)
	{
		this.SetSource(input);
		this.SetPosition(0);
	}

	public string Source()
	{
		return this.source;
	}

	private void SetSource(string datastring)
	{
		this.source = datastring;
	}

	public int Position()
	{
		return this.position;
	}

	public void SetPosition(int setpos)
	{
		this.position = setpos;
	}

	/// <summary>
	/// Works on orig, not on this instance. It returns a new cursor over the next copychars
	/// characters of orig and advances orig past them. Substring throws if that runs past the end.
	/// </summary>
	public SourceCursor TakeSegment(SourceCursor orig, int copychars)
	{
		var toReturn = new SourceCursor(orig.Source().Substring(orig.Position(), copychars));
		orig.SetPosition(orig.Position() + copychars);
		return toReturn;
	}

	public string MarkPosition()
	{
		// Example: source "abc" at position 1 gives "a[INSERTION POINT]bc".
		return this.Source().Substring(0, this.Position()) + "[INSERTION POINT]" + this.Source().Substring(this.Position());
	}

	public bool IsAtEnd()
	{
		// True when nothing, or only whitespace, follows the position.
		return String.IsNullOrWhiteSpace(this.Source().Substring(this.Position()));
	}

	public string DescribeStack()
	{
		if (IsAtEnd() == true && context == null)
		{
			return string.Empty;
		}

		StringBuilder sb = new StringBuilder();
		sb.AppendLine("INPUT:" + this.Source());
		if (IsAtEnd() == false)
		{
			sb.AppendLine("INSERT:" + this.Source().Substring(0, Position()));
		}
		// Notes are popped newest first, so a second call no longer includes them.
		while (context != null && context.Count > 0)
		{
			sb.AppendLine(context.Pop());
		}
		return sb.ToString();
	}

	public void PushContext(string s)
	{
		if (this.context == null)
		{
			this.context = new Stack<string>();
		}
		// Each note is trimmed and tagged with the position at push time, e.g. " expected name "
		// at 5 becomes "expected name at 5".
		this.context.Push(s.Trim() + " at " + this.Position().ToString());
	}
}
