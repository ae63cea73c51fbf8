/// <summary>
/// Parses and evaluates a field node named by one of seven keywords held in resources. TryParse
/// matches a keyword at the cursor, then requires a keyword-specific sequence of children from
/// SwitchParser and AlternativeMatcher. On failure it records a context message and rewinds the
/// cursor. Resolve then dispatches on the upper-cased keyword to the style sheet in the
/// EvalContext.
/// </summary>
internal sealed class FieldCode2 : FieldBase
{
    private FieldCode2(string name) : base(name)
    {
    }

    public static FieldCode2 TryParse(SourceCursor cursor)
    {
        int start = cursor.Position();
        string name = TreeNode.MatchAny(cursor, new string[]
        {
            ResourceStrings.GetString(-1833392245), ResourceStrings.GetString(-1833392199), ResourceStrings.GetString(-1833392213),
            ResourceStrings.GetString(-1833393062), ResourceStrings.GetString(-1833393083), ResourceStrings.GetString(-1833393033),
            ResourceStrings.GetString(-1833393053)
        });
        if (name == null)
        {
            return null;
        }
        string detail = string.Empty;
        FieldCode2 field = new FieldCode2(name);
        // The first keyword needs one switch child. If that fails, none of the later keyword
        // checks match, so control reaches the failure path.
        if (field.GetText() == ResourceStrings.GetString(-1833392245) && field.TryAddChild(SwitchParser.Parse(cursor)))
        {
            return field;
        }
        if (field.GetText() == ResourceStrings.GetString(-1833392199) || field.GetText() == ResourceStrings.GetString(-1833393033))
        {
            if (field.TryAddChild(AlternativeMatcher.Parse(cursor)))
            {
                return field;
            }
        }
        if (field.GetText() == ResourceStrings.GetString(-1833392213) || field.GetText() == ResourceStrings.GetString(-1833393083))
        {
            // The && operator short-circuits, so the second alternative is parsed only when the
            // first one was added.
            if (field.TryAddChild(AlternativeMatcher.Parse(cursor)) && field.TryAddChild(AlternativeMatcher.Parse(cursor)))
            {
                return field;
            }
        }
        if (field.GetText() == ResourceStrings.GetString(-1833393062))
        {
            if (field.TryAddChild(SwitchParser.Parse(cursor)) && field.TryAddChild(AlternativeMatcher.Parse(cursor)) && field.TryAddChild(AlternativeMatcher.Parse(cursor)))
            {
                return field;
            }
            // For the fourth keyword, the detail text records how far the
            // switch-plus-two-alternatives sequence got: no children, one, or two or more.
            detail = field.GetChildren().Count == 0 ? ResourceStrings.GetString(-1833392933)
                : field.GetChildren().Count == 1 ? ResourceStrings.GetString(-1833393098)
                : ResourceStrings.GetString(-1833393135);
        }
        if (field.GetText() == ResourceStrings.GetString(-1833393053))
        {
            return field;
        }
        cursor.PushContext(ResourceStrings.GetString(-1833392899) + field.GetText().ToUpperInvariant() + ResourceStrings.GetString(-1833393002) + detail);
        // Rewinding to the saved start undoes both the keyword match and any input consumed by
        // children, so a null result leaves the cursor unmoved.
        cursor.SetPosition(start);
        return null;
    }

    public override StyleValue Resolve(EvalContext context)
    {
        string name = GetText().ToUpperInvariant();
        // Only the second and fourth keywords have their own evaluation. Every other keyword, even
        // one that parsed children, gets the style sheet's empty result.
        if (name == ResourceStrings.GetString(-1833392199))
        {
            return context.styleSheet.EvaluateEmptyString(context);
        }
        if (name == ResourceStrings.GetString(-1833393062))
        {
            return context.styleSheet.EvaluateIf(context, GetChildren());
        }
        return context.styleSheet.EmptyResult(context);
    }
}
