/// <summary>
/// Reads one token with TreeNode.ReadToken. When that yields null, it restores the cursor to where
/// it started and returns null instead of a node.
/// </summary>
internal sealed class LengthPrefixedString : TreeNode
{
    private LengthPrefixedString(string text) : base(text)
    {
    }

    public static LengthPrefixedString ReadFrom(SourceCursor cursor)
    {
        int mark = cursor.Position();
        string text = TreeNode.ReadToken(cursor);
        if (text == null)
        {
            cursor.SetPosition(mark);
            return null;
        }
        return new LengthPrefixedString(text);
    }
}
