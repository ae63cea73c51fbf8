/*
 * A container frame whose BoxState decides how it handles a child's reflow. It can also render its
 * children under a clip rectangle.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.WordGlue4.Rendering;

namespace WebAlvetor.WordGlue4.Layout
{
	public sealed partial class BoxFrame : Frame
	{
		private static class FrameFilters
		{
			public static Predicate<Frame> ClipFilter;
		}

		private BoxState state;

		internal bool isPendingReflow;

		internal int index;

		public BoxFrame()
		{
		}

		internal BoxState GetState()
		{
			return state;
		}

		internal void SetState(BoxState value)
		{
			state = value;
		}

		/// <summary>
		/// A pending break is consumed once, and reflow then descends into this box. Otherwise
		/// Intermediate halts, Continued inserts a copy of this box before the node, Terminator
		/// does nothing, and any other state throws ArgumentException.
		/// </summary>
		private protected override LayoutAction HandleChildReflow(ReflowState reflowState, LinkedListNode<Frame> node)
		{
			if (reflowState.hasPendingBreak)
			{
				reflowState.hasPendingBreak = false;
				return LayoutAction.CreateDescend(this);
			}
			return state switch
			{
				BoxState.Intermediate => LayoutAction.CreateHalt(this), 
				BoxState.Continued => ReflowInsertBefore(NewSelf(), node), 
				BoxState.Terminator => LayoutAction.CreateNone(this), 
				_ => throw new ArgumentException(), 
			};
		}

		/// <summary>
		/// Draws the clip outline when ClippingOutlines is on. When ClippingEnabled is on, each
		/// child of the current layer is clipped on its own, except DrawingFrame children, which
		/// draw unclipped.
		/// </summary>
		private protected void RenderClipped(IRenderingContext context, RenderContext renderContext, Rect clip)
		{
			if (renderContext.Options.ClippingOutlines)
			{
				context.DrawRectangle(null, new Pen(Color.Chocolate, 2.0), clip);
			}
			foreach (Frame item in FrameTreeHelpers.EnumerateChildrenOfKind(this, renderContext.LayerMode))
			{
				bool flag = renderContext.Options.ClippingEnabled && !(item is DrawingFrame);
				if (flag)
				{
					context.PushClip(clip);
				}
				item.Render(context, renderContext);
				if (flag)
				{
					context.PopClip();
				}
			}
		}

		/// <summary>
		/// Copies carry over the state and style link, and they point OriginalSelf at the first box
		/// in the chain.
		/// </summary>
		protected override Frame NewSelf()
		{
			BoxFrame obj = new BoxFrame
			{
				OriginalSelf = ((OriginalSelf != null) ? OriginalSelf : this)
			};
			obj.SetStyleLink(GetStyleLink());
			obj.SetState(state);
			return obj;
		}
	}
}
