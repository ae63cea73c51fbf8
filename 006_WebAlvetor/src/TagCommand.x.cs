internal sealed class TagCommand : FieldBase
{
    private TagCommand(string text) : base(text)
    {
    }

    /// <summary>
    /// On failure the cursor is reset to where parsing started and null is returned, so the caller
    /// can try another field type.
    /// </summary>
    public static TagCommand Parse(TextCursor cursor)
    {
        int num = cursor.GetPosition();
        string text = FieldNode.bao(cursor, new string[]
        {
            ResourceStrings.GetString(-1833377918), ResourceStrings.GetString(-1833377869), ResourceStrings.GetString(-1833377884),
            ResourceStrings.GetString(-1833378727), ResourceStrings.GetString(-1833378746), ResourceStrings.GetString(-1833378698),
            ResourceStrings.GetString(-1833378707), ResourceStrings.GetString(-1833378785), ResourceStrings.GetString(-1833378808),
            ResourceStrings.GetString(-1833378203), ResourceStrings.GetString(-1833378762), ResourceStrings.GetString(-1833378782),
            ResourceStrings.GetString(-1833378772)
        });
        if (text == null)
            return null;

        TagCommand node = new(text: text);
        // These names take exactly one required argument. One name takes none, one takes a
        // required argument plus an optional one, and one takes two required arguments plus an
        // optional one.
        if (node.GetValue() == ResourceStrings.GetString(-1833377918) || node.GetValue() == ResourceStrings.GetString(-1833377869) || node.GetValue() == ResourceStrings.GetString(-1833378727) || node.GetValue() == ResourceStrings.GetString(-1833378746) || node.GetValue() == ResourceStrings.GetString(-1833378698) || node.GetValue() == ResourceStrings.GetString(-1833378808) || node.GetValue() == ResourceStrings.GetString(-1833378203) || node.GetValue() == ResourceStrings.GetString(-1833378762) || node.GetValue() == ResourceStrings.GetString(-1833378782) || node.GetValue() == ResourceStrings.GetString(-1833378772))
        {
            if (node.AddChild(AlternativeMatcher.Parse(cursor)))
                return node;
        }
        else if (node.GetValue() == ResourceStrings.GetString(-1833377884))
            return node;
        else if (node.GetValue() == ResourceStrings.GetString(-1833378707))
        {
            if (node.AddChild(AlternativeMatcher.Parse(cursor)) && node.AddChildAllowNull(AlternativeMatcher.Parse(cursor)))
                return node;
        }
        else if (node.GetValue() == ResourceStrings.GetString(-1833378785) && node.AddChild(AlternativeMatcher.Parse(cursor)) && node.AddChild(AlternativeMatcher.Parse(cursor)) && node.AddChildAllowNull(AlternativeMatcher.Parse(cursor)))
            return node;

        // Records a checkpoint message built from the upper-cased name before rewinding the
        // cursor.
        cursor.PushCheckpoint(ResourceStrings.GetString(-1833378595) + node.GetValue().ToUpperInvariant() + ResourceStrings.GetString(-1833393002));
        cursor.SetPosition(num);
        return null;
    }

    public override StyleValue Execute(EvalContext context)
    {
        // The state is saved before the switch on names and restored in finally, so every return
        // path and any exception leaves the context unchanged.
        FieldState state = SaveState(context.crh);
        try
        {
            string name = GetValue().ToUpperInvariant();
            if (name == ResourceStrings.GetString(-1833377918))
                return StyleValue.CreateAuto();
            if (name == ResourceStrings.GetString(-1833377869))
                return StyleValue.CreateAuto();
            if (name == ResourceStrings.GetString(-1833378746))
                return context.crg.ail(context);
            if (name == ResourceStrings.GetString(-1833378203))
                return context.crg.aim(context);
            // With an empty list the result is built from an empty string.
            if (name == ResourceStrings.GetString(-1833378762))
                return StyleValue.Create(context, context.crh.crb.Count > 0 ? context.crh.crb[0] : string.Empty);
            return context.crg.ahz(context);
        }
        finally
        {
            RestoreState(context.crh, state);
        }
    }
}
