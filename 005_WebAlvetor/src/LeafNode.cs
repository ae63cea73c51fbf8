/// <summary>
/// Parses the literal "word" plus a required CandidateReader child; without the child it records an
/// error message, rewinds and returns null.
/// </summary>
sealed class LeafNode : TreeNode
{
	private LeafNode()
	{
	}
	public static LeafNode TryParseLeaf(SourceCursor cursor)
	{
		int start = cursor.Position();
		LeafNode node = new LeafNode();
		if (TreeNode.Match(cursor, "word"))
		{
			if (node.TryAddChild(CandidateReader.TryCreate(cursor)))
			{
				return node;
			}
			cursor.PushContext("Expected Word.EmbeddedFormulaPath node.");
		}
		cursor.SetPosition(start);
		return null;
	}
}
