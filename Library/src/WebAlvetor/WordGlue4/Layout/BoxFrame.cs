using System.Collections.Generic;

namespace WebAlvetor.WordGlue4.Layout
{
	public sealed partial class BoxFrame
	{
		/// <summary>
		/// The box takes the width and height its style gives (FrameWidth, FrameHeight); without a
		/// width it spans the room it stands in, without a height it grows to its content. Its
		/// content is laid out inside its padding, with no bottom, so nothing in it moves on. An
		/// inline box on a line stands at the cursor (a box that does not fit after other content
		/// starts the next line); one in the flow of a column takes its place below the cursor; a
		/// floating box goes where its anchor puts it and takes no room.
		/// </summary>
		internal override LayoutAction ReflowSelf(ReflowState state)
		{
			bool floating = !FrameTreeHelpers.IsInlinePosition(FrameTreeHelpers.GetPositionMode(this));
			bool onLine = Parent is LineFrame;
			double width = StyleStore.GetDoubleValue(PropertyKey.FrameWidth, 0d);
			double height = StyleStore.GetDoubleValue(PropertyKey.FrameHeight, 0d);
			if (width <= 0d)
			{
				width = onLine ? state.Constraint.Right - state.Cursor.X : state.Constraint.Width;
			}
			if (!floating && onLine && state.Cursor.X + width > state.Constraint.Right && state.Cursor.X > state.Constraint.X)
			{
				return LayoutAction.CreateDescend(this);
			}
			Bounds.X = onLine || floating ? state.Cursor.X : state.Constraint.X;
			Bounds.Y = state.Cursor.Y;
			if (floating)
			{
				Point anchor = FrameTreeHelpers.GetAnchorPosition(this);
				if (!double.IsInfinity(anchor.X))
				{
					Bounds.X = anchor.X;
				}
				if (!double.IsInfinity(anchor.Y))
				{
					Bounds.Y = anchor.Y;
				}
			}
			Bounds.Width = System.Math.Max(0d, width);
			Inset padding = Padding;
			ReflowState inner = new ReflowState(state, null);
			inner.Constraint = new Rect(Bounds.X + padding.Left, Bounds.Y + padding.Top, System.Math.Max(0d, Bounds.Width - padding.Left - padding.Right), double.MaxValue);
			inner.Cursor = inner.Constraint.Position;
			// The reflow count and stop limit go into the box's state and back, as for a header or footer, so
			// stepping the reflow reaches the frames inside the box.
			inner.footnoteCount = state.footnoteCount;
			inner.SetLevelOverride(state.GetLevelOverride());
			LayoutAction result = ReflowChildren(inner);
			state.footnoteCount = inner.footnoteCount;
			state.SetLevelOverride(inner.GetLevelOverride());
			Bounds.Height = height > 0d ? height : System.Math.Max(0d, inner.Cursor.Y + inner.spaceAfter - Bounds.Y + padding.Bottom);
			if (!floating)
			{
				if (onLine)
				{
					state.Cursor.X = Bounds.Right;
				}
				else
				{
					state.Cursor.Y = Bounds.Bottom;
				}
			}
			return result;
		}
	}
}
