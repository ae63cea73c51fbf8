using System;
using System.Collections.Generic;
using System.Text;
using WebAlvetor.WordGlue4.Layout;
using WebAlvetor.WordGlue4.Rendering;

/// <summary>
/// The state the rules share while a document part is read: the frame being built and the stack
/// of open frames, the styles, the document the part comes from and what the field and section
/// rules collect on the way.
/// </summary>
internal sealed class ConverterBase
{
	public Document Context;
	public WebAlvetor.WordGlue4.Options dza;
	public DocumentSource source;
	public StyleRegistry Styles;

	/// <summary>
	/// The part being read; relationship ids are resolved against it.
	/// </summary>
	public Uri BaseUri;

	private string sourceUri;

	public readonly Stack<Frame> FrameStack = new Stack<Frame>();

	/// <summary>
	/// The element name each created frame was read from.
	/// </summary>
	public readonly Dictionary<Frame, string> FrameNames = new Dictionary<Frame, string>();

	/// <summary>
	/// Child counts pushed when a node starts, so that its end applies only to the children added
	/// in between.
	/// </summary>
	public readonly Stack<int> IndexStack = new Stack<int>();

	public readonly Dictionary<int, BoxContext> NoteBoxes = new Dictionary<int, BoxContext>();
	public readonly Dictionary<string, string> Variables = new Dictionary<string, string>();
	public Dictionary<string, string> coreProperties;
	public Dictionary<string, string> customProperties;
	public Dictionary<string, string> extendedProperties;
	public Dictionary<DigitConverter.IntPair<int, int>, ElementProperties> numberingDefinitions;

	/// <summary>
	/// Runs recorded by frame ID while fields are read, so they can be found again.
	/// </summary>
	public readonly Dictionary<long, TextRunFrame> fieldResolver = new Dictionary<long, TextRunFrame>();

	public readonly ResourceRecord can = new ResourceRecord();
	public readonly Dictionary<string, List<string>> cag = new Dictionary<string, List<string>>();
	public readonly NullFramePool car = new NullFramePool();

	// The open field scopes with the text and the runs they collect.
	public readonly Stack<ScopeMode> bzn = new Stack<ScopeMode>();
	public readonly Stack<StringBuilder> bzo = new Stack<StringBuilder>();
	public CascadingStyleStore bzp;
	public readonly Stack<TextRunFrame> bzr = new Stack<TextRunFrame>();

	// The form field being read: its kind, values and list entries.
	public SectionKind SectionKind;
	public string SectionName;
	public string SectionValue;
	public string SectionTitle;
	public readonly List<string> SectionItems = new List<string>();

	private SourceInfo paragraphContext;
	private TextRunFrame insertRun;

	public string GetSourceUri()
	{
		return sourceUri;
	}

	/// <summary>
	/// Throws when the frame stack is empty, because Stack.Peek does.
	/// </summary>
	public Frame CurrentFrame()
	{
		return FrameStack.Peek();
	}

	public Frame PopFrame()
	{
		return FrameStack.Pop();
	}

	/// <summary>
	/// The new frame is appended to the current frame and then becomes current, so the stack must
	/// already hold a root frame.
	/// </summary>
	public void PushFrame(Frame frame)
	{
		CurrentFrame().AppendChild(frame);
		FrameStack.Push(frame);
	}

	/// <summary>
	/// A null id gives null. Other ids are looked up among the relationships of the part at
	/// BaseUri.
	/// </summary>
	public Lookup.LookupResult ResolveResource(string id)
	{
		if (id == null)
		{
			return null;
		}
		return Context.Source.store.FindRelationship(BaseUri, id);
	}

	public SourceInfo GetParagraphContext()
	{
		return paragraphContext;
	}

	public void SetParagraphContext(SourceInfo value)
	{
		paragraphContext = value;
	}

	public TextRunFrame GetInsertRun()
	{
		return insertRun;
	}

	public void SetInsertRun(TextRunFrame value)
	{
		insertRun = value;
	}
}
