/// <summary>
/// A binary comparison node in an expression tree. It evaluates its two children and compares their
/// results, as text for equality and inequality or as numbers for ordering, and gives a boolean
/// result or an error result. ReadComparison tries to take such a node from a parsed element and
/// rewinds the cursor when it finds none.
/// </summary>
internal sealed class ComparisonNode : Expression
{
    public ComparisonNode()
    {
    }

    public ComparisonNode(string op, Expression left, Expression right)
        : base(op, left, right)
    {
    }

    static public ComparisonNode ReadComparison(ByteCursor ctx)
    {
        int s0 = ctx.GetPosition();
        ElementHandler r0 = ElementHandler.Read(ctx);
        ComparisonNode block = r0 != null && r0.Children().Count > 0 ? r0.Children()[0] as ComparisonNode : null;
        if (block != null) return block;
        // Restoring the saved position lets the caller try another rule from the same place.
        ctx.SetPosition(s0);
        return null;
    }

    public override EvalResult Evaluate(ReflowContext eng)
    {
        EvalResult left = this.Children()[0].Evaluate(eng);
        if (left.Status != ResultStatus.Value)
        {
            return EvalResult.Error(eng, StringTable.Get(-1932936238));
        }

        EvalResult right = this.Children()[1].Evaluate(eng);
        if (right.Status != ResultStatus.Value)
        {
            return EvalResult.Error(eng, StringTable.Get(-1932936210));
        }

        // The two equality operators compare Text ordinally, so "1" and "01" are unequal even
        // though both parse to 1.
        string op = GetOperator();
        if (op == StringTable.Get(-1932936263))
        {
            return EvalResult.FromBool(eng, left.Text == right.Text);
        }
        if (op == StringTable.Get(-1932936287))
        {
            return EvalResult.FromBool(eng, left.Text != right.Text);
        }

        // If either text contains this marker, both sides are parsed as doubles; otherwise they
        // are parsed as ints, so "10" and "9" compare as numbers. A side that fails to parse gives
        // an error result rather than false.
        if (left.Text.Contains(StringTable.Get(-1933014153)) || right.Text.Contains(StringTable.Get(-1933014153)))
        {
            double? leftFloat = left.AsDouble();
            double? rightFloat = right.AsDouble();
            if (!leftFloat.HasValue || !rightFloat.HasValue)
            {
                return EvalResult.Error(eng, StringTable.Get(-1932936280));
            }

            op = GetOperator();
            if (op == StringTable.Get(-1932936685)) return EvalResult.FromBool(eng, leftFloat.Value > rightFloat.Value);
            if (op == StringTable.Get(-1932936677)) return EvalResult.FromBool(eng, leftFloat.Value < rightFloat.Value);
            if (op == StringTable.Get(-1932936701)) return EvalResult.FromBool(eng, leftFloat.Value >= rightFloat.Value);
            if (op == StringTable.Get(-1932936694)) return EvalResult.FromBool(eng, leftFloat.Value <= rightFloat.Value);
        }
        else
        {
            int? leftInt = left.AsInt();
            int? rightInt = right.AsInt();
            if (!leftInt.HasValue || !rightInt.HasValue)
            {
                return EvalResult.Error(eng, StringTable.Get(-1932936655));
            }

            op = GetOperator();
            if (op == StringTable.Get(-1932936685)) return EvalResult.FromBool(eng, leftInt.Value > rightInt.Value);
            if (op == StringTable.Get(-1932936677)) return EvalResult.FromBool(eng, leftInt.Value < rightInt.Value);
            if (op == StringTable.Get(-1932936701)) return EvalResult.FromBool(eng, leftInt.Value >= rightInt.Value);
            if (op == StringTable.Get(-1932936694)) return EvalResult.FromBool(eng, leftInt.Value <= rightInt.Value);
        }

        // Reached when the operator matches none of the recognised strings.
        return eng.Source.DefaultResult(eng);
    }
}
