namespace WebAlvetor.WordGlue4.Layout
{
    /// <summary>
    /// Point-against-frame tests for FrameObstacles. Like its own half-open test, a point on a
    /// frame's bottom edge is below the frame, so a point just moved there does not hit it again.
    /// </summary>
    internal static class RectTests
    {
        /// <summary>
        /// The point lies inside the frame; the right and bottom edges are outside.
        /// </summary>
        public static bool HitsFrame(Point p, Rect r)
        {
            return p.X >= r.Left && p.X < r.Right && p.Y >= r.Top && p.Y < r.Bottom;
        }

        /// <summary>
        /// The point is level with the frame and on or past its left edge.
        /// </summary>
        public static bool HitsFromLeft(Point p, Rect r)
        {
            return p.Y >= r.Top && p.Y < r.Bottom && p.X >= r.Left;
        }

        /// <summary>
        /// The point is level with the frame and on or before its right edge.
        /// </summary>
        public static bool HitsFromRight(Point p, Rect r)
        {
            return p.Y >= r.Top && p.Y < r.Bottom && p.X <= r.Right;
        }
    }
}
