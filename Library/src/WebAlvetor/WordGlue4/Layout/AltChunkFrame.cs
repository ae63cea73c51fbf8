using System.Collections.Generic;
using System.IO;

namespace WebAlvetor.WordGlue4.Layout
{
	public sealed partial class AltChunkFrame
	{
		/// <summary>
		/// The first time round the embedded document is loaded from the source and the content of
		/// its sections is taken in as this frame's children. The chunk then lays that content out
		/// in the flow, across the column's width; what overflows goes on in a continuation of the
		/// chunk (HandleChildReflow).
		/// </summary>
		internal override LayoutAction ReflowSelf(ReflowState state)
		{
			if (!isLoaded)
			{
				isLoaded = true;
				Stream stream = source == null ? null : source.OpenStream(state.layoutContext, state.options);
				if (stream != null)
				{
					document = new Doc(stream);
					foreach (Frame section in new List<Frame>(document.DocumentFrame.Children))
					{
						FrameTreeHelpers.MoveRemainingChildren(section.Children.First, this);
					}
				}
			}
			Bounds.X = state.Constraint.X;
			Bounds.Y = state.Cursor.Y;
			Bounds.Width = state.Constraint.Width;
			LayoutAction result = ReflowChildren(state);
			Bounds.Height = System.Math.Max(0d, state.Cursor.Y - Bounds.Y);
			return result;
		}
	}
}
