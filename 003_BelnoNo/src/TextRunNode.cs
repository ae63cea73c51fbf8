internal sealed class TextRunNode : DocumentNode
{
    private TextRunNode()
    {
    }

    /// <summary>
    /// Tries a segment parse, then a fallback parse, rewinding before each attempt and again on
    /// failure so nothing is consumed when null is returned.
    /// </summary>
    public static TextRunNode TryCreate(ParseContext context)
    {
        int reader = context.ecw();
        context.ecx(reader);
        TextRunNode tab1 = new TextRunNode();
        if (tab1.bbd(SegmentParser.eof(context)))
        {
            return tab1;
        }

        context.ecx(reader);
        TextRunNode tab2 = new TextRunNode();
        if (tab2.bbf(DocumentNode.baz(context)))
        {
            return tab2;
        }

        context.ecx(reader);
        return null;
    }
}
