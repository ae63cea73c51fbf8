/// <summary>
/// Reads one token at the cursor into a record; when none is read, restores the position and
/// returns null.
/// </summary>
internal sealed class StringRecord : TreeNode
{
	private StringRecord(string value) : base(value)
	{
	}

	public static StringRecord Read(SourceCursor cursor)
	{
		int position = cursor.Position();
		string token = TreeNode.ReadToken(cursor);
		if (token == null)
		{
			cursor.SetPosition(position);
			return null;
		}

		return new StringRecord(token);
	}
}
