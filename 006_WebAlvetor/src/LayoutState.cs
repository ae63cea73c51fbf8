/*
 * Holds mutable layout data in public fields only. Breaking and keeping together default to
 * allowed, the origin starts at zero, and the frame map and text-run list start empty.
 */
using System.Collections.Generic;
using WebAlvetor.WordGlue4;
using WebAlvetor.WordGlue4.Layout;

internal sealed class LayoutState
{
    public int LineIndex;
    public bool IsFirstLine;
    public Rect Bounds;
    public int? MaxLines;
    public DocumentGridType FrameStyle;
    public double OffsetX;
    public double OffsetY;
    public bool AllowBreak = true;
    public bool KeepTogether = true;
    public readonly Dictionary<Frame, Frame> FrameMap = new Dictionary<Frame, Frame>();
    public Point Origin = new Point(0d, 0d);
    public readonly List<TextRunFrame> TextRuns = new List<TextRunFrame>();

    public LayoutState()
    {
    }
}
