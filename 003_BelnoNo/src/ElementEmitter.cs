/// <summary>
/// Appends layout commands to context.eea in a fixed order that depends on the mode and on which
/// fields are set. Full mode first adds one PaddingCommand each for Borders and Indentation. After
/// a LineBreakCommand, Numbering outside Frame mode adds one padding and skips Frame, Margins,
/// Shading and TextBox. Otherwise each of those adds a padding, except TextBox, which adds a line
/// break and a TextBoxCommand. A line break, a padding for Tabs and a last line break follow, so
/// every call emits at least three line breaks.
/// </summary>
internal sealed class ElementEmitter
{
    public MarginsInfo Margins;
    public BordersInfo Borders;
    public ShadingInfo Shading;
    public IndentInfo Indentation;
    public TextBoxInfo TextBox;
    public NumberingInfo Numbering;
    public TabsInfo Tabs;
    public ScaledElement Frame;

    public void Emit(RenderContext context, EmitMode mode)
    {
        if (mode == EmitMode.Full)
        {
            if (this.Borders != null)
            {
                context.eea.Add(new PaddingCommand());
            }

            if (this.Indentation != null)
            {
                context.eea.Add(new PaddingCommand());
            }
        }

        context.eea.Add(new LineBreakCommand());
        if (mode != EmitMode.Frame && this.Numbering != null)
        {
            context.eea.Add(new PaddingCommand());
        }
        else
        {
            if (this.Frame != null)
            {
                context.eea.Add(new PaddingCommand());
            }

            if (this.Margins != null)
            {
                context.eea.Add(new PaddingCommand());
            }

            if (this.Shading != null)
            {
                context.eea.Add(new PaddingCommand());
            }

            if (this.TextBox != null)
            {
                context.eea.Add(new LineBreakCommand());
                context.eea.Add(new TextBoxCommand(this.TextBox));
            }
        }

        context.eea.Add(new LineBreakCommand());
        if (this.Tabs != null)
        {
            context.eea.Add(new PaddingCommand());
        }

        context.eea.Add(new LineBreakCommand());
    }

    public enum EmitMode
    {
        Full = 0,
        Partial = 1,
        Frame = 2
    }
}
