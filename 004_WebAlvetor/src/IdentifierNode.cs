#pragma warning disable CS1591
internal sealed class IdentifierNode : TreeNode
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
        if (TreeNode.Match(a, StringTable.dtg(-1933039262)) && node.TrySetText(TreeNode.ReadToken(a)) && !node.GetText().StartsWith(StringTable.dtg(-1932937480)) && !node.GetText().StartsWith(StringTable.dtg(-1932938939)) && !node.GetText().StartsWith(StringTable.dtg(-1932948709)))
        {
            TreeNode.SkipWhitespace(a);
            // A backslash right after the name leaves the node with no AlternativeMatcher argument.
            if (TreeNode.PeekChar(a) != '\\')
            {
                node.TryAddOptionalChild(AlternativeMatcher.Parse(a));
            }

            return node;
        }

        a.SetPosition(b);
        return null;
    }
}
#pragma warning restore CS1591
