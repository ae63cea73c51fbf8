#pragma warning disable CS1591
internal sealed class IdentifierNode : Expression
{
    private IdentifierNode()
    {
    }

    public static IdentifierNode Read(SourceCursor a)
    {
        int b = a.Position();
        IdentifierNode node = new IdentifierNode();
        // Needs the prefix token, a name that alf accepts, and a name not starting with any of
        // three excluded prefixes. Otherwise the cursor is handed back through SetPosition.
        if (Expression.aku(a, StringTable.dtg(-1933039262)) && node.alf(Expression.akz(a)) && !node.akm().StartsWith(StringTable.dtg(-1932937480)) && !node.akm().StartsWith(StringTable.dtg(-1932938939)) && !node.akm().StartsWith(StringTable.dtg(-1932948709)))
        {
            Expression.aks(a);
            // A backslash right after the name leaves the node with no FallbackSelector argument.
            if (Expression.akt(a) != '\\')
            {
                node.ale(FallbackSelector.TryCreate(a));
            }

            return node;
        }

        a.SetPosition(b);
        return null;
    }
}
#pragma warning restore CS1591
