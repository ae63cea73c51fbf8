/// <summary>
/// Parses and evaluates a tag whose seven accepted names come from StringTable. Create5 reads a
/// name and then the arguments that name needs: a comparison, one or two fallback selectors, a
/// comparison plus two selectors, or nothing. On failure it warns with the upper-cased name and
/// rewinds the cursor to its mark. ExecuteCore sends two names to dedicated source resolvers and
/// every other name to ResolveDefault.
/// </summary>
internal sealed class ValueTagHandler : ChainedHandler
{
    private ValueTagHandler(string name) : base(name)
    {
    }

    public static ValueTagHandler Create5(ByteCursor cursor)
    {
        int start = cursor.Mark();
        string name = Expression.ReadName(cursor, new string[] { StringTable.Get(-1932938099), StringTable.Get(-1932938049), StringTable.Get(-1932938067), StringTable.Get(-1932937380), StringTable.Get(-1932937405), StringTable.Get(-1932937359), StringTable.Get(-1932937371) });
        if (name == null)
        {
            return null;
        }

        string detail = string.Empty;
        ValueTagHandler handler = new ValueTagHandler(name);
        // If the comparison fails, this name matches none of the later checks and ends at the
        // warning.
        if (handler.GetName() == StringTable.Get(-1932938099) && handler.AddArgument(ComparisonNode.ReadComparison(cursor)))
        {
            return handler;
        }

        if (handler.GetName() == StringTable.Get(-1932938049) || handler.GetName() == StringTable.Get(-1932937359))
        {
            if (handler.AddArgument(FallbackSelector.TryCreate(cursor)))
            {
                return handler;
            }
        }

        if (handler.GetName() == StringTable.Get(-1932938067) || handler.GetName() == StringTable.Get(-1932937405))
        {
            if (handler.AddArgument(FallbackSelector.TryCreate(cursor)) && handler.AddArgument(FallbackSelector.TryCreate(cursor)))
            {
                return handler;
            }
        }

        if (handler.GetName() == StringTable.Get(-1932937380))
        {
            if (handler.AddArgument(ComparisonNode.ReadComparison(cursor)) && handler.AddArgument(FallbackSelector.TryCreate(cursor)) && handler.AddArgument(FallbackSelector.TryCreate(cursor)))
            {
                return handler;
            }

            // The message detail depends on how many arguments were collected before the chain
            // stopped: none, one, or more.
            detail = handler.GetArguments().Count == 0 ? StringTable.Get(-1932937251) : handler.GetArguments().Count == 1 ? StringTable.Get(-1932937424) : StringTable.Get(-1932937449);
        }

        if (handler.GetName() == StringTable.Get(-1932937371))
        {
            return handler;
        }

        cursor.Warn(StringTable.Get(-1932937221) + handler.GetName().ToUpperInvariant() + "dje_zV07RARGYG65IP4G_xw7k2kthzsc9w4r4nx03dpmfowupk" + detail);
        cursor.Reset(start);
        return null;
    }

    public override EvalResult ExecuteCore(ReflowContext context)
    {
        // Matching uses the upper-cased name, so a table entry matches only if it equals that
        // upper-case form.
        string name = GetName().ToUpperInvariant();
        if (name == StringTable.Get(-1932938049))
        {
            return context.Source.ResolveValue(context);
        }

        if (name == StringTable.Get(-1932937380))
        {
            return context.Source.ResolveValues(context, GetArguments());
        }

        return context.Source.ResolveDefault(context);
    }
}
