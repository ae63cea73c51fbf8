/*
 * Lays out and draws frames for sections, tabs and tables as they flow through a ReflowState.
 * SectionFrame moves the cursor from column to column and splits itself into a style-copying
 * continuation once its columns run out or a break anchored at TableRow or deeper arrives.
 * TabFrame works out where a tab lands against its tab stop and the indent, and draws leader
 * characters. Tables flow through TableFrame, TableRowFrame and TableCellFrame: a cell places
 * itself at the row cursor and asks for a TableRow break when it overflows, and a row keeps
 * vertically merged cells in the top of state.tableCache so they can be reflowed or carried into a
 * new row. Cursor, Constraint, continuation, spaceAfter and tableCache are the shared state these
 * methods read and change.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace WebAlvetor.WordGlue4.Layout;

public sealed partial class SectionFrame : WebAlvetor.WordGlue4.Layout.Frame
  {
    /// <summary>
    /// Zero-based index of the column being filled. AdvanceColumn increments it, and
    /// HandleChildReflow compares it with ColumnCount to decide when the section must split.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int currentColumn;
    /// <summary>
    /// While true, HandleChildReflow stops advancing columns. It is read through IsColumnsFilled
    /// and written only through SetColumnsFilled.
    /// </summary>
    private bool columnsFilled;
    public SectionFrame()
      {
      }
    private bool IsFirstInChain()
      {
        return this.GetBackwardContinuation() == null;
      }
    /// <summary>
    /// Counts this frame plus every backward continuation. A section standing alone gives 1
    /// (false), and one with a single predecessor gives 2 (true).
    /// </summary>
    private bool IsEvenInChain()
      {
        int count = 0;
        for (WebAlvetor.WordGlue4.Layout.Frame frame = this; frame != null; frame = frame.GetBackwardContinuation())
          {
            count++;
          }
        return count % 2 == 0;
      }
    /// <summary>
    /// Passes the three header keys in the order default, first page, even page, and
    /// SelectHeaderFooter chooses among them using state.
    /// </summary>
    internal WebAlvetor.WordGlue4.Layout.Frame GetHeaderFrame(WebAlvetor.WordGlue4.Layout.ReflowState state)
      {
        return this.SelectHeaderFooter(state, new PropertyKey[] { PropertyKey.HeaderDefault, PropertyKey.HeaderFirstPage, PropertyKey.HeaderEvenPage });
      }
    /// <summary>
    /// Same as GetHeaderFrame, with the three footer keys in the same order.
    /// </summary>
    internal WebAlvetor.WordGlue4.Layout.Frame GetFooterFrame(WebAlvetor.WordGlue4.Layout.ReflowState state)
      {
        return this.SelectHeaderFooter(state, new PropertyKey[] { PropertyKey.FooterDefault, PropertyKey.FooterFirstPage, PropertyKey.FooterEvenPage });
      }
    /// <summary>
    /// A ColumnCount of 0 or 1 counts as a single column.
    /// </summary>
    internal bool HasMultipleColumns()
      {
        return (this.GetColumnCount() > 1);
      }
    private int GetColumnCount()
      {
        return this.StyleStore.GetIntValue(PropertyKey.ColumnCount);
      }
    /// <summary>
    /// Distance from the left edge of one column to the next. When GetColumnInfo yields a vector, X
    /// + Y is used (X 200 and Y 20 give 220). Otherwise the column's own width plus the
    /// section-wide ColumnSpace is used.
    /// </summary>
    private double GetColumnAdvance(int column)
      {
        Vector2? info = this.GetColumnInfo(column);
        if (!info.HasValue)
          {
            return this.GetColumnWidth(column) + this.StyleStore.GetDoubleValue(PropertyKey.ColumnSpace);
          }
        return info.Value.X + info.Value.Y;
      }
    /// <summary>
    /// Splits the text area evenly, so a width of 600 over 3 columns gives 200.
    /// </summary>
    private double GetAverageColumnWidth()
      {
        return this.GetTextAreaWidth() / this.GetColumnCount();
      }
    internal bool IsColumnsFilled()
      {
        return this.columnsFilled;
      }
    private void SetColumnsFilled(bool value)
      {
        this.columnsFilled = value;
      }
    /// <summary>
    /// Copies every StyleStore value from other, so a split section keeps its column and header
    /// settings.
    /// </summary>
    internal void CopyStyleFrom(WebAlvetor.WordGlue4.Layout.SectionFrame other)
      {
        this.StyleStore.CopyFrom(other.StyleStore);
      }
    /// <summary>
    /// OriginalSelf always points at the first frame of the chain: when this is itself a
    /// continuation, its OriginalSelf is reused rather than this. The new section shares the style
    /// link and gets a copy of the StyleStore.
    /// </summary>
    private WebAlvetor.WordGlue4.Layout.SectionFrame CreateContinuation()
      {
        WebAlvetor.WordGlue4.Layout.SectionFrame section = new WebAlvetor.WordGlue4.Layout.SectionFrame() { OriginalSelf = this.OriginalSelf != null ? this.OriginalSelf : this };
        section.SetStyleLink(this.GetStyleLink());
        section.CopyStyleFrom(this);
        return section;
      }
    /// <summary>
    /// Moves the reflow region into the next column, but only when the sibling just before frame is
    /// a ColumnFrame. In every other case, including no previous sibling, nothing changes.
    /// </summary>
    private void AdvanceColumn(WebAlvetor.WordGlue4.Layout.ReflowState state, WebAlvetor.WordGlue4.Layout.Frame frame)
      {
        System.Collections.Generic.LinkedListNode<WebAlvetor.WordGlue4.Layout.Frame> previous = frame.GetSiblingNode().Previous;
        WebAlvetor.WordGlue4.Layout.ColumnFrame column = previous == null ? null : previous.Value as WebAlvetor.WordGlue4.Layout.ColumnFrame;
        if (column == null)
          {
            return;
          }
        // Shifts the constraint by the advance of the column being left. With the constraint at 72
        // and an advance of 220, X becomes 292, and the cursor jumps there and back up to the
        // section's top.
        state.Constraint.X += this.GetColumnAdvance(this.currentColumn);
        state.Cursor.X = state.Constraint.X;
        state.Cursor.Y = Bounds.Y;
        // Bottom is read before and after Y moves. If moving Y pushes Bottom down, Height is cut
        // by that amount so the column keeps the old bottom limit. A Bottom that moves up is left
        // as it is.
        double oldBottom = state.Constraint.Bottom;
        state.Constraint.Y = state.Cursor.Y;
        state.Constraint.Height -= System.Math.Max(0d, state.Constraint.Bottom - oldBottom);
        // The clip is computed for the column being left, so it must come before currentColumn is
        // incremented.
        column.clipRect = new Rect?(this.GetColumnClip(column, this.currentColumn));
        this.currentColumn++;
        // The width is taken for the new column index, after the increment.
        state.Constraint.Width = this.GetColumnWidth(this.currentColumn);
        state.sectionState.columnsAdvanced++;
      }
    /// <summary>
    /// A continuation section is inserted before node when the pending break is anchored at
    /// TableRow or deeper, or when every column has been used. Otherwise the section may move to
    /// the next column and reports no action.
    /// </summary>
    private protected override LayoutAction HandleChildReflow(WebAlvetor.WordGlue4.Layout.ReflowState state, System.Collections.Generic.LinkedListNode<WebAlvetor.WordGlue4.Layout.Frame> node)
      {
        if (state.continuation.Anchor >= LayoutScope.TableRow || this.currentColumn >= this.StyleStore.GetIntValue(PropertyKey.ColumnCount))
          {
            return this.ReflowInsertBefore(this.CreateContinuation(), node);
          }
        if (!this.IsColumnsFilled())
          {
            this.AdvanceColumn(state, node.Value);
          }
        return LayoutAction.CreateNone(this);
      }
    /// <summary>
    /// Builds the same kind of continuation as CreateContinuation, including the StyleStore copy.
    /// </summary>
    protected override Frame NewSelf()
      {
        WebAlvetor.WordGlue4.Layout.SectionFrame section = new WebAlvetor.WordGlue4.Layout.SectionFrame() { OriginalSelf = this.OriginalSelf != null ? this.OriginalSelf : this };
        section.SetStyleLink(this.GetStyleLink());
        section.CopyStyleFrom(this);
        return section;
      }
  }

public sealed partial class TabFrame : WebAlvetor.WordGlue4.Layout.Frame
  {
    /// <summary>
    /// May be null. HasLeader and RenderSelf check for that, but GetTabPosition and
    /// GetAlignedPosition read it directly, so their callers need a tab stop set.
    /// </summary>
    private TabStop tabStop;
    private bool tabPlaced;
    public TabFrame()
      {
      }
    internal TabStop GetTabStop()
      {
        return this.tabStop;
      }
    internal bool IsTabPlaced()
      {
        return this.tabPlaced;
      }
    internal void SetTabPlaced(bool value)
      {
        this.tabPlaced = value;
      }
    private bool HasLeader()
      {
        // A leader exists only when a tab stop is set and its Tag, cast to int, is not zero.
        return this.tabStop != null && (int) this.tabStop.Tag != 0;
      }
    private double GetTabPosition()
      {
        // Absolute position is the origin plus the stop's offset, so an origin of 72 and an offset
        // of 144 give 216.
        return this.GetTabOrigin() + this.tabStop.Offset;
      }
    internal bool IsTabBeyondConstraint(WebAlvetor.WordGlue4.Layout.ReflowState state)
      {
        // A position exactly at the right edge already counts as beyond.
        return (this.GetTabPosition() >= state.Constraint.Right);
      }
    /// <summary>
    /// Only the first non-empty following run decides the result. When there are no runs, or all of
    /// them are empty, the result is false.
    /// </summary>
    private bool FollowingTextStartsWithNormal()
      {
        foreach (WebAlvetor.WordGlue4.Layout.TextRunFrame run in this.GetFollowingRuns())
          {
            if (!run.IsEmptyRun())
              {
                return run.StartsWithNormal();
              }
          }
        return false;
      }
    private bool CanStartHere(WebAlvetor.WordGlue4.Layout.ReflowState state)
      {
        // With a break allowance set, a tab may always begin here.
        if (state.canBreak)
          {
            return true;
          }
        // Without a break allowance, a tab may start only when GetPreviousFrame() is null, or when it is the
        // second child and CanSelectFrame accepts GetPreviousFrame().
        return this.GetPreviousFrame() == null || this.GetSiblingNode().Previous.Previous == null && FrameTreeHelpers.CanSelectFrame(this.GetPreviousFrame());
      }
    private double GetAlignedPosition(WebAlvetor.WordGlue4.Layout.ReflowState state)
      {
        double position = this.GetTabPosition();
        double indent = this.GetIndentPosition(state.sectionState.columnCount);
        // When the tab starts left of the indent, it either snaps to the indent or, if IsClosed is set,
        // takes the nearer of the two.
        if (Bounds.Left < indent)
          {
            // Example: with a tab position of 300 and an indent of 360, IsClosed gives 300, and
            // otherwise the result is 360.
            if (this.tabStop.IsClosed)
              {
                position = System.Math.Min(position, indent);
              }
            else
              {
                position = indent;
              }
          }
        return position;
      }
    /// <summary>
    /// Climbs to the nearest table cell, column or box ancestor. A BoxFrame whose position mode is
    /// 0 or relative is passed over and the search continues above it. The first cell, column or
    /// differently positioned box ends the search. A null ancestor also ends the loop, and null is
    /// returned.
    /// </summary>
    private WebAlvetor.WordGlue4.Layout.Frame FindContainer()
      {
        WebAlvetor.WordGlue4.Layout.Frame container = this;
        ShapePositioning flow;
        do
          {
            container = FrameTreeHelpers.FindAncestorOfTypes(container, new System.Type[] { typeof(TableCellFrame), typeof(ColumnFrame), typeof(BoxFrame) });
            if (!(container is BoxFrame))
              {
                break;
              }
            flow = FrameTreeHelpers.GetPositionMode(container);
          }
        while ((int) flow == 0 || FrameTreeHelpers.IsRelativePosition(flow));
        return container;
      }
    private WebAlvetor.WordGlue4.Rendering.TextRun CreateLeaderRun(FontCache2 fonts)
      {
        WebAlvetor.WordGlue4.Rendering.TextRun run = StyleDefaults.CreateTextRun(this, fonts, this.GetStyleLink(), this.StyleStore, 0d);
        double charWidth = run.GetMetrics().MeasureChar(this.tabStop.Marker);
        // Repeats the marker enough times to fill the frame's width. A width of 100 and a marker
        // width of 8 give 12.5, which Convert.ToInt32 rounds to even, so 12 characters.
        run.SetText(new string(this.tabStop.Marker, System.Convert.ToInt32(Bounds.Width / charWidth)));
        return run;
      }
    private protected override void RenderSelf(WebAlvetor.WordGlue4.Rendering.IRenderingContext context, RenderContext renderContext)
      {
        // The leader is drawn only when a tab stop exists, the frame starts right of the indent,
        // and the stop's Owner equals TabLeader value 1. The arrow depends only on the DrawTabs
        // option.
        if (this.tabStop != null && Bounds.Left > this.GetIndentPosition(renderContext.NestingLevel) && this.tabStop.Owner == (TabLeader) 1)
          {
            context.DrawText(this.CreateLeaderRun(renderContext.resources), Bounds.Position);
          }
        if (renderContext.Options.DrawTabs)
          {
            BorderRendering.DrawArrow(context, Bounds);
          }
      }
    /// <summary>
    /// Tab frames have no children to split, so any call here throws.
    /// </summary>
    private protected override LayoutAction HandleChildReflow(WebAlvetor.WordGlue4.Layout.ReflowState state, System.Collections.Generic.LinkedListNode<WebAlvetor.WordGlue4.Layout.Frame> node)
      {
        throw new System.Exception(ResourceStrings.GetString(-1833384095));
      }
    protected override Frame NewSelf()
      {
        // Unlike SectionFrame.NewSelf, this copies only the style link, not the StyleStore values.
        WebAlvetor.WordGlue4.Layout.TabFrame tab = new WebAlvetor.WordGlue4.Layout.TabFrame() { OriginalSelf = this.OriginalSelf != null ? this.OriginalSelf : this };
        tab.SetStyleLink(this.GetStyleLink());
        return tab;
      }
  }

public sealed partial class TableCellFrame : WebAlvetor.WordGlue4.Layout.Frame
  {
    /// <summary>
    /// Grid column of the cell. DrawSpannedBorders starts from it, and CreateCellForColumn sets it.
    /// </summary>
    internal int columnIndex;
    /// <summary>
    /// Added to the row cursor X when the cell is placed.
    /// </summary>
    internal double leftOffset;
    /// <summary>
    /// Width before cell-spacing margins are subtracted in ReflowSelf.
    /// </summary>
    internal double cellWidth;
    /// <summary>
    /// Index into the table's CellGrid; DrawSpannedBorders checks it against the grid size.
    /// </summary>
    internal int rowIndex;
    /// <summary>
    /// Starts at int.MaxValue, so the first overflow may break. After each overflow it holds the
    /// descendant count then, and a later overflow breaks only with fewer descendants. A repeat
    /// with the same count logs instead of breaking again.
    /// </summary>
    private int keepTogetherDepth = 2147483647;
    public TableCellFrame()
      {
        this.GetLayoutState().KeepWhenEmpty = true;
      }
    public override string Summary
      {
        get
          {
            // Extends the base summary with DescribeSelf placed between two resource strings.
            return base.Summary + ResourceStrings.GetString(-1833384073) + this.DescribeSelf() + ResourceStrings.GetString(-1833349099);
          }
      }
    private TableFrame GetTable()
      {
        // Both casts assume the cell sits in a TableRowFrame inside a TableFrame, and they throw
        // if the tree has another shape.
        return (TableFrame) this.GetRow().Parent;
      }
    private TableRowFrame GetRow()
      {
        return (TableRowFrame) this.Parent;
      }
    internal Inset GetSpacingInset()
      {
        double? spacing = this.StyleStore.GetNullableDouble(PropertyKey.TableCellSpacing);
        double left = 0d;
        double right = 0d;
        double top = 0d;
        double bottom = 0d;
        // Without TableCellSpacing, all four sides stay zero.
        if (spacing.HasValue)
          {
            // Spacing is doubled on a side where IsFirstInRow() (left) or IsLastInRow() (right) holds. With spacing
            // 2 that side gets 4 and the other gets 2. Top and bottom always take the single
            // value.
            left += this.IsFirstInRow() ? spacing.Value * 2d : spacing.Value;
            right += this.IsLastInRow() ? spacing.Value * 2d : spacing.Value;
            top = spacing.Value;
            bottom = top;
          }
        return new Inset(left, right, top, bottom);
      }
    internal Inset GetSpacingOffset()
      {
        // Half the total width of each side border, so a 3-point left border gives 1.5. Top and
        // bottom are zero.
        double left = BorderLine.TotalWidth(this.GetLeftBorder()) / 2d;
        double right = BorderLine.TotalWidth(this.GetRightBorder()) / 2d;
        return new Inset(left, right, 0d, 0d);
      }
    private Inset GetPadding()
      {
        double left = this.StyleStore.GetDoubleValue(PropertyKey.TableCellPaddingLeft);
        double right = this.StyleStore.GetDoubleValue(PropertyKey.TableCellPaddingRight);
        double top = this.StyleStore.GetDoubleValue(PropertyKey.TableCellPaddingTop);
        double bottom = this.StyleStore.GetDoubleValue(PropertyKey.TableCellPaddingBottom);
        return new Inset(left, right, top, bottom);
      }
    internal override LayoutAction ReflowSelf(WebAlvetor.WordGlue4.Layout.ReflowState state)
      {
        // Trailing paragraphs for which IsEmptyParagraph() holds are removed, one at a time from the end. The
        // loop stops when the one before the last is a paragraph, when the last is not a
        // paragraph, or when the last carries a structured document tag. A single child is never
        // removed.
        while (this.Children.Count > 1)
          {
            WebAlvetor.WordGlue4.Layout.ParagraphFrame previous = this.Children.Last.Previous.Value as WebAlvetor.WordGlue4.Layout.ParagraphFrame;
            WebAlvetor.WordGlue4.Layout.ParagraphFrame last = this.Children.Last.Value as WebAlvetor.WordGlue4.Layout.ParagraphFrame;
            if (previous != null || last == null || !last.IsEmptyParagraph())
              {
                break;
              }
            if (last.StyleStore.GetNullableBoolean(PropertyKey.StructuredDocumentTag).GetValueOrDefault(false))
              {
                break;
              }
            this.RemoveChild(last);
          }
        // The caller's constraint is saved here and restored at the end, so the cell's narrower
        // region never leaks to siblings. The cursor is then left at the cell's right edge plus
        // its right margin and at the row's top, ready for the next cell.
        double? spacing = this.StyleStore.GetNullableDouble(PropertyKey.TableCellSpacing);
        Rect savedConstraint = state.Constraint;
        Bounds.Width = this.cellWidth;
        Inset margin;
        // Margins apply only with cell spacing. With spacing 2, a first-in-row cell and a left
        // border of width 1, the left margin is 4 + 0.5 = 4.5.
        if (!spacing.HasValue)
          {
            margin = default(Inset);
          }
        else
          {
            margin = this.GetSpacingInset() + this.GetSpacingOffset();
          }
        Inset padding = this.GetPadding();
        Bounds.Width -= margin.Left + margin.Right;
        // The cell starts at the cursor plus leftOffset plus the left margin, and its width
        // shrinks by both margins.
        Bounds.X = state.Cursor.X + this.leftOffset + margin.Left;
        Bounds.Y = state.Cursor.Y;
        state.Cursor.X = Bounds.Left + padding.Left;
        double contentTop = Bounds.Top + padding.Top;
        // Content begins below the top padding and the row's top cell margin.
        state.Cursor.Y = contentTop + this.GetRow().GetCellMargins().Top;
        if (spacing.HasValue)
          {
            state.Cursor.X += BorderLine.TotalWidth(this.GetLeftBorder()) / 2d;
          }
        state.Constraint.X = state.Cursor.X;
        // Width is clamped at 0, then up to 0.5 of the right padding is added back. Width 100 with
        // paddings 5 and 5 gives 90 + 0.5 = 90.5; a right padding of 0.2 adds only 0.2.
        state.Constraint.Width = System.Math.Max(0d, Bounds.Width - padding.Left - padding.Right);
        state.Constraint.Width += System.Math.Min(padding.Right, 0.5);
        LayoutAction result = LayoutAction.CreateNone(this);
        // Children are reflowed only with a positive width and when the vertical merge is not
        // Continue. Otherwise the result stays None and the height is not set here.
        if (state.Constraint.Width > 0d && this.GetVerticalMerge() != NumberingContinuation.Continue)
          {
            Point start = state.Cursor;
            result = this.ReflowChildren(state);
            // Any Absolute, AbsoluteY or AbsoluteX box sets hasAbsolute, which later blocks the
            // overflow break. Only AbsoluteX boxes are tracked as leftmost and topmost.
            bool hasAbsolute = false;
            if (this.Children.Count > 0)
              {
                WebAlvetor.WordGlue4.Layout.Frame leftmost = null;
                WebAlvetor.WordGlue4.Layout.Frame topmost = null;
                foreach (WebAlvetor.WordGlue4.Layout.Frame child in this.Children)
                  {
                    if (!(child is WebAlvetor.WordGlue4.Layout.BoxFrame))
                      {
                        continue;
                      }
                    switch (FrameTreeHelpers.GetPositionMode(child))
                      {
                        case ShapePositioning.Absolute:
                        case ShapePositioning.AbsoluteY:
                          hasAbsolute = true;
                          continue;
                        case ShapePositioning.AbsoluteX:
                          break;
                        default:
                          continue;
                      }
                    hasAbsolute = true;
                    if (leftmost == null || child.Bounds.X < leftmost.Bounds.X)
                      {
                        leftmost = child;
                      }
                    if (topmost == null || child.Bounds.Y < topmost.Bounds.Y)
                      {
                        topmost = child;
                      }
                  }
                if (leftmost != null)
                  {
                    // Moves the cell by the gap between the leftmost tracked box and the start, so
                    // a box at X 130 with the start at 100 shifts Bounds.X by 30.
                    Bounds.X += leftmost.Bounds.X - start.X;
                  }
                if (topmost != null)
                  {
                    Bounds.Y += topmost.Bounds.Y - start.Y;
                  }
                double bottom = FrameTreeHelpers.LastOfType<WebAlvetor.WordGlue4.Layout.Frame>(this.Children).Bounds.Bottom;
                // The bottom is stretched to the cursor only when the reflow finished with a Kind
                // of zero and this cell has no forward continuation.
                if ((int) result.Kind == 0 && this.GetForwardContinuation() == null)
                  {
                    bottom = System.Math.Max(bottom, state.Cursor.Y);
                  }
                // With the top at 50, a bottom at 120 and bottom padding 4, the height is 74. A
                // bottom above the top gives just the padding.
                Bounds.Height = System.Math.Max(0d, bottom - Bounds.Top) + padding.Bottom;
              }
            // While carried cells are reflowed, the isMerged flag is set and the cell is clipped to the
            // constraint bottom instead of overflowing.
            if (state.tableCache.Peek().isMerged && Bounds.Bottom > state.Constraint.Bottom)
              {
                Bounds.Height -= Bounds.Bottom - state.Constraint.Bottom;
              }
            // Any pending spaceAfter is added to this cell's height and consumed, so it is not
            // applied twice.
            this.ApplySpaceAfter(state);
            // Overflow is measured without the bottom padding, so padding alone never triggers a
            // break.
            double overflow = Bounds.Bottom - padding.Bottom - state.Constraint.Bottom;
            if (!hasAbsolute && overflow > 0d)
              {
                int depth = FrameTreeHelpers.CountDescendantsOfType<Frame>(this);
                bool breakHere = depth < this.keepTogetherDepth;
                if (breakHere)
                  {
                    breakHere = !FrameTreeHelpers.das((Frame) this);
                  }
                if (breakHere)
                  {
                    // A break anchored at TableRow is returned as a descend.
                    // TableRowFrame.HandleChildReflow reacts to this anchor, and SectionFrame
                    // splits on anchors at or past it.
                    state.continuation = BreakContext.AtTableRow();
                    result = LayoutAction.CreateDescend(this);
                  }
                else
                  {
                    // No break: the overflow is logged once and the cell keeps its full height.
                    Assert.LogOnce(ResourceStrings.GetString(-1833371534));
                  }
                this.keepTogetherDepth = depth;
              }
          }
        state.Cursor.X = Bounds.Right + margin.Right;
        state.Cursor.Y = Bounds.Y;
        state.Constraint = savedConstraint;
        return result;
      }
    private void ApplySpaceAfter(WebAlvetor.WordGlue4.Layout.ReflowState state)
      {
        // Adds the pending space to the height and clears it.
        Bounds.Height += state.spaceAfter;
        state.spaceAfter = 0d;
      }
    private protected override LayoutAction HandleChildReflow(WebAlvetor.WordGlue4.Layout.ReflowState state, System.Collections.Generic.LinkedListNode<WebAlvetor.WordGlue4.Layout.Frame> node)
      {
        // The isMerged flag is set only during the carried-cell pass. There, the new cell is cut loose
        // from the continuation chain behind it.
        if (state.tableCache.Peek().isMerged)
          {
            WebAlvetor.WordGlue4.Layout.Frame.SeverContinuationChainBackwards(node.Value);
          }
        // A fresh cell from NewSelf is inserted before node through ReflowInsertBefore.
        return this.ReflowInsertBefore(this.NewSelf(), node);
      }
    internal void DrawSpannedBorders(WebAlvetor.WordGlue4.Rendering.IRenderingContext context, RenderContext renderContext)
      {
        // A span below 1 is treated as 1. A cell at column 2 with span 3 draws the borders of grid
        // columns 2, 3 and 4.
        int span = System.Math.Max(this.StyleStore.GetIntValue(PropertyKey.TableCellGridSpan), 1);
        if (this.rowIndex < 0 || this.rowIndex >= this.GetTable().CellGrid.Count)
          {
            // A bad rowIndex throws when OnMultipageError is nonzero; otherwise nothing is drawn
            // for the cell.
            if ((int) renderContext.Options.OnMultipageError != 0)
              {
                throw new System.Exception(ResourceStrings.GetString(-1833371623));
              }
            return;
          }
        System.Collections.Generic.List<TableFrame.CellBorderPair> gridRow = this.GetTable().CellGrid[this.rowIndex];
        for (int offset = 0; offset < span; offset++)
          {
            int column = this.columnIndex + offset;
            if (column < 0 || column >= gridRow.Count)
              {
                // Columns outside the grid row throw under the same option, or are skipped while
                // the other spanned columns still draw.
                if ((int) renderContext.Options.OnMultipageError != 0)
                  {
                    throw new System.Exception(ResourceStrings.GetString(-1833371603));
                  }
              }
            else
              {
                BorderRendering.DrawBoxes(context, BorderRendering.ExpandBoundsForBorders(gridRow[column].Border));
              }
          }
      }
    protected override Frame NewSelf()
      {
        // Copies the style link only; the grid indexes and widths start at their defaults.
        WebAlvetor.WordGlue4.Layout.TableCellFrame cell = new WebAlvetor.WordGlue4.Layout.TableCellFrame() { OriginalSelf = this.OriginalSelf != null ? this.OriginalSelf : this };
        cell.SetStyleLink(this.GetStyleLink());
        return cell;
      }
  }

public sealed partial class TableFrame : WebAlvetor.WordGlue4.Layout.Frame
  {
    /// <summary>
    /// Indexed as [rowIndex][columnIndex] by TableCellFrame.DrawSpannedBorders. RenderSelf rebuilds
    /// it before any child is drawn.
    /// </summary>
    internal System.Collections.Generic.List<System.Collections.Generic.List<TableFrame.CellBorderPair>> CellGrid;
    public TableFrame()
      {
      }
    /// <summary>
    /// Rows are laid out once. If the table is not floating and its bounds hit obstacles taken from
    /// state.flags before layout, the cursor Y moves to a free position and the rows are laid out
    /// again. The second result replaces the first.
    /// </summary>
    internal override LayoutAction ReflowSelf(WebAlvetor.WordGlue4.Layout.ReflowState state)
      {
        Point cursor = state.Cursor;
        FrameObstacles obstacles = new FrameObstacles(state.flags);
        LayoutAction result = this.LayoutRows(state);
        if (!FrameTreeHelpers.IsFloatingFrame(this) && obstacles.Intersects(Bounds))
          {
            cursor.Y = obstacles.FindFreePosition((Frame) this, Bounds).Y;
            state.Cursor = cursor;
            result = this.LayoutRows(state);
          }
        return result;
      }
    /// <summary>
    /// Builds a row with one cell for each cell of the last row, using carried merged cells from
    /// tableCache where present and fresh style-copied cells elsewhere. The cache is cleared so
    /// each carried cell is used once, and the row is appended and handed to HandleChildReflow.
    /// </summary>
    private LayoutAction CreateCarryOverRow(WebAlvetor.WordGlue4.Layout.ReflowState state)
      {
        WebAlvetor.WordGlue4.Layout.TableRowFrame row = new WebAlvetor.WordGlue4.Layout.TableRowFrame();
        for (int column = 0, count = this.GetLastRow().GetCellCount(); column < count; column++)
          {
            WebAlvetor.WordGlue4.Layout.TableCellFrame cell;
            if (state.tableCache.Peek().cellFrames.TryGetValue(column, out cell))
              {
                row.AppendChild(cell);
              }
            else
              {
                row.AppendChild(this.GetLastRow().CreateCellForColumn(column));
              }
          }
        state.tableCache.Peek().cellFrames.Clear();
        return this.HandleChildReflow(state, this.AppendChild(row));
      }
    private Frame CreateRepeatedHeaderRow()
      {
        // The clone is flagged as a continuation and has its repeated-header state reset before it
        // is placed in a new table piece.
        WebAlvetor.WordGlue4.Layout.TableRowFrame row = (WebAlvetor.WordGlue4.Layout.TableRowFrame) this.GetHeaderRow().CloneFrame();
        row.IsContinuation = true;
        row.ResetRepeatedHeader();
        return row;
      }
    private protected override LayoutAction HandleChildReflow(WebAlvetor.WordGlue4.Layout.ReflowState state, System.Collections.Generic.LinkedListNode<WebAlvetor.WordGlue4.Layout.Frame> node)
      {
        // Each split starts a new table piece. It gets a copy of the header row unless the row at
        // node is itself a repeated header, which would otherwise appear twice.
        WebAlvetor.WordGlue4.Layout.TableFrame continuation = (WebAlvetor.WordGlue4.Layout.TableFrame) this.NewSelf();
        if (this.HasHeaderRow() && !((WebAlvetor.WordGlue4.Layout.TableRowFrame) node.Value).IsRepeatedHeader())
          {
            continuation.AppendChild(this.CreateRepeatedHeaderRow());
          }
        LayoutAction result = this.ReflowInsertBefore(continuation, node);
        if (FrameTreeHelpers.IsFloatingFrame(this))
          {
            // For a floating table anchored below Y 0 that still has children, the frame in
            // result.Node is re-anchored to the column with a vertical offset of 0.
            if (FrameTreeHelpers.GetAnchorPosition(this).Y > 0d && this.Children.Count > 0)
              {
                result.Node.Value.StyleStore.SetTypedValue<PositionReference>(PropertyKey.RelativePositionAnchorV, PositionReference.Column);
                result.Node.Value.StyleStore.SetTypedValue(PropertyKey.RelativePositionOffsetV, 0d);
              }
          }
        return result;
      }
    /// <summary>
    /// Chooses between two border lines. A null side yields the other one. A higher weight (line
    /// count times the numeric Type) wins, so 2 lines of type 3 (6) beat 1 line of type 5 (5). Next
    /// the larger Type wins, then the darker colour by lower R+B+2G, then lower B+2G, then lower G.
    /// A full tie keeps first.
    /// </summary>
    private BorderLine ResolveBorderConflict(BorderLine first, BorderLine second)
      {
        if (first == null || second == null)
          {
            if (second == null)
              {
                return first;
              }
            return second;
          }
        int firstWeight = first.LineCount() * (int) first.Type;
        int secondWeight = second.LineCount() * (int) second.Type;
        if (firstWeight != secondWeight)
          {
            if (firstWeight <= secondWeight)
              {
                return second;
              }
            return first;
          }
        if (first.Type != second.Type)
          {
            if (first.Type <= second.Type)
              {
                return second;
              }
            return first;
          }
        // Black (sum 0) beats pure red (sum 255) here, since the lower sum wins.
        int firstShade = first.Color.R + first.Color.B + 2 * first.Color.G;
        int secondShade = second.Color.R + second.Color.B + 2 * second.Color.G;
        if (firstShade != secondShade)
          {
            if (firstShade >= secondShade)
              {
                return second;
              }
            return first;
          }
        firstShade = first.Color.B + 2 * first.Color.G;
        secondShade = second.Color.B + 2 * second.Color.G;
        if (firstShade != secondShade)
          {
            if (firstShade >= secondShade)
              {
                return second;
              }
            return first;
          }
        firstShade = first.Color.G;
        secondShade = second.Color.G;
        if (firstShade != secondShade)
          {
            if (firstShade >= secondShade)
              {
                return second;
              }
            return first;
          }
        return first;
      }
    private protected override void RenderSelf(WebAlvetor.WordGlue4.Rendering.IRenderingContext context, RenderContext renderContext)
      {
        // The grid is rebuilt before the children render, and the spacing borders are drawn after
        // them.
        BuildCellGrid();
        RenderChildren(context, renderContext);
        DrawCellSpacingBorders(context, renderContext);
      }
    private void DrawCellSpacingBorders(WebAlvetor.WordGlue4.Rendering.IRenderingContext context, RenderContext renderContext)
      {
        // Spacing borders exist only when TableCellSpacing is set.
        if (!this.StyleStore.GetNullableDouble(PropertyKey.TableCellSpacing).HasValue)
          {
            return;
          }
        BorderRendering.DrawBoxes(context, GetTableBorderBox());
      }
    protected override Frame NewSelf()
      {
        WebAlvetor.WordGlue4.Layout.TableFrame table = new WebAlvetor.WordGlue4.Layout.TableFrame() { OriginalSelf = this.OriginalSelf != null ? this.OriginalSelf : this };
        table.SetStyleLink(this.GetStyleLink());
        return table;
      }

    /// <summary>
    /// Pairs a cell with the border spec drawn for one grid position.
    /// </summary>
    internal sealed class CellBorderPair
      {
        public WebAlvetor.WordGlue4.Layout.TableCellFrame Cell;

        public BorderSpec Border;
        private CellBorderPair()
          {
          }
        public CellBorderPair(WebAlvetor.WordGlue4.Layout.TableCellFrame cell, BorderSpec border)
          {
            this.Cell = cell;
            this.Border = border;
          }
      }
    private delegate Rect BoundsTransform(Rect bounds);
  }

public sealed partial class TableRowFrame : WebAlvetor.WordGlue4.Layout.Frame
  {
    /// <summary>
    /// IsContinuation is set on repeated header clones made by TableFrame.
    /// </summary>
    internal bool IsHeaderRow;
    internal bool IsContinuation;
    /// <summary>
    /// Set in HandleChildReflow for a cell whose vertical merge is not Restart.
    /// </summary>
    private bool hasContinuedCells;
    /// <summary>
    /// Set when a row that cannot split still satisfies FrameTreeHelpers.das; read through
    /// IsCarryOver.
    /// </summary>
    private bool isCarryOver;
    public TableRowFrame()
      {
      }
    private WebAlvetor.WordGlue4.Layout.TableFrame GetTable()
      {
        return (TableFrame) this.Parent;
      }
    private void ResetVerticalAlignment(System.Collections.Generic.IEnumerable<WebAlvetor.WordGlue4.Layout.TableCellFrame> cells)
      {
        foreach (WebAlvetor.WordGlue4.Layout.TableCellFrame cell in cells)
          {
            FrameTreeHelpers.dar(cell, PropertyKey.TableCellVerticalAlignment, 0d, 0d);
          }
      }
    /// <summary>
    /// For each column, this takes the cached carried cell first, then the existing cell's forward
    /// continuation, and otherwise a fresh cell copying that column's style. The cache is cleared
    /// afterwards, and the row is inserted with a null node.
    /// </summary>
    private LayoutAction CreateCarryOverRow(ReflowState state)
      {
        WebAlvetor.WordGlue4.Layout.TableRowFrame row = (TableRowFrame) this.NewSelf();
        for (int column = 0, count = this.GetCellCount(); column < count; column++)
          {
            WebAlvetor.WordGlue4.Layout.TableCellFrame cell;
            if (state.tableCache.Peek().cellFrames.TryGetValue(column, out cell))
              {
                row.AppendChild(cell);
              }
            else
              {
                cell = this.GetCell(column);
                if (cell.GetForwardContinuation() != null)
                  {
                    row.AppendChild(cell.GetForwardContinuation());
                  }
                else
                  {
                    row.AppendChild(this.CreateCellForColumn(column));
                  }
              }
          }
        state.tableCache.Peek().cellFrames.Clear();
        return this.ReflowInsertBefore(row, null);
      }
    /// <summary>
    /// GetCell(column) must return a cell, since its StyleStore is copied.
    /// </summary>
    internal WebAlvetor.WordGlue4.Layout.TableCellFrame CreateCellForColumn(int column)
      {
        WebAlvetor.WordGlue4.Layout.TableCellFrame cell = new WebAlvetor.WordGlue4.Layout.TableCellFrame();
        cell.StyleStore.CopyFrom(this.GetCell(column).StyleStore);
        cell.columnIndex = column;
        return cell;
      }
    internal bool IsCarryOver()
      {
        return this.isCarryOver;
      }
    private TableRowFrame.abg GetMergeFlags(int column)
      {
        WebAlvetor.WordGlue4.Layout.TableCellFrame cell = null;
        // The cell found by GetCellMergeFlags is discarded; only the flags are returned.
        return this.GetCellMergeFlags(column, ref cell);
      }
    private bool AreAllCellsPlain()
      {
        // Merge flags of 0 or 1 count as plain.
        for (int column = 0, count = this.GetCellCount(); column < count; column++)
          {
            TableRowFrame.abg flags = this.GetMergeFlags(column);
            // Any other value, such as 2, 4 or a combination of bits, makes the row not plain. A
            // row with no cells counts as plain.
            if ((int) flags != 0 && flags != (TableRowFrame.abg) 1)
              {
                return false;
              }
          }
        return true;
      }
    /// <summary>
    /// Does nothing while the cache is empty. Otherwise it reflows, again, each cell taller than
    /// the row, with isMerged set, so TableCellFrame.ReflowSelf clips those cells to the row's
    /// bottom. Cursor, constraint and flag are restored afterwards.
    /// </summary>
    private void ReflowCarriedCells(WebAlvetor.WordGlue4.Layout.ReflowState state)
      {
        if (state.tableCache.Peek().cellFrames.Count == 0)
          {
            return;
          }
        Rect savedConstraint = state.Constraint;
        Point savedCursor = state.Cursor;
        // Pulls the constraint bottom up to the row's bottom: a constraint bottom of 700 and a row
        // bottom of 400 cut the height by 300.
        double excess = state.Constraint.Bottom - Bounds.Bottom;
        state.Constraint.Height -= excess;
        state.tableCache.Peek().isMerged = true;
        foreach (int column in state.tableCache.Peek().cellFrames.Keys)
          {
            WebAlvetor.WordGlue4.Layout.TableCellFrame cell = this.GetCell(column);
            if (cell.Bounds.Bottom > Bounds.Bottom)
              {
                // Each cell is reflowed from its own origin, not from the row cursor.
                state.Cursor.X = cell.Bounds.X;
                state.Cursor.Y = cell.Bounds.Y;
                cell.Reflow(state);
              }
          }
        state.Cursor = savedCursor;
        state.Constraint = savedConstraint;
        state.tableCache.Peek().isMerged = false;
      }
    /// <summary>
    /// The row bottom grows to the lowest stretched cell and never shrinks.
    /// </summary>
    private void ExtendToCells()
      {
        double bottom = Bounds.Bottom;
        foreach (int column in this.GetStretchedColumns())
          {
            WebAlvetor.WordGlue4.Layout.TableCellFrame cell = this.GetCell(column);
            bottom = System.Math.Max(bottom, cell.Bounds.Bottom);
          }
        Bounds.Bottom = bottom;
      }
    /// <summary>
    /// Sets every stretched cell's bottom to the row bottom plus extra, so a row bottom of 300 with
    /// extra 6 gives 306. This can shrink a taller cell.
    /// </summary>
    private void ExtendCells(double extra)
      {
        foreach (int column in this.GetStretchedColumns())
          {
            this.GetCell(column).Bounds.Bottom = Bounds.Bottom + extra;
          }
      }
    /// <summary>
    /// Acts only when every child is a childless cell. Those cells are appended to the parent, and
    /// this row's child list is cleared.
    /// </summary>
    private void MoveEmptyCellsToParent()
      {
        if (SeqHelpers.All<WebAlvetor.WordGlue4.Layout.Frame>(frame => frame is WebAlvetor.WordGlue4.Layout.TableCellFrame && frame.Children.Count == 0, this.Children))
          {
            foreach (WebAlvetor.WordGlue4.Layout.Frame cell in FrameTreeHelpers.WhereFrameMatches<WebAlvetor.WordGlue4.Layout.TableCellFrame>(null, this.Children))
              {
                this.Parent.AppendChild(cell);
              }
            this.Children.Clear();
          }
      }
    internal bool IsRepeatedHeader()
      {
        return this.StyleStore.ResolveFlag<RowOptions>(PropertyKey.TableRowReflowControl, RowOptions.RepeatAsHeader);
      }
    /// <summary>
    /// A row that repeats as a header is also treated as unsplittable.
    /// </summary>
    private bool CantSplit()
      {
        return this.StyleStore.ResolveFlag<RowOptions>(PropertyKey.TableRowReflowControl, RowOptions.CantSplit) || this.StyleStore.ResolveFlag<RowOptions>(PropertyKey.TableRowReflowControl, RowOptions.RepeatAsHeader);
      }
    private protected override LayoutAction HandleChildReflow(WebAlvetor.WordGlue4.Layout.ReflowState state, System.Collections.Generic.LinkedListNode<WebAlvetor.WordGlue4.Layout.Frame> node)
      {
        // An unsplittable row is marked carry-over when das holds. Otherwise the pending break is
        // reset and the whole row descends.
        if (this.CantSplit())
          {
            if (FrameTreeHelpers.das((Frame) this))
              {
                this.isCarryOver = true;
              }
            else
              {
                state.continuation = BreakContext.AtZero();
                return LayoutAction.CreateDescend(this);
              }
          }
        // This reacts to the break a cell requests on overflow: it is consumed and the row
        // descends.
        if (state.continuation.Anchor == LayoutScope.TableRow)
          {
            state.continuation = BreakContext.AtZero();
            return LayoutAction.CreateDescend(this);
          }
        // A cell whose vertical merge is Restart is cached under the column of its backward
        // continuation for a later carry-over row. Any other cell only marks hasContinuedCells.
        // Either way the cell leaves this row.
        if (((WebAlvetor.WordGlue4.Layout.TableCellFrame) node.Value).GetVerticalMerge() == NumberingContinuation.Restart)
          {
            int column = this.GetCellIndex(node.Value.GetBackwardContinuation() as WebAlvetor.WordGlue4.Layout.TableCellFrame);
            state.tableCache.Peek().cellFrames[column] = node.Value as WebAlvetor.WordGlue4.Layout.TableCellFrame;
          }
        else
          {
            this.hasContinuedCells = true;
          }
        this.RemoveChild(node.Value);
        return LayoutAction.CreateNone(this);
      }
    private static bool IsMergeStart(TableRowFrame.abg flags)
      {
        // Bit 4 always rules out a merge start; otherwise bit 1 or bit 2 is enough. So 3 gives
        // true, and 5 and 0 give false.
        if ((flags & (TableRowFrame.abg) 4) == (TableRowFrame.abg) 4)
          {
            return false;
          }
        return (flags & (TableRowFrame.abg) 1) == (TableRowFrame.abg) 1 || (flags & (TableRowFrame.abg) 2) == (TableRowFrame.abg) 2;
      }
    protected override Frame NewSelf()
      {
        // Copies the style link only, not the header or carry-over flags.
        WebAlvetor.WordGlue4.Layout.TableRowFrame row = new WebAlvetor.WordGlue4.Layout.TableRowFrame() { OriginalSelf = this.OriginalSelf != null ? this.OriginalSelf : this };
        row.SetStyleLink(this.GetStyleLink());
        return row;
      }
    private bool IsCellMergedAway(TableCellFrame cell)
      {
        // Tests bit 4 of the merge flags at the cell's own columnIndex.
        return (this.GetMergeFlags(cell.columnIndex) & (TableRowFrame.abg) 4) == (TableRowFrame.abg) 4;
      }
  }
