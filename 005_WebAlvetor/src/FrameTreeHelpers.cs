/*
 * Static helpers over a layout tree of Frame objects, where each frame has a Parent and a
 * LinkedList of Children, used to search, walk, measure, move and restructure that tree. Searches
 * run up through Parent links, depth-first or breadth-first through Children, or in document order
 * from any node via EnumerateForward and EnumerateBackward, which rebuild their position from an
 * ancestor stack. Geometry helpers read margins and paddings from each frame's StyleStore and
 * shift frames through MoveFrame, which filters with IsVisibleFrame. Position predicates combine
 * wrap layer, positioning mode and anchor properties to classify frames as inline, floating or
 * anchored. Several helpers are lazy iterators, so their work happens only as the caller
 * enumerates.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using WebAlvetor.WordGlue4;
using WebAlvetor.WordGlue4.Layout;

internal static partial class FrameTreeHelpers
{
    public static T FindAncestor<T>(Frame frame) where T : Frame
    {
        // The cast is safe because the only match returned has exactly type T; a null result casts
        // to null.
        return (T)FindAncestorOfTypes(frame, new Type[]
        {
            typeof(T)
        });
    }

    /// <summary>
    /// The search starts at the parent, so the frame itself never matches, and GetType must equal a
    /// listed type exactly, so subclasses of a listed type are skipped.
    /// </summary>
    public static Frame FindAncestorOfTypes(Frame frame, IList<Type> types)
    {
        if (frame == null)
        {
            return null;
        }
        while ((frame = frame.Parent) != null)
        {
            if (types.Contains(frame.GetType()))
            {
                return frame;
            }
        }
        return null;
    }

    public static bool IsSameOrAncestor(Frame frame, Frame ancestor)
    {
        if (frame == null || ancestor == null)
        {
            return false;
        }
        // Walks up from frame until it reaches ancestor; a frame counts as its own ancestor, so
        // equal arguments return true.
        while (frame != ancestor)
        {
            frame = frame.Parent;
            if (frame == null)
            {
                return false;
            }
        }
        return true;
    }

    public static bool CanSelectFrame(Frame frame)
    {
        TextRunFrame textRunFrame = frame as TextRunFrame;
        // A frame is selectable when it is not a text run holding only a pilcrow, passes
        // IsVisibleFrame and is not a bookmark.
        return (textRunFrame == null || !textRunFrame.IsPilcrowOnly()) && FrameTreeHelpers.IsVisibleFrame(frame) && !(frame is BookmarkFrame);
    }

    /// <summary>
    /// Lazy filter: nothing is tested until the caller enumerates, and a null predicate reduces it
    /// to a pure type filter.
    /// </summary>
    public static IEnumerable<T> WhereFrameMatches<T>(Predicate<T> predicate, IEnumerable<Frame> frames) where T : Frame
    {
        foreach (Frame frame in frames)
        {
            T typed = frame as T;
            if (typed != null && (predicate == null || predicate(typed)))
            {
                yield return typed;
            }
        }
    }

    /// <summary>
    /// A root frame has depth 0, each parent link adds one; frame must not be null.
    /// </summary>
    public static int GetDepth(Frame frame)
    {
        int depth = 0;
        while (frame.Parent != null)
        {
            depth++;
            frame = frame.Parent;
        }
        return depth;
    }

    public static Rect GetFrameBounds(Frame frame, Frame container)
    {
        Rect result = frame.Bounds;
        // Table padding is added only when a table cell is measured for a BoxFrame container,
        // through Rect's + operator with an Inset.
        if (frame is TableCellFrame && container is BoxFrame)
        {
            result += FrameTreeHelpers.GetTableCellPaddingInset(frame);
        }
        return result;
    }

    /// <summary>
    /// Returns the vertical distance to add to frame's Y so it lines up with the reference bounds;
    /// for example with reference Top 100, Height 50 and frame Top 120, Height 10, Center gives 125
    /// - 125 = 0 and Top gives -20. Alignments other than Top, Center and Bottom return 0.
    /// </summary>
    public static double GetVerticalOffset(Frame frame, PositionReference anchor, VerticalAlignment alignment, Frame reference)
    {
        Rect rect = FrameTreeHelpers.GetFrameBounds(reference, frame);
        // The top and bottom margin-area anchors collapse the reference to a zero-height line at
        // its top or bottom edge, so every alignment then targets that single line.
        if (anchor != PositionReference.TopMarginArea)
        {
            if (anchor == PositionReference.BottomMarginArea)
            {
                // Top is set from the old Bottom before Height is zeroed, so the line sits at the
                // original bottom edge.
                rect.Top = rect.Bottom;
                rect.Height = 0.0;
            }
        }
        else
        {
            rect.Height = 0.0;
        }
        double result = 0.0;
        if (alignment != VerticalAlignment.Top)
        {
            if (alignment != VerticalAlignment.Center)
            {
                if (alignment == VerticalAlignment.Bottom)
                {
                    result = rect.Bottom - frame.Bounds.Bottom;
                }
            }
            else
            {
                result = rect.Top + rect.Height / 2.0 - (frame.Bounds.Top + frame.Bounds.Height / 2.0);
            }
        }
        else
        {
            result = rect.Top - frame.Bounds.Top;
        }
        return result;
    }

    public static void PruneFrames(Frame frame)
    {
        FrameTreeHelpers.PruneFramesWhere(frame, null);
    }

    /// <summary>
    /// The predicate is re-tested before each unlink, so continuations are removed one at a time
    /// while it holds; a null predicate strips all forward continuations. Children are then pruned
    /// recursively with the same predicate.
    /// </summary>
    public static void PruneFramesWhere(Frame frame, Predicate<Frame> predicate)
    {
        while (frame.GetForwardContinuation() != null && (predicate == null || predicate(frame)))
        {
            frame.UnlinkContinuation();
        }
        LinkedListNode<Frame> node = frame.Children.First;
        while (node != null)
        {
            FrameTreeHelpers.PruneFramesWhere(node.Value, predicate);
            node = node.Next;
        }
    }

    /// <summary>
    /// Scans from the end of the list backwards and returns the last frame of type T, or null if
    /// there is none.
    /// </summary>
    public static T LastOfType<T>(LinkedList<Frame> frames) where T : Frame
    {
        LinkedListNode<Frame> node = frames.Last;
        while (node != null)
        {
            T t = node.Value as T;
            if (t != null)
            {
                return t;
            }
            node = node.Previous;
        }
        return default;
    }

    /// <summary>
    /// Pre-order depth-first search: the frame itself is tested first, then each child subtree in
    /// turn, so a match deep in an early child wins over a shallow match in a later one.
    /// </summary>
    private static Frame FindFirstMatch(Predicate<Frame> predicate, Frame frame)
    {
        if (predicate(frame))
        {
            return frame;
        }
        foreach (Frame child in frame.Children)
        {
            Frame found = FrameTreeHelpers.FindFirstMatch(predicate, child);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    public static T FindFirstOfType<T>(Frame frame) where T : Frame
    {
        // The direct cast cannot fail because the predicate only accepts frames that are T.
        return (T)FrameTreeHelpers.FindFirstMatch(candidate => candidate is T, frame);
    }

    /// <summary>
    /// Breadth-first counterpart of FindFirstMatch: the queue visits frames level by level, so the
    /// match nearest the start frame in depth is returned.
    /// </summary>
    private static Frame FindFirstMatchBreadthFirst(Predicate<Frame> predicate, Frame frame)
    {
        Queue<Frame> queue = new Queue<Frame>();
        queue.Enqueue(frame);
        while (queue.Count > 0)
        {
            Frame current = queue.Dequeue();
            if (predicate(current))
            {
                return current;
            }
            foreach (Frame item in current.Children)
            {
                queue.Enqueue(item);
            }
        }
        return null;
    }

    public static T FindFirstBreadthFirst<T>(Predicate<T> predicate, Frame frame) where T : Frame
    {
        return (T)FrameTreeHelpers.FindFirstMatchBreadthFirst(delegate(Frame candidate)
        {
            T t = candidate as T;
            // A null predicate means any frame of type T matches.
            return t != null && (predicate == null || predicate(t));
        }, frame);
    }

    /// <summary>
    /// Follows the last child at each level down to a leaf; a node without children is its own
    /// deepest node.
    /// </summary>
    public static LinkedListNode<Frame> GetDeepestLastNode(LinkedListNode<Frame> node)
    {
        if (node == null)
        {
            return null;
        }
        if (node.Value.Children.Count == 0)
        {
            return node;
        }
        return FrameTreeHelpers.GetDeepestLastNode(node.Value.Children.Last);
    }

    public static LinkedListNode<Frame> GetDeepestFirstNode(LinkedListNode<Frame> node)
    {
        if (node == null)
        {
            return null;
        }
        if (node.Value.Children.Count == 0)
        {
            return node;
        }
        return FrameTreeHelpers.GetDeepestFirstNode(node.Value.Children.First);
    }

    /// <summary>
    /// Linear scan of the parent's children to recover the LinkedListNode holding frame; returns
    /// null for a root frame or one not found in its parent's list.
    /// </summary>
    public static LinkedListNode<Frame> GetNodeInParent(Frame frame)
    {
        if (frame == null || frame.Parent == null)
        {
            return null;
        }
        LinkedListNode<Frame> node = frame.Parent.Children.First;
        while (node != null)
        {
            if (node.Value == frame)
            {
                return node;
            }
            node = node.Next;
        }
        return null;
    }

    /// <summary>
    /// Pushes start and then the node of each ancestor up to the root-level node, then reverses the
    /// stack so start is on top and the root-level ancestor at the bottom. The iterators below rely
    /// on this order.
    /// </summary>
    private static Stack<LinkedListNode<Frame>> BuildAncestorStack(LinkedListNode<Frame> start)
    {
        Stack<LinkedListNode<Frame>> stack = new Stack<LinkedListNode<Frame>>();
        for (LinkedListNode<Frame> node = start; node != null; node = FrameTreeHelpers.GetNodeInParent(node.Value.Parent))
        {
            stack.Push(node);
        }
        Stack<LinkedListNode<Frame>> reversed = new Stack<LinkedListNode<Frame>>();
        while (stack.Count > 0)
        {
            reversed.Push(stack.Pop());
        }
        return reversed;
    }

    /// <summary>
    /// Pre-order walk in document order beginning at start, continuing past start's subtree into
    /// the following siblings of start and of each ancestor, without yielding ancestors themselves.
    /// For a tree A(B(D), C) started at B, it yields B, D, then C.
    /// </summary>
    public static IEnumerable<LinkedListNode<Frame>> EnumerateForward(LinkedListNode<Frame> start)
    {
        Stack<LinkedListNode<Frame>> stack = FrameTreeHelpers.BuildAncestorStack(start);
        bool first = true;
        while (stack.Count > 0)
        {
            LinkedListNode<Frame> node = stack.Pop();
            // Nodes popped after the first have already been yielded, so the walk moves on to
            // their next sibling, or skips them when they are last so the ancestor below is
            // resumed.
            if (!first)
            {
                if (node.Next == null)
                {
                    continue;
                }
            }
            node = (first ? node : node.Next);
            first = false;
            yield return node;
            stack.Push(node);
            // Descends along first children, yielding and stacking each one so its next sibling is
            // visited after its subtree.
            node = node.Value.Children.First;
            while (node != null)
            {
                yield return node;
                stack.Push(node);
                node = node.Value.Children.First;
            }
        }
    }

    /// <summary>
    /// Mirror of EnumerateForward: starting at start, each node is yielded before its descendants,
    /// children are taken from last to first, and the walk then moves to previous siblings of start
    /// and its ancestors.
    /// </summary>
    public static IEnumerable<LinkedListNode<Frame>> EnumerateBackward(LinkedListNode<Frame> start)
    {
        Stack<LinkedListNode<Frame>> stack = FrameTreeHelpers.BuildAncestorStack(start);
        bool first = true;
        while (stack.Count > 0)
        {
            LinkedListNode<Frame> node = stack.Pop();
            if (!first)
            {
                if (node.Previous == null)
                {
                    continue;
                }
            }
            node = (first ? node : node.Previous);
            first = false;
            yield return node;
            stack.Push(node);
            node = node.Value.Children.Last;
            while (node != null)
            {
                yield return node;
                stack.Push(node);
                node = node.Value.Children.Last;
            }
        }
    }

    /// <summary>
    /// Counts matching frames among all descendants, excluding frame itself; each level adds direct
    /// matches plus the recursive count of every child.
    /// </summary>
    public static int CountDescendantsOfType<T>(Frame frame) where T : Frame
    {
        int count = 0;
        foreach (Frame child in frame.Children)
        {
            if (child as T != null)
            {
                count++;
            }
            count += FrameTreeHelpers.CountDescendantsOfType<T>(child);
        }
        return count;
    }

    /// <summary>
    /// Yields the children on the given wrap layer ordered by ZOrder. Each entry carries its
    /// original position as a tie-breaker because List.Sort is not stable, so children with equal
    /// ZOrder keep document order.
    /// </summary>
    public static IEnumerable<Frame> EnumerateChildrenOfKind(Frame parent, WrapLayer kind)
    {
        List<KeyValuePair<Frame, int>> list = new List<KeyValuePair<Frame, int>>();
        foreach (Frame frame in parent.Children)
        {
            if (frame.GetStyleLink().GetWrapLayer() == kind)
            {
                list.Add(new KeyValuePair<Frame, int>(frame, list.Count));
            }
        }
        list.Sort(delegate(KeyValuePair<Frame, int> first, KeyValuePair<Frame, int> second)
        {
            int x = first.Key.StyleStore.GetIntValue(PropertyKey.ZOrder);
            int y = second.Key.StyleStore.GetIntValue(PropertyKey.ZOrder);
            int order = x.CompareTo(y);
            if (order == 0)
            {
                return first.Value.CompareTo(second.Value);
            }
            return order;
        });
        foreach (KeyValuePair<Frame, int> keyValuePair in list)
        {
            yield return keyValuePair.Key;
        }
    }

    /// <summary>
    /// Mirrors each frame inside a band of the given height: the new Y is height - Y - Height, so
    /// the offset is height - 2Y - Height. With height 100, Y 10 and Height 20 the offset is 60,
    /// moving the frame to Y 70 with 10 left below it.
    /// </summary>
    public static void FlipFramesVertically(IEnumerable<Frame> frames, double height)
    {
        foreach (Frame frame in frames)
        {
            double offset = height - 2.0 * frame.Bounds.Y - frame.Bounds.Height;
            FrameTreeHelpers.MoveFrame(frame, 0.0, offset);
        }
    }

    /// <summary>
    /// Post-order: children are clamped before their parent, so the parent measures against
    /// already-shrunk children. Subtrees where stop returns true are left untouched.
    /// </summary>
    public static void ClampHeightToChildren(Predicate<Frame> stop, Frame frame)
    {
        if (stop(frame))
        {
            return;
        }
        foreach (Frame child in frame.Children)
        {
            FrameTreeHelpers.ClampHeightToChildren(stop, child);
        }
        Frame last = FrameTreeHelpers.FindLastVisibleFrame(frame.Children);
        if (last == null)
        {
            return;
        }
        // The height only ever shrinks to end at the bottom of the last child with positive
        // height; for a frame at Top 0, Height 200 whose last visible child ends at 150, Height
        // becomes 150.
        double height = last.Bounds.Bottom - frame.Bounds.Top;
        if (height < frame.Bounds.Height)
        {
            frame.Bounds.Height = height;
        }
    }

    /// <summary>
    /// Here visible means only a positive height, a different test from IsVisibleFrame; scanning
    /// runs from the last frame backwards.
    /// </summary>
    public static Frame FindLastVisibleFrame(LinkedList<Frame> frames)
    {
        LinkedListNode<Frame> node = frames.Last;
        while (node != null)
        {
            if (node.Value.Bounds.Height > 0.0)
            {
                return node.Value;
            }
            node = node.Previous;
        }
        return null;
    }

    /// <summary>
    /// Moves node and every following sibling in its list by the same horizontal offset.
    /// </summary>
    public static void ShiftFramesHorizontally(LinkedListNode<Frame> node, double offset)
    {
        while (node != null)
        {
            FrameTreeHelpers.MoveFrame(node.Value, offset, 0.0);
            node = node.Next;
        }
    }

    public static void MoveFrame(Frame frame, double dx, double dy)
    {
        // Uses IsVisibleFrame as the filter for the four-argument MoveFrame.
        FrameTreeHelpers.MoveFrame(frame, FrameTreeHelpers.IsVisibleFrame, dx, dy);
    }

    public static string GetPlainText(Frame frame)
    {
        // Takes the raw text of the frame and removes all matches of two patterns from
        // StringTable, one after the other.
        return Regex.Replace(Regex.Replace(FrameTreeHelpers.GetRawText(frame), StringTable.cin(301773047), string.Empty), StringTable.cin(301773029), string.Empty);
    }

    /// <summary>
    /// Moves node and all later nodes of its list to the front of target. The first one is placed
    /// before target's first child, or appended to an empty target, and each later one is inserted
    /// before the one placed just before it, so a, b, c end up as c, b, a ahead of the old
    /// children.
    /// </summary>
    public static void MoveTrailingSiblings<T>(LinkedListNode<T> node, Frame target) where T : Frame
    {
        // Nothing moves when the node already belongs to target's own child list.
        if (node != null && (object)node.List == target.Children)
        {
            return;
        }
        if (node == null)
        {
            return;
        }
        // Next is captured before the move so the walk continues along the source list whatever
        // the insertion does to node's links.
        LinkedListNode<T> next = node.Next;
        LinkedListNode<Frame> inserted = target.Children.Count > 0 ? target.InsertChildBefore(target.Children.First, node.Value) : target.AppendChild(node.Value);
        node = next;
        while (node != null)
        {
            LinkedListNode<T> following = node.Next;
            inserted = target.InsertChildBefore(inserted, node.Value);
            node = following;
        }
    }

    /// <summary>
    /// Appends node and each later node of its list to the end of target in their original order; a
    /// node already in target's list or a null node leaves everything unchanged.
    /// </summary>
    public static void MoveRemainingChildren<T>(LinkedListNode<T> node, Frame target) where T : Frame
    {
        if (node != null && (object)node.List == target.Children)
        {
            return;
        }
        while (node != null)
        {
            LinkedListNode<T> next = node.Next;
            target.AppendChild(node.Value);
            node = next;
        }
    }

    public static bool IsVisibleFrame(Frame frame)
    {
        // A frame counts as visible unless it is a NullFrame or OneShotFrame, and its style link
        // must report IsTextOnly.
        return !(frame is NullFrame) && !(frame is OneShotFrame) && frame.GetStyleLink().IsTextOnly();
    }

    public static bool HasExplicitPosition(Frame frame)
    {
        DrawingFrame drawingFrame = frame as DrawingFrame;
        // Only a DrawingFrame can have an explicit position, and only when its anchorPosition is
        // set.
        return drawingFrame != null && drawingFrame.anchorPosition != null;
    }

    public static ShapePositioning GetPositionMode(Frame frame)
    {
        return frame.GetStyleLink().GetText();
    }

    public static bool IsRelativePosition(ShapePositioning mode)
    {
        // Both Relative and InlineRelative count as relative, so InlineRelative is at once
        // relative and inline.
        return mode == ShapePositioning.Relative || mode == ShapePositioning.InlineRelative;
    }

    /// <summary>
    /// Inline (the default, zero value) counts as inline, together with InlineRelative.
    /// </summary>
    public static bool IsInlinePosition(ShapePositioning mode)
    {
        return mode == ShapePositioning.Inline || mode == ShapePositioning.InlineRelative;
    }

    public static bool IsTextFrame(Frame frame)
    {
        return frame.GetStyleLink().GetWrapLayer() == WrapLayer.Text;
    }

    public static bool IsFloatingFrame(Frame frame)
    {
        // A frame floats when it is a table that IsFloatingTable accepts, or a frame on the text
        // wrap layer whose positioning mode is neither Inline nor InlineRelative.
        return (frame is TableFrame && FrameTreeHelpers.IsFloatingTable(frame)) || (FrameTreeHelpers.IsTextFrame(frame) && !FrameTreeHelpers.IsInlinePosition(FrameTreeHelpers.GetPositionMode(frame)));
    }

    public static bool IsNotFloatingOrAnchored(Frame frame)
    {
        // Non-floating frames pass, and floating frames pass only when anchored to a paragraph,
        // line or character.
        return !FrameTreeHelpers.IsFloatingFrame(frame) || FrameTreeHelpers.HasRelativeAnchor(frame);
    }

    public static bool IsNonTextAnchored(Frame frame)
    {
        return !FrameTreeHelpers.IsTextFrame(frame) && FrameTreeHelpers.HasRelativeAnchor(frame);
    }

    /// <summary>
    /// The horizontal anchor is checked first; if it is absent or not relative, the vertical anchor
    /// decides. Only Paragraph, Line and Character count, and with neither property set the result
    /// is false.
    /// </summary>
    public static bool HasRelativeAnchor(Frame frame)
    {
        PositionReference anchor = PositionReference.Character;
        if (frame.StyleStore.TryGetValue<PositionReference>(PropertyKey.RelativePositionAnchorH, ref anchor))
        {
            if (anchor == PositionReference.Paragraph || anchor == PositionReference.Line || anchor == PositionReference.Character)
            {
                return true;
            }
        }
        if (frame.StyleStore.TryGetValue<PositionReference>(PropertyKey.RelativePositionAnchorV, ref anchor))
        {
            return anchor == PositionReference.Paragraph || anchor == PositionReference.Line || anchor == PositionReference.Character;
        }
        return false;
    }

    public static LinkedListNode<Frame> ReplaceFrame(Frame oldFrame, Frame newFrame)
    {
        // Inserting after the old frame before removing it keeps the new frame at the same
        // position among its siblings; oldFrame must have a parent.
        LinkedListNode<Frame> result = oldFrame.Parent.InsertChildAfterFrame(oldFrame, newFrame);
        oldFrame.Parent.RemoveChild(oldFrame);
        return result;
    }

    /// <summary>
    /// Moves the frame to its anchor position and reports whether it moved. AbsoluteX changes only
    /// Y and AbsoluteY changes only X; other modes change both. An infinite anchor coordinate is
    /// treated as a target of 0.
    /// </summary>
    public static bool PositionFrameAt(Frame frame, ShapePositioning mode)
    {
        Point point = FrameTreeHelpers.GetAnchorPosition(frame);
        double dx = 0.0;
        double dy = 0.0;
        switch (mode)
        {
            case ShapePositioning.AbsoluteX:
                dy = (double.IsInfinity(point.Y) ? 0.0 : point.Y) - frame.Bounds.Y;
                break;
            case ShapePositioning.AbsoluteY:
                dx = (double.IsInfinity(point.X) ? 0.0 : point.X) - frame.Bounds.X;
                break;
            default:
                dx = (double.IsInfinity(point.X) ? 0.0 : point.X) - frame.Bounds.X;
                dy = (double.IsInfinity(point.Y) ? 0.0 : point.Y) - frame.Bounds.Y;
                break;
        }
        FrameTreeHelpers.MoveFrame(frame, dx, dy);
        // Movement is judged with a tolerance, so a shift of nearly zero in both directions
        // reports false.
        return !AngleMath.AreNearlyEqual(dx, 0.0) || !AngleMath.AreNearlyEqual(dy, 0.0);
    }

    /// <summary>
    /// Expands the frame bounds by its four margins: left and top through GeometryUtil, right and
    /// bottom by adding to width and height.
    /// </summary>
    public static Rect GetMarginBounds(Frame frame)
    {
        Rect rect = frame.Bounds;
        rect = GeometryUtil.GrowLeft(rect, frame.StyleStore.GetDoubleValue(PropertyKey.MarginLeft));
        rect.Width += frame.StyleStore.GetDoubleValue(PropertyKey.MarginRight);
        rect = GeometryUtil.GrowTop(rect, frame.StyleStore.GetDoubleValue(PropertyKey.MarginTop));
        rect.Height += frame.StyleStore.GetDoubleValue(PropertyKey.MarginBottom);
        return rect;
    }

    /// <summary>
    /// Margins are returned negated, with missing ones as 0; SetMarginInset negates them back, so
    /// MarginLeft 5 becomes Left -5 and is stored again as 5.
    /// </summary>
    public static WebAlvetor.WordGlue4.Inset GetNegatedMarginInset(Frame frame)
    {
        return new WebAlvetor.WordGlue4.Inset
        {
            Left = -frame.StyleStore.GetDoubleValue(PropertyKey.MarginLeft, 0.0),
            Right = -frame.StyleStore.GetDoubleValue(PropertyKey.MarginRight, 0.0),
            Top = -frame.StyleStore.GetDoubleValue(PropertyKey.MarginTop, 0.0),
            Bottom = -frame.StyleStore.GetDoubleValue(PropertyKey.MarginBottom, 0.0)
        };
    }

    public static void SetMarginInset(Frame frame, WebAlvetor.WordGlue4.Inset inset)
    {
        frame.StyleStore.SetTypedValue(PropertyKey.MarginLeft, -inset.Left);
        frame.StyleStore.SetTypedValue(PropertyKey.MarginRight, -inset.Right);
        frame.StyleStore.SetTypedValue(PropertyKey.MarginTop, -inset.Top);
        frame.StyleStore.SetTypedValue(PropertyKey.MarginBottom, -inset.Bottom);
    }

    public static WebAlvetor.WordGlue4.Inset GetPaddingInset(Frame frame)
    {
        return new WebAlvetor.WordGlue4.Inset
        {
            Left = frame.StyleStore.GetDoubleValue(PropertyKey.PaddingLeft, 0.0),
            Right = frame.StyleStore.GetDoubleValue(PropertyKey.PaddingRight, 0.0),
            Top = frame.StyleStore.GetDoubleValue(PropertyKey.PaddingTop, 0.0),
            Bottom = frame.StyleStore.GetDoubleValue(PropertyKey.PaddingBottom, 0.0)
        };
    }

    /// <summary>
    /// Reads the table cell padding properties, each defaulting to 0, for use in GetFrameBounds.
    /// </summary>
    public static WebAlvetor.WordGlue4.Inset GetTableCellPaddingInset(Frame frame)
    {
        return new WebAlvetor.WordGlue4.Inset
        {
            Left = frame.StyleStore.GetDoubleValue(PropertyKey.TableCellPaddingLeft, 0.0),
            Right = frame.StyleStore.GetDoubleValue(PropertyKey.TableCellPaddingRight, 0.0),
            Top = frame.StyleStore.GetDoubleValue(PropertyKey.TableCellPaddingTop, 0.0),
            Bottom = frame.StyleStore.GetDoubleValue(PropertyKey.TableCellPaddingBottom, 0.0)
        };
    }

    /// <summary>
    /// The returned predicate captures the style key and matches any frame whose StyleStore holds a
    /// value for it.
    /// </summary>
    public static Predicate<T> CreateStyleFlagPredicate<T>(PropertyKey style) where T : Frame
    {
        return delegate (T frame)
        {
            return frame.StyleStore.HasAnyValue(style);
        };
    }

    public static bool IsBeforeSibling(Frame frame, Frame other)
    {
        // A frame with no parent is followed along its forward continuations until one placed in
        // the tree is found.
        while (frame != null && frame.Parent == null && frame.GetForwardContinuation() != null)
        {
            frame = frame.GetForwardContinuation();
        }
        // Frames in different parents, or without a parent, are never ordered and give false.
        if (frame == null || other == null || frame.Parent == null || other.Parent == null || frame.Parent != other.Parent)
        {
            return false;
        }
        // Whichever of the two is met first in the shared child list decides; when frame and other
        // are the same frame, the result is true.
        foreach (Frame sibling in frame.Parent.Children)
        {
            if (sibling == frame)
            {
                return true;
            }
            if (sibling == other)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Tests whether frame lies in the leading content of container: its first paragraph, or in a
    /// table, the repeated header rows plus the first row that is not a header, each searched
    /// recursively.
    /// </summary>
    private static bool IsInLeadingContent(Frame frame, Frame container)
    {
        bool pastHeader = false;
        foreach (Frame child in container.Children)
        {
            if (child == frame)
            {
                return true;
            }
            if (child is TableFrame)
            {
                // Only the first table met is searched, and its answer is final.
                return FrameTreeHelpers.IsInLeadingContent(frame, child);
            }
            if (child is TableRowFrame)
            {
                // The first row without the RepeatAsHeader flag is still searched, after which the
                // scan ends.
                if (!child.StyleStore.ResolveFlag<RowOptions>(PropertyKey.TableRowReflowControl, RowOptions.RepeatAsHeader))
                {
                    pastHeader = true;
                }
                if (FrameTreeHelpers.IsInLeadingContent(frame, child))
                {
                    return true;
                }
                if (pastHeader)
                {
                    return false;
                }
            }
            else
            {
                // Every cell of a row is searched, since cells sit side by side.
                if (child is TableCellFrame)
                {
                    if (FrameTreeHelpers.IsInLeadingContent(frame, child))
                    {
                        return true;
                    }
                    continue;
                }
                else
                {
                    // Any other kind of child ends the scan, and only the first paragraph met is
                    // searched.
                    if (!(child is ParagraphFrame))
                    {
                        return false;
                    }
                    if (FrameTreeHelpers.IsInLeadingContent(frame, child))
                    {
                        return true;
                    }
                    return false;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Sets the hidden state on a text run or the placed state on a tab and returns true, or
    /// returns false for any other frame; IsTextOrTabFlagged reads back the same pair of states.
    /// </summary>
    internal static bool TrySetTextFlag(Frame frame, bool value)
    {
        TextRunFrame textRunFrame = frame as TextRunFrame;
        if (textRunFrame != null)
        {
            textRunFrame.SetHidden(value);
            return true;
        }
        TabFrame tabFrame = frame as TabFrame;
        if (tabFrame != null)
        {
            tabFrame.SetTabPlaced(value);
            return true;
        }
        return false;
    }

    internal static bool IsTextOrTabFlagged(Frame frame)
    {
        return (frame is TextRunFrame && ((TextRunFrame)frame).IsHidden()) || (frame is TabFrame && ((TabFrame)frame).IsTabPlaced());
    }

    public delegate bool FrameReflowHandler(ReflowState state, LayoutAction step);
}
