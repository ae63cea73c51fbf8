namespace WebAlvetor.WordGlue4.Layout
{
    using System;
    using System.Collections.Generic;
    using WebAlvetor.WordGlue4.Utilities;

    using WebAlvetor.WordGlue4.Rendering;

    public sealed partial class ParagraphFrame
    {
        /// <summary>
        /// Lays the paragraph out below the cursor: the space after the block before and this
        /// paragraph's space before come first, then its content is set in lines between the left
        /// and right indents. The lines break themselves (a line that is too long leaves the rest in
        /// a new line after it); HandleChildReflow splits the paragraph when a line no longer fits
        /// in the column. Space after is left pending for the next block.
        /// </summary>
        internal override LayoutAction ReflowSelf(ReflowState state)
        {
            GatherIntoLines();
            double spaceBefore = ShouldAddSpaceBefore(state) ? GetSpaceBefore(state) : 0d;
            state.Cursor.Y += state.spaceAfter + spaceBefore;
            state.spaceAfter = 0d;
            Rect saved = state.Constraint;
            Bounds.X = saved.X;
            Bounds.Y = state.Cursor.Y;
            Bounds.Width = saved.Width;
            Bounds.Height = 0d;
            int page = state.sectionState.columnCount;
            double left = GetIndentLeft(page);
            double right = GetIndentRight(page);
            state.Constraint.X = saved.X + left;
            state.Constraint.Width = Math.Max(0d, saved.Width - left - right);
            state.Cursor.X = state.Constraint.X;
            LayoutAction result = ReflowChildren(state);
            state.Constraint = saved;
            state.Cursor.X = saved.X;
            Bounds.Height = Math.Max(0d, state.Cursor.Y - Bounds.Y);
            // A paragraph that went on elsewhere leaves its space after to its last piece.
            if (result.Kind == ActionKind.None)
            {
                state.spaceAfter = GetSpaceAfter(state);
            }
            return result;
        }

        /// <summary>
        /// Puts the paragraph's content into lines: content not in a line yet goes into the line
        /// before it (or a new first line), and the lines of an earlier layout are joined into the
        /// first again so that the breaks are made anew. One-shot steps stay where they are. An
        /// empty paragraph still gets a line, which takes the height of its mark.
        /// </summary>
        private void GatherIntoLines()
        {
            LineFrame target = null;
            LinkedListNode<Frame> node = Children.First;
            while (node != null)
            {
                LinkedListNode<Frame> next = node.Next;
                Frame child = node.Value;
                if (!(child is OneShotFrame))
                {
                    if (target == null)
                    {
                        target = child as LineFrame;
                        if (target == null)
                        {
                            target = new LineFrame();
                            InsertChildBefore(node, target);
                            target.AppendChild(child);
                        }
                    }
                    else if (child is LineFrame)
                    {
                        FrameTreeHelpers.MoveRemainingChildren(child.Children.First, target);
                        RemoveChild(child);
                    }
                    else
                    {
                        target.AppendChild(child);
                    }
                }
                node = next;
            }
            if (target == null)
            {
                AppendChild(new LineFrame());
            }
            else
            {
                SeverContinuationChainForwards(target);
            }
        }

        private double GetSpaceAfter(ReflowState state)
        {
            bool autospacingAfter = false;
            StyleStore.TryGetBoolean(PropertyKey.AutospacingAfter, ref autospacingAfter);
            double after = autospacingAfter ? GetAutospacingValue(false, state) : StyleStore.GetDoubleValue(PropertyKey.SpaceAfter);
            // Contextual spacing drops the space between two paragraphs of the same style.
            return GetSiblingNode() != null && ContextualAndEqualStyle(NextOfType<ParagraphFrame>()) ? 0d : after;
        }

        /// <summary>
        /// Only the first piece of a paragraph gets its space before, and not when contextual
        /// spacing joins it to a paragraph of the same style before it.
        /// </summary>
        private bool ShouldAddSpaceBefore(ReflowState state)
        {
            return GetBackwardContinuation() == null && (GetSiblingNode() == null || !ContextualAndEqualStyle(PreviousOfType<ParagraphFrame>()));
        }

        /// <summary>
        /// The space automatic spacing gives before or after a paragraph: 14 points either way (the
        /// plain HTML paragraph spacing; nothing left shows a finer rule).
        /// </summary>
        private double GetAutospacingValue(bool before, ReflowState state)
        {
            return 14d;
        }

        private Frame GetFirstChild()
        {
            return Children.First == null ? null : Children.First.Value;
        }

        /// <summary>
        /// The paragraph mark shows unless the run that carries it is hidden.
        /// </summary>
        private bool ParagraphMarkIsVisible()
        {
            TextRunFrame mark = StyleStore.GetValue<Frame>(PropertyKey.PilcrowFrame) as TextRunFrame;
            return mark == null || !mark.IsHidden();
        }

        /// <summary>
        /// True when nothing visible is in the paragraph: every child is an empty run or a bare
        /// paragraph mark.
        /// </summary>
        internal bool IsEmptyParagraph()
        {
            foreach (Frame child in Children)
            {
                TextRunFrame run = child as TextRunFrame;
                if (run == null || !(run.IsEmptyRun() || run.IsPilcrowOnly()))
                {
                    return false;
                }
            }
            return true;
        }

        private BorderLine GetBorder(PropertyKey key)
        {
            return StyleStore.GetValue<BorderLine>(key, null);
        }

        /// <summary>
        /// The paragraph has a border of its own, drawn as one box around it and the paragraphs it
        /// is grouped with.
        /// </summary>
        private bool IsMultiChild()
        {
            return GetBorder(PropertyKey.ParagraphBorderTop) != null || GetBorder(PropertyKey.ParagraphBorderBottom) != null || GetBorder(PropertyKey.ParagraphBorderLeft) != null || GetBorder(PropertyKey.ParagraphBorderRight) != null;
        }

        /// <summary>
        /// True when the paragraph right after this one has the same borders and background, so this
        /// one leaves its drawing to it and the group is drawn as one.
        /// </summary>
        private bool ShouldIgnore()
        {
            ParagraphFrame next = GetSiblingNode() == null ? null : NextOfType<ParagraphFrame>();
            if (next == null || !IsMultiChild())
            {
                return false;
            }
            foreach (PropertyKey key in new PropertyKey[] { PropertyKey.ParagraphBorderTop, PropertyKey.ParagraphBorderBottom, PropertyKey.ParagraphBorderLeft, PropertyKey.ParagraphBorderRight })
            {
                BorderLine mine = GetBorder(key);
                BorderLine theirs = next.GetBorder(key);
                if (mine == null ? theirs != null : !mine.Equals(theirs))
                {
                    return false;
                }
            }
            return GetBackground() == next.GetBackground();
        }

        private System.Drawing.Color GetBackground()
        {
            return StyleStore.GetValue<System.Drawing.Color>(PropertyKey.BackgroundColor, System.Drawing.Color.Empty);
        }

        private static Rect GetExtent(List<ParagraphFrame> group)
        {
            Rect extent = group[0].Bounds;
            foreach (ParagraphFrame paragraph in group)
            {
                extent = Rect.Union(extent, paragraph.Bounds);
            }
            return extent;
        }

        /// <summary>
        /// The border box around the whole group, with the borders of its first paragraph, and the
        /// frame that holds the group (a box clips it).
        /// </summary>
        private KeyValuePair<Frame, BorderSpec> GetTheOneTheFarthestExtentStartWith(List<ParagraphFrame> group, RenderContext renderContext)
        {
            Rect extent = GetExtent(group);
            return new KeyValuePair<Frame, BorderSpec>(group[0].Parent, BorderRendering.CreateFrameBox(group[0], extent.Top, extent.Bottom, extent.Left, extent.Right));
        }

        /// <summary>
        /// Fills the group's extent with the paragraph's background colour, when it has one; the
        /// border is drawn by the caller.
        /// </summary>
        private void PrepareContextForAndDrawBackgroundAndBorder(IRenderingContext context, RenderContext renderContext, List<ParagraphFrame> group)
        {
            System.Drawing.Color background = GetBackground();
            if (group.Count == 0 || background.IsEmpty || background.A == 0)
            {
                return;
            }
            context.DrawRectangle(new Brush(ColorConversion.FromGdiColor(background)), null, GetExtent(group));
        }

        /// <summary>
        /// Draws the pilcrow after the paragraph's last line, in the style of its mark.
        /// </summary>
        private void DrawPilcrowHelper(IRenderingContext context, RenderContext renderContext)
        {
            Frame last = Children.Last == null ? null : Children.Last.Value;
            if (last == null)
            {
                return;
            }
            Frame mark = StyleStore.GetValue<Frame>(PropertyKey.PilcrowFrame) ?? this;
            TextRun run = StyleDefaults.CreateTextRun(mark, renderContext.resources, mark.GetStyleLink(), mark.StyleStore, 0d);
            run.SetText("\u00B6");
            double x = last.Children.Last == null ? last.Bounds.Left : last.Children.Last.Value.Bounds.Right;
            context.DrawText(run, new Point(x, last.Bounds.Top));
        }
    }
}
