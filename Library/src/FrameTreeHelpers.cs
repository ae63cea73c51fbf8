using System;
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
}
