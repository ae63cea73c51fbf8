/*
 * Lays out one column: the column takes the cursor position and the full constraint as its bounds,
 * attaches a fresh placeholder NullFrame, and lets state.pageMetrics.Options.Begin pick how to
 * proceed, which is to reflow the children, split off a new column, or halt. After that branch,
 * the height is grown to the cursor plus pending spaceAfter and to the last child's bottom,
 * Options.End is called, and the placeholder is appended as a child. When a child overflows,
 * HandleChildReflow starts a cloned column either at that child or at the page start that
 * FrameLocator finds. Rendering optionally wraps the base rendering in clipRect.
 */
using System.Collections.Generic;

namespace WebAlvetor.WordGlue4.Layout
{
	public sealed class ColumnFrame : Frame
	{
		/// <summary>
		/// Rebuilt on every ReflowSelf. Its style parent is this column's style, and it becomes the
		/// last child only after the height has been measured.
		/// </summary>
		Frame dummyContainer;
		/// <summary>
		/// When set, RenderSelf clips to this rectangle and can outline it, depending on the render
		/// options.
		/// </summary>
		internal Rect? clipRect;

		public ColumnFrame()
		{
		}

		internal override LayoutAction ReflowSelf(ReflowState state)
		{
			// The bounds start as the whole constraint at the cursor. The height is recomputed
			// once the children have been reflowed.
			Bounds.X = state.Cursor.X;
			Bounds.Y = state.Cursor.Y;
			Bounds.Width = state.Constraint.Width;
			Bounds.Height = state.Constraint.Height;
			// The line counter in section state is reset so that it counts only the lines of this
			// column.
			state.sectionState.linesInColumn = 0;
			LinkedListNode<Frame> stop_node = null;
			dummyContainer = new NullFrame(NullFrame.NullFrameKind.DummyContainer);
			dummyContainer.ReflowCount = 1;
			this.PseudoAdopt(dummyContainer);
			dummyContainer.StyleStore.Parent = this.StyleStore;
			// Begin receives both the column and the placeholder. Any result other than Disallowed
			// or IncludeLast halts layout at this column.
			ReflowManager.ReflowResult strategy = state.pageMetrics.Options.Begin(state, this, dummyContainer);
			LayoutAction result = null;
			state.pending.Origin = state.Cursor;
			switch (strategy)
			{
				case ReflowManager.ReflowResult.Disallowed: {
				    if (stop_node != null && state.tableCache.Peek().Mode == KeepWithNextMode.Extended) {
				        result = ReflowInsertBefore(NewSelf(), stop_node);
				    } else {
				        if (stop_node != null) {
				            RemoveChild(stop_node.Value);
				        }
				        result = ReflowChildren(state);
				    }
				    break;
				}
				case ReflowManager.ReflowResult.IncludeLast: {
				    result = ReflowInsertBefore(NewSelf(), Children.First);
				    break;
				}
				default: {
				    result = LayoutAction.CreateHalt(this);
				    break;
				}
			}
			// Example: with Bounds.Y 100, a final cursor Y of 400 and spaceAfter 12, the height is
			// 312. spaceAfter is then zeroed so the next frame does not add it again.
			Bounds.Height = state.Cursor.Y + state.spaceAfter - Bounds.Y;
			state.spaceAfter = 0;
			// The last child is looked up before the placeholder is appended, so the placeholder
			// never affects this check. Example: a last child ending at 420 raises the height to
			// 320.
			Frame last_child = FrameTreeHelpers.LastOfType<Frame>(Children);
			if (last_child != null && last_child.Bounds.Bottom > Bounds.Bottom) {
				Bounds.Height = (last_child.Bounds.Bottom - Bounds.Y);
			}
			// End runs only after the height is settled, and the placeholder is appended last.
			state.pageMetrics.Options.End(state);
			AppendChild(dummyContainer);
			return result;
		}

		/// <summary>
		/// Yields each frame from startNode onward. After a TableFrame whose VerticalFollow is not
		/// Flow and that is followed by a ColumnFrame or DocumentFrame, it also yields that table's
		/// rows directly after the table.
		/// </summary>
		static IEnumerable<Frame> EnumerateWithRows(LinkedListNode<Frame> startNode)
		{
			for (LinkedListNode<Frame> node = startNode; node != null; node = node.Next) {
				yield return node.Value;
			    if (node.Value is TableFrame && node.Next != null && ((TableFrame)node.Value).Properties.VerticalFollow != TableVerticalFollow.Flow && (node.Next.Value is ColumnFrame || node.Next.Value is DocumentFrame)) {
			        foreach (TableRowFrame row in node.ValueAs<TableFrame>().Rows) {
			            yield return row;
			        }
			    }
			}
		}

		private protected override void RenderSelf(Rendering.IRenderingContext ctx, RenderContext settings)
		{
			// Push and pop use the same condition, so the clip stack stays balanced. The outline
			// is drawn inside the clip.
			if (clipRect.HasValue && settings.Options.ClippingEnabled) {
				ctx.PushClip(clipRect.Value);
			}
			if (clipRect.HasValue && settings.Options.ClippingOutlines) {
				ctx.DrawRectangle(null, new Rendering.Pen(Rendering.Color.Chocolate, 2), clipRect.Value); 
			}
			base.RenderSelf(ctx, settings);
			if (clipRect.HasValue && settings.Options.ClippingEnabled) {
				ctx.PopClip();
			}
		}

		private protected override LayoutAction HandleChildReflow(ReflowState state, LinkedListNode<Frame> child)
		{
			// The continuation is saved before a column-anchored one is reset to AtZero, so it is
			// consumed here and not applied again in the new column. The saved copy still decides
			// the branch.
			BreakContext semantics = state.continuation;
			if (state.continuation.Anchor == LayoutScope.Column) {
				state.continuation = BreakContext.AtZero();
			}
			if (semantics.Anchor == LayoutScope.Column || semantics.Anchor == LayoutScope.Page) {
				return ReflowInsertBefore(NewSelf(), child);
			} else {
			    // For other anchors the break moves back to the page start of the child. If that
			    // frame is first among its siblings, the new column starts at the child itself;
			    // otherwise spaceAfter is cleared and the new column starts at that frame.
			    Frame split = FrameLocator.FindPageStart(child);
			    if (split.GetSiblingNode().Previous == null) {
			        return ReflowInsertBefore(NewSelf(), child);
			    } else {
			        state.spaceAfter = 0;
			        return ReflowInsertBefore(NewSelf(), split.GetSiblingNode());
			    }
			}
		}

		/// <summary>
		/// Clones point OriginalSelf at the first column of the chain, because a clone passes on
		/// its own OriginalSelf. They share this column's style link.
		/// </summary>
		protected override Frame NewSelf()
		{
			ColumnFrame clone = new ColumnFrame();
			clone.OriginalSelf = OriginalSelf != null ? OriginalSelf : this;
			clone.SetStyleLink(GetStyleLink());
			return clone;
		}
	}

}
