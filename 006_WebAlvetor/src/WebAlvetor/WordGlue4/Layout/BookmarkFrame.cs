/*
 * A zero-size frame that marks a named position. During reflow it takes the cursor's coordinates
 * and registers itself in framesByName, replacing any earlier entry with the same name. Its
 * continuation copies are NullFrame instances, and child reflow throws because a bookmark has no
 * children.
 */
using System;
using System.Collections.Generic;

namespace WebAlvetor.WordGlue4.Layout
{
	public sealed class BookmarkFrame : Frame
	{
		private string name;

		private BookmarkFrame()
		{
		}

		public BookmarkFrame(string name)
		{
			this.name = name;
		}

		protected override Frame NewSelf()
		{
			NullFrame obj = new NullFrame();
			obj.SetStyleLink(GetStyleLink());
			return obj;
		}

		public override string Summary => base.Summary + ResourceStrings.GetString(-1833384073) + name + ResourceStrings.GetString(-1833349099);

		internal override LayoutAction ReflowSelf(ReflowState state)
		{
			Bounds.X = state.Cursor.X;
			Bounds.Y = state.Cursor.Y;
			state.sectionState.framesByName[name] = this;
			return LayoutAction.CreateNone(this);
		}

		private protected override LayoutAction HandleChildReflow(ReflowState state, LinkedListNode<Frame> node)
		{
			throw new Exception(ResourceStrings.GetString(-1833384095));
		}
	}
}
