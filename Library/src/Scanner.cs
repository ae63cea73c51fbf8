/// <summary>
/// The column part of a cell reference in a formula: a run of letters, which Prober follows with
/// the row number and ProbeMatcher pairs around the range separator. Nothing beyond the callers
/// shows whether the original also took other forms; this reads the letters only.
/// </summary>
internal sealed class Scanner : TreeNode
{
	private Scanner(string letters) : base(letters)
	{
	}

	/// <summary>
	/// Returns null, with the cursor restored, when no letter is at the cursor.
	/// </summary>
	public static Scanner Parse(SourceCursor cursor)
	{
		int start = cursor.Position();
		string letters = TreeNode.ReadLetters(cursor);
		if (letters == null)
		{
			cursor.SetPosition(start);
			return null;
		}
		return new Scanner(letters);
	}
}
