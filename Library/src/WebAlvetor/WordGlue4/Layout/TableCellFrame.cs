namespace WebAlvetor.WordGlue4.Layout
{
  public sealed partial class TableCellFrame
  {
    private bool IsFirstInRow()
    {
      return this.GetSiblingNode() == null || this.GetSiblingNode().Previous == null;
    }

    private bool IsLastInRow()
    {
      return this.GetSiblingNode() == null || this.GetSiblingNode().Next == null;
    }

    private BorderLine GetLeftBorder()
    {
      return this.StyleStore.GetValue<BorderLine>(PropertyKey.TableCellBorderLeft, null);
    }

    private BorderLine GetRightBorder()
    {
      return this.StyleStore.GetValue<BorderLine>(PropertyKey.TableCellBorderRight, null);
    }

    /// <summary>
    /// How the cell takes part in a vertical merge: None, Restart (it starts one) or Continue (it
    /// is covered by the cell above).
    /// </summary>
    internal NumberingContinuation GetVerticalMerge()
    {
      return this.StyleStore.GetValue<NumberingContinuation>(PropertyKey.TableCellVerticalMerge, NumberingContinuation.None);
    }

    /// <summary>
    /// Draws the cell's content and then its borders from the table's border grid.
    /// </summary>
    private protected override void RenderSelf(WebAlvetor.WordGlue4.Rendering.IRenderingContext context, RenderContext renderContext)
    {
      base.RenderSelf(context, renderContext);
      if (this.GetTable().CellGrid != null)
      {
        this.DrawSpannedBorders(context, renderContext);
      }
    }
  }
}
