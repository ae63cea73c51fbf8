internal sealed class ConjunctionNode : TreeNode
{
    private ConjunctionNode()
    {
    }

    /// <summary>
    /// Both children must parse; otherwise the cursor is reset and null is returned so another rule
    /// can try from the same place.
    /// </summary>
    static public ConjunctionNode ReadConjunction(SourceCursor ctx)
    {
        int s0 = ctx.Position();
        ConjunctionNode node = new ConjunctionNode();
        if (node.TryAddChild(Scanner.Parse(ctx)) && node.TryAddChild(NamedStringRecord.FromSource(ctx)))
        {
            return node;
        }
        ctx.SetPosition(s0);
        return null;
    }
}
