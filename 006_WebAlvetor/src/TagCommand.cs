/// <summary>
/// Parses and evaluates one keyword command from a fixed list of thirteen resource-string names.
/// Parse matches a name at the cursor and then reads the arguments that name requires through
/// AlternativeMatcher.Parse; if they fail, it records a context message and rewinds the cursor.
/// Resolve maps a few of the names to StyleValue results and restores the selector's child texts
/// afterwards.
/// </summary>
internal sealed class TagCommand : FieldBase
{
    private TagCommand(string text) : base(text)
    {
    }

    public static TagCommand Parse(SourceCursor cursor)
    {
        // Saved so the cursor can be rewound if the arguments fail to parse.
        int num = cursor.Position();
        string text = TreeNode.MatchAny(cursor, new string[]
        {
            ResourceStrings.GetString(-1833377918), ResourceStrings.GetString(-1833377869), ResourceStrings.GetString(-1833377884),
            ResourceStrings.GetString(-1833378727), ResourceStrings.GetString(-1833378746), ResourceStrings.GetString(-1833378698),
            ResourceStrings.GetString(-1833378707), ResourceStrings.GetString(-1833378785), ResourceStrings.GetString(-1833378808),
            ResourceStrings.GetString(-1833378203), ResourceStrings.GetString(-1833378762), ResourceStrings.GetString(-1833378782),
            ResourceStrings.GetString(-1833378772)
        });
        // When no name matches, null is returned without pushing a context message or resetting
        // the position here.
        if (text == null)
            return null;

        TagCommand node = new(text: text);
        // Ten of the names need exactly one argument. Of the rest, one takes none, one takes one
        // required and one optional, and one takes two required and one optional.
        if (node.GetText() == ResourceStrings.GetString(-1833377918) || node.GetText() == ResourceStrings.GetString(-1833377869) || node.GetText() == ResourceStrings.GetString(-1833378727) || node.GetText() == ResourceStrings.GetString(-1833378746) || node.GetText() == ResourceStrings.GetString(-1833378698) || node.GetText() == ResourceStrings.GetString(-1833378808) || node.GetText() == ResourceStrings.GetString(-1833378203) || node.GetText() == ResourceStrings.GetString(-1833378762) || node.GetText() == ResourceStrings.GetString(-1833378782) || node.GetText() == ResourceStrings.GetString(-1833378772))
        {
            if (node.TryAddChild(AlternativeMatcher.Parse(cursor)))
                return node;
        }
        else if (node.GetText() == ResourceStrings.GetString(-1833377884))
            return node;
        else if (node.GetText() == ResourceStrings.GetString(-1833378707))
        {
            if (node.TryAddChild(AlternativeMatcher.Parse(cursor)) && node.TryAddOptionalChild(AlternativeMatcher.Parse(cursor)))
                return node;
        }
        else if (node.GetText() == ResourceStrings.GetString(-1833378785) && node.TryAddChild(AlternativeMatcher.Parse(cursor)) && node.TryAddChild(AlternativeMatcher.Parse(cursor)) && node.TryAddOptionalChild(AlternativeMatcher.Parse(cursor)))
            return node;

        // Reached when a required argument is missing or the name has no branch above. The message
        // embeds the upper-cased name, and the position goes back to where the name began.
        cursor.PushContext(ResourceStrings.GetString(-1833378595) + node.GetText().ToUpperInvariant() + ResourceStrings.GetString(-1833393002));
        cursor.SetPosition(num);
        return null;
    }

    public override StyleValue Resolve(EvalContext context)
    {
        // Snapshot of the selector's child texts, which the finally block writes back on every
        // return path.
        FieldState state = CopyWithChildTexts(context.selector);
        try
        {
            string name = GetText().ToUpperInvariant();
            if (name == ResourceStrings.GetString(-1833377918))
                return StyleValue.CreateAuto();
            if (name == ResourceStrings.GetString(-1833377869))
                return StyleValue.CreateAuto();
            if (name == ResourceStrings.GetString(-1833378746))
                return context.styleSheet.EvaluateQuotedSelect(context);
            if (name == ResourceStrings.GetString(-1833378203))
                return context.styleSheet.EvaluateHyperlinkStyle(context);
            // Returns the selector's first tag name, or an empty string when there are none.
            if (name == ResourceStrings.GetString(-1833378762))
                return StyleValue.Create(context, context.selector.tagNames.Count > 0 ? context.selector.tagNames[0] : string.Empty);
            // Every other name, including several that Parse accepts, yields EmptyResult.
            return context.styleSheet.EmptyResult(context);
        }
        finally
        {
            CopyChildTexts(context.selector, state);
        }
    }
}
