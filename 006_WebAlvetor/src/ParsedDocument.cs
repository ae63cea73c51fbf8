/// <summary>
/// Tries FieldMatcher, then BlockParser, then ChildElementMatch at the same cursor and keeps the
/// first that yields a child; if none does, it restores the cursor and returns null.
/// </summary>
internal sealed class ParsedDocument : TreeNode
{
	private ParsedDocument()
	{
	}

	public static ParsedDocument Parse(SourceCursor a)
	{
		int pos = a.Position();
		ParsedDocument document = new ParsedDocument();
		if (document.TryAddChild(FieldMatcher.TryCreateField(a)))
		{
			return document;
		}
		if (document.TryAddChild(BlockParser.TryRead(a)))
		{
			return document;
		}
		if (document.TryAddChild(ChildElementMatch.Match(a)))
		{
			return document;
		}
		a.SetPosition(pos);
		return null;
	}
}
