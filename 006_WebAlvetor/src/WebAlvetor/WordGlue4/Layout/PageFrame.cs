/*
 * Builds one page's header, footer and blank margin box around the body flow. Headers and footers
 * are cloned from the owning section's frames on first request and cached in fields. Each is
 * reflowed in a child ReflowState that shares the parent's pending, table and flag objects. After
 * reflow, the header pushes the top of the body constraint down. The footer is moved toward the
 * page bottom, and the constraint height is cut so the body ends above it. Two diagnostic painters
 * draw corner marks at the margins and labelled lines every 50 units.
 */
namespace WebAlvetor.WordGlue4.Layout
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;

    using WebAlvetor.WordGlue4.Rendering;

    public sealed partial class PageFrame : Frame
    {
        internal int pageIndex;
        /// <summary>
        /// Holds the cloned header that BuildHeaderOrFooter makes with header set to true.
        /// </summary>
        private Frame firstFrame;
        /// <summary>
        /// Holds the cloned footer that BuildHeaderOrFooter makes with header set to false.
        /// </summary>
        private Frame continuationFrame;
        private Frame blankFrame;
        List<Rect> Footnotes = new List<Rect>();

        public PageFrame() { }
        internal double GetHeaderSpacing()
        {
            return GetSectionFrame().StyleStore.GetDoubleValue(PropertyKey.HeaderSpacing);
        }
        internal double GetFooterSpacing()
        {
            return GetSectionFrame().StyleStore.GetDoubleValue(PropertyKey.FooterSpacing);
        }

        private void ReflowHeaderOrFooter(Frame frame, double initialY, ReflowState prestate)
        {
            // The child state shares the parent's layout objects but starts with a fresh cursor
            // and constraint. Setting prestate.Current makes the child reachable while the frame
            // reflows.
            ReflowState state = new ReflowState(prestate, ID.ToString());
            prestate.Current = state;

            state.Constraint.Width = GetPageMargins().Width;
            // The height is capped at 48% of the page. Example: a page height of 792 allows
            // 380.16.
            state.Constraint.Height = GetPageSize().Height * 0.48;
            state.Constraint.X = GetPageMargins().X;
            state.Cursor.X = state.Constraint.X;
            state.Cursor.Y = initialY;
            state.startCursorY = state.Cursor.Y;

            // A missing CompatibilityMode counts as 0, so the bypass is switched on.
            int
                compatibilityMode = StyleStore.GetNullableInt(PropertyKey.CompatibilityMode) ?? default;
            state.flags.SetBypassed(compatibilityMode < 15);
            // A child state starts with its own footnote count and level override. They are copied
            // in here and back out after reflow, so numbering carries on into the body.
            state.footnoteCount = prestate.footnoteCount;
            state.SetLevelOverride(prestate.GetLevelOverride());

            frame.Reflow(state);

            // The flags object is shared with the parent state, so the bypass must be switched off
            // again here or the body reflow would keep it.
            state.flags.SetBypassed(false);
            prestate.footnoteCount = state.footnoteCount;
            prestate.SetLevelOverride(state.GetLevelOverride());
            frame.Bounds.Height += state.spaceAfter;
        }

        internal Frame GetFirstFrame()
        {
            return firstFrame;
        }

        private void SetFirstFrame(Frame value)
        {
            firstFrame = value;
        }

        internal Frame GetContinuationFrame()
        {
            return continuationFrame;
        }

        private void SetContinuationFrame(Frame value)
        {
            continuationFrame = value;
        }

        internal Frame GetBlankFrame()
        {
            return blankFrame;
        }

        private void SetBlankFrame(Frame value)
        {
            blankFrame = value;
        }

        /// <summary>
        /// The result is cached only when it is not null. A section without a header is therefore
        /// looked up again on every call.
        /// </summary>
        internal Frame GetOrCreateFirst(ReflowState state)
        {
            if (GetFirstFrame() == null)
            {
                SetFirstFrame(
                    BuildHeaderOrFooter(state, true)
                    );
            }
            return GetFirstFrame();
        }

        internal Frame GetOrCreateContinuation(ReflowState state)
        {
            if (GetContinuationFrame() == null)
            {
                SetContinuationFrame(BuildHeaderOrFooter(state, false));
            }
            return GetContinuationFrame();
        }

        private Frame BuildHeaderOrFooter(ReflowState state, bool header)
        {
            Frame
                source = header ? GetSectionFrame().GetHeaderFrame(state) : GetSectionFrame().GetFooterFrame(state);
            if (source != null)
            {
                source = source.CloneFrame();
                source.Bounds.Width = GetPageMargins().Width;
                // Enumeration starts at a new node wrapping the clone, so FieldNesting is cleared
                // on the clone and on each of its descendants.
                foreach (LinkedListNode<Frame> node in FrameTreeHelpers.EnumerateForward(new LinkedListNode<Frame>(source)))
                {
                    node.Value.StyleStore.SetTypedValue<Frame>(PropertyKey.FieldNesting, null);
                }
                source.AfterChildlessRetrieval();
                PseudoAdopt(source);
            }
            return source;
        }

        /// <summary>
        /// Created once as a box that covers the page margins.
        /// </summary>
        internal Frame GetOrCreateBlank()
        {
            if (GetBlankFrame() == null)
            {
                SetBlankFrame(new BoxFrame());
                GetBlankFrame().Bounds = GetPageMargins();
            }
            return GetBlankFrame();
        }

        private void RetrieveHeadersAndFooters(ReflowState state)
        {
            SectionFrame
                section = GetSectionFrame();
            // Logs when the section has a forward continuation, but the headers and footers are
            // still read afterwards.
            Assert.LogWithLocation(section.GetForwardContinuation() == null, ResourceStrings.GetString(-1833370343), 139, ResourceStrings.GetString(-1833370326));
            CascadingStyleStore
                sectionsArray = section.StyleStore;
            // startPageNumber changes only when the section defines a starting page number.
            sectionsArray.TryGetInt(PropertyKey.SectionStartingPageNumber, ref state.sectionState.startPageNumber);
            // Of the six header and footer keys, only those the section defines are copied into
            // the state's headerFooterStyles.
            foreach (PropertyKey field in new PropertyKey[] { PropertyKey.HeaderDefault, PropertyKey.HeaderFirstPage, PropertyKey.HeaderEvenPage, PropertyKey.FooterDefault, PropertyKey.FooterFirstPage, PropertyKey.FooterEvenPage })
            {
                Frame
                    frame = null;
                if (sectionsArray.TryGetValue<Frame>(field, ref frame))
                {
                    state.headerFooterStyles.SetTypedValue<Frame>(field, frame);
                }
            }
        }

        private void DoReflowFooter(ReflowState state)
        {
            if (GetOrCreateContinuation(state) != null)
            {
                // The footer is first reflowed from Y 0 and only afterwards moved into place.
                ReflowHeaderOrFooter(GetContinuationFrame(), 0, state);

                // The frame is moved up 3 units, and the footer spacing is added to its height.
                GetContinuationFrame().Bounds.Y -= 3;
                GetContinuationFrame().Bounds.Height += GetFooterSpacing();

                // Example: a page height of 792 and a footer height of 50 give 742, which is
                // passed to MoveFrame as the vertical argument.
                double
                    constraintHeightUsingFooters = GetPageSize().Height - GetContinuationFrame().Bounds.Height;
                FrameTreeHelpers.MoveFrame(
                    GetContinuationFrame(),
                    FrameTreeHelpers.IsVisibleFrame,
                    0,
                    constraintHeightUsingFooters
                    );
                // The constraint is made to end at that line and is never negative. Example: Top
                // 72 and Height 700 become min(700, 742 - 72) = 670.
                state.Constraint.Height = Math.Max(0, Math.Min(state.Constraint.Height, constraintHeightUsingFooters - state.Constraint.Top));
            }
        }

        private void DoReflowHeader(ReflowState state)
        {
            if (GetOrCreateFirst(state) != null)
            {
                // IsFirstLine lives in the shared pending state. It is true only while the header
                // reflows.
                state.pending.IsFirstLine = true;
                ReflowHeaderOrFooter(GetFirstFrame(), GetHeaderSpacing(), state);
                state.pending.IsFirstLine = false;

                // The overlap is measured from the body top. Example: constraint Y 72 and header
                // bottom 90 shrink the top by 18. A header that ends above the body leaves the
                // constraint unchanged.
                double
                    difference = GetFirstFrame().Bounds.Bottom - state.Constraint.Y;
                if (difference > 0)
                {
                    state.Constraint = GeometryUtil.ShrinkTop(state.Constraint, difference);
                }
            }
        }

        /// <summary>
        /// Draws 25-unit ticks pointing outward from each of the four margin corners, using a
        /// 0.25-wide black pen.
        /// </summary>
        private void RetrieveLayoutMark(IRenderingContext context)
        {
            Rect
                margins = GetPageMargins();
            Point
                topLeft = margins.Position;
            Point
                left = topLeft;

            Pen
                pen = new Pen(Color.Black, 0.25);
            context.DrawLine(pen, left, SeqHelpers.AddPoints(left, new Point(-25, 0)));
            context.DrawLine(pen, left, SeqHelpers.AddPoints(left, new Point(0, -25)));
            Point
                topRight = SeqHelpers.AddPoints(topLeft, new Point(margins.Width, 0));
            context.DrawLine(pen, topRight, SeqHelpers.AddPoints(topRight, new Point(0, -25)));
            context.DrawLine(pen, topRight, SeqHelpers.AddPoints(topRight, new Point(25, 0)));
            Point
                bottomLeft = SeqHelpers.AddPoints(topLeft, new Point(0, margins.Height));
            context.DrawLine(pen, bottomLeft, SeqHelpers.AddPoints(bottomLeft, new Point(0, 25)));
            context.DrawLine(pen, bottomLeft, SeqHelpers.AddPoints(bottomLeft, new Point(-25, 0)));
            Point
                bottomRight = SeqHelpers.AddPoints(topLeft, new Point(margins.Width, margins.Height));
            context.DrawLine(pen, bottomRight, SeqHelpers.AddPoints(bottomRight, new Point(0, 25)));
            context.DrawLine(pen, bottomRight, SeqHelpers.AddPoints(bottomRight, new Point(25, 0)));
        }

        /// <summary>
        /// Draws a line every 50 units from the top margin, plus one at the bottom margin. Each
        /// line is labelled with its integer y and coloured by a brush seeded with that y. Example:
        /// margins from 72 to 720 give lines at 72, 122 and so on up to 672, then 720.
        /// </summary>
        private void RetrieveLayoutLines(IRenderingContext context)
        {
            Size
                size = GetPageSize();
            Action<double>
                drawLines = y =>
                {
                    Font
                        font = new Font(ResourceStrings.GetString(-1833384699), 8);
                    Brush
                        outlineBrush = DiagnosticsUtil.CreateRandomBrush(Convert.ToInt32(y));
                    Pen
                        outlinePen = new Pen(outlineBrush.Color, 1);
                    context.DrawText(new TextRun(Convert.ToInt32(y).ToString(), outlineBrush, font), new Point(0, y));
                    context.DrawLine(outlinePen, new Point(0, y), new Point(size.Width, y));
                };
            for (double y = GetPageMargins().Top; y < GetPageMargins().Bottom; y += 50)
            {
                drawLines.Invoke(y);
            }
            drawLines.Invoke(GetPageMargins().Bottom);
        }

        protected override Frame NewSelf()
        {
            PageFrame result = new PageFrame() { OriginalSelf = OriginalSelf != null ? OriginalSelf : this };
            result.SetStyleLink(GetStyleLink());
            return result;
        }

        /// <summary>
        /// True for every child except the cached header and footer frames.
        /// </summary>
        private bool IsContinuedChild(Frame child)
        {
            return !ReferenceEquals(child, GetFirstFrame()) && !ReferenceEquals(child, GetContinuationFrame());
        }
    }
}
