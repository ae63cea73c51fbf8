/// <summary>
/// Tries two parse alternatives at the cursor: first a reference node from ReferenceParser, then
/// plain token text. It rewinds the cursor to the start before each attempt, and again before
/// returning null when both fail.
/// </summary>
internal sealed class CandidateReader : TreeNode
{
    private CandidateReader()
    {
    }
    public static CandidateReader TryCreate(SourceCursor cursor)
    {
        int start = cursor.Position();
        cursor.SetPosition(start);
        CandidateReader reference = new CandidateReader();
        if (reference.TryAddChild(ReferenceParser.Parse(cursor)))
        {
            return reference;
        }
        cursor.SetPosition(start);
        CandidateReader token = new CandidateReader();
        if (token.TrySetText(TreeNode.ReadToken(cursor)))
        {
            return token;
        }
        cursor.SetPosition(start);
        return null;
    }
}
