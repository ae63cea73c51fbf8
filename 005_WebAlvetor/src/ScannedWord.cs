/// <summary>
/// Parse consumes a run of digits at the cursor and wraps it as a node. If no digit is there, the
/// text is empty.
/// </summary>
internal sealed class ScannedWord : TreeNode
{
    private ScannedWord(string text) : base(text) { }
    public static ScannedWord Parse(SourceCursor cursor)
    {
        int start = cursor.Position();
        string s;
        if (IsDigitAt(cursor))
        {
            while (IsDigitAt(cursor))
            {
                cursor.SetPosition(cursor.Position() + 1);
            }
        }
        s = cursor.Source().Substring(start, cursor.Position() - start);

        return new ScannedWord(s);
    }
}
