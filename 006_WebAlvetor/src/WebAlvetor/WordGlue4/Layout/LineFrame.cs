/*
 * Holds one laid-out line and the helpers it uses to wrap content across a sequence of container
 * rectangles. Three fields drive the wrapping: a list of FrameContent entries, an index into that
 * list, and the node where collection last stopped. Together they let reflow move the cursor into
 * the next container and gather the children that landed in the current one. Text runs queued in
 * the shared pending state get their baseline offsets applied once vertical alignment ends.
 * Rendering can clip the line, and a static helper draws stacked dashed or zigzag rules.
 */
namespace WebAlvetor.WordGlue4.Layout
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.CompilerServices;

    using WebAlvetor.WordGlue4.Rendering;

    public sealed partial class LineFrame : Frame
    {
        private double ascent;
        private double descent;
        private Rect contentRect;

        public LineFrame() { }
        public override string Summary
        {
            get
            {
                return base.Summary + ResourceStrings.GetString(-1833384073) + DescribeSelf() + ResourceStrings.GetString(-1833349099);
            }
        }
        /// <summary>
        /// Index into wrappingContents of the container now being filled. WrappingChangeContainer
        /// moves it on, and GetContainerLevelTableCellConstraint reads it.
        /// </summary>
        private int wrappingCurrent;

        private int lineNumber;

        internal int GetLineNumber()
        {
            return this.lineNumber;
        }

        internal void SetLineNumber(int value)
        {
            this.lineNumber = value;
        }

        /// <summary>
        /// Each entry supplies the bounds used as the reflow constraint and a children list that
        /// GotoOverforcibleOverflow fills.
        /// </summary>
        private List<FrameContent> wrappingContents = new List<FrameContent>();

        /// <summary>
        /// Node from which children still wait to be assigned to a container. A null value means
        /// there is nothing to collect.
        /// </summary>
        private LinkedListNode<Frame> oldWrappingNode;

        private Frame lastFrame;

        internal Frame GetLastFrame()
        {
            return this.lastFrame;
        }

        internal void SetLastFrame(Frame value)
        {
            this.lastFrame = value;
        }

        private void WrappingChangeContainer(ReflowState state)
        {
            // The index is increased before it is read, so a next entry must exist. Otherwise the
            // List indexer throws ArgumentOutOfRangeException.
            this.wrappingCurrent++;
            state.Constraint = this.wrappingContents[this.wrappingCurrent].bounds;
            // The cursor restarts at the top-left corner of the new container.
            state.Cursor.X = state.Constraint.X;
            state.Cursor.Y = state.Constraint.Y;
        }

        /// <summary>
        /// Follows the pending FrameMap from a frame to its replacement, and keeps following until
        /// it reaches a frame that is not mapped. Example: with A→B and B→C, starting at A returns
        /// C. A frame that is not mapped returns itself.
        /// </summary>
        private static Frame SeeThroughToParent(ReflowState state, Frame current)
        {
            Frame altParent;
            while (state.pending.FrameMap.TryGetValue(current, out altParent))
            {
                current = altParent;
            }
            return current;
        }

        private void VerticalAlignmentComplete(ReflowState state)
        {
            double
                change = 0;
            // Each queued run moves up by its own offset. The variable change keeps the largest
            // downward move. Example: offsets 3 and -2 move the runs by -3 and +2, so change is 2
            // and the line grows by 2. Because change starts at 0, raised runs never shrink the
            // line.
            foreach (TextRunFrame textRunFrame in state.pending.TextRuns)
            {
                double
                    offsetFromBaseline = textRunFrame.StyleStore.GetDoubleValue(PropertyKey.TextOffsetFromBaseline);
                textRunFrame.Bounds.Y -= offsetFromBaseline;
                change = Math.Max(change, -offsetFromBaseline);
            }
            // The queue is cleared so a later call does not shift the same runs again.
            state.pending.TextRuns.Clear();

            Bounds.Height += change;
        }

        private FrameContent GetContainerLevelTableCellConstraint()
        {
            return this.wrappingContents[this.wrappingCurrent];
        }

        private void ApplyActiveFloater(ReflowState state)
        {
            if (GetActiveFloater() != null)
            {
                GetActiveFloater().Invoke(state);
            }
        }

        /// <summary>
        /// Moves the current child to the specified node, expecting the child to be an overforcible overflow.
        /// </summary>
        /// <param name="state"></param>
        /// <param name="newNode"></param>
        private void GotoOverforcibleOverflow(ReflowState state, LinkedListNode<Frame> newNode)
        {
            // The stored node is first resolved through FrameMap and then replaced by the sibling
            // node of the frame it resolves to. This keeps the frame where collection last stopped
            // from being added twice.
            if (oldWrappingNode != null)
            {
                oldWrappingNode = SeeThroughToParent(state, oldWrappingNode.Value).GetSiblingNode();
            }
            // Only direct children of this line are added, and newNode itself is not. If newNode
            // is never met, the walk ends at the list's end with oldWrappingNode set to null.
            while (oldWrappingNode != newNode && oldWrappingNode != null)
            {
                if (oldWrappingNode.Value.Parent == this)
                {
                    this.wrappingContents[this.wrappingCurrent].children.Add(oldWrappingNode.Value);
                }
                oldWrappingNode = oldWrappingNode.Next;
            }
            // The map is cleared after each collection, so the next SeeThroughToParent call starts
            // from an empty map.
            state.pending.FrameMap.Clear();
        }

        private protected override void RenderSelf(IRenderingContext context, RenderContext reflowContext)
        {
            // No clip is used when the line's only child is a text run whose frame kind is not the
            // default. Otherwise the clip area is taken from the page width.
            Rect?
                clippingArea = Children.Count == 1 && Children.First!.Value is TextRunFrame textRunFrame && textRunFrame.GetFrameKind() != default ? null : GetClippingArea(reflowContext.PageSize.Width);
            // The push here and the pop below test the same condition, so the clip stack stays
            // balanced. The children and the border are both drawn inside the clip.
            if (reflowContext.Options.ClippingEnabled && clippingArea != null)
            {
                context.PushClip(clippingArea.Value);
            }
            if (reflowContext.Options.ClippingOutlines && clippingArea != null)
            {
                context.DrawRectangle(null, new Pen(Color.Chocolate, 2), clippingArea.Value);
            }
            base.RenderSelf(context, reflowContext);
            DrawBorder(context, reflowContext);
            if (reflowContext.Options.ClippingEnabled && clippingArea != null)
            {
                context.PopClip();
            }
        }

        /// <summary>
        /// Treats the dash array as multiples of strokeSize, drawing even entries as strokes and
        /// odd entries as gaps, while z moves down by every entry. Example: array [1,2,1],
        /// strokeSize 0.5, z 10. A 0.5-thick line is drawn at z 10, then z becomes 10.5. The gap
        /// moves z to 11.5, where a second 0.5-thick line is drawn.
        /// </summary>
        private static void DrawHorizontalDashedLine(IRenderingContext context, double xMinimum, double xMaximum, double z, double strokeSize, System.Drawing.Color color, DashStyleInfo rule)
        {
            for (int strokeNumber = 0; strokeNumber < rule.GetDashArray().Length; strokeNumber++)
            {
                double
                    actualStrokeSize = strokeSize * rule.GetDashArray()[strokeNumber];
                if (actualStrokeSize > 0 && strokeNumber % 2 == 0)
                {
                    Pen
                        pen = new Pen(ColorConversion.FromGdiColor(color), actualStrokeSize);
                    pen.DashCap = rule.GetDashCap() ?? DashCap.Flat;
                    // A dash pattern is set only when a gap array exists; without one the stroke
                    // is solid.
                    if (rule.GetGapArray() != null)
                    {
                        pen.DashPattern = rule.GetGapArray();
                        pen.DashOffset = rule.GetDashOffset();
                    }
                    if (!rule.GetIsClosed())
                    {
                        context.DrawLine(
                            pen,
                            new Point(xMinimum, z),
                            new Point(xMaximum, z)
                            );
                    }
                    else
                    {
                        // A closed rule becomes a zigzag. Each segment spans twice the stroke size
                        // across and alternates between z minus and z plus the stroke size.
                        // Example: stroke 1 from x 0 to 5 gives segments starting at 0, 2 and 4,
                        // and the last one reaches x 6.
                        double xIncrement = actualStrokeSize * 1;
                        bool upIsTrue = true;
                        for (double x = xMinimum; x < xMaximum; x += xIncrement * 2)
                        {
                            if (upIsTrue)
                            {
                                context.DrawLine(
                                    pen,
                                    new Point(x, z - xIncrement),
                                    new Point(x + xIncrement * 2, z + xIncrement)
                                );
                            }
                            else
                            {
                                context.DrawLine(
                                    pen,
                                    new Point(x, z + xIncrement),
                                    new Point(x + xIncrement * 2, z - xIncrement)
                                );
                            }
                            upIsTrue = !upIsTrue;
                        }
                    }
                }
                z += actualStrokeSize;
            }
        }

        protected override Frame NewSelf()
        {
            // The copy points OriginalSelf at the first frame of the chain and shares this frame's
            // style link.
            LineFrame result = new LineFrame() { OriginalSelf = OriginalSelf != null ? OriginalSelf : this };
            result.SetStyleLink(GetStyleLink());
            return result;
        }

        private bool IsNotYourself(Frame child)
        {
            return !ReferenceEquals(child, this);
        }
    }
}
