/// <summary>
/// Parses a number token into a node whose resolved value is a StyleValue built from that text.
/// </summary>
sealed class TextNode : TreeNode
{
	public TextNode(string text) : base(text)
	{
	}
	public static TextNode ParseText(SourceCursor cursor)
	{
		string text = TreeNode.ReadNumber(cursor);
		if (text == null)
		{
			return null;
		}
		return new TextNode(text);
	}
	public override StyleValue Resolve(EvalContext context)
	{
		return StyleValue.Create(context, GetText());
	}
}
