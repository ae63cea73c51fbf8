/// <summary>
/// Reads identifiers from the cursor until one fails, then an optional format probe; if nothing was
/// read it rewinds the cursor and returns null.
/// </summary>
internal sealed class ParsedSequence : TreeNode
{
	private ParsedSequence()
	{
	}

	public static ParsedSequence ReadSequence(SourceCursor cursor)
	{
		int position = cursor.Position();
		ParsedSequence sequence = new ParsedSequence();
		do
		{
		}
		while (sequence.TryAddChild(IdentifierNode.Read(cursor)));
		sequence.TryAddOptionalChild(FormatProbe.Detect(cursor));
		if (sequence.GetChildren().Count == 0)
		{
			cursor.SetPosition(position);
			return null;
		}
		return sequence;
	}
}
