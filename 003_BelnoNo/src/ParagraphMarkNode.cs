/// <summary>
/// TryCreate succeeds only when a fixed token matches and a TextRunNode follows as its child.
/// Otherwise it restores the saved position and returns null, first calling PushContext when the
/// token matched but no run followed.
/// </summary>
internal sealed class ParagraphMarkNode : TreeNode
{
    private ParagraphMarkNode()
    {
    }

    public static ParagraphMarkNode TryCreate(SourceCursor context)
    {
        int reader = context.Position();
        ParagraphMarkNode lineBreak = new ParagraphMarkNode();
        if (TreeNode.Match(context, StringTable.ajq(1755494201)))
        {
            if (lineBreak.TryAddChild(TextRunNode.TryCreate(context)))
            {
                return lineBreak;
            }

            context.PushContext(StringTable.ajq(1755494176));
        }

        context.SetPosition(reader);
        return null;
    }
}
