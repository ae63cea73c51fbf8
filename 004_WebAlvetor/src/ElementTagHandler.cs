/// <summary>
/// Parses and evaluates a tag drawn from a fixed list of names. Create4 marks the cursor, reads one
/// of the names and then as many arguments as that name takes. If an argument read fails, it warns
/// and rewinds the cursor to the mark, so a failed parse consumes no input. ExecuteCore opens a
/// scope on the context's target, resolves by the upper-cased name through the context's source,
/// and closes the scope in the finally block even when resolving throws.
/// </summary>
internal sealed class ElementTagHandler : ChainedHandler
{
    private ElementTagHandler(string name): base(name)
    {
    }

    public static ElementTagHandler Create4(ByteCursor a)
    {
        int b = a.Mark();
        string name = Expression.ReadName(a, new string[] { "ID", "Id", "id", "ID_{e3a6b540-76f6-11e7-95a8-00501e243a26}", "id_{e3a6b540-76f6-11e7-95a8-00501e243a26}", "iD", "Id_{e3a6b540-76f6-11e7-95a8-00501e243a26}", "target", "Target", "TARGET", "MediaType", "mediaType", "dje_zJ80WJRQE4MKMFVP_xw7k2kthzsc9w4r4nx03dpmfowupk" });
        if (name == null)
        {
            return null;
        }

        ElementTagHandler c = new ElementTagHandler(name);
        // These names take exactly one argument, while "id" takes none,
        // "Id_{e3a6b540-76f6-11e7-95a8-00501e243a26}" takes two and "target" takes three. The same
        // name in a different case can therefore need a different argument count.
        if (c.GetName() == "ID" || c.GetName() == "Id" || c.GetName() == "ID_{e3a6b540-76f6-11e7-95a8-00501e243a26}" || c.GetName() == "id_{e3a6b540-76f6-11e7-95a8-00501e243a26}" || c.GetName() == "iD" || c.GetName() == "Target" || c.GetName() == "TARGET" || c.GetName() == "MediaType" || c.GetName() == "mediaType" || c.GetName() == "dje_zJ80WJRQE4MKMFVP_xw7k2kthzsc9w4r4nx03dpmfowupk")
        {
            if (c.AddArgument(FallbackSelector.TryCreate(a)))
            {
                return c;
            }
        }
        else if (c.GetName() == "id")
        {
            return c;
        }
        else if (c.GetName() == "Id_{e3a6b540-76f6-11e7-95a8-00501e243a26}")
        {
            if (c.AddArgument(FallbackSelector.TryCreate(a)) && c.AddLastArgument(FallbackSelector.TryCreate(a)))
            {
                return c;
            }
        }
        else if (c.GetName() == "target")
        {
            if (c.AddArgument(FallbackSelector.TryCreate(a)) && c.AddArgument(FallbackSelector.TryCreate(a)) && c.AddLastArgument(FallbackSelector.TryCreate(a)))
            {
                return c;
            }
        }

        // Reached when a branch's argument reads fail: the handler is dropped and the cursor
        // rewound, so the caller gets null.
        a.Warn("dje_zQXXLNWIQVX4YMEX9_xw7k2kthzsc9w4r4nx03dpmfowupk " + c.GetName().ToUpperInvariant() + "dje_zV07RARGYG65IP4G_xw7k2kthzsc9w4r4nx03dpmfowupk");
        a.Reset(b);
        return null;
    }

    public override EvalResult ExecuteCore(ReflowContext a)
    {
        ReflowTarget l = BeginScope(a.Target);
        try
        {
            // The name is upper-cased before matching, so every spelling of a name reaches its
            // upper-case label.
            switch (GetName().ToUpperInvariant())
            {
                // Any spelling of the name, such as "iD" or "id", arrives here after upper-casing
                // and yields an empty result.
                case "ID":
                    return EvalResult.Empty();

                case "Id":
                    return EvalResult.Empty();

                case "ID_{E3A6B540-76F6-11E7-95A8-00501E243A26}":
                    return a.Source.ResolveTag(a);

                // Both "target" with three arguments and "Target" with one land here after
                // upper-casing.
                case "TARGET":
                    return a.Source.ResolveMarker(a);

                case "MEDIATYPE":
                    // Yields the target's first label, or an empty string when it has no labels.
                    return EvalResult.FromText(a, a.Target.Labels.Count > 0 ? a.Target.Labels[0] : string.Empty);

                default:
                    return a.Source.ResolveDefault(a);
            }
        }
        finally
        {
            EndScope(a.Target, l);
        }
    }
}
