/// <summary>
/// Parses one of six ResourceStrings keywords at the cursor and stores the matched text, or
/// restores the position and returns null if none matches. Resolve sends four of the keywords to
/// the style sheet's created-date, date-string, modified-date and current-date evaluations. The
/// other two keywords, like any unrecognized text, get EmptyResult.
/// </summary>
internal sealed class SimpleRecord : FieldBase
{
    private SimpleRecord(string xml) : base(xml)
    {
    }

    public static SimpleRecord TryRead(SourceCursor src)
    {
        var initPos = src.Position();
        var xml = TreeNode.MatchAny(src, new[]
        {
            ResourceStrings.GetString(-1833391729),
            ResourceStrings.GetString(-1833391682),
            ResourceStrings.GetString(-1833391701),
            ResourceStrings.GetString(-1833392552),
            ResourceStrings.GetString(-1833392568),
            ResourceStrings.GetString(-1833392519)
        });
        if (xml == null)
        {
            src.SetPosition(initPos);
            return null;
        }

        return new SimpleRecord(xml);
    }

    public override StyleValue Resolve(EvalContext ctx)
    {
        // The text is upper-cased before the exact == comparisons, so a branch is taken only when
        // its resource string equals that upper-cased form.
        string command = GetText().ToUpperInvariant();
        if (command == ResourceStrings.GetString(-1833391729))
            return ctx.styleSheet.EvaluateCreatedDate(ctx);
        if (command == ResourceStrings.GetString(-1833391682))
            return ctx.styleSheet.EvaluateDateString(ctx);
        if (command == ResourceStrings.GetString(-1833392568))
            return ctx.styleSheet.EvaluateModifiedDate(ctx);
        if (command == ResourceStrings.GetString(-1833392519))
            return ctx.styleSheet.EvaluateCurrentDate(ctx);
        return ctx.styleSheet.EmptyResult(ctx);
    }
}
