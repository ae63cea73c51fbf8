internal sealed class ConjunctionNode : Expression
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
        if (node.AddChild(ReferenceReader.Read(ctx)) && node.AddChild(NamedStringRecord.FromSource(ctx)))
        {
            return node;
        }
        ctx.SetPosition(s0);
        return null;
    }
}
