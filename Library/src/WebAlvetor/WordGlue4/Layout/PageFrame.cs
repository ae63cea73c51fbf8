using System.Collections.Generic;
using WebAlvetor.WordGlue4.Rendering;

namespace WebAlvetor.WordGlue4.Layout
{
    public sealed partial class PageFrame
    {
        /// <summary>
        /// Lays the page out: it takes the page size of its section, counts the page number on (or
        /// starts it at the number the section sets), lays out header and footer and then the
        /// section inside the margins left between them.
        /// </summary>
        internal override LayoutAction ReflowSelf(ReflowState state)
        {
            SectionFrame section = GetSectionFrame();
            if (section == null)
            {
                return LayoutAction.CreateNone(this);
            }
            bool firstOfSection = section.GetBackwardContinuation() == null;
            // Only a section that sets a header, footer or starting number has anything to retrieve;
            // the ones retrieved before stay in force.
            if (firstOfSection && HasHeaderFooterSettings(section))
            {
                RetrieveHeadersAndFooters(state);
            }
            if (firstOfSection && state.sectionState.startPageNumber > 0)
            {
                state.sectionState.columnCount = state.sectionState.startPageNumber;
                state.sectionState.startPageNumber = 0;
            }
            else
            {
                state.sectionState.columnCount++;
            }
            state.sectionState.numberFormat = section.StyleStore.GetValue<NumberFormat>(PropertyKey.PageNumberFormat, NumberFormat.Decimal);

            Size size = GetPageSize();
            Bounds = new Rect(0, 0, size.Width, size.Height);
            state.Constraint = GetPageMargins();
            state.Cursor = state.Constraint.Position;
            state.startCursorY = state.Cursor.Y;
            state.spaceAfter = 0;
            DoReflowHeader(state);
            DoReflowFooter(state);
            state.Cursor.X = state.Constraint.X;
            state.Cursor.Y = state.Constraint.Y;
            return ReflowChildren(state);
        }

        private static bool HasHeaderFooterSettings(SectionFrame section)
        {
            foreach (PropertyKey key in new PropertyKey[] { PropertyKey.HeaderDefault, PropertyKey.HeaderFirstPage, PropertyKey.HeaderEvenPage, PropertyKey.FooterDefault, PropertyKey.FooterFirstPage, PropertyKey.FooterEvenPage, PropertyKey.SectionStartingPageNumber })
            {
                if (section.StyleStore.HasLocalValue(key))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The section overflowed the page: its continuation, and whatever follows it, go onto a new
        /// page after this one, which the document lays out next. A page break is used up by it.
        /// </summary>
        private protected override LayoutAction HandleChildReflow(ReflowState state, LinkedListNode<Frame> node)
        {
            state.continuation = BreakContext.AtZero();
            ReflowInsertBefore(NewSelf(), node);
            return LayoutAction.CreateNone(this);
        }

        /// <summary>
        /// The section this page shows (its first section child); null on a page without one.
        /// </summary>
        internal SectionFrame GetSectionFrame()
        {
            foreach (Frame child in Children)
            {
                if (child is SectionFrame)
                {
                    return (SectionFrame)child;
                }
            }
            return null;
        }

        /// <summary>
        /// The page size of the page's section (of the page's own style when it has none).
        /// </summary>
        internal Size GetPageSize()
        {
            return GetPageStyle().GetValue<Size>(PropertyKey.PageSize);
        }

        /// <summary>
        /// The text area: the page less its margins.
        /// </summary>
        internal Rect GetPageMargins()
        {
            return GetPageSize() + GetPageStyle().GetValue<Inset>(PropertyKey.PageMargin);
        }

        private CascadingStyleStore GetPageStyle()
        {
            SectionFrame section = GetSectionFrame();
            return section != null ? section.StyleStore : StyleStore;
        }

        /// <summary>
        /// Draws the page: header and footer, then the body, each layer by layer, the page border
        /// and, when asked for, the margin marks and the ruler lines.
        /// </summary>
        private protected override void RenderSelf(IRenderingContext context, RenderContext renderContext)
        {
            renderContext.PageSize = GetPageSize();
            BorderRendering.DrawFrameLayers(context, GetFirstFrame(), GetContinuationFrame(), renderContext);
            BorderRendering.DrawFrameLayers(context, this, null, renderContext);
            BorderRendering.DrawBoxes(context, BorderRendering.CreatePageBox(this));
            if (renderContext.Options.DrawMarginMarks)
            {
                RetrieveLayoutMark(context);
            }
            if (renderContext.Options.DrawVerticalRuler)
            {
                RetrieveLayoutLines(context);
            }
        }
    }
}
