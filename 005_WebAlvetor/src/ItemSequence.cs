sealed class ItemSequence : TreeNode
{

	private ItemSequence()
	{
	}

	/// <summary>
	/// Reads nodes joined by a w:br or w:cr match; a node without a break after it ends the run
	/// and is kept as the last one. When nothing matched the cursor is rewound and null is returned.
	/// </summary>
	public static ItemSequence Parse(SourceCursor cursor)
	{
		int posn = cursor.Position();
		ItemSequence newp = new ItemSequence();
		while (true)
		{
			FormulaNode ip = FormulaNode.Parse(cursor);
			if (ip == null)
				break;
			newp.GetChildren().Add(ip);
			if (!Match(cursor, "w:br") && !Match(cursor, "w:cr"))
				break;
		}
		if (newp.GetChildren().Count == 0)
		{
			cursor.SetPosition(posn);
			return null;
		}
		return newp;
	}
}
