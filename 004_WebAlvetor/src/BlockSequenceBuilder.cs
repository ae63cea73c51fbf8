internal sealed partial class BlockSequenceBuilder
{
    public Graphics2 Graphics;
    public ExtendedPayload Shading;
    public FrameBlock FrameBlock;
    public Numbering Numbering;
    public Tail Tail;
    public Body Body;
    public Footnote Footnote;
    public Table Table;

    public BlockSequenceBuilder()
    {
    }

    /// <summary>
    /// Appends items to list.Items in a fixed order: Shading and Numbering handlers (Full mode
    /// only, each when set), a Break2, then either the Body handler or the Table, Graphics,
    /// FrameBlock and Tail group, a Break2, an optional Footnote handler and a closing Break2.
    /// </summary>
    public void EmitBlocks(ElementList list, BlockSequenceBuilder.LayoutMode mode)
    {
        if (mode == BlockSequenceBuilder.LayoutMode.Full)
        {
            if (Shading != null)
            {
                list.Items.Add(new RequestHandler());
            }
            if (Numbering != null)
            {
                list.Items.Add(new RequestHandler());
            }
        }
        list.Items.Add(new Break2());
        // Body is used only outside Expanded mode; in Expanded mode, or when Body is null, the
        // group below is used instead. Example: Full mode with only Tail set yields Break2,
        // Break2, Wrapper, Break2, Break2.
        if (mode != BlockSequenceBuilder.LayoutMode.Expanded && Body != null)
        {
            list.Items.Add(new RequestHandler());
        }
        else
        {
            if (Table != null)
            {
                list.Items.Add(new RequestHandler());
            }
            if (Graphics != null)
            {
                list.Items.Add(new RequestHandler());
            }
            if (FrameBlock != null)
            {
                list.Items.Add(new RequestHandler());
            }
            if (Tail != null)
            {
                list.Items.Add(new Break2());
                list.Items.Add(new Wrapper(Tail));
            }
        }
        list.Items.Add(new Break2());
        if (Footnote != null)
        {
            list.Items.Add(new RequestHandler());
        }
        list.Items.Add(new Break2());
    }
}
