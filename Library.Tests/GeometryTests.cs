using WebAlvetor.WordGlue4;
using Xunit;

/// <summary>
/// The rectangle arithmetic layout, clipping and float placement rest on, the rect subtraction
/// that text wraps around exclusions with, and the shape formulas a drawing's path is built with.
/// </summary>
public class GeometryTests
{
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

    [Fact]
    public void SubtractingAnExclusionLeavesTheStripsBesideItAndAnEdgeTouchingOneNothing()
    {
        var pieces = RectGeometry.SubtractAll(new Rect(0, 0, 100, 10), new[] { new Rect(40, -5, 20, 20) });
        Xunit.Assert.Equal(2, pieces.Count);
        Xunit.Assert.Contains(new Rect(0, 0, 40, 10), pieces);
        Xunit.Assert.Contains(new Rect(60, 0, 40, 10), pieces);
        // An exclusion that only touches the bottom edge is not subtracted.
        var whole = RectGeometry.SubtractAll(new Rect(0, 0, 100, 10), new[] { new Rect(40, 10, 20, 10) });
        Xunit.Assert.Single(whole);
        Xunit.Assert.True(whole[0] == new Rect(0, 0, 100, 10));
    }

    // A shape formula's reference without digits is recorded as an error and stands as 0.
    [Fact]
    public void FormulaReferenceWithoutDigitsStandsAsZero()
    {
        Xunit.Assert.Equal("a'0'b", new FormulaEvaluator().Expand("a@b"));
    }
}
