/// <summary>
/// Matches CLIENT_DATA followed by a FieldParser.Parse child; if the child fails it pushes an error
/// context, and any failure restores the cursor and returns null.
/// </summary>
internal sealed class ChildElementMatch : TreeNode
{
	private ChildElementMatch()
	{
	}

	public static ChildElementMatch Match(SourceCursor a)
	{
		int pos = a.Position();
		ChildElementMatch match = new ChildElementMatch();
		if (TreeNode.Match(a, "CLIENT_DATA"))
		{
			if (match.TryAddChild(FieldParser.Parse(a)))
			{
				return match;
			}
			a.PushContext("CLIENT_DATA is without a SP_CLIENT_MACRO or SP_CLIENT_TEXTBOX");
		}
		a.SetPosition(pos);
		return null;
	}
}
