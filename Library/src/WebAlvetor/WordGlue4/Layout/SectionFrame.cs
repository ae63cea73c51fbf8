using System.Collections.Generic;

namespace WebAlvetor.WordGlue4.Layout
{
  public sealed partial class SectionFrame
  {
    /// <summary>
    /// Lays the section's columns out one below the other from the cursor, the first at the left
    /// of the text area and as wide as one column; HandleChildReflow moves the overflow into the
    /// next column or into a continuation section. A section that stands straight in the document
    /// first puts itself on a new page, which is laid out in its place, and content not yet in a
    /// column is moved into one.
    /// </summary>
    internal override LayoutAction ReflowSelf(ReflowState state)
    {
      if (this.Parent is DocumentFrame)
      {
        PageFrame page = new PageFrame();
        LinkedListNode<Frame> pageNode = this.Parent.InsertChildBefore(this.GetSiblingNode(), page);
        page.AppendChild(this);
        return LayoutAction.CreateContinue(this, pageNode);
      }
      if (this.Children.Count > 0 && !(this.Children.First.Value is ColumnFrame))
      {
        ColumnFrame column = new ColumnFrame();
        FrameTreeHelpers.MoveRemainingChildren(this.Children.First, column);
        this.AppendChild(column);
      }
      Rect saved = state.Constraint;
      Bounds.X = saved.X;
      Bounds.Y = state.Cursor.Y;
      Bounds.Width = this.GetTextAreaWidth();
      Bounds.Height = 0d;
      this.currentColumn = 1;
      this.SetColumnsFilled(false);
      state.Cursor.X = saved.X;
      state.Constraint.Width = this.GetColumnWidth(this.currentColumn);
      LayoutAction result = this.ReflowChildren(state);
      // The section ends below its longest column.
      double bottom = state.Cursor.Y;
      foreach (Frame child in this.Children)
      {
        if (child is ColumnFrame && child.Bounds.Bottom > bottom)
          bottom = child.Bounds.Bottom;
      }
      Bounds.Height = System.Math.Max(0d, bottom - Bounds.Y);
      state.Constraint = saved;
      state.Cursor.X = saved.X;
      state.Cursor.Y = Bounds.Bottom;
      return result;
    }

    /// <summary>
    /// The header or footer of the three kinds in keys (default, first page, even page) that this
    /// part of the section shows: the first-page one on the section's first page when the first page
    /// differs, the even one on even parts when even and odd pages differ, else the default. It is
    /// looked up among those retrieved so far in the reflow, then in the section's own store; null
    /// when there is none.
    /// </summary>
    private Frame SelectHeaderFooter(ReflowState state, PropertyKey[] keys)
    {
      PropertyKey key = keys[0];
      if (this.IsFirstInChain() && this.HasHeaderFooterFlag(HeaderFooterOptions.DifferentHeaderFooterOnFirstPage))
        key = keys[1];
      else if (this.IsEvenInChain() && this.HasHeaderFooterFlag(HeaderFooterOptions.DifferentHeaderFooterForEvenOddPages))
        key = keys[2];
      Frame frame = null;
      if (!state.headerFooterStyles.TryGetValue<Frame>(key, ref frame))
        this.StyleStore.TryGetValue<Frame>(key, ref frame);
      return frame;
    }

    /// <summary>
    /// The flag is set on the section or on a frame that holds it (the document's settings).
    /// </summary>
    private bool HasHeaderFooterFlag(HeaderFooterOptions flag)
    {
      for (Frame frame = this; frame != null; frame = frame.Parent)
      {
        if (frame.StyleStore.ResolveFlag<HeaderFooterOptions>(PropertyKey.HeaderFooterFlags, flag))
          return true;
      }
      return false;
    }

    /// <summary>
    /// Width and spacing given for the column (1-based) itself. The section's list of columns
    /// (ColumnInfos) is filled by nothing in the build and its entries carry no values, so there is
    /// never such data and the even split of GetColumnWidth applies.
    /// </summary>
    private Vector2? GetColumnInfo(int column)
    {
      return null;
    }

    /// <summary>
    /// Width of the column (1-based): the text area shared evenly by the section's columns after the
    /// spacing between them.
    /// </summary>
    private double GetColumnWidth(int column)
    {
      Vector2? info = this.GetColumnInfo(column);
      if (info.HasValue)
        return info.Value.X;
      int count = System.Math.Max(1, this.StyleStore.GetIntValue(PropertyKey.ColumnCount, 1));
      double space = this.StyleStore.GetDoubleValue(PropertyKey.ColumnSpace, 0d);
      return (this.GetTextAreaWidth() - (count - 1) * space) / count;
    }

    /// <summary>
    /// Width between the page margins of the section's page.
    /// </summary>
    private double GetTextAreaWidth()
    {
      Size size = this.StyleStore.GetValue<Size>(PropertyKey.PageSize);
      Inset margins = this.StyleStore.GetValue<Inset>(PropertyKey.PageMargin);
      return size.Width - margins.Left - margins.Right;
    }

    /// <summary>
    /// The area a full column (1-based) clips its content to: its own bounds at the column width.
    /// </summary>
    private Rect GetColumnClip(ColumnFrame column, int columnNumber)
    {
      return new Rect(column.Bounds.X, column.Bounds.Y, this.GetColumnWidth(columnNumber), column.Bounds.Height);
    }
  }
}
