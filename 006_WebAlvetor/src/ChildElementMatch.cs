internal sealed class ChildElementMatch : FieldNode
{
	private ChildElementMatch()
	{
	}

	public static ChildElementMatch Match(SourceCursor a)
	{
		int pos = a.Position();
		ChildElementMatch match = new ChildElementMatch();
		if (FieldNode.bao(a, "CLIENT_DATA"))
		{
			if (match.AddChild(FieldParser.Parse(a)))
			{
				return match;
			}
			// CLIENT_DATA with no following part records a checkpoint message, then still rewinds
			// and returns null.
			a.PushContext("CLIENT_DATA is without a SP_CLIENT_MACRO or SP_CLIENT_TEXTBOX");
		}
		a.SetPosition(pos);
		return null;
	}
}
