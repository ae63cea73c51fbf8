/*
 * Static helpers for a tree of layout frames linked through Parent and Children linked lists. They
 * cover upward searches, depth-first and breadth-first descendant searches, and node-by-node walks
 * forward or backward from any node through the rest of the tree. Other helpers classify frames by
 * layer, flow and anchor styles read through each frame's StyleStore, and compute offsets and
 * bounds from Bounds plus margin and padding styles. The rest move, clip, replace or re-parent
 * frames. The class keeps no state of its own, and methods that move frames or change bounds
 * modify the frames passed in.
 */
using System.Collections.Generic;

internal static partial class FrameUtils
{
	public delegate bool ReflowCallback(WebAlvetor.WordGlue4.Layout.ReflowState state,ReflowPass pass);

	/// <summary>
	/// Matches only frames whose runtime type is exactly T, because the other overload compares
	/// GetType() against the list, so a subclass of T is passed over. Returns null when nothing
	/// matches, since casting null through object yields null.
	/// </summary>
	public static T FindAncestor<T>(WebAlvetor.WordGlue4.Layout.Frame frame) where T : WebAlvetor.WordGlue4.Layout.Frame
	{
		return (T)(object)FindAncestor(frame,new System.Type[]{typeof(T)});
	}

	/// <summary>
	/// Searches strictly above frame: the loop moves to Parent before the first test, so frame
	/// itself never matches. The root is tested last, and a null input or no match returns null.
	/// </summary>
	public static WebAlvetor.WordGlue4.Layout.Frame FindAncestor(WebAlvetor.WordGlue4.Layout.Frame frame,System.Collections.Generic.IList<System.Type> types)
	{
		if(frame==null)
		{
			return null;
		}
		while((frame=frame.Parent)!=null)
		{
			if(types.Contains(frame.GetType()))
			{
				return frame;
			}
		}
		return null;
	}

	/// <summary>
	/// A frame counts as within itself, since equality is tested before moving up. The method walks
	/// Parent links from frame until it meets container or passes the root, and a null for either
	/// argument gives false.
	/// </summary>
	public static bool IsWithin(WebAlvetor.WordGlue4.Layout.Frame frame,WebAlvetor.WordGlue4.Layout.Frame container)
	{
		if(frame!=null&&container!=null)
		{
			while(true)
			{
				if(frame==container)
				{
					return true;
				}
				frame=frame.Parent;
				if(frame==null)
				{
					break;
				}
			}
		}
		return false;
	}

	public static bool IsSelectable(WebAlvetor.WordGlue4.Layout.Frame frame)
	{
		WebAlvetor.WordGlue4.Layout.TextRunFrame textRunFrame=frame as WebAlvetor.WordGlue4.Layout.TextRunFrame;
		// Text runs for which hfv() is true are rejected first; any other frame must pass
		// IsContentFrame and must not be a BookmarkFrame.
		if(textRunFrame!=null&&textRunFrame.hfv())
		{
			return false;
		}
		return IsContentFrame(frame)&&!(frame is WebAlvetor.WordGlue4.Layout.BookmarkFrame);
	}

	/// <summary>
	/// Lazy: frames is enumerated only as the result is. Frames that are not T or derived from it
	/// are dropped by the as cast, and a null predicate keeps every T.
	/// </summary>
	public static System.Collections.Generic.IEnumerable<T> FilterFrames<T>(System.Predicate<T> predicate,System.Collections.Generic.IEnumerable<WebAlvetor.WordGlue4.Layout.Frame> frames) where T : WebAlvetor.WordGlue4.Layout.Frame
	{
		foreach(WebAlvetor.WordGlue4.Layout.Frame frame in frames)
		{
			T item=frame as T;
			if(item!=null&&(predicate==null||predicate(item)))
			{
				yield return item;
			}
		}
	}

	/// <summary>
	/// Counts Parent links up to the root, so the root has depth 0 and its children 1. frame must
	/// not be null.
	/// </summary>
	public static int GetDepth(WebAlvetor.WordGlue4.Layout.Frame frame)
	{
		int num=0;
		for(; frame.Parent!=null; frame=frame.Parent)
		{
			num++;
		}
		return num;
	}

	/// <summary>
	/// The cell's padding is added, through Rect's + operator with an Inset, only when a table cell
	/// holds a box frame; every other pairing gets the container's Bounds unchanged.
	/// </summary>
	public static WebAlvetor.WordGlue4.Rect GetContentBounds(WebAlvetor.WordGlue4.Layout.Frame container,WebAlvetor.WordGlue4.Layout.Frame frame)
	{
		WebAlvetor.WordGlue4.Rect result=container.Bounds;
		if(container is WebAlvetor.WordGlue4.Layout.TableCellFrame && frame is WebAlvetor.WordGlue4.Layout.BoxFrame)
		{
			result+=GetCellPadding(container);
		}
		return result;
	}

	public static double GetVerticalOffset(WebAlvetor.WordGlue4.Layout.Frame frame,WebAlvetor.WordGlue4.Layout.RelativePositionAnchor anchor,WebAlvetor.WordGlue4.Layout.VerticalAlignment alignment,WebAlvetor.WordGlue4.Layout.Frame container)
	{
		// Collapses the reference area for the margin anchors: TopMarginArea keeps only the top
		// edge and BottomMarginArea only the bottom edge, while other anchors use the full content
		// bounds.
		WebAlvetor.WordGlue4.Rect area=GetContentBounds(container,frame);
		switch(anchor)
		{
		case WebAlvetor.WordGlue4.Layout.RelativePositionAnchor.TopMarginArea:
			area.Height=0.0;
			break;
		case WebAlvetor.WordGlue4.Layout.RelativePositionAnchor.BottomMarginArea:
			area.Top=area.Bottom;
			area.Height=0.0;
			break;
		}
		double result=0.0;
		// The result is how far frame must move vertically to align with the area. With area top
		// 100 and height 50, and frame top 120 and height 10, Top gives 100 − 120 = −20, Center
		// gives 125 − 125 = 0 and Bottom gives 150 − 130 = 20. Any other alignment returns 0.
		switch(alignment)
		{
		case WebAlvetor.WordGlue4.Layout.VerticalAlignment.Top:
			result=area.Top-frame.Bounds.Top;
			break;
		case WebAlvetor.WordGlue4.Layout.VerticalAlignment.Center:
			result=area.Top + area.Height / 2.0 - (frame.Bounds.Top + frame.Bounds.Height / 2.0);
			break;
		case WebAlvetor.WordGlue4.Layout.VerticalAlignment.Bottom:
			result=area.Bottom - frame.Bounds.Bottom;
			break;
		}
		return result;
	}

	public static void PruneFrames(WebAlvetor.WordGlue4.Layout.Frame frame)
	{
		PruneFrames(frame,null);
	}

	public static void PruneFrames(WebAlvetor.WordGlue4.Layout.Frame frame,System.Predicate<WebAlvetor.WordGlue4.Layout.Frame> predicate)
	{
		// gmz() is called again and again on this frame while gmv() returns non-null and the
		// predicate, when given, accepts it. Every child subtree is then handled the same way,
		// depth first, and a null predicate applies to all frames.
		while(frame.gmv()!=null&&(predicate==null||predicate(frame)))
		{
			frame.gmz();
		}
		for(System.Collections.Generic.LinkedListNode<WebAlvetor.WordGlue4.Layout.Frame> linkedListNode=frame.Children.First; linkedListNode!=null; linkedListNode=linkedListNode.Next)
		{
			PruneFrames(linkedListNode.Value,predicate);
		}
	}

	public static T LastOfType<T>(System.Collections.Generic.LinkedList<WebAlvetor.WordGlue4.Layout.Frame> frames) where T : WebAlvetor.WordGlue4.Layout.Frame
	{
		// Walks from the tail, so the last frame that is T or derives from it is returned; null
		// when there is none.
		for (System.Collections.Generic.LinkedListNode<WebAlvetor.WordGlue4.Layout.Frame> linkedListNode=frames.Last; linkedListNode!=null; linkedListNode=linkedListNode.Previous) {
			T val=linkedListNode.Value as T;
			if((object)val!=null)
			{
				return val;
			}
		}
		return null;
	}

	/// <summary>
	/// Pre-order depth-first search that tests frame itself before its children, left to right, and
	/// returns the first hit or null.
	/// </summary>
	private static WebAlvetor.WordGlue4.Layout.Frame FindDescendant(System.Predicate<WebAlvetor.WordGlue4.Layout.Frame> predicate,WebAlvetor.WordGlue4.Layout.Frame frame)
	{
		if(predicate(frame))
		{
			return frame;
		}
		foreach(WebAlvetor.WordGlue4.Layout.Frame child in frame.Children)
		{
			WebAlvetor.WordGlue4.Layout.Frame found=FindDescendant(predicate,child);
			if(found!=null)
			{
				return found;
			}
		}
		return null;
	}

	/// <summary>
	/// Uses is, so unlike FindAncestor&lt;T&gt;, subclasses of T match here.
	/// </summary>
	public static T FindDescendant<T>(WebAlvetor.WordGlue4.Layout.Frame frame) where T : WebAlvetor.WordGlue4.Layout.Frame
	{
		return (T)(object)FindDescendant(candidate => candidate is T,frame);
	}

	/// <summary>
	/// Level-order search from root, root included, so a match nearer the root wins over a deeper
	/// one that comes earlier in document order.
	/// </summary>
	private static WebAlvetor.WordGlue4.Layout.Frame FindDescendantBreadthFirst(System.Predicate<WebAlvetor.WordGlue4.Layout.Frame> predicate,WebAlvetor.WordGlue4.Layout.Frame root)
	{
		System.Collections.Generic.Queue<WebAlvetor.WordGlue4.Layout.Frame> queue=new System.Collections.Generic.Queue<WebAlvetor.WordGlue4.Layout.Frame>();
		queue.Enqueue(root);
		while(queue.Count>0)
		{
			WebAlvetor.WordGlue4.Layout.Frame frame=queue.Dequeue();
			if(predicate(frame))
			{
				return frame;
			}
			foreach(WebAlvetor.WordGlue4.Layout.Frame child in frame.Children)
			{
				queue.Enqueue(child);
			}
		}
		return null;
	}

	/// <summary>
	/// Frames not assignable to T are skipped, and a null predicate accepts any T.
	/// </summary>
	public static T FindDescendantBreadthFirst<T>(System.Predicate<T> predicate,WebAlvetor.WordGlue4.Layout.Frame root) where T : WebAlvetor.WordGlue4.Layout.Frame
	{
		return (T)(object)FindDescendantBreadthFirst(delegate(WebAlvetor.WordGlue4.Layout.Frame candidate)
		{
			T frame=candidate as T;
			return (object)frame!=null&&(predicate==null||predicate(frame));
		},root);
	}

	/// <summary>
	/// Follows Last children down to a node with no children; a node that is already a leaf is
	/// returned as is, and null gives null.
	/// </summary>
	public static System.Collections.Generic.LinkedListNode<WebAlvetor.WordGlue4.Layout.Frame> LastLeafNode(System.Collections.Generic.LinkedListNode<WebAlvetor.WordGlue4.Layout.Frame> node)
	{
		if(node==null)
		{
			return null;
		}
		if(node.Value.Children.Count==0)
		{
			return node;
		}
		return LastLeafNode(node.Value.Children.Last);
	}

	/// <summary>
	/// Mirror of LastLeafNode, following First children instead.
	/// </summary>
	public static System.Collections.Generic.LinkedListNode<WebAlvetor.WordGlue4.Layout.Frame> FirstLeafNode(System.Collections.Generic.LinkedListNode<WebAlvetor.WordGlue4.Layout.Frame> node)
	{
		if(node==null)
		{
			return null;
		}
		if(node.Value.Children.Count==0)
		{
			return node;
		}
		return FirstLeafNode(node.Value.Children.First);
	}

	/// <summary>
	/// Linear scan of the parent's children for the node holding frame, compared by reference.
	/// Returns null for a null or parentless frame, since a root sits in no list.
	/// </summary>
	public static System.Collections.Generic.LinkedListNode<WebAlvetor.WordGlue4.Layout.Frame> GetSiblingNode(WebAlvetor.WordGlue4.Layout.Frame frame)
	{
		if(frame==null||frame.Parent==null)
		{
			return null;
		}
		for (System.Collections.Generic.LinkedListNode<WebAlvetor.WordGlue4.Layout.Frame> linkedListNode=frame.Parent.Children.First; linkedListNode!=null; linkedListNode=linkedListNode.Next) {
			if(linkedListNode.Value==frame)
			{
				return linkedListNode;
			}
		}
		return null;
	}

	/// <summary>
	/// Collects start and then the node of each enclosing frame, stopping below the root because
	/// GetSiblingNode returns null for a parentless frame. The first stack ends with the outermost
	/// node on top; reversing it puts start on top, so pops go from start outward.
	/// </summary>
	private static System.Collections.Generic.Stack<System.Collections.Generic.LinkedListNode<WebAlvetor.WordGlue4.Layout.Frame>> BuildAncestorStack(System.Collections.Generic.LinkedListNode<WebAlvetor.WordGlue4.Layout.Frame> start)
	{
		System.Collections.Generic.Stack<System.Collections.Generic.LinkedListNode<WebAlvetor.WordGlue4.Layout.Frame>> stack=new System.Collections.Generic.Stack<System.Collections.Generic.LinkedListNode<WebAlvetor.WordGlue4.Layout.Frame>>();
		for (System.Collections.Generic.LinkedListNode<WebAlvetor.WordGlue4.Layout.Frame> value=start; value!=null;value=GetSiblingNode(value.Value.Parent))
		{
			stack.Push(value);
		}
		System.Collections.Generic.Stack<System.Collections.Generic.LinkedListNode<WebAlvetor.WordGlue4.Layout.Frame>> stack2=new System.Collections.Generic.Stack<System.Collections.Generic.LinkedListNode<WebAlvetor.WordGlue4.Layout.Frame>>();
		while(stack.Count>0)
		{
			stack2.Push(stack.Pop());
		}
		return stack2;
	}

	/// <summary>
	/// Yields start, its subtree, and then every node after it in pre-order to the end of the tree.
	/// Ancestors themselves are not yielded, only what follows them: for a root with children A{A1,
	/// A2} and B, starting at A1 gives A1, A2, B.
	/// </summary>
	public static System.Collections.Generic.IEnumerable<System.Collections.Generic.LinkedListNode<WebAlvetor.WordGlue4.Layout.Frame>> DescendantNodes(System.Collections.Generic.LinkedListNode<WebAlvetor.WordGlue4.Layout.Frame> start)
	{
		bool first=true;
		System.Collections.Generic.Stack<System.Collections.Generic.LinkedListNode<WebAlvetor.WordGlue4.Layout.Frame>> stack=BuildAncestorStack(start);
		while(stack.Count>0)
		{
			System.Collections.Generic.LinkedListNode<WebAlvetor.WordGlue4.Layout.Frame> node=stack.Pop();
			// After the first pop, a popped node stands for a finished subtree, so the walk
			// resumes at its next sibling; when there is none, the enclosing level is tried by
			// popping again.
			if(!first&&node.Next==null)
			{
				continue;
			}
			node=(first?node:node.Next);
			first=false;
			// Descends along first children, yielding each node and pushing it so that its next
			// sibling is visited once its subtree is done.
			while(node!=null)
			{
				yield return node;
				stack.Push(node);
				node=node.Value.Children.First;
			}
		}
	}

	/// <summary>
	/// Same walk as DescendantNodes, but it moves to previous siblings and last children, so each
	/// node is yielded before its children, which come last to first. Starting at A2 in A{A1, A2}
	/// gives A2, A1, then the nodes before A.
	/// </summary>
	public static System.Collections.Generic.IEnumerable<System.Collections.Generic.LinkedListNode<WebAlvetor.WordGlue4.Layout.Frame>> ReverseDescendantNodes(System.Collections.Generic.LinkedListNode<WebAlvetor.WordGlue4.Layout.Frame> start)
	{
		bool first=true;
		System.Collections.Generic.Stack<System.Collections.Generic.LinkedListNode<WebAlvetor.WordGlue4.Layout.Frame>> stack=BuildAncestorStack(start);
		while(stack.Count>0)
		{
			System.Collections.Generic.LinkedListNode<WebAlvetor.WordGlue4.Layout.Frame> node=stack.Pop();
			if(!first&&node.Previous==null)
			{
				continue;
			}
			node=(first?node:node.Previous);
			first=false;
			while(node!=null)
			{
				yield return node;
				stack.Push(node);
				node=node.Value.Children.Last;
			}
		}
	}

	/// <summary>
	/// Counts every descendant that is T or derives from it, excluding frame itself, by recursing
	/// into each child.
	/// </summary>
	public static int CountDescendants<T>(WebAlvetor.WordGlue4.Layout.Frame frame) where T : WebAlvetor.WordGlue4.Layout.Frame
	{
		int num=0;
		foreach(WebAlvetor.WordGlue4.Layout.Frame child in frame.Children)
		{
			if(child as T != null)
			{
				num++;
			}
			num += CountDescendants<T>(child);
		}
		return num;
	}

	/// <summary>
	/// Deferred: filtering and sorting run only when enumeration starts. Each child in the layer
	/// gets its position among the matches as a tiebreak key.
	/// </summary>
	public static System.Collections.Generic.IEnumerable<WebAlvetor.WordGlue4.Layout.Frame> SortedLayerFrames(WebAlvetor.WordGlue4.Layout.Frame parent,WebAlvetor.WordGlue4.Layout.Layer layer)
	{
		List<KeyValuePair<WebAlvetor.WordGlue4.Layout.Frame,int>> list=new List<KeyValuePair<WebAlvetor.WordGlue4.Layout.Frame,int>>();
		foreach(WebAlvetor.WordGlue4.Layout.Frame child in parent.Children)
		{
			if(child.gnj().fdp()==layer)
			{
				list.Add(new KeyValuePair<WebAlvetor.WordGlue4.Layout.Frame,int>(child,list.Count));
			}
		}
		// List.Sort is not stable, so CompareZOrder falls back to the recorded positions to keep
		// equal z-orders in child order.
		list.Sort(CompareZOrder);
		foreach(KeyValuePair<WebAlvetor.WordGlue4.Layout.Frame,int> pair in list)
		{
			yield return pair.Key;
		}
	}

	/// <summary>
	/// Sorts ascending by the ZOrder style read with gjc, with equal values falling back to
	/// original position. For z-orders 2, 1, 1 the result is the second child, then the third, then
	/// the first.
	/// </summary>
	private static int CompareZOrder(System.Collections.Generic.KeyValuePair<WebAlvetor.WordGlue4.Layout.Frame,int> first,System.Collections.Generic.KeyValuePair<WebAlvetor.WordGlue4.Layout.Frame,int> second)
	{
		int firstOrder=first.Key.StyleStore.gjc(WebAlvetor.WordGlue4.Layout.Styles.ZOrder);
		int secondOrder=second.Key.StyleStore.gjc(WebAlvetor.WordGlue4.Layout.Styles.ZOrder);
		int comparison=firstOrder.CompareTo(secondOrder);
		if(comparison==0)
		{
			return first.Value.CompareTo(second.Value);
		}
		return comparison;
	}

	/// <summary>
	/// Mirrors each frame top to bottom within the given height. A frame at Y 10 with height 20
	/// inside a height of 100 is moved by 60, so its top lands at 60 + 10 = 70 from the origin it
	/// started at.
	/// </summary>
	public static void FlipFramesVertically(System.Collections.Generic.IEnumerable<WebAlvetor.WordGlue4.Layout.Frame> frames,double height)
	{
		foreach(WebAlvetor.WordGlue4.Layout.Frame current in frames)
		{
			// The mirrored top is height minus the old bottom; subtracting the old Y turns that
			// into the move passed to OffsetFrame.
			double num=height - current.Bounds.Y - current.Bounds.Height - current.Bounds.Y;
			OffsetFrame(current,0.0,num);
		}
	}

	/// <summary>
	/// Post-order: children are clipped first, so the last visible child's bottom already reflects
	/// its own clipping. A frame the skip predicate accepts is left alone along with its whole
	/// subtree.
	/// </summary>
	public static void ClipToContent(System.Predicate<WebAlvetor.WordGlue4.Layout.Frame> skip,WebAlvetor.WordGlue4.Layout.Frame frame)
	{
		if(skip(frame))
		{
			return;
		}
		foreach(WebAlvetor.WordGlue4.Layout.Frame child in frame.Children)
		{
			ClipToContent(skip,child);
		}
		WebAlvetor.WordGlue4.Layout.Frame last=LastVisibleFrame(frame.Children);
		if(last!=null)
		{
			// Height only ever shrinks to the last visible child's bottom. With top 100, height 80
			// and a last child bottom of 150, 50 < 80, so height becomes 50; a child bottom of 200
			// leaves it at 80. With no visible child nothing changes.
			double num=last.Bounds.Bottom - frame.Bounds.Top;
			if(num<frame.Bounds.Height)
			{
				frame.Bounds.Height=num;
			}
		}
	}

	public static WebAlvetor.WordGlue4.Layout.Frame LastVisibleFrame(System.Collections.Generic.LinkedList<WebAlvetor.WordGlue4.Layout.Frame> frames)
	{
		// Visible means positive height, so zero-height frames at the tail are skipped; returns
		// null when no frame has height.
		for (System.Collections.Generic.LinkedListNode<WebAlvetor.WordGlue4.Layout.Frame> linkedListNode=frames.Last; linkedListNode!=null; linkedListNode=linkedListNode.Previous) {
			if(linkedListNode.Value.Bounds.Height>0.0)
			{
				return linkedListNode.Value;
			}
		}
		return null;
	}

	public static void OffsetFrameNodes(System.Collections.Generic.LinkedListNode<WebAlvetor.WordGlue4.Layout.Frame> node,double dx)
	{
		// Shifts node's frame and every later sibling horizontally by dx.
		while(node!=null)
		{
			OffsetFrame(node.Value,dx,0.0);
			node=node.Next;
		}
	}

	public static void OffsetFrame(WebAlvetor.WordGlue4.Layout.Frame frame,double dx,double dy)
	{
		// Passes IsContentFrame as the predicate argument of the four-parameter overload.
		OffsetFrame(frame,IsContentFrame,dx,dy);
	}

	public static string ExtractPlainText(WebAlvetor.WordGlue4.Layout.Frame frame)
	{
		// Removes matches of two patterns taken from the string table from GetText's output, with
		// the first pass's result feeding the second.
		return System.Text.RegularExpressions.Regex.Replace(System.Text.RegularExpressions.Regex.Replace(GetText(frame),StringTable.ajq(1755484422),string.Empty),StringTable.ajq(1755484424),string.Empty);
	}

	public static void AdoptNodes<T>(System.Collections.Generic.LinkedListNode<T> node,WebAlvetor.WordGlue4.Layout.Frame target) where T : WebAlvetor.WordGlue4.Layout.Frame
	{
		// Does nothing when node is null or already in target's children. Otherwise the frames of
		// node and of each node after it are handed to target: the first through gok at target's
		// first child, or through gom when target has no children, and each later one through gok
		// with the node returned for the one before.
		if(node!=null&&node.List==target.Children)
		{
			return;
		}
		if(node==null)
		{
			return;
		}
		// Next is read before a node's frame is handed to target, so the walk does not depend on
		// that node after the call.
		System.Collections.Generic.LinkedListNode<T> linkedListNode=node.Next;
		System.Collections.Generic.LinkedListNode<WebAlvetor.WordGlue4.Layout.Frame> value=(target.Children.Count>0)?(
				target.gok(target.Children.First,(WebAlvetor.WordGlue4.Layout.Frame)node.Value)):(
				target.gom((WebAlvetor.WordGlue4.Layout.Frame)node.Value));
		for (node=linkedListNode; node!=null; node=linkedListNode)
		{
			linkedListNode=node.Next;
			value=target.gok(value,(WebAlvetor.WordGlue4.Layout.Frame)node.Value);
		}
	}

	public static void ReleaseNodes<T>(System.Collections.Generic.LinkedListNode<T> node,WebAlvetor.WordGlue4.Layout.Frame target) where T : WebAlvetor.WordGlue4.Layout.Frame
	{
		// Hands node's frame and each later one to target.gom in order, unless the list already
		// belongs to target. Next is saved before each call for the same reason as in AdoptNodes.
		if(node!=null&&node.List==target.Children)
		{
			return;
		}
		while(node!=null)
		{
			System.Collections.Generic.LinkedListNode<T> next=node.Next;
			target.gom((WebAlvetor.WordGlue4.Layout.Frame)node.Value);
			node=next;
		}
	}

	public static bool IsContentFrame(WebAlvetor.WordGlue4.Layout.Frame frame)
	{
		// NullFrame and SpacerFrame never count; any other frame counts when gnj().fdr() is true.
		return (!(frame is WebAlvetor.WordGlue4.Layout.NullFrame)) && !(frame is SpacerFrame) && frame.gnj().fdr();
	}

	public static bool HasDrawingPosition(WebAlvetor.WordGlue4.Layout.Frame frame)
	{
		WebAlvetor.WordGlue4.Layout.DrawingFrame drawingFrame=frame as WebAlvetor.WordGlue4.Layout.DrawingFrame;
		// True only for a DrawingFrame whose gll holds a value.
		return drawingFrame!=null&&drawingFrame.gll.HasValue;
	}

	public static WebAlvetor.WordGlue4.Layout.Flow GetFlow(WebAlvetor.WordGlue4.Layout.Frame frame)
	{
		return frame.gnj().fdq();
	}

	public static bool IsRelativeFlow(WebAlvetor.WordGlue4.Layout.Flow flow)
	{
		// True for the Relative and InlineRelative flows only.
		if(flow!=WebAlvetor.WordGlue4.Layout.Flow.Relative)
		{
			return flow==WebAlvetor.WordGlue4.Layout.Flow.InlineRelative;
		}
		return true;
	}

	public static bool IsInlineFlow(WebAlvetor.WordGlue4.Layout.Flow flow)
	{
		// True for the Positioned and InlineRelative flows only.
		if(flow!=WebAlvetor.WordGlue4.Layout.Flow.Positioned)
		{
			return flow==WebAlvetor.WordGlue4.Layout.Flow.InlineRelative;
		}
		return true;
	}

	public static bool IsTextLayer(WebAlvetor.WordGlue4.Layout.Frame frame)
	{
		return frame.gnj().fdp()==WebAlvetor.WordGlue4.Layout.Layer.Text;
	}

	public static bool IsBlockingText(WebAlvetor.WordGlue4.Layout.Frame frame)
	{
		// Tables count when IsBlockingTable says so. Other text-layer frames count unless their
		// flow is Positioned or InlineRelative, and frames on other layers do not count.
		if(frame is WebAlvetor.WordGlue4.Layout.TableFrame && IsBlockingTable(frame))
		{
			return true;
		}
		if(IsTextLayer(frame))
		{
			return !IsInlineFlow(GetFlow(frame));
		}
		return false;
	}

	public static bool IsNotBlocking(WebAlvetor.WordGlue4.Layout.Frame frame)
	{
		// A blocking frame is still treated as not blocking when it is anchored to a character,
		// paragraph or line.
		if(!IsBlockingText(frame))
		{
			return true;
		}
		return HasRelativeAnchor(frame);
	}

	public static bool IsNonTextAnchored(WebAlvetor.WordGlue4.Layout.Frame frame)
	{
		// Only frames outside the text layer that have such an anchor qualify.
		if(IsTextLayer(frame))
		{
			return false;
		}
		return HasRelativeAnchor(frame);
	}

	public static bool HasRelativeAnchor(WebAlvetor.WordGlue4.Layout.Frame frame)
	{
		// The horizontal anchor is checked first; if it is unset or is some other anchor, the
		// vertical anchor decides. gji reports whether the style is set and fills result through
		// ref.
		WebAlvetor.WordGlue4.Layout.RelativePositionAnchor result=WebAlvetor.WordGlue4.Layout.RelativePositionAnchor.Character;
		if(frame.StyleStore.gji<WebAlvetor.WordGlue4.Layout.RelativePositionAnchor>(WebAlvetor.WordGlue4.Layout.Styles.RelativePositionAnchorH,ref result))
		{
			switch(result)
			{
			case WebAlvetor.WordGlue4.Layout.RelativePositionAnchor.Character:
			case WebAlvetor.WordGlue4.Layout.RelativePositionAnchor.Paragraph:
			case WebAlvetor.WordGlue4.Layout.RelativePositionAnchor.Line:
				return true;
			}
		}
		if(frame.StyleStore.gji<WebAlvetor.WordGlue4.Layout.RelativePositionAnchor>(WebAlvetor.WordGlue4.Layout.Styles.RelativePositionAnchorV,ref result))
		{
			switch(result)
			{
			case WebAlvetor.WordGlue4.Layout.RelativePositionAnchor.Character:
			case WebAlvetor.WordGlue4.Layout.RelativePositionAnchor.Paragraph:
			case WebAlvetor.WordGlue4.Layout.RelativePositionAnchor.Line:
				return true;
			}
		}
		return false;
	}

	public static System.Collections.Generic.LinkedListNode<WebAlvetor.WordGlue4.Layout.Frame> ReplaceFrame(WebAlvetor.WordGlue4.Layout.Frame oldFrame,WebAlvetor.WordGlue4.Layout.Frame newFrame)
	{
		// gol is given both frames before goh removes oldFrame, so the returned node comes from
		// the first call. oldFrame must have a parent.
		System.Collections.Generic.LinkedListNode<WebAlvetor.WordGlue4.Layout.Frame> result=oldFrame.Parent.gol(oldFrame,newFrame);
		oldFrame.Parent.goh(oldFrame);
		return result;
	}

	public static bool ShiftToward(WebAlvetor.WordGlue4.Layout.Frame frame,WebAlvetor.WordGlue4.Layout.Flow flow)
	{
		// AbsoluteX flow moves the frame only vertically and AbsoluteY only horizontally, while
		// other flows move it both ways. An infinite anchor coordinate counts as 0, so an infinite
		// anchor X with Bounds.X 30 gives dx = −30.
		WebAlvetor.WordGlue4.Point target=GetAnchorPosition(frame);
		double num=0.0;
		double num2=0.0;
		switch(flow)
		{
		case WebAlvetor.WordGlue4.Layout.Flow.AbsoluteX:
			num2=(double.IsInfinity(target.Y) ? 0.0 : target.Y) - frame.Bounds.Y;
			break;
		case WebAlvetor.WordGlue4.Layout.Flow.AbsoluteY:
			num=(double.IsInfinity(target.X) ? 0.0 : target.X) - frame.Bounds.X;
			break;
		default:
			num=(double.IsInfinity(target.X) ? 0.0 : target.X) - frame.Bounds.X;
			num2=(double.IsInfinity(target.Y) ? 0.0 : target.Y) - frame.Bounds.Y;
			break;
		}
		// The offset is applied even when both deltas are zero; the result then reports whether
		// either delta differs from 0 according to FloatMath.cxa.
		OffsetFrame(frame,num,num2);
		if(!FloatMath.cxa(num,0.0))
		{
			return true;
		}
		return !FloatMath.cxa(num2,0.0);
	}

	public static WebAlvetor.WordGlue4.Rect GetMarginBounds(WebAlvetor.WordGlue4.Layout.Frame frame)
	{
		// Left and top margins are applied through RectMath.app and apn, while right and bottom
		// margins extend Width and Height directly.
		WebAlvetor.WordGlue4.Rect bounds=frame.Bounds;
		bounds=RectMath.app(bounds,frame.StyleStore.gjd(WebAlvetor.WordGlue4.Layout.Styles.MarginLeft));
		bounds.Width+=frame.StyleStore.gjd(WebAlvetor.WordGlue4.Layout.Styles.MarginRight);
		bounds=RectMath.apn(bounds,frame.StyleStore.gjd(WebAlvetor.WordGlue4.Layout.Styles.MarginTop));
		bounds.Height+=frame.StyleStore.gjd(WebAlvetor.WordGlue4.Layout.Styles.MarginBottom);
		return bounds;
	}

	public static WebAlvetor.WordGlue4.Inset GetNegativeMargins(WebAlvetor.WordGlue4.Layout.Frame frame)
	{
		// Margins are negated into the Inset, and SetMargins negates them again, so the two
		// round-trip: a MarginLeft of 5 becomes Left −5 and is stored back as 5.
		WebAlvetor.WordGlue4.Inset result=default(WebAlvetor.WordGlue4.Inset);
		result.Left=-frame.StyleStore.gjd(WebAlvetor.WordGlue4.Layout.Styles.MarginLeft,0.0);
		result.Right=-frame.StyleStore.gjd(WebAlvetor.WordGlue4.Layout.Styles.MarginRight,0.0);
		result.Top=-frame.StyleStore.gjd(WebAlvetor.WordGlue4.Layout.Styles.MarginTop,0.0);
		result.Bottom=-frame.StyleStore.gjd(WebAlvetor.WordGlue4.Layout.Styles.MarginBottom,0.0);
		return result;
	}

	public static void SetMargins(WebAlvetor.WordGlue4.Layout.Frame frame,WebAlvetor.WordGlue4.Inset inset)
	{
		frame.StyleStore.gim(WebAlvetor.WordGlue4.Layout.Styles.MarginLeft,-inset.Left);
		frame.StyleStore.gim(WebAlvetor.WordGlue4.Layout.Styles.MarginRight,-inset.Right);
		frame.StyleStore.gim(WebAlvetor.WordGlue4.Layout.Styles.MarginTop,-inset.Top);
		frame.StyleStore.gim(WebAlvetor.WordGlue4.Layout.Styles.MarginBottom,-inset.Bottom);
	}

	public static WebAlvetor.WordGlue4.Inset GetPadding(WebAlvetor.WordGlue4.Layout.Frame frame)
	{
		WebAlvetor.WordGlue4.Inset result=default(WebAlvetor.WordGlue4.Inset);
		result.Left=frame.StyleStore.gjd(WebAlvetor.WordGlue4.Layout.Styles.PaddingLeft,0.0);
		result.Right=frame.StyleStore.gjd(WebAlvetor.WordGlue4.Layout.Styles.PaddingRight,0.0);
		result.Top=frame.StyleStore.gjd(WebAlvetor.WordGlue4.Layout.Styles.PaddingTop,0.0);
		result.Bottom=frame.StyleStore.gjd(WebAlvetor.WordGlue4.Layout.Styles.PaddingBottom,0.0);
		return result;
	}

	public static WebAlvetor.WordGlue4.Inset GetCellPadding(WebAlvetor.WordGlue4.Layout.Frame frame)
	{
		// Reads the table-cell padding styles rather than the general padding styles used by
		// GetPadding.
		WebAlvetor.WordGlue4.Inset result=default(WebAlvetor.WordGlue4.Inset);
		result.Left=frame.StyleStore.gjd(WebAlvetor.WordGlue4.Layout.Styles.TableCellPaddingLeft,0.0);
		result.Right=frame.StyleStore.gjd(WebAlvetor.WordGlue4.Layout.Styles.TableCellPaddingRight,0.0);
		result.Top=frame.StyleStore.gjd(WebAlvetor.WordGlue4.Layout.Styles.TableCellPaddingTop,0.0);
		result.Bottom=frame.StyleStore.gjd(WebAlvetor.WordGlue4.Layout.Styles.TableCellPaddingBottom,0.0);
		return result;
	}

	public static System.Predicate<T> StyleMatchPredicate<T>(WebAlvetor.WordGlue4.Layout.Styles style) where T : WebAlvetor.WordGlue4.Layout.Frame
	{
		// The returned predicate captures style and tests each frame's StyleStore with giy.
		return frame => frame.StyleStore.giy(style);
	}

	public static bool AreSiblingsOrdered(WebAlvetor.WordGlue4.Layout.Frame first,WebAlvetor.WordGlue4.Layout.Frame second)
	{
		// first is replaced by its gmv() while it has no parent. The result is true when first
		// comes before second among their common parent's children, when neither is found there,
		// or when the two are the same frame. It is false when the parents differ or second comes
		// first.
		while(first.Parent==null&&first.gmv()!=null)
		{
			first=first.gmv();
		}
		if(first==null || second==null || first.Parent==null || second.Parent==null || first.Parent!=second.Parent)
		{
			return false;
		}
		foreach(WebAlvetor.WordGlue4.Layout.Frame child in first.Parent.Children)
		{
			if(child==first)
			{
				return true;
			}
			if(child==second)
			{
				return false;
			}
		}
		return true;
	}

	private static bool IsInLeadingRows(WebAlvetor.WordGlue4.Layout.Frame frame,WebAlvetor.WordGlue4.Layout.Frame container)
	{
		// Scans only container's leading children. A match gives true, and a table returns the
		// result of searching inside it. Cells are searched and then skipped past, a paragraph is
		// searched and then ends the scan, and any other kind of frame ends it. Rows are searched
		// up to the first one for which giq with RepeatAsHeader returns false; that row is still
		// searched, then the scan stops.
		bool flag=false;
		foreach(WebAlvetor.WordGlue4.Layout.Frame child in container.Children)
		{
			if(child==frame)
			{
				return true;
			}
			if(child is WebAlvetor.WordGlue4.Layout.TableFrame)
			{
				return IsInLeadingRows(frame,child);
			}
			if(child is WebAlvetor.WordGlue4.Layout.TableRowFrame)
			{
				if(!child.StyleStore.giq<WebAlvetor.WordGlue4.Layout.TableRowReflowControl>(WebAlvetor.WordGlue4.Layout.Styles.TableRowReflowControl,WebAlvetor.WordGlue4.Layout.TableRowReflowControl.RepeatAsHeader))
				{
					flag=true;
				}
				if(IsInLeadingRows(frame,child))
				{
					return true;
				}
				if(!flag)
				{
					continue;
				}
				break;
			}
			if(child is WebAlvetor.WordGlue4.Layout.TableCellFrame)
			{
				if(!IsInLeadingRows(frame,child))
				{
					continue;
				}
				return true;
			}
			if(!(child is WebAlvetor.WordGlue4.Layout.ParagraphFrame) || !IsInLeadingRows(frame,child))
			{
				break;
			}
			return true;
		}
		return false;
	}

	internal static bool SetTextFlag(WebAlvetor.WordGlue4.Layout.Frame frame,bool value)
	{
		// Sets the flag through hdu on a text run or gyj on a tab. For any other frame it changes
		// nothing and returns false.
		WebAlvetor.WordGlue4.Layout.TextRunFrame textRunFrame=frame as WebAlvetor.WordGlue4.Layout.TextRunFrame;
		if(textRunFrame!=null)
		{
			textRunFrame.hdu(value);
			return true;
		}
		WebAlvetor.WordGlue4.Layout.TabFrame tabFrame=frame as WebAlvetor.WordGlue4.Layout.TabFrame;
		if(tabFrame!=null)
		{
			tabFrame.gyj(value);
			return true;
		}
		return false;
	}

	internal static bool HasTextFlag(WebAlvetor.WordGlue4.Layout.Frame frame)
	{
		// A text run with hdt() true gives true; a text run with it false gives false, since it is
		// no TabFrame; a tab reports gyi().
		WebAlvetor.WordGlue4.Layout.TextRunFrame textRunFrame=frame as WebAlvetor.WordGlue4.Layout.TextRunFrame;
		if(textRunFrame==null || !textRunFrame.hdt())
		{
			WebAlvetor.WordGlue4.Layout.TabFrame tabFrame=frame as WebAlvetor.WordGlue4.Layout.TabFrame;
			if(tabFrame!=null)
			{
				return tabFrame.gyi();
			}
			return false;
		}
		return true;
	}
}
