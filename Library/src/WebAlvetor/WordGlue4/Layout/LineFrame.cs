namespace WebAlvetor.WordGlue4.Layout
{
    using System;
    using System.Collections.Generic;

    using WebAlvetor.WordGlue4.Rendering;

    public sealed partial class LineFrame
    {
        /// <summary>
        /// Lays the line out at the cursor between the paragraph's indents (the first line of a
        /// paragraph moved by its first-line or hanging indent). The children are set side by side;
        /// a child that does not fit hands the rest of the line to HandleChildReflow, which starts
        /// the next line with it. The line then takes the height of its tallest content (times the
        /// paragraph's line spacing), its children are set on one baseline and aligned, and the
        /// cursor moves below it. A line that ends below the column goes on in the next one, unless
        /// it leads the column.
        /// </summary>
        internal override LayoutAction ReflowSelf(ReflowState state)
        {
            ParagraphFrame paragraph = Parent as ParagraphFrame;
            Rect saved = state.Constraint;
            double indent = IsFirstLine(paragraph) ? GetFirstLineIndent(paragraph) : 0d;
            Bounds.X = saved.X + indent;
            Bounds.Y = state.Cursor.Y;
            Bounds.Width = Math.Max(0d, saved.Width - indent);
            Bounds.Height = 0d;
            state.Constraint.X = Bounds.X;
            state.Constraint.Width = Bounds.Width;
            state.Cursor.X = Bounds.X;
            state.pending.TextRuns.Clear();
            state.sectionState.linesInColumn++;
            SetLineNumber(state.sectionState.linesInColumn);
            LayoutAction result = ReflowChildren(state);
            SetLastFrame(Children.Last == null ? null : Children.Last.Value);
            PlaceOnBaseline(state, paragraph);
            VerticalAlignmentComplete(state);
            AlignHorizontally(paragraph);
            state.Constraint = saved;
            state.Cursor.X = saved.X;
            state.Cursor.Y = Bounds.Bottom;
            if (Bounds.Bottom > saved.Bottom && CanMoveOn())
            {
                return LayoutAction.CreateDescend(this);
            }
            return result;
        }

        /// <summary>
        /// The child at node did not fit on this line: it and everything after it go into a new line
        /// after this one, which the paragraph lays out next.
        /// </summary>
        private protected override LayoutAction HandleChildReflow(ReflowState state, LinkedListNode<Frame> node)
        {
            return ReflowInsertBefore(NewSelf(), node);
        }

        private bool IsFirstLine(ParagraphFrame paragraph)
        {
            if (paragraph == null || paragraph.GetBackwardContinuation() != null)
            {
                return false;
            }
            foreach (Frame child in paragraph.Children)
            {
                if (child is LineFrame)
                {
                    return ReferenceEquals(child, this);
                }
            }
            return false;
        }

        private static double GetFirstLineIndent(ParagraphFrame paragraph)
        {
            return paragraph.StyleStore.GetDoubleValue(PropertyKey.ParagraphIndentationFirstLine, 0d) - paragraph.StyleStore.GetDoubleValue(PropertyKey.ParagraphIndentationHanging, 0d);
        }

        /// <summary>
        /// Only a line in a column or a table cell moves on to where there is room (a box or a header
        /// grows instead), and not while it is the leading content of its column.
        /// </summary>
        private bool CanMoveOn()
        {
            Frame container = FrameTreeHelpers.FindAncestorOfTypes(this, new Type[] { typeof(ColumnFrame), typeof(TableCellFrame), typeof(BoxFrame) });
            return (container is ColumnFrame || container is TableCellFrame) && !FrameTreeHelpers.das(this);
        }

        /// <summary>
        /// Floating frames and placeholders take no room on the line.
        /// </summary>
        private static bool IsOnLine(Frame child)
        {
            return !(child is NullFrame) && !(child is OneShotFrame) && !FrameTreeHelpers.IsFloatingFrame(child);
        }

        /// <summary>
        /// Text stands on the baseline by its font's ascent and descent; any other frame (a drawing,
        /// box, rule) stands on it with its whole height. An empty line takes the metrics of the
        /// paragraph mark.
        /// </summary>
        private void PlaceOnBaseline(ReflowState state, ParagraphFrame paragraph)
        {
            double up = 0d;
            double down = 0d;
            foreach (Frame child in Children)
            {
                if (!IsOnLine(child))
                {
                    continue;
                }
                FontMetrics metrics = child is TextRunFrame ? ((TextRunFrame)child).GetCachedMetrics() : null;
                if (metrics != null)
                {
                    up = Math.Max(up, metrics.Ascent());
                    down = Math.Max(down, metrics.Descent());
                }
                else
                {
                    up = Math.Max(up, child.Bounds.Height);
                }
            }
            if (up + down == 0d && paragraph != null)
            {
                TextRunFrame mark = paragraph.StyleStore.GetValue<Frame>(PropertyKey.PilcrowFrame) as TextRunFrame;
                if (mark != null)
                {
                    mark.EnsureMetrics(state);
                    up = mark.GetCachedMetrics().Ascent();
                    down = mark.GetCachedMetrics().Descent();
                }
            }
            this.ascent = up;
            this.descent = down;
            CascadingStyleStore style = paragraph != null ? paragraph.StyleStore : StyleStore;
            double spacing = style.GetDoubleValue(PropertyKey.LineSpacing, 1d);
            switch (style.GetValue<LineSpacingRule>(PropertyKey.LineSpacingRule, LineSpacingRule.Multiply))
            {
                case LineSpacingRule.Exact:
                    Bounds.Height = spacing;
                    break;
                case LineSpacingRule.AtLeast:
                    Bounds.Height = Math.Max(up + down, spacing);
                    break;
                default:
                    Bounds.Height = (up + down) * spacing;
                    break;
            }
            double baseline = Bounds.Y + up;
            contentRect = new Rect();
            bool any = false;
            foreach (Frame child in Children)
            {
                if (!IsOnLine(child))
                {
                    continue;
                }
                FontMetrics metrics = child is TextRunFrame ? ((TextRunFrame)child).GetCachedMetrics() : null;
                double top = baseline - (metrics != null ? metrics.Ascent() : child.Bounds.Height);
                FrameTreeHelpers.MoveFrame(child, 0d, top - child.Bounds.Y);
                contentRect = any ? Rect.Union(contentRect, child.Bounds) : child.Bounds;
                any = true;
            }
        }

        /// <summary>
        /// Centred and right-aligned paragraphs move the line's content by the room left at its end.
        /// Justified text keeps to the left (nothing left shows how the spacing was shared out).
        /// </summary>
        private void AlignHorizontally(ParagraphFrame paragraph)
        {
            CascadingStyleStore style = paragraph != null ? paragraph.StyleStore : StyleStore;
            ParagraphJustification justification = style.GetValue<ParagraphJustification>(PropertyKey.ParagraphJustification, ParagraphJustification.Left);
            if (justification != ParagraphJustification.Center && justification != ParagraphJustification.Right)
            {
                return;
            }
            double right = Bounds.X;
            foreach (Frame child in Children)
            {
                if (IsOnLine(child))
                {
                    right = Math.Max(right, child.Bounds.Right);
                }
            }
            double room = Bounds.Right - right;
            double dx = justification == ParagraphJustification.Center ? room / 2d : room;
            if (dx <= 0d)
            {
                return;
            }
            foreach (Frame child in Children)
            {
                if (IsOnLine(child))
                {
                    FrameTreeHelpers.MoveFrame(child, dx, 0d);
                }
            }
            contentRect.X += dx;
        }

        /// <summary>
        /// A step to run again for the line when a floating frame beside it changes its room.
        /// Nothing left shows what set it, so the line has none.
        /// </summary>
        private Action<ReflowState> GetActiveFloater()
        {
            return null;
        }

        /// <summary>
        /// The area the line's content is clipped to: the line's height across the whole page.
        /// </summary>
        private Rect? GetClippingArea(double pageWidth)
        {
            return new Rect(0d, Bounds.Top, pageWidth, Bounds.Height);
        }

        /// <summary>
        /// The area the line's content covers; null for a line with nothing on it.
        /// </summary>
        internal Rect? GetClip()
        {
            return contentRect.Width > 0d || contentRect.Height > 0d ? contentRect : (Rect?)null;
        }

        /// <summary>
        /// Underlines the runs of the line that have an underline style, in the underline colour (or
        /// the text colour), just below the baseline.
        /// </summary>
        private void DrawBorder(IRenderingContext context, RenderContext renderContext)
        {
            foreach (Frame child in Children)
            {
                TextRunFrame run = child as TextRunFrame;
                if (run == null || run.Bounds.Width <= 0d || run.GetCachedMetrics() == null)
                {
                    continue;
                }
                UnderlineStyle style = run.StyleStore.GetValue<UnderlineStyle>(PropertyKey.FontUnderlineStyle, UnderlineStyle.None);
                if (style == UnderlineStyle.None)
                {
                    continue;
                }
                System.Drawing.Color color = run.StyleStore.GetValue<System.Drawing.Color>(PropertyKey.FontUnderlineColor, System.Drawing.Color.Empty);
                if (color.IsEmpty)
                {
                    color = StyleDefaults.GetTextColor(run, run.GetStyleLink(), run.StyleStore);
                }
                double size = run.StyleStore.GetDoubleValue(PropertyKey.FontSize, 10d) / 18d;
                double z = run.Bounds.Y + run.GetCachedMetrics().Ascent() + size;
                DrawHorizontalDashedLine(context, run.Bounds.Left, run.Bounds.Right, z, size, color, new UnderlineStyleConverter(style).CreatePattern());
            }
        }
    }
}
