/*
 * Parses one of six fixed names at the cursor into a handler node and, when evaluated, dispatches
 * on that name to one of four date evaluations on the context's style sheet. When nothing matches,
 * TryCreate puts the cursor back so other handlers can be tried from the same spot.
 */
#pragma warning disable CS1591
internal sealed class GifProbe : ChainedHandler
{
    private GifProbe(string a)
        : base(a)
    {
    }

    public static GifProbe TryCreate(SourceCursor a)
    {
        int b = a.Position();
        string c = TreeNode.MatchAny(a, new string[] { StringTable.dtg(-1932936567), StringTable.dtg(-1932936520), StringTable.dtg(-1932936531), StringTable.dtg(-1932937890), StringTable.dtg(-1932937906), StringTable.dtg(-1932937857) });
        // No name matched: the cursor value from Position goes back to SetPosition and null means "not this
        // handler".
        if (c == null)
        {
            a.SetPosition(b);
            return null;
        }

        return new GifProbe(c);
    }

    public override StyleValue ExecuteCore(EvalContext a)
    {
        // The text is upper-cased before comparing. The third and fourth names accepted by
        // TryCreate have no branch below, so they end in EmptyResult, as does any other text.
        string b = GetText().ToUpperInvariant();
        if (b == StringTable.dtg(-1932936567))
        {
            return a.styleSheet.EvaluateCreatedDate(a);
        }

        if (b == StringTable.dtg(-1932936520))
        {
            return a.styleSheet.EvaluateDateString(a);
        }

        if (b == StringTable.dtg(-1932937906))
        {
            return a.styleSheet.EvaluateModifiedDate(a);
        }

        if (b == StringTable.dtg(-1932937857))
        {
            return a.styleSheet.EvaluateCurrentDate(a);
        }

        return a.styleSheet.EmptyResult(a);
    }
}
#pragma warning restore CS1591
