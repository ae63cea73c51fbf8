using System.Collections.Generic;

namespace WebAlvetor.WordGlue4.Layout
{
	public sealed partial class DrawingFrame
	{
		/// <summary>
		/// The drawing takes the size of its content. An inline drawing stands at the cursor on the
		/// line and moves the cursor past it; one that does not fit in what is left of a line that
		/// holds something already starts the next line. A floating drawing goes where its anchor
		/// puts it (at the cursor on an axis without an anchor) and takes no room on the line. A
		/// hidden drawing takes no room at all. The margins the effects need are worked out once.
		/// </summary>
		internal override LayoutAction ReflowSelf(ReflowState state)
		{
			if (!prepared)
			{
				FitMarginsToContent();
				prepared = true;
			}
			Bounds.Width = hidden ? 0d : contentSize.Width;
			Bounds.Height = hidden ? 0d : contentSize.Height;
			if (FrameTreeHelpers.IsInlinePosition(FrameTreeHelpers.GetPositionMode(this)))
			{
				if (state.Cursor.X + Bounds.Width > state.Constraint.Right && state.Cursor.X > state.Constraint.X)
				{
					return LayoutAction.CreateDescend(this);
				}
				Bounds.X = state.Cursor.X;
				Bounds.Y = state.Cursor.Y;
				state.Cursor.X = Bounds.Right;
			}
			else
			{
				Bounds.X = state.Cursor.X;
				Bounds.Y = state.Cursor.Y;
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
			return LayoutAction.CreateNone(this);
		}
	}
}
