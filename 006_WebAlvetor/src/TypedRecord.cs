/// <summary>
/// Parses one of seven ResourceStrings keywords and stores the matched text, or returns null when
/// none matches. Resolve sends the first keyword to the file-path evaluation and the second to the
/// file-size evaluation. The next four go to EvaluateReference with an empty second argument. The
/// seventh keyword, like any unrecognized text, gets EmptyResult.
/// </summary>
internal sealed class TypedRecord : FieldBase
{
    private TypedRecord(string xml) : base(xml)
    {
    }

    public static TypedRecord TryRead(SourceCursor source)
    {
        var initPos = source.Position();
        var xml = TreeNode.MatchAny(source, new[]
        {
            ResourceStrings.GetString(-1833392974),
            ResourceStrings.GetString(-1833392989),
            ResourceStrings.GetString(-1833392460),
            ResourceStrings.GetString(-1833392816),
            ResourceStrings.GetString(-1833392831),
            ResourceStrings.GetString(-1833392818),
            ResourceStrings.GetString(-1833392179)
        });
        return xml == null
                   ? null
                   : new TypedRecord(xml);
    }

    public override StyleValue Resolve(EvalContext ctx)
    {
        // Matching uses the upper-cased copy, so each branch is taken only when its resource
        // string equals that form.
        string command = GetText().ToUpperInvariant();
        if (command == ResourceStrings.GetString(-1833392974))
            return ctx.styleSheet.EvaluateFilePath(ctx);
        if (command == ResourceStrings.GetString(-1833392989))
            return ctx.styleSheet.EvaluateFileSize(ctx);
        if (command == ResourceStrings.GetString(-1833392460))
            return ctx.styleSheet.EvaluateReference(ctx, GetText(), string.Empty);
        if (command == ResourceStrings.GetString(-1833392816))
            return ctx.styleSheet.EvaluateReference(ctx, GetText(), string.Empty);
        if (command == ResourceStrings.GetString(-1833392831))
            return ctx.styleSheet.EvaluateReference(ctx, GetText(), string.Empty);
        if (command == ResourceStrings.GetString(-1833392818))
            return ctx.styleSheet.EvaluateReference(ctx, GetText(), string.Empty);
        return ctx.styleSheet.EmptyResult(ctx);
    }
}
