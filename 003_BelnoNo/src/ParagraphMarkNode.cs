internal sealed class ParagraphMarkNode : DocumentNode
{
    private ParagraphMarkNode()
    {
    }

    /// <summary>
    /// Expects a keyword followed by a text run. A keyword without a run records an error, and the
    /// reader is rewound on every failure.
    /// </summary>
    public static ParagraphMarkNode TryCreate(ParseContext context)
    {
        int reader = context.ecw();
        ParagraphMarkNode lineBreak = new ParagraphMarkNode();
        if (DocumentNode.bau(context, StringTable.ajq(1755494201)))
        {
            if (lineBreak.bbd(TextRunNode.TryCreate(context)))
            {
                return lineBreak;
            }

            context.edc(StringTable.ajq(1755494176));
        }

        context.ecx(reader);
        return null;
    }
}
