internal sealed class FallbackSelector : Expression {
    private FallbackSelector() { }

    /// <summary>
    /// Tries a header first, then an expression, and resets the cursor after each failed try so
    /// both start from the same place.
    /// </summary>
    public static FallbackSelector TryCreate(ByteCursor cursor) {
        int start = cursor.SkipWhitespace();
        cursor.SetPosition(start);
        var withHeader = new FallbackSelector();
        if (withHeader.TryAttachHeader(HeaderReader.Read(cursor))) { return withHeader; }
        cursor.SetPosition(start);
        var withExpression = new FallbackSelector();
        if (withExpression.TryAttachExpression(Expression.ParseExpression(cursor))) { return withExpression; }
        cursor.SetPosition(start);
        return null;
    }

    public override EvalResult Evaluate(ReflowContext context) {
        // With no child, the selector's own text is the result.
        if (this.GetChildren().Count == 0) { return EvalResult.FromText(context, this.GetText()); }
        return this.GetChildren()[0].Evaluate(context);
    }
} // class FallbackSelector
