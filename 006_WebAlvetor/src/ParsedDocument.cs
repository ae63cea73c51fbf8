internal sealed class ParsedDocument : FieldNode
{
	private ParsedDocument()
	{
	}

	/// <summary>
	/// Takes the first match of field, block or client data, tried in that order. If none match,
	/// the cursor is rewound and null returned.
	/// </summary>
	public static ParsedDocument Parse(SourceCursor a)
	{
		int pos = a.Position();
		ParsedDocument document = new ParsedDocument();
		if (document.AddChild(FieldMatcher.TryCreateField(a)))
		{
			return document;
		}
		if (document.AddChild(BlockParser.TryRead(a)))
		{
			return document;
		}
		if (document.AddChild(ChildElementMatch.Match(a)))
		{
			return document;
		}
		a.SetPosition(pos);
		return null;
	}
}
