/// <summary>
/// TryCreate first tries a child from SequenceParser.Parse, then rewinds and tries text from
/// TreeNode.ReadToken. Each failure restores the cursor, and null means neither matched.
/// </summary>
internal sealed class TextRunNode : TreeNode
{
    private TextRunNode()
    {
    }

    public static TextRunNode TryCreate(SourceCursor context)
    {
        int reader = context.Position();
        context.SetPosition(reader);
        TextRunNode tab1 = new TextRunNode();
        if (tab1.TryAddChild(SequenceParser.Parse(context)))
        {
            return tab1;
        }

        context.SetPosition(reader);
        TextRunNode tab2 = new TextRunNode();
        if (tab2.TrySetText(TreeNode.ReadToken(context)))
        {
            return tab2;
        }

        context.SetPosition(reader);
        return null;
    }
}
