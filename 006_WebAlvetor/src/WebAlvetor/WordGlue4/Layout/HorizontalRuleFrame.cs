/*
 * Lays out and draws a horizontal rule as a leaf frame on the current line. Reflow places the rule
 * at the cursor and then either moves the cursor past it or asks to move on when it does not fit.
 * Rendering reads the line's vertical position and thickness from the style store. The frame takes
 * no children.
 */
namespace WebAlvetor.WordGlue4.Layout
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;

    using WebAlvetor.WordGlue4.Rendering;

    public sealed class HorizontalRuleFrame : Frame
    {
        public HorizontalRuleFrame() { }
        protected override Frame NewSelf()
        {
            HorizontalRuleFrame result = new HorizontalRuleFrame() { OriginalSelf = OriginalSelf != null ? OriginalSelf : this };
            result.SetStyleLink(GetStyleLink());
            return result;
        }

        internal override LayoutAction ReflowSelf(ReflowState state)
        {
            Bounds.X = state.Cursor.X;
            Bounds.Y = state.Cursor.Y;
            // Moves on only when the rule is wider than the room left and the cursor is not
            // already at the left edge. Example: Left 0, Right 400, cursor X 300, width 200 gives
            // 100 < 200, so it descends. At cursor X 0 the rule is placed even when it is too
            // wide.
            if (state.Constraint.Right - Bounds.Left < Bounds.Width && state.Cursor.X > state.Constraint.Left)
            {
                return LayoutAction.CreateDescend(this);
            }
            // Only X advances, so the rule shares the line's Y with whatever follows it.
            state.Cursor.X = Bounds.Right;
            return LayoutAction.CreateNone(this);
        }

        [SpecialName]
        internal override string DescribeSelf()
        {
            return ResourceStrings.GetString(-1833369666);
        }

        private protected override void RenderSelf(IRenderingContext context, RenderContext reflowContext)
        {
            // The offset style value is used as a fraction of the height. Example: Top 100, Height
            // 10, value 0.5 gives y 105.
            double
                y = Bounds.Top + (Bounds.Height * StyleStore.GetDoubleValue(PropertyKey.HorizontalRuleYOffsetPercent));
            Pen
                black = new Pen(Color.Black, StyleStore.GetDoubleValue(PropertyKey.HorizontalRuleLineWidth));
            context.DrawLine(
                black,
                new Point(Bounds.Left, y),
                new Point(Bounds.Right, y)
                );
        }

        private protected override LayoutAction HandleChildReflow(ReflowState state, LinkedListNode<Frame> node)
        {
            // The frame has no children, so any child reflow throws.
            throw new Exception(ResourceStrings.GetString(-1833384095));
        }
    }
}
