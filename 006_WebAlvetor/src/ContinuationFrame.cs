/*
 * A layout frame whose reflow is handed to a supplied handler; clones made through NewSelf share
 * that handler and point OriginalSelf at the first frame of the chain. Create wraps the handler so
 * that after it runs, the frame returns a result built from its next sibling and removes itself
 * from its parent.
 */
using System;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using WebAlvetor.WordGlue4.Layout;
internal sealed partial class ContinuationFrame : Frame
{
	internal delegate ReflowResult ReflowHandler(ReflowState state);
	private ReflowHandler reflowHandler;
	private long offset;
	internal bool isDirty;

	internal ContinuationFrame(ReflowHandler handler)
	{
		reflowHandler = handler;
	}

	private ContinuationFrame()
	{
	}

	internal long GetOffset()
	{
		return offset;
	}

	internal void SetOffset(long value)
	{
		offset = value;
		DefaultInterpolatedStringHandler handler = new DefaultInterpolatedStringHandler(23, 1);
		handler.AppendLiteral("new X dependency from ");
		handler.AppendFormatted(GetOffset());
		SetExtraSummary(handler.ToStringAndClear());
	}

	internal static ContinuationFrame Create(ContinuationFrame.ReflowHandler handler)
	{
		ContinuationFrame a = new ContinuationFrame();
		a.reflowHandler = state => {
			handler(state);
			// The result is built before RemoveChild runs, so the sibling is looked up while the
			// frame is still in its parent's list.
			ReflowResult lc = ReflowResult.dlc(null, a.GetSiblingNode().Next);
			a.Parent.RemoveChild(a);
			return lc;
		};
		return a;
	}

	protected override Frame NewSelf()
	{
		ContinuationFrame a = new ContinuationFrame(reflowHandler) {
			OriginalSelf = (this.OriginalSelf != null ? this.OriginalSelf : this)
		};
		a.SetStyleLink(GetStyleLink());
		return a;
	}

	protected override void PostCloneSelf()
	{
		base.PostCloneSelf();
		bbj();
	}

	internal override ReflowResult ReflowSelf(ReflowState state)
	{
		return reflowHandler(state);
	}

	private protected override ReflowResult __nd9aada940f9716c8bb13286a(ReflowState state, LinkedListNode<Frame> prior)
	{
		throw new Exception("Universal Markers can only be the start of..written to.. not read from..");
	}
}
