sealed class Prober : FieldNode
{
    private Prober()
    {
    }
    public static Prober TryParse(TextCursor a)
    {
        int b = a.GetPosition();
        Prober d = new Prober();
        // Both parts must parse in order; otherwise the cursor is rewound for other alternatives.
        if (d.AddChild(Scanner.Parse(a)) && d.AddChild(Locator.Parse(a)))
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
