/*
 * Draws chart primitives onto a rendering context: point markers, smooth splines through data
 * points, least-squares trendlines and solid or dashed polylines, plus helpers that derive axis
 * labels, a shared font size and index data for a chart. Splines pass from DrawSpline, which
 * slides a four-point window over the data, through DrawSplineSegment, which samples a centripetal
 * Catmull-Rom curve, into DrawSmoothCurve, which turns the samples into Bézier path entries.
 * Dashed lines pass from DrawDashedPolyline through DrawDashPattern and GetDashPatternLine, and
 * the unfinished part of the pattern is handed from one segment to the next so dashes continue
 * across corners. The class has no fields, so each call works only on its arguments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WebAlvetor.WordGlue4;
using Rendering = WebAlvetor.WordGlue4.Rendering;

internal static class ChartRenderer
{
    /// <summary>
    /// Draws one marker centred on iCenter. iType is matched case-insensitively and must not be
    /// null. Several stroked shapes ignore iSize and always use 5.
    /// </summary>
    public static void DrawMarker(Rendering.IRenderingContext iContext, Point iCenter, Rendering.Brush iBrush, Rendering.Pen iPen, string iType, double iSize)
    {
        double inX = iCenter.X;
        double inY = iCenter.Y;
        // Any unlisted string reaches the default branch and draws a circle. This includes the
        // "dot" that GetDashPatternLine passes.
        switch (iType.ToLowerInvariant())
        {
            case "c":
                // Line-only markers need a pen, so a missing pen is built from the brush colour at
                // width 1. A supplied pen is kept as it is.
                if (iPen == null && iBrush != null)
                {
                    iPen = new Rendering.Pen(iBrush.Color, 1);
                }
                // The passed size is overwritten, so this X is always 5 units across: the
                // diagonals run from centre minus 2.5 to centre plus 2.5 on both axes.
                iSize = 5;
                Point a = new Point(inX - iSize / 2, inY - iSize / 2);
                Point b = new Point(inX + iSize / 2, inY + iSize / 2);
                iContext.DrawLine(iPen, a, b);
                a = new Point(inX - iSize / 2, inY + iSize / 2);
                b = new Point(inX + iSize / 2, inY - iSize / 2);
                iContext.DrawLine(iPen, a, b);
                break;

            // A horizontal stroke of length iSize through the centre, with no vertical part.
            case "l":
                if (iPen == null && iBrush != null)
                {
                    iPen = new Rendering.Pen(iBrush.Color, 1);
                }
                a = new Point(inX - iSize / 2, inY);
                b = new Point(inX + iSize / 2, inY);
                iContext.DrawLine(iPen, a, b);
                break;

            // Plus sign of fixed size 5: one horizontal and one vertical stroke through the
            // centre.
            case "lx":
                if (iPen == null && iBrush != null)
                {
                    iPen = new Rendering.Pen(iBrush.Color, 1);
                }
                iSize = 5;
                a = new Point(inX - iSize / 2, inY);
                b = new Point(inX + iSize / 2, inY);
                iContext.DrawLine(iPen, a, b);
                a = new Point(inX, inY + iSize / 2);
                b = new Point(inX, inY - iSize / 2);
                iContext.DrawLine(iPen, a, b);
                break;

            // Both letters draw the same three strokes at size 5: the two diagonals of "c" plus a
            // vertical stroke, giving a six-pointed star.
            case "m":
            case "o":
                {
                    if (iPen == null && iBrush != null)
                    {
                        iPen = new Rendering.Pen(iBrush.Color, 1);
                    }
                    iSize = 5;
                    a = new Point(inX - iSize / 2, inY - iSize / 2);
                    b = new Point(inX + iSize / 2, inY + iSize / 2);
                    iContext.DrawLine(iPen, a, b);
                    a = new Point(inX - iSize / 2, inY + iSize / 2);
                    b = new Point(inX + iSize / 2, inY - iSize / 2);
                    iContext.DrawLine(iPen, a, b);
                    a = new Point(inX, inY + iSize / 2);
                    b = new Point(inX, inY - iSize / 2);
                    iContext.DrawLine(iPen, a, b);
                    break;
                }

            // Vertices lie iSize/2 above, right, below and left of the centre. The closed path is
            // filled with iBrush and outlined with iPen, and either may be null.
            case "diamond":
                {
                    Point[] myPoints = new Point[4];
                    myPoints[0] = new Point(inX, inY - iSize / 2);
                    myPoints[1] = new Point(inX + iSize / 2, inY);
                    myPoints[2] = new Point(inX, inY + iSize / 2);
                    myPoints[3] = new Point(inX - iSize / 2, inY);
                    Rendering.GraphicsPath myPath = new Rendering.GraphicsPath();
                    myPath.AddEntry(Rendering.GraphicsPath.EntryType.Move, myPoints[0]);
                    myPath.AddEntry(Rendering.GraphicsPath.EntryType.Line, myPoints[1]);
                    myPath.AddEntry(Rendering.GraphicsPath.EntryType.Line, myPoints[2]);
                    myPath.AddEntry(Rendering.GraphicsPath.EntryType.Line, myPoints[3]);
                    myPath.AddEntry(Rendering.GraphicsPath.EntryType.CloseSubpath);
                    iContext.DrawPath(iBrush, iPen, myPath);
                    break;
                }

            // Apex at centre Y minus iSize/2 and base at centre Y plus iSize/2, so the triangle is
            // iSize wide and iSize tall.
            case "triangle":
                {
                    Point[] myPoints = new Point[3];
                    myPoints[0] = new Point(inX, inY - iSize / 2);
                    myPoints[1] = new Point(inX + iSize / 2, inY + iSize / 2);
                    myPoints[2] = new Point(inX - iSize / 2, inY + iSize / 2);
                    Rendering.GraphicsPath myPath = new Rendering.GraphicsPath();
                    myPath.AddEntry(Rendering.GraphicsPath.EntryType.Move, myPoints[0]);
                    myPath.AddEntry(Rendering.GraphicsPath.EntryType.Line, myPoints[1]);
                    myPath.AddEntry(Rendering.GraphicsPath.EntryType.Line, myPoints[2]);
                    myPath.AddEntry(Rendering.GraphicsPath.EntryType.CloseSubpath);
                    iContext.DrawPath(iBrush, iPen, myPath);
                    break;
                }

            // The default label sits ahead of "square" and "dash", but C# still sends only
            // unmatched strings here.
            case "circle":
            default:
                {
                    // The diameter is half the passed size. For example, iSize 10 becomes 5, and
                    // the bounding rect starts at (x-2.5, y-2.5) and is 5 by 5. The local named
                    // center holds the top-left corner.
                    iSize /= 2;
                    Point center = new Point(inX - iSize / 2, inY - iSize / 2);
                    Point size = new Point(iSize, iSize);
                    Rect myRect = new Rect(center.X, center.Y, size.X, size.Y);
                    iContext.DrawEllipse(iBrush, iPen, myRect);
                    break;
                }

            // Axis-aligned square of side iSize, traced clockwise from the top-left corner and
            // closed.
            case "square":
                {
                    Point[] myPoints = new Point[4];
                    myPoints[0] = new Point(inX - iSize / 2, inY - iSize / 2);
                    myPoints[1] = new Point(inX + iSize / 2, inY - iSize / 2);
                    myPoints[2] = new Point(inX + iSize / 2, inY + iSize / 2);
                    myPoints[3] = new Point(inX - iSize / 2, inY + iSize / 2);
                    Rendering.GraphicsPath myPath = new Rendering.GraphicsPath();
                    myPath.AddEntry(Rendering.GraphicsPath.EntryType.Move, myPoints[0]);
                    myPath.AddEntry(Rendering.GraphicsPath.EntryType.Line, myPoints[1]);
                    myPath.AddEntry(Rendering.GraphicsPath.EntryType.Line, myPoints[2]);
                    myPath.AddEntry(Rendering.GraphicsPath.EntryType.Line, myPoints[3]);
                    myPath.AddEntry(Rendering.GraphicsPath.EntryType.CloseSubpath);
                    iContext.DrawPath(iBrush, iPen, myPath);
                    break;
                }

            // Draws the same stroke as "l": a horizontal line of length iSize.
            case "dash":
                if (iPen == null && iBrush != null)
                {
                    iPen = new Rendering.Pen(iBrush.Color, 1);
                }
                a = new Point(inX - iSize / 2, inY);
                b = new Point(inX + iSize / 2, inY);
                iContext.DrawLine(iPen, a, b);
                break;
        }
    }

    /// <summary>
    /// Returns the next knot parameter of a Catmull-Rom parameterisation: the previous parameter wI
    /// plus the chord length raised to alpha. With alpha 0.5 and points (0,0) and (3,4), the
    /// squared distance is 25 and 25^0.25 ≈ 2.236 is added to wI.
    /// </summary>
    private static double CalculateCatmullRomSpline(double wI, Point A0, Point A1, double alpha)
    {
        return Math.Pow(Math.Pow(A1.X - A0.X, 2) + Math.Pow(A1.Y - A0.Y, 2), alpha * .5) + wI;
    }

    /// <summary>
    /// Samples the curve between iPoints[1] and iPoints[2], using iPoints[0] and iPoints[3] only to
    /// shape it, and strokes the samples as one smooth path.
    /// </summary>
    public static void DrawSplineSegment(Rendering.IRenderingContext iContext, Point[] iPoints, Rendering.Pen iPen)
    {
        double alpha = .5;
        int segments = 100;
        // The guard stops only empty and single-point input. The next lines read four entries, and
        // DrawSpline always passes a four-element array.
        if (iPoints.Length <= 1) return;

        Point A0 = new Point(iPoints[0].X, iPoints[0].Y);
        Point A1 = new Point(iPoints[1].X, iPoints[1].Y);
        Point A2 = new Point(iPoints[2].X, iPoints[2].Y);
        Point A3 = new Point(iPoints[3].X, iPoints[3].Y);

        // Knot parameters are 0, w1, w2 and w3, and each step adds the square root of the distance
        // between neighbouring points (centripetal, alpha 0.5).
        double wI = 0.0;
        double w1 = CalculateCatmullRomSpline(wI, A0, A1, alpha);
        double w2 = CalculateCatmullRomSpline(w1, A1, A2, alpha);
        double w3 = CalculateCatmullRomSpline(w2, A2, A3, alpha);

        List<Point> vecs = new List<Point>();

        // Steps w across [w1, w2) in 100 equal increments, which yields about 100 points. If w1
        // equals w2, nothing is added and the method returns below.
        for (double w = w1; w < w2;)
        {
            // First level of the Barry–Goldman evaluation: three linear blends, one for each
            // adjacent pair of control points, each weighted by where w falls in that pair's knot
            // interval.
            double wx1 = (w1 - w) / (w1 - wI) * A0.X;
            double wy1 = (w1 - w) / (w1 - wI) * A0.Y;
            double wx2 = (w - wI) / (w1 - wI) * A1.X;
            double wy2 = (w - wI) / (w1 - wI) * A1.Y;
            Point px1 = new Point(wx1 + wx2, wy1 + wy2);
            wx1 = (w2 - w) / (w2 - w1) * A1.X;
            wy1 = (w2 - w) / (w2 - w1) * A1.Y;
            wx2 = (w - w1) / (w2 - w1) * A2.X;
            wy2 = (w - w1) / (w2 - w1) * A2.Y;
            Point px2 = new Point(wx1 + wx2, wy1 + wy2);
            wx1 = (w3 - w) / (w3 - w2) * A2.X;
            wy1 = (w3 - w) / (w3 - w2) * A2.Y;
            wx2 = (w - w2) / (w3 - w2) * A3.X;
            wy2 = (w - w2) / (w3 - w2) * A3.Y;
            Point px3 = new Point(wx1 + wx2, wy1 + wy2);
            // Second level: blends of the first-level points over the wider intervals [0,w2] and
            // [w1,w3].
            wx1 = (w2 - w) / (w2 - wI) * px1.X;
            wy1 = (w2 - w) / (w2 - wI) * px1.Y;
            wx2 = (w - wI) / (w2 - wI) * px2.X;
            wy2 = (w - wI) / (w2 - wI) * px2.Y;
            Point px4 = new Point(wx1 + wx2, wy1 + wy2);
            wx1 = (w3 - w) / (w3 - w1) * px2.X;
            wy1 = (w3 - w) / (w3 - w1) * px2.Y;
            wx2 = (w - w1) / (w3 - w1) * px3.X;
            wy2 = (w - w1) / (w3 - w1) * px3.Y;
            Point px5 = new Point(wx1 + wx2, wy1 + wy2);
            // The final blend over [w1,w2] gives the curve point for this w.
            wx1 = (w2 - w) / (w2 - w1) * px4.X;
            wy1 = (w2 - w) / (w2 - w1) * px4.Y;
            wx2 = (w - w1) / (w2 - w1) * px5.X;
            wy2 = (w - w1) / (w2 - w1) * px5.Y;
            Point posB = new Point(wx1 + wx2, wy1 + wy2);
            vecs.Add(posB);

            w += (w2 - w1) / segments;
        }

        // Two coincident control points make a knot interval zero. At w = w1 this gives 0/0 = NaN,
        // so that segment is skipped instead of drawing garbage.
        if (vecs.Count == 0 || vecs.Any(fn => Double.IsNaN(fn.X) || Double.IsNaN(fn.Y)))
        {
            return;
        }

        // The first sample starts the figure. Every later sample becomes a knot that
        // DrawSmoothCurve joins with Bézier curves at tension 0.5.
        Rendering.GraphicsPath graphicsPath = new Rendering.GraphicsPath();
        graphicsPath.AddEntry(Rendering.GraphicsPath.EntryType.Move, vecs[0]);
        PlainPoint firstKnot = new PlainPoint(vecs[0]);
        var knots = new List<PlainPoint>();
        for (int i = 1; i < vecs.Count; i++)
        {
            knots.Add(new PlainPoint(vecs[i]));
        }
        DrawSmoothCurve(ref iContext, graphicsPath, firstKnot, knots, 0, knots.Count, .5);
        // The null brush means the path is only stroked, never filled.
        iContext.DrawPath(null, iPen, graphicsPath);
    }

    public static void DrawSpline(Rendering.IRenderingContext iContext, List<Point> iPoints, Rendering.Pen iPen)
    {
        // Fewer than three points draw nothing at all.
        if (iPoints.Count < 3)
        {
            return;
        }

        Point[] array = new Point[4];

        // There is no point before the first one, so a copy shifted by (0.001, -0.001) acts as the
        // start of the span. A zero offset would make the first knot interval zero and the segment
        // would be discarded as NaN.
        array[0] = iPoints[0];
        array[1] = new Point(iPoints[0].X + .001, iPoints[0].Y - .001);
        array[2] = iPoints[1];
        array[3] = iPoints[2];

        DrawSplineSegment(iContext, array, iPen);

        // Each window i..i+3 draws the span from point i+1 to point i+2. With four points, only i
        // = 0 runs and covers points 1 to 2.
        for (int i = 0; i < iPoints.Count - 3; i++)
        {
            array[0] = iPoints[i];
            array[1] = iPoints[i + 1];
            array[2] = iPoints[i + 2];
            array[3] = iPoints[i + 3];

            DrawSplineSegment(iContext, array, iPen);
        }

        // The last span, from the second-to-last point to the last, borrows a slightly shifted
        // copy of the last point as its trailing control point. So n points give n-1 spans; three
        // points use only the first and this call.
        array[0] = iPoints[iPoints.Count - 3];
        array[1] = iPoints[iPoints.Count - 2];
        array[2] = iPoints[iPoints.Count - 1];
        array[3] = new Point(iPoints[iPoints.Count - 1].X + .002, iPoints[iPoints.Count - 1].Y - .001);

        DrawSplineSegment(iContext, array, iPen);
    }

    /// <summary>
    /// Finds the smallest font size, starting from 15, that the layout reports across all labels.
    /// With an empty list it returns size 15 in iValue's font name and style.
    /// </summary>
    public static Rendering.Font FitFontToLabels(TextBlock iValue, List<string> iDomainValues, System.Drawing.Graphics iEventGraphics)
    {
        double size = 15;
        foreach (string axisValue in iDomainValues)
        {
            // Each label gets a new block with the previous block's bounds and the current running
            // size. The name and style carry forward unchanged.
            iValue = new TextBlock(axisValue, 0, 0, iValue.GetBounds().Width, iValue.GetBounds().Height, new Rendering.Font(iValue.GetFont().Name, size, iValue.GetFont().Style));
            iValue.Layout(iEventGraphics);
            // A smaller size reported after Layout lowers the ceiling for every later label. Sizes
            // are never raised.
            if (iValue.GetSystemFont().Size < size)
            {
                size = iValue.GetSystemFont().Size;
            }
        }
        return new Rendering.Font(iValue.GetFont().Name, size, iValue.GetFont().Style);
    }

    /// <summary>
    /// Divides by 96/72, which is the same as multiplying by 0.75. For example, 96 becomes 72 and
    /// 12 becomes 9.
    /// </summary>
    public static double ToPixels(double iCurve)
    {
        double num = 96D / 72D;

        return iCurve / num;
    }

    public static Point ToPixelPoint(double x, double y)
    {
        return new Point(ToPixels(x), ToPixels(y));
    }

    public static Rect ToPixelRect(Rect r)
    {
        return new Rect(ToPixels(r.X), ToPixels(r.Y), ToPixels(r.Width), ToPixels(r.Height));
    }

    /// <summary>
    /// Produces the category labels "1" to "N". How N is chosen depends on the chart type and on
    /// the scatterplot MarkersOnly option.
    /// </summary>
    public static List<string> BuildSeriesLabels(ChartPainter data)
    {
        List<string> iDomainValues = new List<string>();
        int domainCount = 0;
        // This branch covers non-scatter charts and scatterplots whose MarkersOnly value does not
        // contain "xy" (compared case-insensitively).
        if (data.GetChartType() != "scatterplot" || (data.GetChartType() == "scatterplot" && data.GetOptions()["MarkersOnly"].ToLowerInvariant().IndexOf("xy") == -1))
        {
            if (data.GetChartType() == "scatterplot")
            {
                // If every series holds exactly one value, this returns the single label "No
                // Values" and no numbers.
                if (data.GetValues().All(f => f.Count == 1))
                {
                    iDomainValues.Add("No Values");
                    return iDomainValues;
                }
            }

            // One series gives one label per value. Several series give one label per series:
            // three series of five values yield "1","2","3".
            if (data.GetValues().Count == 1)
            {
                domainCount = data.GetValues()[0].Count;
            }
            else
            {
                domainCount = data.GetValues().Count;
            }
        }
        else
        {
            // For an xy scatterplot, N is the length of the longest series.
            domainCount = data.GetValues().Max(f => f.Count);
        }
        for (int i = 1; i < domainCount + 1; i++)
        {
            iDomainValues.Add(i.ToString());
        }
        return iDomainValues;
    }

    /// <summary>
    /// Reports whether the column totals across all series look normalised, either to 100 (percent)
    /// or to 1 (fraction). The input needs at least one list, because Max is taken over it.
    /// </summary>
    public static bool IsNormalizedTotal(List<List<double>> iList)
    {
        List<double> retList = new List<double>();

        // Sizes the totals to the longest series. Shorter series add nothing to the columns past
        // their end.
        for (int j = iList.Max(l => l.Count), i = 0; i < j; i++)
        {
            retList.Add(0);
        }
        for (int i = 0; i < iList.Count; i++)
        {
            for (int k = 0; k < iList[i].Count; k++)
            {
                retList[k] += iList[i][k];
            }
        }

        // Percent check: every total is in [99, 101) or exactly 0. For example, [[60,30],[40,70]]
        // sums to [100,100] and returns true.
        if (retList.All(f => f >= 99 && f < 101 || f == 0))
        {
            return true;
        }
        // Fraction check: every total is in [0.99, 1.1). Zero totals are not accepted here.
        if (retList.All(f => f >= .99 && f < 1.1))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Counts how often the X order reverses along the points, starting from an expectation of
    /// increasing X. The result is true when there are fewer than three reversals.
    /// </summary>
    public static bool HasFewDirectionChanges(List<Point> iPoints)
    {
        int count = 0;
        bool direction = true;

        for (int i = 0; i < iPoints.Count - 1; i++)
        {
            if (direction)
            {
                // An equal X counts as a reversal in both directions. For example, X values
                // 1,1,1,1 give three reversals and return false. X values 1,2,3,2,1 give one
                // reversal and return true.
                if (iPoints[i].X >= iPoints[i + 1].X)
                {
                    count++;
                    direction = !direction;
                }
            }
            else
            {
                if (iPoints[i].X <= iPoints[i + 1].X)
                {
                    count++;
                    direction = !direction;
                }
            }
        }
        return count >= 3 ? false : true;
    }

    /// <summary>
    /// Returns lists of the same shape in which each value is replaced by its position. For
    /// example, [[5,7],[9]] becomes [[0,1],[0]].
    /// </summary>
    public static List<List<double>> BuildIndexLists(List<List<double>> iList)
    {
        List<List<double>> returnList = new List<List<double>>();

        for (int i = 0; i < iList.Count; i++)
        {
            returnList.Add(new List<double>());
            for (int j = 0; j < iList[i].Count; j++)
            {
                returnList[i].Add(j);
            }
        }
        return returnList;
    }

    /// <summary>
    /// Returns the first existing map whose values all occur in iDomainMarkers. The same instance
    /// is returned, not a copy. Otherwise it builds a new map from each marker's index to the
    /// marker, and the new map is not added to iListKeys.
    /// </summary>
    public static Dictionary<int, double> FindOrCreateIndexMap(List<Dictionary<int, double>> iListKeys, List<double> iDomainMarkers)
    {
        List<double> chorus = iDomainMarkers;
        if (iListKeys != null)
        {
            foreach (Dictionary<int, double> iKeyVal in iListKeys)
            {
                // An empty map passes this test trivially, so it matches any markers.
                bool allTest = iKeyVal.Values.All(k => chorus.Contains(k));

                if (allTest)
                {
                    return iKeyVal;
                }
            }
        }

        // Keys are list positions, so repeated marker values do not collide.
        Dictionary<int, double> toAdd = new Dictionary<int, double>();

        for (int j = 0; j < chorus.Count; j++)
        {
            toAdd.Add(j, chorus[j]);
        }

        return toAdd;
    }

    /// <summary>
    /// Draws a least-squares line across the X range of the data, in the given dash pattern. Any
    /// line type other than "linear" draws nothing.
    /// </summary>
    public static void DrawLinearTrendline(Rendering.IRenderingContext iContext, List<Point> iDataPoints, string iLineType, Rendering.Pen iPen, string iLinePattern)
    {
        if (iLineType != "linear")
        {
            return;
        }
        // Ordinary least squares: (Σxy − ΣxΣy/n) / (Σx² − (Σx)²/n). For (0,1),(1,3),(2,5) this is
        // (13−9)/(5−3) = 2. A finite slope needs at least two distinct X values.
        double slope = (iDataPoints.Sum(f => f.X * f.Y) - iDataPoints.Sum(f => f.X) * iDataPoints.Sum(f => f.Y) / iDataPoints.Count) / (iDataPoints.Sum(f => f.X * f.X) - Math.Pow(iDataPoints.Sum(f => f.X), 2) / iDataPoints.Count);
        // The intercept is mean Y minus slope times mean X. In the example it is 3 − 2·1 = 1.
        double intercept = iDataPoints.Sum(f => f.Y) / iDataPoints.Count - slope * (iDataPoints.Sum(f => f.X) / iDataPoints.Count);
        // The line spans only the smallest to the largest X. In the example it runs from (0,1) to
        // (2,5).
        double left = iDataPoints.Min(f => f.X);
        double right = iDataPoints.Max(f => f.X);
        Point leftPoint = new Point(left, slope * left + intercept);
        Point rightPoint = new Point(right, slope * right + intercept);
        List<Point> vecs = new List<Point> { leftPoint, rightPoint };

        DrawDashedPolyline(iContext, iPen, vecs, iLinePattern);
    }

    /// <summary>
    /// Maps a pattern name to parallel arrays of piece kinds and piece lengths. An unrecognised
    /// name returns empty arrays.
    /// </summary>
    private static DashPattern GetDashPattern(Rendering.Pen iPen, string iLinePattern)
    {
        string[] dashPatternito = new string[0];
        double[] patternNumbers = new double[0];
        // Dot pieces scale with the pen: at width 2 a dot piece is 3.6 long. Dashes and spaces use
        // fixed lengths.
        double width = iPen.Width * 1.8;
        switch (iLinePattern)
        {
            case "dash":
                dashPatternito = new string[] { "dash", "space" };
                patternNumbers = new double[] { 4, 3 };
                break;

            case "dashdot":
                dashPatternito = new string[] { "dash", "space", "dot", "space" };
                patternNumbers = new double[] { 4, 3, width, 3 };
                break;

            case "dot":
                dashPatternito = new string[] { "dot", "space" };
                patternNumbers = new double[] { width, 3 };
                break;

            case "longdash":
                dashPatternito = new string[] { "dash", "space" };
                patternNumbers = new double[] { 4, 3 };
                break;

            case "longdashdot":
                dashPatternito = new string[] { "dash", "space", "dot", "space" };
                patternNumbers = new double[] { 6, 3, width, 3 };
                break;

            case "longdashdotdot":
                dashPatternito = new string[] { "dash", "space", "dot", "space", "dot", "space" };
                patternNumbers = new double[] { 4, 3, width, 3, width, 3 };
                break;

            case "shortdash":
                dashPatternito = new string[] { "dash", "space" };
                patternNumbers = new double[] { 2, 2 };
                break;

            case "shortdashdot":
                dashPatternito = new string[] { "dash", "space", "dot", "space" };
                patternNumbers = new double[] { 3, 1, width, 1 };
                break;

            case "shortdashdotdot":
                dashPatternito = new string[] { "dash", "space", "dot", "space", "dot", "space" };
                patternNumbers = new double[] { 3, 1, width, 1, width, 1 };
                break;

            case "shortdot":
                dashPatternito = new string[] { "dot", "space" };
                patternNumbers = new double[] { width, width * .75 };
                break;
        }

        return new DashPattern(dashPatternito, patternNumbers);
    }

    /// <summary>
    /// Strokes one piece. When iConnect is true, it also puts a filled dot in the pen colour at
    /// both ends.
    /// </summary>
    private static void DrawLinePattern(Rendering.IRenderingContext iContext, Rendering.Pen iPen, Point ix, Point iy, bool iConnect)
    {
        iContext.DrawLine(iPen, ix, iy);
        if (iConnect)
        {
            Rendering.Brush iBrush = new Rendering.Brush(iPen.Color);
            // The marker size is 1.8 times the pen width, and the circle marker halves it. A
            // width-2 pen gets dots 1.8 across.
            DrawMarker(iContext, ix, iBrush, null, "circle", iPen.Width * 1.8);
            DrawMarker(iContext, iy, iBrush, null, "circle", iPen.Width * 1.8);
        }
    }

    /// <summary>
    /// Euclidean distance between the two points.
    /// </summary>
    private static double GetHypotenuse(Point pointA, Point pointB)
    {
        return Math.Sqrt(Math.Pow(pointA.X - pointB.X, 2) + Math.Pow(pointA.Y - pointB.Y, 2));
    }

    /// <summary>
    /// Advances from iStart along the segment direction by one piece length and returns the end of
    /// that piece. At the call sites w is the piece length, h and r are the segment's X and Y
    /// deltas, and mathHypotenuse is the segment length.
    /// </summary>
    private static Point GetDashPatternLine(Rendering.IRenderingContext iContext, Point iStart, Rendering.Pen iPen, string iPattern, double w, double h, double r, double mathHypotenuse)
    {
        // Scales the unit direction by the piece length. For a segment from (0,0) to (3,4) with
        // length 5, a piece of 4 moves by (2.4, 3.2).
        double num = w * h / mathHypotenuse;
        double num1 = w * r / mathHypotenuse;
        Point left = new Point(iStart.X + num, iStart.Y + num1);

        // "dash" draws the piece with end dots, and "dot" draws a circle at its midpoint. Any
        // other kind, such as "space", only advances.
        if (iPattern == "dash")
        {
            DrawLinePattern(iContext, iPen, iStart, left, true);
        }
        else if (iPattern == "dot")
        {
            Point ut = new Point((iStart.X + left.X) / 2, (iStart.Y + left.Y) / 2);
            // "dot" is not a marker case, so it falls to the default circle, and its diameter is
            // half the piece length.
            DrawMarker(iContext, ut, new Rendering.Brush(iPen.Color), null, "dot", w);
        }
        return left;
    }

    /// <summary>
    /// Lays the pattern along one segment: first any pieces carried over from the previous segment,
    /// then whole cycles of iSource. It returns what is left of the current piece for the next
    /// segment.
    /// </summary>
    private static DashPattern DrawDashPattern(Rendering.IRenderingContext iContext, Rendering.Pen iPen, Point iStart, Point iEnd, DashPattern iSource, DashPattern iRemainder)
    {
        double segmentLength = GetHypotenuse(iStart, iEnd);
        double mathHypotenuse = segmentLength;
        // A segment shorter than 1 draws nothing and returns an empty remainder, so the next
        // segment restarts the pattern.
        if (segmentLength < 1)
        {
            return new DashPattern(new string[0], new double[0]);
        }
        double w = iEnd.X - iStart.X;
        double h = iEnd.Y - iStart.Y;
        Point ix = iStart;
        // mathHypotenuse is used below as the length budget still to cover on this segment.
        if (iRemainder.Lengths.Length > 0)
        {
            // If every carried piece is longer than the whole segment, nothing is drawn and the
            // pattern restarts on the next segment.
            if (iRemainder.Lengths.All(f => f > segmentLength))
            {
                return new DashPattern(new string[0], new double[0]);
            }
            int index = 0;
            // Carried pieces are drawn at their full listed length, even when the budget is
            // smaller than the piece.
            for (; index < iRemainder.Names.Length && mathHypotenuse > 0; index++)
            {
                string selector = iRemainder.Names[index];
                double patternNumber = iRemainder.Lengths[index];
                ix = GetDashPatternLine(iContext, ix, iPen, selector, patternNumber, w, h, segmentLength);
                mathHypotenuse -= patternNumber;
            }
            // If the budget went negative, the carried pieces not yet drawn become the new
            // remainder, and no fresh cycle starts on this segment.
            if (mathHypotenuse < 0)
            {
                iRemainder.Names = iRemainder.Names.Skip(index).ToArray();
                iRemainder.Lengths = iRemainder.Lengths.Skip(index).ToArray();
                return iRemainder;
            }
        }

        int num3 = 0;
        // Whole pieces are consumed, cycling through the pattern, while more than the piece length
        // remains. With dash 4, space 3 and a segment of 10, a dash and a space are drawn, leaving
        // 3.
        while (mathHypotenuse - iSource.Lengths[num3] > 0)
        {
            mathHypotenuse -= iSource.Lengths[num3];
            string selector = iSource.Names[num3];
            double patternNumber = iSource.Lengths[num3];
            ix = GetDashPatternLine(iContext, ix, iPen, selector, patternNumber, w, h, segmentLength);
            num3 = (num3 + 1) % iSource.Names.Length;
        }

        // A dash or space may be split across segments, but a dot may not: a partial dot is
        // neither drawn nor shortened.
        if (iSource.Names[num3] == "dash" || iSource.Names[num3] == "space")
        {
            // Skip and ToArray make new arrays, so shortening the first length below leaves
            // iSource untouched.
            iRemainder = new DashPattern(iSource.Names.Skip(num3 % iSource.Names.Length).ToArray(), iSource.Lengths.Skip(num3 % iSource.Names.Length).ToArray());
            // In the example, 3 remains: a 3-long dash is drawn and the remainder becomes dash 1,
            // space 3. The next segment therefore finishes that dash first.
            if (mathHypotenuse > 1)
            {
                GetDashPatternLine(iContext, ix, iPen, iRemainder.Names[0], mathHypotenuse, w, h, segmentLength);
                iRemainder.Lengths[0] -= mathHypotenuse;
            }
        }
        else
        {
            iRemainder = new DashPattern(iSource.Names.Skip(num3 % iSource.Names.Length).ToArray(), iSource.Lengths.Skip(num3 % iSource.Names.Length).ToArray());
        }
        return iRemainder;
    }

    /// <summary>
    /// Draws a polyline point by point. "solid" draws each segment with end dots, and any other
    /// name is dashed with the pattern carried across corners.
    /// </summary>
    public static void DrawDashedPolyline(Rendering.IRenderingContext iContext, Rendering.Pen iPen, List<Point> iLine, string iLinePattern)
    {
        if (iLinePattern == "solid")
        {
            for (int i = 0; i < iLine.Count - 1; i++)
            {
                DrawLinePattern(iContext, iPen, iLine[i], iLine[i + 1], true);
            }

            return;
        }

        DashPattern iSource = GetDashPattern(iPen, iLinePattern);

        // The remainder starts empty, so the first segment begins at the start of the pattern.
        DashPattern iRemainder = new DashPattern(new string[0], new double[0]);

        for (int i = 0; i < iLine.Count - 1; i++)
        {
            // Each segment's leftover feeds the next call, which keeps dashes continuous where
            // segments meet.
            iRemainder = DrawDashPattern(iContext, iPen, iLine[i], iLine[i + 1], iSource, iRemainder);
        }
    }

    /// <summary>
    /// Appends cubic Bézier entries that pass through firstKnot and then knots[offset] to
    /// knots[offset+count-1]. The path must already have a current point at firstKnot. The method
    /// returns false, adding nothing, when count is not positive.
    /// </summary>
    internal static bool DrawSmoothCurve(ref Rendering.IRenderingContext iContext, Rendering.GraphicsPath graphicsPath, PlainPoint firstKnot, List<PlainPoint> knots, int offset, int count, double tension)
    {
        if (count <= 0)
        {
            return false;
        }
        PlainPoint knot2 = knots[offset];
        CurveSegment controlPoint = default(CurveSegment);
        // The first control point lies tension/3 of the way along the first chord.
        controlPoint.FirstControl.X = firstKnot.X + ((knot2.X - firstKnot.X) * tension) / 3;
        controlPoint.FirstControl.Y = firstKnot.Y + ((knot2.Y - firstKnot.Y) * tension) / 3;
        for (int i = offset + 1; i < (offset + count); i++)
        {
            // The current values start as the previous knot. They become the tangent term once the
            // next knot is known.
            double currentX = firstKnot.X;
            double currentY = firstKnot.Y;

            controlPoint.Endpoint = firstKnot = knot2;
            knot2 = knots[i];

            // The tangent at a middle knot is tension/6 times the vector from its previous
            // neighbour to its next neighbour. The knot's incoming and outgoing controls sit on
            // opposite sides of it along this tangent.
            currentX = (tension * (knot2.X - currentX)) / 6;
            currentY = (tension * (knot2.Y - currentY)) / 6;
            controlPoint.SecondControl.X = firstKnot.X - currentX;
            controlPoint.SecondControl.Y = firstKnot.Y - currentY;

            // Each entry ends at a knot, and the next segment's first control reuses the same
            // tangent so the curve stays smooth through that knot.
            graphicsPath.AddEntry(Rendering.GraphicsPath.EntryType.Curve, controlPoint.ToPoint(controlPoint.FirstControl), controlPoint.ToPoint(controlPoint.SecondControl), controlPoint.ToPoint(controlPoint.Endpoint));
            controlPoint.FirstControl.X = firstKnot.X + currentX;
            controlPoint.FirstControl.Y = firstKnot.Y + currentY;
        }
        // The last segment mirrors the first: its second control is tension/3 back along the final
        // chord. With count 1, tension 0.5 and knots (0,0),(6,0), the controls are (1,0) and
        // (5,0), which gives a straight line.
        controlPoint.SecondControl.X = knot2.X + (tension * (firstKnot.X - knot2.X)) / 3;
        controlPoint.SecondControl.Y = knot2.Y + (tension * (firstKnot.Y - knot2.Y)) / 3;
        controlPoint.Endpoint = knot2;

        graphicsPath.AddEntry(Rendering.GraphicsPath.EntryType.Curve, controlPoint.ToPoint(controlPoint.FirstControl), controlPoint.ToPoint(controlPoint.SecondControl), controlPoint.ToPoint(controlPoint.Endpoint));
        return true;
    }

    /// <summary>
    /// Plain pair of doubles used for the spline arithmetic, convertible from the library Point.
    /// </summary>
    internal struct PlainPoint
    {
        public double X;
        public double Y;

        public PlainPoint(double x, double y)
        {
            X = x;
            Y = y;
        }

        public PlainPoint(Point iPoint)
        {
            X = iPoint.X;
            Y = iPoint.Y;
        }
    }

    /// <summary>
    /// Parallel arrays describing a dash cycle. Names[i] is "dash", "dot" or "space", and
    /// Lengths[i] is its length, so both arrays must have the same length.
    /// </summary>
    internal struct DashPattern
    {
        public string[] Names;
        public double[] Lengths;

        public DashPattern(string[] iSelectorsk, double[] iNumbers)
        {
            Names = iSelectorsk;
            Lengths = iNumbers;
        }
    }

    /// <summary>
    /// Holds the two control points and the endpoint of one cubic Bézier piece.
    /// </summary>
    internal struct CurveSegment
    {
        public PlainPoint FirstControl;
        public PlainPoint SecondControl;
        public PlainPoint Endpoint;

        public CurveSegment(double firstX, double firstY, double secondX, double secondY, double endX, double endY)
        {
            FirstControl = new PlainPoint(firstX, firstY);
            SecondControl = new PlainPoint(secondX, secondY);
            Endpoint = new PlainPoint(endX, endY);
        }

        /// <summary>
        /// Uses only its argument, not the segment's fields.
        /// </summary>
        public Point ToPoint(PlainPoint point)
        {
            return new Point(point.X, point.Y);
        }
    }
}
