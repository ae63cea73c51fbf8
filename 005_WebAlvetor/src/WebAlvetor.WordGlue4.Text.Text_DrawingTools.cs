/// <summary>
/// Draws chart text. The constructor has the reader build text blocks for the given bounds and area
/// and keeps the Graphics object, and Render draws each block with that Graphics and the rendering
/// context.
/// </summary>
internal sealed class TextRenderer : LayoutElement
{
  private System.Collections.Generic.List<TextBlock> textBlocks;
  private System.Drawing.Graphics graphics;

  public TextRenderer(
    System.Drawing.Graphics graphics,
    ChartXmlReader reader,
    WebAlvetor.WordGlue4.Rect bounds,
    WebAlvetor.WordGlue4.Rect area,
    System.Collections.Generic.Dictionary<string, WebAlvetor.WordGlue4.Rendering.Font> fonts)
    : base(bounds, reader)
  {
    this.SetTextBlocks(reader.BuildTextBoxes(bounds, area));
    this.SetGraphics(graphics);
  }

  private System.Collections.Generic.List<TextBlock> GetTextBlocks()
  {
    return this.textBlocks;
  }

  private void SetTextBlocks(System.Collections.Generic.List<TextBlock> value)
  {
    this.textBlocks = value;
  }

  private System.Drawing.Graphics GetGraphics()
  {
    return this.graphics;
  }

  private void SetGraphics(System.Drawing.Graphics value)
  {
    this.graphics = value;
  }

  public override void Render(
    WebAlvetor.WordGlue4.Rendering.IRenderingContext context)
  {
    if (this.GetTextBlocks() == null)
      return;
    for (int index = 0; index < this.GetTextBlocks().Count; ++index)
    {
      // Each block is replaced in the list by a new one built from parts of the old one, with one
      // part passed through BrushFactory. The rebuilt block therefore stays in the list, and the
      // next Render starts from it.
      this.GetTextBlocks()[index] = new TextBlock(this.GetTextBlocks()[index].apa(), BrushFactory.bhq(this.GetTextBlocks()[index].apc()), this.GetTextBlocks()[index].apg());
      this.GetTextBlocks()[index].apq(this.GetGraphics());
      this.GetTextBlocks()[index].apm(context, this.GetGraphics(), StringTable.cin(301783519), StringTable.cin(301796342));
    }
  }
}
