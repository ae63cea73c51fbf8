/*
 * Holds two layout helpers. FrameAnchor keeps bounds relative to a frame so they follow it, and
 * its identity depends on the key alone. OneShotFrame runs a reflow handler; when built through
 * Create, it runs the handler once, removes itself from its parent and lets layout continue at its
 * next sibling.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.WordGlue4;
using WebAlvetor.WordGlue4.Layout;

sealed class FrameAnchor
{
	public FrameAnchor(long key, Frame frame, Rect bounds)
	{
		this.Key = key;
		this.Frame = frame;
		// The bounds are stored as an offset from the frame's position at this moment, and
		// GetAbsoluteBounds adds the frame's current position back when read.
		this.SavedBounds = bounds - frame.Bounds.Position;
	}

	public Rect GetAbsoluteBounds()
	{
		return this.SavedBounds + this.Frame.Bounds.Position;
	}

	public override bool Equals(object obj)
	{
		if (obj == null || !base.GetType().Equals(obj.GetType()))
		{
			return false;
		}
		FrameAnchor other = (FrameAnchor)obj;
		// Only Key decides equality and the hash; the frame and the bounds are ignored.
		return this.Key == other.Key;
	}

	public override int GetHashCode()
	{
		return this.Key.GetHashCode();
	}

	public readonly long Key;

	public readonly Frame Frame;

	private Rect SavedBounds;
}

sealed partial class OneShotFrame : Frame
{
	internal OneShotFrame(OneShotFrame.ReflowHandler handler)
	{
		this.reflowHandler = handler;
	}

	private OneShotFrame()
	{
	}

	internal long GetPosition()
	{
		return this.position;
	}

	internal void SetPosition(long In)
	{
		this.position = In;
		base.SetExtraSummary($"EolIndex={this.GetPosition()}");
	}

	internal static OneShotFrame Create(OneShotFrame.ReflowHandler handler)
	{
		OneShotFrame.ReflowClosure closure = new OneShotFrame.ReflowClosure();
		closure.Action = handler;
		closure.Frame = new OneShotFrame();
		// The closure and the frame point at each other, so the handler can remove the frame it
		// belongs to.
		closure.Frame.reflowHandler = new OneShotFrame.ReflowHandler(closure.InvokeAndDetach);
		return closure.Frame;
	}

	protected override Frame NewSelf()
	{
		OneShotFrame frame = new OneShotFrame(this.reflowHandler);
		// A clone always points at the first frame of a chain, never at an intermediate clone. It
		// shares the same handler, whose closure still refers to the frame Create made.
		frame.OriginalSelf = ((this.OriginalSelf == null) ? this : this.OriginalSelf);
		frame.SetStyleLink(this.GetStyleLink());
		return frame;
	}

	protected override void PostCloneSelf()
	{
		base.PostCloneSelf();
		this.ResetAfterClone();
	}

	internal override LayoutAction ReflowSelf(ReflowState state)
	{
		return this.reflowHandler.Invoke(state);
	}

	private protected override LayoutAction HandleChildReflow(ReflowState state, LinkedListNode<Frame> node)
	{
		throw new Exception("Should not be here");
	}

	internal bool IsReflowed;

	private OneShotFrame.ReflowHandler reflowHandler;

	private long position;

	internal delegate LayoutAction ReflowHandler(ReflowState state);

	private sealed class ReflowClosure
	{
		internal LayoutAction InvokeAndDetach(ReflowState state)
		{
			this.Action.Invoke(state);
			// The next sibling is read before RemoveChild, so the continuation points at the frame
			// that followed this one. The handler's own result is discarded.
			LayoutAction result = LayoutAction.CreateContinue(null, this.Frame.GetSiblingNode().Next);
			OneShotFrame frame = this.Frame;
			frame.Parent.RemoveChild(frame);
			return result;
		}

		public OneShotFrame.ReflowHandler Action;

		public OneShotFrame Frame;
	}
}
