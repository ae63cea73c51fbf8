using WebAlvetor.WordGlue4;
using Xunit;

/// <summary>
/// The rectangle arithmetic layout, clipping and float placement rest on.
/// </summary>
public class GeometryTests
{
    [Fact]
    public void MovingAnEdgeKeepsTheOppositeEdge()
    {
        // Margin bounds grow one edge at a time (GeometryUtil.GrowLeft/ShrinkTop set Left and Top).
        Rect r = new Rect(10, 10, 20, 5);
        r.Left = 6;
        Xunit.Assert.Equal(24, r.Width);
        Xunit.Assert.Equal(30, r.Right);
        r.Top = 15;
        Xunit.Assert.Equal(0, r.Height);
        Xunit.Assert.Equal(15, r.Bottom);
        r.Bottom = 20;
        Xunit.Assert.Equal(15, r.Top);
        Xunit.Assert.Equal(5, r.Height);
    }

    [Fact]
    public void DisjointRectsIntersectToAnEmptyRect()
    {
        Xunit.Assert.True(Rect.Intersect(new Rect(0, 0, 10, 10), new Rect(20, 0, 5, 5)).IsEmpty);
        Xunit.Assert.True(Rect.Intersect(new Rect(0, 0, 10, 10), new Rect(5, 5, 10, 10)) == new Rect(5, 5, 5, 5));
    }

    [Fact]
    public void UnionOfTwoPointsSpansThem()
    {
        // A line's bounds are built from its two end points as zero-size rects.
        Rect r = Rect.Union(new Rect(new Point(10, 20), default(Size)), new Rect(new Point(4, 30), default(Size)));
        Xunit.Assert.True(r == new Rect(4, 20, 6, 10));
    }

    [Fact]
    public void TouchingRectsDoNotIntersectAndContainsAllowsTheTolerance()
    {
        Xunit.Assert.False(Rect.IntersectsWith(new Rect(0, 0, 10, 10), new Rect(10, 0, 10, 10)));
        Xunit.Assert.True(Rect.IntersectsWith(new Rect(0, 0, 10, 10), new Rect(9.5, 0, 10, 10)));
        Xunit.Assert.True(Rect.Contains(new Rect(0, 0, 10, 10), new Point(10 + 1e-11, 5), 1e-10));
        Xunit.Assert.False(Rect.Contains(new Rect(0, 0, 10, 10), new Point(10 + 1e-9, 5), 1e-10));
    }
}
