using System.Collections.Generic;
using System.Runtime.CompilerServices;
using WebAlvetor.WordGlue4.Layout;

internal static partial class FrameLocator
{
    /// <summary>
    /// Walks backwards from start. Each table's rows are yielded in forward order, right after the
    /// table itself.
    /// </summary>
    private static IEnumerable<Frame> EnumeratePrevious(LinkedListNode<Frame> start)
    {
        for (LinkedListNode<Frame> node = start; node != null; node = node.Previous)
        {
            yield return node.Value;

            if (node.Value is TableFrame tableFrame)
            {
                foreach (TableRowFrame trf in tableFrame.Children)
                    yield return trf;
            }
        }
    }

    private static Frame Unwrap(Frame f) => f is TableRowFrame ? f.Parent : f;

    /// <summary>
    /// Only a paragraph or table is pulled back with the frames kept with it. A kept frame with
    /// PageBreakBefore ends the search and starts the page. Example: A, then B and C with
    /// KeepWithNext, then this frame D gives B.
    /// </summary>
    public static Frame FindPageStart(LinkedListNode<Frame> prevFrameNode)
    {
        if (!(prevFrameNode.Value is ParagraphFrame || prevFrameNode.Value is TableFrame))
            return prevFrameNode.Value;

        Frame cormf = prevFrameNode.Value;

        foreach (Frame f in EnumeratePrevious(prevFrameNode.Previous))
        {
            if (HasPaginationFlag(cormf, ParagraphKeepFlags.PageBreakBefore))
                return Unwrap(cormf);

            if (!HasPaginationFlag(f, ParagraphKeepFlags.KeepWithNext))
                return Unwrap(cormf);

            cormf = f;
        }
        return Unwrap(cormf);
    }
}
