/*
 * Represents a paragraph in the frame tree. It resolves its list numbering levels from the
 * document's element map and computes spacing and mirrored indents from its style store. It splits
 * when its content runs past the bottom of the constraint. During rendering it draws itself along
 * with the group of neighbouring paragraphs gathered on the render context's paragraph stack. A
 * split creates a new paragraph through NewSelf, which carries over the trailing text run.
 */
namespace WebAlvetor.WordGlue4.Layout
{
    using System.Linq;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;

    using WebAlvetor.WordGlue4.Rendering;

    public sealed partial class ParagraphFrame : Frame
    {
        internal bool isContinued;
        /// <summary>
        /// Copied into each paragraph split off in HandleChildReflow.
        /// </summary>
        private TextRunFrame trailingTextRun;
        public ParagraphFrame() { }

        public override string Summary
        {
            get
            {
                return base.Summary + ResourceStrings.GetString(-1833384073) + DescribeSelf() + ResourceStrings.GetString(-1833349099);
            }
        }

        /// <summary>
        /// Returns null when there is no numbering instance or when it is 0. The search starts at
        /// the stored level, or 0 when none is stored, and steps down until the instance and level
        /// pair is in the map, logging a warning for each miss. The result has one entry for each
        /// level from 0 up to the level found. Lower levels that are missing come back as default.
        /// Example: level 3 missing and level 2 present gives three entries.
        /// </summary>
        private List<ElementProperties>? GetNumberingLevels(DocumentModel document)
        {
            int?
                numberingInstanceId = StyleStore.GetNullableInt(PropertyKey.NumberingInstanceId);
            if (numberingInstanceId == null || numberingInstanceId == 0)
            {
                return null;
            }
            int?
                numberingLevelPrediction = StyleStore.GetNullableInt(PropertyKey.NumberingLevel);
            int
                level = numberingLevelPrediction ?? default;
            while (level >= 0)
            {
                DigitConverter.IntPair<int, int>
                    aral = new DigitConverter.IntPair<int, int>(numberingInstanceId.Value, level);
                if (document.ElementMap.ContainsKey(aral)) { break; }
                --level;
                Logs.Warning?.AppendLine(ResourceStrings.GetString(-1833371092));
            }
            if (level < 0)
            {
                return null;
            }
            List<ElementProperties>
                output = new List<ElementProperties>();
            for (int i = 0; i < level; i++)
            {
                DigitConverter.IntPair<int, int>
                    njaral = new DigitConverter.IntPair<int, int>(numberingInstanceId.Value, i);
                output.Add(document.ElementMap.GetValueOrDefault(njaral));
            }
            DigitConverter.IntPair<int, int>
                abstractNumberingAndLevel = new DigitConverter.IntPair<int, int>(numberingInstanceId.Value, level);
            // The indexer is used here because the loop above already found this key.
            output.Add(document.ElementMap[abstractNumberingAndLevel]);
            return output;
        }

        internal bool HasTrailingNumbering(DocumentModel document)
        {
            List<ElementProperties>?
                levelTextsNonEmpty = GetNumberingLevels(document);

            // True only when the deepest level's StartIndex is above 0.
            return levelTextsNonEmpty != null && levelTextsNonEmpty.Count > 0 && levelTextsNonEmpty.Last().StartIndex > 0;
        }

        private bool ContextualAndEqualStyle(ParagraphFrame? other)
        {
            // The contextual spacing flag is checked on this paragraph only, and the effective
            // style names of both paragraphs must match.
            return other != null
                && StyleStore.ResolveFlag<ParagraphFlags>(PropertyKey.ParagraphAttrs, ParagraphFlags.ContextualSpacing)
                && other.StyleStore.GetEffectiveStyleName() == StyleStore.GetEffectiveStyleName();
        }

        private bool ApplyContextualSpacing()
        {
            return IsMultiChild() && !ShouldIgnore();
        }

        internal double GetSpaceBefore(ReflowState state)
        {
            bool
                autospacingBefore = false;
            StyleStore.TryGetBoolean(PropertyKey.AutospacingBefore, ref autospacingBefore);
            if (autospacingBefore)
            {
                return this.GetAutospacingValue(true, state);
            }
            return StyleStore.GetDoubleValue(PropertyKey.SpaceBefore);
        }

        /// <summary>
        /// For an odd mirrorable with MirrorIndents set, the right indent is returned instead,
        /// unless DoNotFlipMirrorIndents is nonzero. Example: 1 swaps and 2 does not. In C#, -1 % 2
        /// is -1, so negative odd values do not swap either.
        /// </summary>
        internal double GetIndentLeft(int mirrorable)
        {
            PropertyKey
                fieldPotentialMirrored = PropertyKey.ParagraphIndentationLeft;
            if (mirrorable % 2 == 1 && StyleStore.ResolveFlag<ParagraphFlags>(PropertyKey.ParagraphAttrs, ParagraphFlags.MirrorIndents))
            {
                if ((StyleStore.GetNullableInt(PropertyKey.DoNotFlipMirrorIndents) ?? 0) == 0)
                {
                    fieldPotentialMirrored = PropertyKey.ParagraphIndentationRight;
                }
            }
            return StyleStore.GetDoubleValue(fieldPotentialMirrored);
        }

        /// <summary>
        /// Mirror image of GetIndentLeft: the same rule returns the left indent in place of the
        /// right one.
        /// </summary>
        internal double GetIndentRight(int mirrorable)
        {
            PropertyKey
                fieldPotentialMirrored = PropertyKey.ParagraphIndentationRight;
            if (mirrorable % 2 == 1 && StyleStore.ResolveFlag<ParagraphFlags>(PropertyKey.ParagraphAttrs, ParagraphFlags.MirrorIndents))
            {
                if ((StyleStore.GetNullableInt(PropertyKey.DoNotFlipMirrorIndents) ?? 0) == 0)
                {
                    fieldPotentialMirrored = PropertyKey.ParagraphIndentationLeft;
                }
            }
            return StyleStore.GetDoubleValue(fieldPotentialMirrored);
        }

        internal bool IsStartOfChain()
        {
            // True when nothing continues this paragraph forward and it has at least one child.
            return GetForwardContinuation() == null && GetFirstChild() != null;
        }

        public CascadingStyleStore? NumberingInfoParagraphStyle { get; set; }
        public CascadingStyleStore? NumberingInfoRunStyle { get; set; }

        private protected override LayoutAction HandleChildReflow(ReflowState state, LinkedListNode<Frame> node)
        {
            // The cursor goes back to the paragraph's left edge whatever the outcome.
            state.Cursor.X = Bounds.X;
            ParagraphFrame nextFrame = (ParagraphFrame)NewSelf();
            nextFrame.trailingTextRun = trailingTextRun;
            // When a continuation anchor is set, the child's backward chain is cut and the
            // remainder is inserted into a new paragraph. If space before applies and the
            // paragraph mark is visible, a one-shot frame is inserted ahead of the child, and node
            // moves to that frame.
            if (state.continuation.Anchor != default)
            {
                Frame.SeverContinuationChainBackwards(node.Value);
                if (ShouldAddSpaceBefore(state) && this.ParagraphMarkIsVisible())
                {
                    // The one-shot frame reads the space before from the sub-state when it
                    // reflows, not now.
                    Frame
                        longBreak = OneShotFrame.Create(subState => { subState.Cursor.Y += GetSpaceBefore(subState); return LayoutAction.CreateNone(this); });
                    node = node.Value.Parent.InsertChildBefore(node, longBreak);
                }
                return InsertReflow(nextFrame, node);
            }
            // Example: with Bottom 720 and a break tolerance of 2, any cursor Y below 718
            // continues without a split.
            if (state.Cursor.Y < state.Constraint.Bottom - state.pageMetrics.Options.GetBreakTolerance())
            {
                return LayoutAction.CreateNone(this);
            }
            // Keep-lines-together moves the whole paragraph on instead of splitting it, unless it
            // already leads its column.
            if (StyleStore.ResolveFlag<ParagraphKeepFlags>(PropertyKey.ParagraphPagination, ParagraphKeepFlags.KeepLinesTogether) && !FrameTreeHelpers.das(this))
            {
                return LayoutAction.CreateDescend(this);
            }
            // Otherwise the paragraph splits before this node into the new paragraph.
            return ReflowInsertBefore(nextFrame, node);
        }

        private protected override void RenderSelf(IRenderingContext context, RenderContext reflowContext)
        {
            // This paragraph joins the group at the top of the stack even when it is ignored. The
            // next paragraph that is not ignored then renders the whole group.
            List<ParagraphFrame>
                farthestExtent = reflowContext.ParagraphStack.Peek();
            farthestExtent.Add(this);
            if (ShouldIgnore())
            {
                return;
            }
            if (farthestExtent.Count > 0 && IsMultiChild())
            {
                KeyValuePair<Frame, BorderSpec> pair = GetTheOneTheFarthestExtentStartWith(farthestExtent, reflowContext);
                // Boxes are drawn at once unless clipping is on and the key frame is a BoxFrame.
                // In that case the pair is kept for later only if it has an active link.
                if (!reflowContext.Options.ClippingEnabled || !(pair.Key is BoxFrame))
                {
                    BorderRendering.DrawBoxes(context, pair.Value);
                }
                else
                {
                    // keep track of clipped outlines so we can draw them late.
                    if (pair.Value.AnyLinkActive())
                    {
                        reflowContext.GetPendingFrames().Add(pair);
                    }
                }
            }
            PrepareContextForAndDrawBackgroundAndBorder(context, reflowContext, farthestExtent);
            foreach (ParagraphFrame paragraph in farthestExtent)
            {
                // Each paragraph in the group gets a fresh list for its own children, and the list
                // is popped afterwards.
                reflowContext.ParagraphStack.Push(new List<ParagraphFrame>());
                paragraph.RenderChildren(context, reflowContext);
                if (reflowContext.Options.DrawPilcrows)
                {
                    paragraph.DrawPilcrowHelper(context, reflowContext);
                }
                reflowContext.ParagraphStack.Pop();
            }
            // The group is emptied so the next one starts fresh.
            farthestExtent.Clear();
        }

        protected override Frame NewSelf()
        {
            ParagraphFrame result = new ParagraphFrame() { OriginalSelf = OriginalSelf != null ? OriginalSelf : this };
            result.SetStyleLink(GetStyleLink());
            return result;
        }
    }
}
