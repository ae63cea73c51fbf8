using System;
using System.Collections.Generic;

namespace WebAlvetor.WordGlue4.Layout
{
  public sealed partial class TabFrame
  {
    /// <summary>
    /// Reaches from the cursor to the next tab stop: the paragraph's first stop past the cursor,
    /// else the next multiple of the default tab width (a tab left of the indent stops at the
    /// indent). A stop past the end of the line sends the tab to the next line, unless it may not
    /// start one there; then it ends at the line's end.
    /// </summary>
    internal override LayoutAction ReflowSelf(ReflowState state)
    {
      Bounds.X = state.Cursor.X;
      Bounds.Y = state.Cursor.Y;
      Bounds.Width = 0d;
      Bounds.Height = 0d;
      this.tabStop = this.FindTabStop(state);
      if (this.IsTabBeyondConstraint(state) && state.Cursor.X > state.Constraint.X && this.CanStartHere(state))
      {
        return LayoutAction.CreateDescend(this);
      }
      double position = Math.Min(this.GetAlignedPosition(state), state.Constraint.Right);
      Bounds.Width = Math.Max(0d, position - Bounds.X);
      state.Cursor.X = Bounds.Right;
      this.SetTabPlaced(true);
      return LayoutAction.CreateNone(this);
    }

    private TabStop FindTabStop(ReflowState state)
    {
      double offset = state.Cursor.X - this.GetTabOrigin();
      ParagraphFrame paragraph = FrameTreeHelpers.FindAncestor<ParagraphFrame>(this);
      CascadingStyleStore style = paragraph != null ? paragraph.StyleStore : this.StyleStore;
      TabStop found = null;
      TabStopList stops = style.GetValue<TabStopList>(PropertyKey.Tabs, null);
      if (stops != null)
      {
        foreach (TabStop stop in stops.GetStops())
        {
          if (stop.Tag == TabAlignment.Clear || stop.Tag == TabAlignment.Bar || stop.Offset <= offset)
            continue;
          if (found == null || stop.Offset < found.Offset)
            found = stop;
        }
      }
      if (found == null)
      {
        double width = style.GetDoubleValue(PropertyKey.DefaultTabWidth, 36d);
        found = new TabStop { Offset = width > 0d ? (Math.Floor(offset / width) + 1d) * width : offset };
      }
      return found;
    }

    /// <summary>
    /// Where tab positions are counted from: the left edge of the column, cell or floating box
    /// the tab stands in.
    /// </summary>
    private double GetTabOrigin()
    {
      Frame container = this.FindContainer();
      return container != null ? container.Bounds.X : 0d;
    }

    /// <summary>
    /// The runs after the tab on its line, up to the next tab.
    /// </summary>
    private IEnumerable<TextRunFrame> GetFollowingRuns()
    {
      for (LinkedListNode<Frame> node = this.GetSiblingNode().Next; node != null && !(node.Value is TabFrame); node = node.Next)
      {
        if (node.Value is TextRunFrame)
          yield return (TextRunFrame)node.Value;
      }
    }

    private Frame GetPreviousFrame()
    {
      LinkedListNode<Frame> node = this.GetSiblingNode();
      return node == null || node.Previous == null ? null : node.Previous.Value;
    }

    /// <summary>
    /// The position of the paragraph's left indent on the given page (mirrored indents swap on odd
    /// pages).
    /// </summary>
    private double GetIndentPosition(int page)
    {
      ParagraphFrame paragraph = FrameTreeHelpers.FindAncestor<ParagraphFrame>(this);
      return this.GetTabOrigin() + (paragraph != null ? paragraph.GetIndentLeft(page) : 0d);
    }
  }
}
