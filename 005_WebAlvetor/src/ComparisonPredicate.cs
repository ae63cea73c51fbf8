/// <summary>
/// Evaluates a binary comparison between two child nodes. FromContext parses a whole expression and
/// keeps it only when its first child is a comparison, rewinding the cursor otherwise. Resolve
/// requires both operands to resolve to strings. It handles the two equality operators by comparing
/// the operand text directly. It handles the four ordering operators numerically: as doubles when
/// either operand contains a given marker, and as integers otherwise.
/// </summary>
internal sealed class ComparisonPredicate : TreeNode
{
  public ComparisonPredicate()
  {
  }

  public ComparisonPredicate(string text, TreeNode left, TreeNode right) : base(text, left, right)
  {
  }

  public static ComparisonPredicate FromContext(SourceCursor cursor)
  {
    // Saved so that a failed attempt leaves the cursor where it started, letting another rule try
    // the same input.
    int position = cursor.Position();
    FormulaNode expression = FormulaNode.ParseExpression(cursor);
    // Only the first child is inspected, so an expression with no children, or whose first child
    // is some other node, counts as a failure.
    ComparisonPredicate predicate = expression != null && expression.GetChildren().Count > 0 ? expression.GetChildren()[0] as ComparisonPredicate : null;
    if (predicate != null)
      return predicate;
    cursor.SetPosition(position);
    return null;
  }

  public override EvalResult Resolve(ReflowContext context)
  {
    EvalResult left = GetChildren()[0].Resolve(context);
    if (left.emo != ResultKind.String)
      return EvalResult.ena(context, StringTable.cin(301786214));
    EvalResult right = GetChildren()[1].Resolve(context);
    if (right.emo != ResultKind.String)
      return EvalResult.ena(context, StringTable.cin(301786162));

    string op = GetText();
    // Equality compares the emp strings exactly, so operands whose text differs are unequal even
    // if their numeric reads would match.
    if (op == StringTable.cin(301786617))
      return EvalResult.emx(context, left.emp == right.emp);
    if (op == StringTable.cin(301786609))
      return EvalResult.emx(context, left.emp != right.emp);

    // If either operand contains the marker, both sides are read as double?. Otherwise both are
    // read as int?. In either branch a missing value on either side returns an error result
    // instead of a comparison.
    if (left.emp.Contains(StringTable.cin(301847773)) || right.emp.Contains(StringTable.cin(301847773)))
    {
      double? leftValue = left.emu();
      double? rightValue = right.emu();
      if (!leftValue.HasValue || !rightValue.HasValue)
        return EvalResult.ena(context, StringTable.cin(301786600));
      op = GetText();
      if (op == StringTable.cin(301786535))
        return EvalResult.emx(context, leftValue.Value > rightValue.Value);
      if (op == StringTable.cin(301786527))
        return EvalResult.emx(context, leftValue.Value < rightValue.Value);
      if (op == StringTable.cin(301786519))
        return EvalResult.emx(context, leftValue.Value >= rightValue.Value);
      if (op == StringTable.cin(301786510))
        return EvalResult.emx(context, leftValue.Value <= rightValue.Value);
    }
    else
    {
      int? leftValue = left.ems();
      int? rightValue = right.ems();
      if (!leftValue.HasValue || !rightValue.HasValue)
        return EvalResult.ena(context, StringTable.cin(301786497));
      op = GetText();
      if (op == StringTable.cin(301786535))
        return EvalResult.emx(context, leftValue.Value > rightValue.Value);
      if (op == StringTable.cin(301786527))
        return EvalResult.emx(context, leftValue.Value < rightValue.Value);
      if (op == StringTable.cin(301786519))
        return EvalResult.emx(context, leftValue.Value >= rightValue.Value);
      if (op == StringTable.cin(301786510))
        return EvalResult.emx(context, leftValue.Value <= rightValue.Value);
    }
    // Reached when the operator text matches none of the six operators handled above.
    return context.Content.dif(context);
  }
}
