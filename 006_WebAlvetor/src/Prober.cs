/// <summary>
/// Parses a Scanner followed by a NamedStringRecord as children; if either fails, the cursor
/// returns to its start and null is returned.
/// </summary>
sealed class Prober : TreeNode
{
    private Prober()
    {
    }
    public static Prober TryParse(SourceCursor a)
    {
        int b = a.Position();
        Prober d = new Prober();
        if (d.TryAddChild(Scanner.Parse(a)) && d.TryAddChild(NamedStringRecord.FromSource(a)))
        {
            return d;
        }
        else
        {
            a.SetPosition(b);
            return null;
        }
    }
}
