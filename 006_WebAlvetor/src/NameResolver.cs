/// <summary>
/// Parses a name node at the cursor. It first offers TreeNode.MatchAny a fixed list of 25
/// resource-string alternatives, and when none matches it falls back to TreeNode.ReadLetters. If
/// both yield null, the cursor is restored to its starting position and null is returned. Otherwise
/// a node wrapping the matched text is created.
/// </summary>
internal sealed class NameResolver : TreeNode
{
	private NameResolver(string a)
		: base(a)
	{
	}

	public static NameResolver Find(SourceCursor a)
	{
		int pos = a.Position();
		string name = TreeNode.MatchAny(a, new string[] { ResourceStrings.GetString(-1833392542), ResourceStrings.GetString(-1833392623), ResourceStrings.GetString(-1833392611), ResourceStrings.GetString(-1833392630), ResourceStrings.GetString(-1833392579), ResourceStrings.GetString(-1833392426), ResourceStrings.GetString(-1833392441), ResourceStrings.GetString(-1833392415), ResourceStrings.GetString(-1833392491), ResourceStrings.GetString(-1833392510), ResourceStrings.GetString(-1833392460), ResourceStrings.GetString(-1833392474), ResourceStrings.GetString(-1833392294), ResourceStrings.GetString(-1833392314), ResourceStrings.GetString(-1833392268), ResourceStrings.GetString(-1833392276), ResourceStrings.GetString(-1833392356), ResourceStrings.GetString(-1833392376), ResourceStrings.GetString(-1833392325), ResourceStrings.GetString(-1833392338), ResourceStrings.GetString(-1833392161), ResourceStrings.GetString(-1833392179), ResourceStrings.GetString(-1833392134), ResourceStrings.GetString(-1833392154), ResourceStrings.GetString(-1833392225) });
		if (name == null)
		{
			name = TreeNode.ReadLetters(a);
		}
		if (name == null)
		{
			a.SetPosition(pos);
			return null;
		}
		return new NameResolver(name);
	}
}
