/// <summary>
/// Parses a selector from the cursor in one of two forms: first a ReferenceParser.Parse result
/// added as a child, then a single token kept as text. The cursor is rewound to the start before
/// each try and again before returning null when both fail. Resolve evaluates the child if there is
/// one, and otherwise builds a StyleValue from the text.
/// </summary>
internal sealed class FallbackSelector : TreeNode {
    private FallbackSelector() { }

    public static FallbackSelector TryCreate(SourceCursor cursor) {
        int start = cursor.Position();
        cursor.SetPosition(start);
        var withHeader = new FallbackSelector();
        if (withHeader.TryAddChild(ReferenceParser.Parse(cursor))) { return withHeader; }
        cursor.SetPosition(start);
        var withExpression = new FallbackSelector();
        if (withExpression.TrySetText(TreeNode.ReadToken(cursor))) { return withExpression; }
        cursor.SetPosition(start);
        return null;
    }

    public override StyleValue Resolve(EvalContext context) {
        if (this.GetChildren().Count == 0) { return StyleValue.Create(context, this.GetText()); }
        return this.GetChildren()[0].Resolve(context);
    }
} // class FallbackSelector
