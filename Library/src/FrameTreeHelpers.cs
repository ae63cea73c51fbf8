using System;
using System.Text;
using WebAlvetor.WordGlue4;
using WebAlvetor.WordGlue4.Layout;

internal static partial class FrameTreeHelpers
{
    /// <summary>
    /// Moves the frame and its descendants by dx, dy. A frame the predicate rejects keeps its place
    /// together with its subtree, so with IsVisibleFrame floating and hidden frames stay where they
    /// were placed.
    /// </summary>
    public static void MoveFrame(Frame frame, Predicate<Frame> predicate, double dx, double dy)
    {
        if (!predicate(frame))
        {
            return;
        }
        frame.Bounds.X += dx;
        frame.Bounds.Y += dy;
        foreach (Frame child in frame.Children)
        {
            FrameTreeHelpers.MoveFrame(child, predicate, dx, dy);
        }
    }

    /// <summary>
    /// The text of the frame's children in order, each as it describes itself; a text run gives its
    /// text. GetPlainText then strips its patterns from this.
    /// </summary>
    public static string GetRawText(Frame frame)
    {
        StringBuilder text = new StringBuilder();
        foreach (Frame child in frame.Children)
        {
            text.Append(child.DescribeSelf());
        }
        return text.ToString();
    }

    /// <summary>
    /// A table floats when its flow is not inline; unlike other frames it need not sit on the text
    /// layer.
    /// </summary>
    public static bool IsFloatingTable(Frame frame)
    {
        return !FrameTreeHelpers.IsInlinePosition(FrameTreeHelpers.GetPositionMode(frame));
    }

    /// <summary>
    /// True when the frame is the leading content of its column (past any repeated header rows),
    /// so moving it on to the next column would not help: the keep-together rules then break
    /// inside it instead.
    /// </summary>
    public static bool das(Frame frame)
    {
        ColumnFrame column = FrameTreeHelpers.FindAncestor<ColumnFrame>(frame);
        return column != null && FrameTreeHelpers.IsInLeadingContent(frame, column);
    }

    /// <summary>
    /// Moves the children of the frame together so that they sit at the vertical alignment stored
    /// under the property (Top when none is), inside the frame's bounds less top and bottom. Only
    /// one caller shows this method (cells, with 0 and 0); this is the plainest form it needs.
    /// </summary>
    public static void dar(Frame frame, PropertyKey property, double top, double bottom)
    {
        if (frame.Children.Count == 0)
        {
            return;
        }
        Rect content = frame.Children.First.Value.Bounds;
        foreach (Frame child in frame.Children)
        {
            content = Rect.Union(content, child.Bounds);
        }
        VerticalAlignment alignment = VerticalAlignment.Top;
        frame.StyleStore.TryGetValue<VerticalAlignment>(property, ref alignment);
        double areaTop = frame.Bounds.Top + top;
        double areaBottom = frame.Bounds.Bottom - bottom;
        double dy = areaTop - content.Top;
        if (alignment == VerticalAlignment.Center)
        {
            dy = (areaTop + areaBottom) / 2.0 - (content.Top + content.Bottom) / 2.0;
        }
        else if (alignment == VerticalAlignment.Bottom)
        {
            dy = areaBottom - content.Bottom;
        }
        foreach (Frame child in frame.Children)
        {
            FrameTreeHelpers.MoveFrame(child, 0.0, dy);
        }
    }

    /// <summary>
    /// Where the frame's anchor puts its top-left corner. A drawing with an explicit position goes
    /// there. Otherwise each axis is placed against the nearest ancestor of the kind its anchor
    /// names (page kinds: the page; column and margin: the column; paragraph; line and character:
    /// the line; parent frame: the parent), at the stored offset from that frame's edge, or by the
    /// anchor alignment when one is set. An axis without an anchor, or whose reference frame is not
    /// found, is infinite. The missing half of this class left no more than its callers and
    /// GetVerticalOffset, so this is the plainest placement they need.
    /// </summary>
    public static Point GetAnchorPosition(Frame frame)
    {
        if (FrameTreeHelpers.HasExplicitPosition(frame))
        {
            return ((DrawingFrame)frame).anchorPosition.Value;
        }
        Point result = new Point(double.PositiveInfinity, double.PositiveInfinity);
        PositionReference anchor = PositionReference.Character;
        if (frame.StyleStore.TryGetValue<PositionReference>(PropertyKey.RelativePositionAnchorH, ref anchor))
        {
            Frame reference = FrameTreeHelpers.FindAnchorReference(frame, anchor);
            if (reference != null)
            {
                Rect rect = reference.Bounds;
                HorizontalAlign alignment = HorizontalAlign.Left;
                if (frame.StyleStore.TryGetValue<HorizontalAlign>(PropertyKey.AnchorAlignmentH, ref alignment))
                {
                    result.X = alignment == HorizontalAlign.Center ? rect.Left + (rect.Width - frame.Bounds.Width) / 2.0 : alignment == HorizontalAlign.Right ? rect.Right - frame.Bounds.Width : rect.Left;
                }
                else
                {
                    result.X = rect.Left + frame.StyleStore.GetDoubleValue(PropertyKey.RelativePositionOffsetH, 0.0);
                }
            }
        }
        anchor = PositionReference.Character;
        if (frame.StyleStore.TryGetValue<PositionReference>(PropertyKey.RelativePositionAnchorV, ref anchor))
        {
            Frame reference = FrameTreeHelpers.FindAnchorReference(frame, anchor);
            if (reference != null)
            {
                VerticalAlignment alignment = VerticalAlignment.Top;
                if (frame.StyleStore.TryGetValue<VerticalAlignment>(PropertyKey.AnchorAlignmentV, ref alignment))
                {
                    result.Y = frame.Bounds.Top + FrameTreeHelpers.GetVerticalOffset(frame, anchor, alignment, reference);
                }
                else
                {
                    result.Y = reference.Bounds.Top + frame.StyleStore.GetDoubleValue(PropertyKey.RelativePositionOffsetV, 0.0);
                }
            }
        }
        return result;
    }

    private static Frame FindAnchorReference(Frame frame, PositionReference anchor)
    {
        switch (anchor)
        {
            case PositionReference.ParentFrame:
                return frame.Parent;
            case PositionReference.Paragraph:
                return FrameTreeHelpers.FindAncestor<ParagraphFrame>(frame);
            case PositionReference.Line:
            case PositionReference.Character:
                return FrameTreeHelpers.FindAncestor<LineFrame>(frame);
            case PositionReference.Column:
            case PositionReference.Margin:
            case PositionReference.PageMargin:
                return FrameTreeHelpers.FindAncestor<ColumnFrame>(frame);
            default:
                return FrameTreeHelpers.FindAncestor<PageFrame>(frame);
        }
    }
}
