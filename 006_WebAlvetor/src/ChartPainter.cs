/*
 * Paints one chart onto an IRenderingContext from per-series value lists, an options dictionary,
 * requested colours, category labels and per-series border settings. The constructors only store
 * these inputs. Before Render runs, the value, category and horizontal axes, the ChartDataReader
 * and the plot area must be set through their setters, and AssignSeriesBrushes must have filled
 * the brush array, because the drawing routines read all of them. Render compares the chart type
 * with looked-up names and hands the values to one Draw routine. Most routines map a value as
 * (value − axis minimum) × axis scale measured up from the plot-area bottom, then pass the result
 * through ChartRenderer. Pie charts and side-by-side column charts can add text labels, measured
 * with a throwaway 96 dpi Graphics; pie labels are sorted into sides, restacked where they overlap
 * and joined to their slices by leader lines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WebAlvetor.WordGlue4;
using WebAlvetor.WordGlue4.Rendering;
using Point = WebAlvetor.WordGlue4.Point;
using Bitmap = System.Drawing.Bitmap;
using Graphics = System.Drawing.Graphics;

internal sealed class ChartPainter
{
    #region Fields

    private string chartType;
    /// <summary>
    /// Outer list holds one series, inner list that series' value per category position.
    /// DrawColumnChart removes entries from these lists and BuildPieLabelTexts may rewrite the
    /// first one, so the stored lists change during drawing.
    /// </summary>
    private List<List<double>> values;
    /// <summary>
    /// X values, paired index for index with values, for scatter and bubble charts; only the second
    /// constructor sets it.
    /// </summary>
    private List<List<double>> secondaryValues;
    /// <summary>
    /// Read by key throughout. Several places use the indexer, which throws KeyNotFoundException
    /// for an absent key, so those keys must be present for the chart types that read them.
    /// </summary>
    private Dictionary<string, string> options;
    /// <summary>
    /// Supplies MinValue and Scale for the vertical mapping (value − minimum) × scale, and for the
    /// length of horizontal bars.
    /// </summary>
    private AxisScale valueAxis;
    /// <summary>
    /// Its anchor points give the X of each category (the Y for horizontal bars); routines index
    /// them by category position, so each drawn value needs an anchor.
    /// </summary>
    private ChartAxisLayout categoryAxis;
    /// <summary>
    /// Horizontal minimum and scale, read only by scatter and bubble charts.
    /// </summary>
    private AxisScale horizontalAxis;
    private ChartDataReader dataSource;
    /// <summary>
    /// Drawing area before ChartRenderer conversion; its Bottom, or its Top for one scatter
    /// orientation, is where value zero above the minimum lands.
    /// </summary>
    private Rect plotArea;
    /// <summary>
    /// Filled by AssignSeriesBrushes and indexed by series, or by slice in pie charts, so it must
    /// be at least that long.
    /// </summary>
    private Brush[] seriesBrushes;
    private List<string> categoryLabels;
    /// <summary>
    /// Requested colours as given; radar lines use these directly rather than the brushes.
    /// </summary>
    private List<Color> seriesColors;
    /// <summary>
    /// One dictionary per series, read by CreateBorderPen; an empty dictionary gives no outline.
    /// </summary>
    private List<Dictionary<string, string>> seriesBorderSettings;

    #endregion Fields

    #region Constructors

    /// <summary>
    /// Leaves secondaryValues null, so scatter and bubble charts, which read x values from it, need
    /// the other constructor. Axes, data source and plot area stay unset until their setters run.
    /// </summary>
    public ChartPainter(string chartType, List<List<double>> values, Dictionary<string, string> options, List<Color> colors, List<string> categoryLabels, List<Dictionary<string, string>> borderSettings)
    {
        this.SetChartType(chartType);
        this.SetValues(values);
        this.SetOptions(options);
        this.SetCategoryLabels(categoryLabels);
        this.SetSeriesColors(colors);
        this.SetSeriesBorderSettings(borderSettings);
    }

    /// <summary>
    /// The x-value list comes before the y-value list in this parameter order; passing them the
    /// other way round transposes a scatter chart.
    /// </summary>
    public ChartPainter(string chartType, List<List<double>> secondaryValues, List<List<double>> values, Dictionary<string, string> options, List<Color> colors, List<string> categoryLabels, List<Dictionary<string, string>> borderSettings)
    {
        this.SetChartType(chartType);
        this.SetSecondaryValues(secondaryValues);
        this.SetValues(values);
        this.SetOptions(options);
        this.SetCategoryLabels(categoryLabels);
        this.SetSeriesColors(colors);
        this.SetSeriesBorderSettings(borderSettings);
    }

    #endregion Constructors

    #region Methods

    public string GetChartType()
    {
        return this.chartType;
    }

    public void SetChartType(string value)
    {
        this.chartType = value;
    }

    public List<List<double>> GetValues()
    {
        return this.values;
    }

    public void SetValues(List<List<double>> value)
    {
        // Stores the reference, not a copy, so the in-place edits made while drawing reach the
        // caller's lists.
        this.values = value;
    }

    public List<List<double>> GetSecondaryValues()
    {
        return this.secondaryValues;
    }

    public void SetSecondaryValues(List<List<double>> value)
    {
        this.secondaryValues = value;
    }

    public Dictionary<string, string> GetOptions()
    {
        return this.options;
    }

    public void SetOptions(Dictionary<string, string> value)
    {
        this.options = value;
    }

    public AxisScale GetValueAxis()
    {
        return this.valueAxis;
    }

    public void SetValueAxis(AxisScale value)
    {
        this.valueAxis = value;
    }

    public ChartAxisLayout GetCategoryAxis()
    {
        return this.categoryAxis;
    }

    public void SetCategoryAxis(ChartAxisLayout value)
    {
        this.categoryAxis = value;
    }

    public AxisScale GetHorizontalAxis()
    {
        return this.horizontalAxis;
    }

    public void SetHorizontalAxis(AxisScale value)
    {
        this.horizontalAxis = value;
    }

    public ChartDataReader GetDataSource()
    {
        return this.dataSource;
    }

    public void SetDataSource(ChartDataReader value)
    {
        this.dataSource = value;
    }

    public Rect GetPlotArea()
    {
        return this.plotArea;
    }

    public void SetPlotArea(Rect value)
    {
        this.plotArea = value;
    }

    public Brush[] GetSeriesBrushes()
    {
        return this.seriesBrushes;
    }

    public void SetSeriesBrushes(Brush[] value)
    {
        this.seriesBrushes = value;
    }

    public List<string> GetCategoryLabels()
    {
        return this.categoryLabels;
    }

    public void SetCategoryLabels(List<string> value)
    {
        this.categoryLabels = value;
    }

    private List<Color> GetSeriesColors()
    {
        return this.seriesColors;
    }

    private void SetSeriesColors(List<Color> value)
    {
        this.seriesColors = value;
    }

    private List<Dictionary<string, string>> GetSeriesBorderSettings()
    {
        return this.seriesBorderSettings;
    }

    private void SetSeriesBorderSettings(List<Dictionary<string, string>> value)
    {
        this.seriesBorderSettings = value;
    }

    /// <summary>
    /// Builds one brush per series, or one per point when the chart type contains the looked-up
    /// marker. Every given colour gets a brush; palette colours fill any shortfall. Pure
    /// white is drawn as gray so it does not vanish on a white page. Colours taken here are added
    /// to usedColors so that later charts sharing the set pick other colours.
    /// </summary>
    public void AssignSeriesBrushes(ref HashSet<Color> usedColors)
    {
        List<Brush> brushes = new List<Brush>();
        foreach (Color color in GetSeriesColors())
        {
            Brush brush;
            // Only an exact 255,255,255 match is swapped to gray; near-white colours keep their
            // own brush, and alpha is not checked.
            if (color.R == 255 && color.G == 255 && color.B == 255)
            {
                brush = new Brush(Color.Gray);
            }
            else
            {
                brush = new Brush(color);
            }

            brushes.Add(brush);
        }

        // Fallback colours, taken in order and darkened on later passes by the shade factor below.
        System.Drawing.Color[] palette = new System.Drawing.Color[]{
            System.Drawing.Color.FromArgb(79, 129, 189),
            System.Drawing.Color.FromArgb(192, 80, 77),
            System.Drawing.Color.FromArgb(155, 187, 89),
            System.Drawing.Color.FromArgb(128, 100, 162),
            System.Drawing.Color.FromArgb(75, 172, 198),
            System.Drawing.Color.FromArgb(247, 150, 70),
            System.Drawing.Color.FromArgb(31, 73, 125),
            System.Drawing.Color.AliceBlue,System.Drawing.Color.BlueViolet,System.Drawing.Color.Fuchsia};
        // Number of brushes needed: one per series, or one per point of the first series when the
        // chart type contains the looked-up marker. Three series of five points need 3 brushes, or
        // 5 with the marker.
        int required = GetChartType().IndexOf(ResourceStrings.GetString(-1833399322)) == -1 ? GetValues().Count : GetValues()[0].Count;
        // Starting palette position; at zero the first fallback is the first palette entry.
        const int paletteOffset = 0;
        if (brushes.Count < required)
        {
            int missing = required - brushes.Count;
            // Multiplier for each palette RGB component. It falls by 0.1 on a rejected colour and
            // at each palette wrap, and the loop ends once it is no longer positive, so the brush
            // list can still end up short of required.
            double shade = 1;
            for (int index = 0; index < missing && shade > 0; index++)
            {
                // Components are scaled and then truncated by the byte cast: at shade 0.9 the
                // second palette entry 192,80,77 becomes 172,72,69.
                Color candidate = Color.FromArgb((byte)(palette[(index + paletteOffset) % palette.Length].R * shade), (byte)(palette[(index + paletteOffset) % palette.Length].G * shade), (byte)(palette[(index + paletteOffset) % palette.Length].B * shade));
                Brush candidateBrush = new Brush(candidate);
                // A candidate is rejected if another chart sharing usedColors already took it or
                // if it is among this chart's requested colours.
                if (usedColors.Contains(candidate) || GetSeriesColors().Contains(candidate))
                {
                    // Raising missing gives the loop one more turn for the rejected slot, while
                    // index still moves on to the next palette entry and the shade darkens.
                    missing++;
                    shade -= 0.1;
                }
                else
                {
                    usedColors.Add(candidate);
                    brushes.Add(candidateBrush);

                    // Darkens after accepting palette positions 0, 10, 20 and so on. With shade
                    // starting at 1, the first fallback stays 79,129,189, positions 1 to 10 use
                    // 0.9, and later positions use 0.8, so a second pass through the ten-entry
                    // palette yields new colours.
                    if (index % palette.Length == 0)
                    {
                        shade -= 0.1;
                    }
                }
            }
        }
        else
        {
            // Requested colours are recorded in usedColors only on this path; when palette colours
            // were added above, only those are recorded.
            foreach (Brush existing in brushes)
            {
                usedColors.Add(existing.Color);
            }
        }

        this.SetSeriesBrushes(brushes.ToArray());
    }

    public void Render(IRenderingContext context)
    {
        string type = this.GetChartType();
        // A null type draws nothing, and so does a type that matches none of the names below.
        if (type == null)
        {
            return;
        }

        // Two type names share this path. The looked-up option then picks horizontal bars when it
        // holds the looked-up value and vertical columns otherwise; the options indexer needs that
        // key to exist.
        if (type == ResourceStrings.GetString(-1833399683) || type == ResourceStrings.GetString(-1833399423))
        {
            if (GetOptions()[ResourceStrings.GetString(-1833399702)] == ResourceStrings.GetString(-1833341583))
            {
                this.DrawBarChart(context, this.GetValues());
                return;
            }

            this.DrawColumnChart(context, this.GetValues());
        }
        else if (type == ResourceStrings.GetString(-1833398898))
        {
            // Secondary values are the x coordinates and values the y coordinates; bubbles below
            // use the same pairing.
            this.DrawScatterChart(context, this.GetSecondaryValues(), this.GetValues());
        }
        else if (type == ResourceStrings.GetString(-1833399389) || type == ResourceStrings.GetString(-1833400235))
        {
            this.DrawLineChart(context, this.GetValues());
        }
        else if (type == ResourceStrings.GetString(-1833399408) || type == ResourceStrings.GetString(-1833399376))
        {
            this.DrawPieChart(context, this.GetValues());
        }
        else if (type == ResourceStrings.GetString(-1833398877))
        {
            this.DrawBubbles(context, this.GetSecondaryValues(), this.GetValues());
        }
        else if (type == ResourceStrings.GetString(-1833400251))
        {
            this.DrawAreaChart(context, this.GetValues());
        }
        else if (type == ResourceStrings.GetString(-1833398881))
        {
            this.DrawRadarChart(context, this.GetValues());
        }
    }

    /// <summary>
    /// Draws each series as polylines with markers and an optional trendline. The subtype picks
    /// between plain lines, cumulative lines (summed, then drawn as plain) and share-of-total
    /// lines; any other subtype string draws nothing.
    /// </summary>
    private void DrawLineChart(IRenderingContext context, List<List<double>> values)
    {
        List<string> labels = this.GetDataSource().ReadLabelTexts();
        // Pads the label list with the looked-up default text so that labels[series] exists for
        // every series.
        if (labels.Count < values.Count)
        {
            for (int index = labels.Count; index < values.Count; index++)
            {
                labels.Add(ResourceStrings.GetString(-1833342057));
            }
        }

        // Line widths are indexed by series modulo the array length, so the array needs at least
        // one entry.
        double[] widths = this.GetDataSource().ReadWidthsInPoints();
        string subtype = this.GetDataSource().ReadChartSubtype();
        List<Dictionary<int, double>> numericSeries = this.GetDataSource().ReadNumericSeries();
        Rect area = GetPlotArea();
        // Bottom-left corner of the plot. Screen y grows downward, so a value's height is
        // subtracted from origin.Y.
        Point origin = new Point(area.X, area.Y + area.Height);
        List<Point> points = new List<Point>();
        Point[] categories = this.GetCategoryAxis().GetAnchorPoints().ToArray();
        // Per-series marker settings, read under the key held in the looked-up option and indexed
        // modulo their count.
        List<Dictionary<string, string>> markers = this.GetDataSource().ReadSeriesValues(this.GetOptions()[ResourceStrings.GetString(-1833400203)]);

        // A single series marked cumulative, a null subtype and the other looked-up subtype are
        // all drawn as plain lines; a running sum over one series leaves it unchanged.
        if ((subtype == ResourceStrings.GetString(-1833400217) && values.Count == 1) || (subtype == ResourceStrings.GetString(-1833400299) || subtype == null))
        {
            subtype = ResourceStrings.GetString(-1833400315);
        }

        // Builds running totals so each series is drawn above the ones before it: [[1,2],[3,4]]
        // becomes [[1,2],[4,6]]. Each row takes the length of the previous total, so a later
        // series needs at least that many values, and any extra values are ignored.
        if (subtype == ResourceStrings.GetString(-1833400217))
        {
            List<List<double>> cumulative = new List<List<double>>();
            cumulative.Add(values[0]);
            for (int series = 1; series < values.Count; series++)
            {
                List<double> sums = new List<double>();
                for (int index = 0; index < cumulative[series - 1].Count; index++)
                {
                    sums.Add(cumulative[series - 1][index] + values[series][index]);
                }

                cumulative.Add(sums);
            }

            subtype = ResourceStrings.GetString(-1833400315);
            values = cumulative;
        }

        if (subtype == ResourceStrings.GetString(-1833400315))
        {
            // The axis minimum shifts every value before scaling: with origin.Y 200, minimum 0 and
            // scale 2, a value of 10 lands at y 180.
            double minValue = this.GetValueAxis().MinValue();
            for (int series = 0; series < values.Count; series++)
            {
                // Maps category index to value for this series; point positions come from its
                // keys, and Keys.Min throws InvalidOperationException on an empty map.
                Dictionary<int, double> indexMap = ChartRenderer.FindOrCreateIndexMap(numericSeries, values[series]);
                int first = indexMap.Keys.Min();
                Point start = ChartRenderer.ToPixelPoint(categories[first].X, origin.Y - (indexMap[first] - minValue) * GetValueAxis().Scale());
                List<List<Point>> segments = new List<List<Point>>();
                points = new List<Point>();
                points.Add(start);
                int previous = first;
                // When the map has more keys than there are categories, the values list is drawn
                // in order as a single segment, stopping at the last category.
                if (indexMap.Keys.Count > categories.Length)
                {
                    for (int index = 1; index < values[series].Count; index++)
                    {
                        if (index == categories.Length)
                        {
                            break;
                        }

                        double y = origin.Y - (values[series][index] - minValue) * GetValueAxis().Scale();
                        Point point = ChartRenderer.ToPixelPoint(categories[index].X, y);
                        points.Add(point);
                    }

                    segments.Add(points);
                }
                else
                {
                    foreach (int index in indexMap.Keys)
                    {
                        // A jump of more than two category indexes ends the current segment, so
                        // gaps of up to two missing categories are bridged. Keys 0,1,2,6,7 give
                        // one segment through categories 0 to 2 and another through 6 and 7.
                        if (index - previous > 2)
                        {
                            previous = index;
                            // A run that holds only one point is not stored as a segment, so it is
                            // not drawn as a line.
                            if (points.Count > 1)
                            {
                                segments.Add(points);
                            }

                            points = new List<Point>();
                        }

                        double y = origin.Y - (indexMap[index] - minValue) * GetValueAxis().Scale();
                        Point point = ChartRenderer.ToPixelPoint(categories[index].X, y);
                        points.Add(point);
                        previous = index;
                    }

                    // Stores the final run under the same rule.
                    if (points.Count > 1)
                    {
                        segments.Add(points);
                    }
                }

                Pen linePen = widths[series % widths.Length] == 0 ? new Pen(GetSeriesBrushes()[series].Color, 1) : new Pen(GetSeriesBrushes()[series].Color, widths[series % widths.Length]);
                foreach (List<Point> segment in segments)
                {
                    ChartRenderer.DrawDashedPolyline(context, linePen, segment, labels[series]);
                }

                string markerSymbol = markers[series % markers.Count][ResourceStrings.GetString(-1833399352)];
                // double.Parse uses the current culture and throws on text that is not a number.
                double markerSize = double.Parse(markers[series % markers.Count][ResourceStrings.GetString(-1833352311)]);
                // Needs a border-settings entry for every series. A returned pen is thinned to a
                // tenth of the marker size, so size 7 gives an outline of 0.7.
                Pen markerPen = this.CreateBorderPen(this.GetSeriesBorderSettings()[series]);
                if (markerPen != null)
                {
                    markerPen.Width = markerSize * 0.1;
                }

                // For the looked-up symbol on a line that has a width, markers become the other
                // looked-up symbol at 1.8 times the line width, with no outline: width 2 gives
                // size 3.6.
                if (markerSymbol == ResourceStrings.GetString(-1833340857) && widths[series % widths.Length] > 0)
                {
                    markerSymbol = ResourceStrings.GetString(-1833400270);
                    markerSize = widths[series % widths.Length] * 1.8;
                    markerPen = null;
                }

                // Markers go on the points of every segment built, and on a lone last point that
                // forms no segment. The full point list is rebuilt for the trendline below.
                foreach (Point point in segments.Contains(points) ? segments.SelectMany(segment => segment) : segments.SelectMany(segment => segment).Concat(points))
                {
                    ChartRenderer.DrawMarker(context, point, GetSeriesBrushes()[series], markerPen, markerSymbol, markerSize);
                }

                // The trendline input is the segments joined end to end, so a lone trailing point
                // is left out of the fit.
                points = new List<Point>();
                foreach (List<Point> segment in segments)
                {
                    points.AddRange(segment);
                }

                if (this.GetOptions().ContainsKey(ResourceStrings.GetString(-1833400287)))
                {
                    // Passes the marker pen, which is null when the series' border settings lack
                    // the width key.
                    ChartRenderer.DrawLinearTrendline(context, points, this.GetOptions()[ResourceStrings.GetString(-1833400111)], markerPen, ResourceStrings.GetString(-1833342057));
                }
            }
        }

        // Percent-stacked lines: each point's share of its category total is scaled by the axis.
        // Each series is placed at the running sum of the series up to and including it.
        if (subtype == ResourceStrings.GetString(-1833400123))
        {
            // Category totals across every series; each series must have at least as many values
            // as the first. A category total of zero makes the division below give NaN or
            // infinity.
            double[] totals = new double[values[0].Count];
            for (int series = 0; series < values.Count; series++)
            {
                for (int index = 0; index < values[0].Count; index++)
                {
                    totals[index] += values[series][index];
                }
            }

            // Example: values [[1,3],[1,1]] give totals [2,4]. The running sums are [1,3] and then
            // [2,4], shares 0.5, 0.75 and then 1, 1. With scale 100 and origin.Y 300 the y values
            // are 250, 225 and then 200, 200. The axis minimum is not applied here.
            double[][] heights = new double[values.Count][];
            double[] running = new double[values[0].Count];
            for (int series = 0; series < values.Count; series++)
            {
                heights[series] = new double[values[0].Count];
                for (int index = 0; index < values[0].Count; index++)
                {
                    running[index] += values[series][index];
                    heights[series][index] = origin.Y - running[index] / totals[index] * GetValueAxis().Scale();
                }
            }

            for (int series = 0; series < heights.Length; series++)
            {
                Point start = ChartRenderer.ToPixelPoint(categories[0].X, heights[series][0]);
                List<Point> line = new List<Point>();
                line.Add(start);

                string markerSymbol = markers[series % markers.Count][ResourceStrings.GetString(-1833399352)];
                double markerSize = double.Parse(markers[series % markers.Count][ResourceStrings.GetString(-1833352311)]);

                // Uses the first series' length and needs a category anchor for each index.
                for (int index = 1; index < heights[0].Length; index++)
                {
                    Point point = ChartRenderer.ToPixelPoint(categories[index].X, heights[series][index]);
                    line.Add(point);
                }

                // Unlike plain lines, a width of zero is passed through unchanged.
                Pen linePen = new Pen(this.GetSeriesBrushes()[series].Color, widths[series % widths.Length]);
                ChartRenderer.DrawDashedPolyline(context, linePen, line, labels[series]);

                foreach (Point point in line)
                {
                    // Builds a new outline pen for each marker at the parsed border width, without
                    // the thinning applied to plain lines.
                    ChartRenderer.DrawMarker(context, point, GetSeriesBrushes()[series], this.CreateBorderPen(this.GetSeriesBorderSettings()[series]), markerSymbol, markerSize);
                }
            }
        }
    }

    /// <summary>
    /// Sizes the columns and hands off to the overload. Example: plot width 400 with 10 category
    /// anchors gives a slot of 40 and a gap of 1.2. Cumulative and share subtypes get one column 30
    /// wide per slot; side by side, 4 series get 7.5 each. Below 1.2% of the plot width (4.8 here),
    /// as with 8 series at 3.75, the gap is dropped and each width becomes 40 × 0.9 / 8 = 4.5.
    /// </summary>
    private void DrawColumnChart(IRenderingContext context, List<List<double>> values)
    {
        double slotWidth = this.GetPlotArea().Width / this.GetCategoryAxis().GetAnchorPoints().Count;
        double gap = slotWidth * 0.03f;
        // The result is discarded; the overload reads the series maps again.
        this.GetDataSource().ReadNumericSeries();
        string subtype = this.GetDataSource().ReadChartSubtype();
        double barWidth;
        if (subtype == ResourceStrings.GetString(-1833400217) || subtype == ResourceStrings.GetString(-1833400123))
        {
            barWidth = slotWidth * 0.75;
        }
        else
        {
            barWidth = slotWidth * 0.75 / values.Count;
        }

        if (barWidth < this.GetPlotArea().Width * 0.012f)
        {
            gap = 0;
            barWidth = slotWidth * 0.9f / values.Count;
        }

        // A null subtype makes the overload read the subtype from the data source.
        this.DrawColumnChart(context, values, gap, barWidth, null);
    }

    /// <summary>
    /// Brings every series to one value per category, then draws by subtype, calling itself with an
    /// explicit subtype to redraw cumulative data as shares. Empty input or a missing category axis
    /// draws nothing.
    /// </summary>
    private void DrawColumnChart(IRenderingContext context, List<List<double>> values, double gap, double barWidth, string subtype)
    {
        if (values == null || values.Count == 0 || GetCategoryAxis() == null)
        {
            return;
        }

        List<List<double>> padded = new List<List<double>>();
        List<Dictionary<int, double>> numericSeries = this.GetDataSource().ReadNumericSeries();
        Point[] categories = this.GetCategoryAxis().GetAnchorPoints().ToArray();
        for (int series = 0; series < values.Count; series++)
        {
            // A series longer than the category count has its zeros removed in place. The index
            // steps back after each removal so the element that shifted into that slot is checked
            // too.
            if (values[series].Count > categories.Length)
            {
                for (int index = 0; index < values[series].Count; index++)
                {
                    if (values[series][index] == 0)
                    {
                        values[series].RemoveAt(index);
                        index--;
                    }
                }
            }

            // A series left empty is removed from the outer list, and the counter steps back so
            // the next series, now at this index, is not skipped.
            if (values[series].Count == 0)
            {
                values.RemoveAt(series);
                series--;
                continue;
            }

            List<double> row = new List<double>();
            // A series shorter than the category count is rebuilt from its index map, with 0 for
            // missing categories: 5 categories and the map {0:3, 2:4} give [3,0,4,0,0].
            if (values[series].Count < categories.Length)
            {
                Dictionary<int, double> indexMap = numericSeries[series];
                for (int index = 0; index < categories.Length; index++)
                {
                    if (indexMap.ContainsKey(index))
                    {
                        row.Add(indexMap[index]);
                    }
                    else
                    {
                        row.Add(0);
                    }
                }
            }
            else
            {
                foreach (double value in values[series])
                {
                    row.Add(value);
                }
            }

            padded.Add(row);
        }

        values = padded;
        if (subtype == null)
        {
            subtype = this.GetDataSource().ReadChartSubtype();
        }

        // Enumerable.Max throws InvalidOperationException if every series was removed above.
        int categoryCount = values.Max(list => list.Count);
        // Per category, nonZeroCounts holds how many bars will share the slot and drawnCounts how
        // many have been placed so far; zero values take no room in the group.
        List<int> nonZeroCounts = new List<int>(new int[categoryCount]);
        List<int> drawnCounts = new List<int>(new int[categoryCount]);
        for (int series = 0; series < values.Count; series++)
        {
            for (int index = 0; index < values[series].Count; index++)
            {
                if (values[series][index] != 0)
                {
                    nonZeroCounts[index]++;
                }
            }
        }

        Point origin = new Point(GetPlotArea().X, GetPlotArea().Bottom);
        double minValue = GetValueAxis().MinValue();
        double scale = GetValueAxis().Scale();

        // Side-by-side columns, used for two subtypes.
        if (subtype == ResourceStrings.GetString(-1833400299) || subtype == ResourceStrings.GetString(-1833400315))
        {
            List<string> valueLabels = new List<string>();
            List<Point> labelAnchors = new List<Point>();
            for (int series = 0; series < values.Count; series++)
            {
                for (int index = 0; index < values[series].Count; index++)
                {
                    if (index == categories.Length)
                    {
                        break;
                    }

                    // The group of non-zero bars is centred on the category anchor. With 3 bars of
                    // width 7.5, a gap of 1.2 and an anchor at x 100, the group is 26.1 wide and
                    // the bars start at 86.95, 95.65 and 104.35.
                    double groupWidth = nonZeroCounts[index] * (barWidth + gap);
                    double x;
                    if (nonZeroCounts[index] == 0)
                    {
                        x = categories[index].X;
                    }
                    else
                    {
                        x = categories[index].X - groupWidth / 2 + drawnCounts[index] * (gap + barWidth);
                    }

                    // Only non-zero values advance the slot, so a zero bar sits where the next bar
                    // will go.
                    if (values[series][index] != 0)
                    {
                        drawnCounts[index]++;
                    }

                    double value = values[series][index];
                    double height;
                    // The default top is the zero line: origin.Y + minValue × scale lies above the
                    // bottom when the minimum is negative.
                    double top = origin.Y + minValue * scale;
                    // A negative value with a negative axis minimum hangs down from the zero line:
                    // with origin.Y 300, minimum −10 and scale 5 the zero line is at 250, and a
                    // value of −4 spans 250 to 270. With a non-negative minimum, a negative value
                    // gets zero height.
                    if (value < 0)
                    {
                        if (minValue < 0)
                        {
                            height = value * scale * -1;
                        }
                        else
                        {
                            height = 0;
                        }
                    }
                    else if (minValue < 0)
                    {
                        // A positive value above a negative minimum rises from the zero line; with
                        // the numbers above, a value of 6 spans 220 to 250.
                        height = value * scale;
                        top = origin.Y + minValue * scale - height;
                    }
                    else
                    {
                        // With a non-negative minimum, the bar rises from the plot bottom by the
                        // value's distance above the minimum.
                        height = (value - minValue) * scale;
                        top = origin.Y - height;
                    }

                    Point corner = ChartRenderer.ToPixelPoint(x, top);
                    Point size = ChartRenderer.ToPixelPoint(barWidth, height);
                    // The label anchor is the top centre of the bar, and the label text is the
                    // value rounded to two decimals; labels and anchors stay paired one to one.
                    labelAnchors.Add(new Point(x + barWidth / 2, top));
                    valueLabels.Add(Math.Round(value, 2).ToString());
                    Rect bar = new Rect(corner.X, corner.Y, size.X, size.Y);
                    context.DrawRectangle(this.GetSeriesBrushes()[series], this.CreateBorderPen(this.GetSeriesBorderSettings()[series]), bar);
                }
            }

            this.DrawValueLabels(context, valueLabels, labelAnchors);
            return;
        }

        // Share-of-total columns: each series' share of the category total fills that fraction of
        // the plot height, stacked upward. Values [[1],[3]] with plot height 200 and bottom 300
        // give a bar of 50 from 250 to 300, then one of 150 from 100 to 250. The axis scale is not
        // used.
        if (subtype == ResourceStrings.GetString(-1833400123))
        {
            int maxCount = 0;
            foreach (List<double> list in values)
            {
                maxCount = list.Count > maxCount ? list.Count : maxCount;
            }

            double[] totals = new double[maxCount];
            for (int series = 0; series < values.Count; series++)
            {
                for (int index = 0; index < values[series].Count; index++)
                {
                    totals[index] += values[series][index];
                }
            }

            int columnCount = 0;
            foreach (List<double> list in values)
            {
                columnCount = list.Count > columnCount ? list.Count : columnCount;
            }

            List<double> baselines = new List<double>();
            for (int index = 0; index < columnCount; index++)
            {
                baselines.Add(origin.Y);
            }

            for (int series = 0; series < values.Count; series++)
            {
                for (int index = 0; index < values[series].Count; index++)
                {
                    // Every series shares one column centred on the category anchor.
                    double x = categories[index].X - barWidth / 2;
                    double share = values[series][index] / totals[index];
                    double height = share * GetPlotArea().Height;
                    double top = baselines[index] - height;
                    Point corner = ChartRenderer.ToPixelPoint(x, top);
                    Point size = ChartRenderer.ToPixelPoint(barWidth, height);
                    Rect bar = new Rect(corner.X, corner.Y, size.X, size.Y);
                    context.DrawRectangle(this.GetSeriesBrushes()[series], this.CreateBorderPen(this.GetSeriesBorderSettings()[series]), bar);
                    baselines[index] -= height;
                }
            }

            return;
        }

        // Cumulative columns: each series is stacked on top of the previous one.
        if (subtype == ResourceStrings.GetString(-1833400217))
        {
            int columnCount = 0;
            for (int series = 0; series < values.Count; series++)
            {
                columnCount = columnCount > values[series].Count ? columnCount : values[series].Count;
            }

            // When ChartRenderer.IsNormalizedTotal accepts the values, they are drawn through the
            // share-of-total branch with the same gap and width.
            if (ChartRenderer.IsNormalizedTotal(values))
            {
                this.DrawColumnChart(context, values, gap, barWidth, ResourceStrings.GetString(-1833400123));
                return;
            }

            List<double> baselines = new List<double>();
            for (int index = 0; index < columnCount; index++)
            {
                baselines.Add(origin.Y);
            }

            for (int series = 0; series < values.Count; series++)
            {
                for (int index = 0; index < values[series].Count; index++)
                {
                    if (index == categories.Length)
                    {
                        break;
                    }

                    double x = categories[index].X - barWidth / 2;
                    // Only the bottom segment is measured from the axis minimum, since the stack
                    // starts at the bottom of the plot.
                    double height = (values[series][index] - (series == 0 ? minValue : 0)) * scale;
                    // Example: minimum 10, scale 2, bottom 300 and series values 30 and 20 give
                    // heights 40 and 40, with tops at 260 and 220.
                    double top = baselines[index] - height;
                    Point corner = ChartRenderer.ToPixelPoint(x, top);
                    Point size = ChartRenderer.ToPixelPoint(barWidth, height);
                    Rect bar = new Rect(corner.X, corner.Y, size.X, size.Y);
                    context.DrawRectangle(this.GetSeriesBrushes()[series], this.CreateBorderPen(this.GetSeriesBorderSettings()[series]), bar);
                    // Raises this category's baseline so the next series starts at the top of this
                    // one.
                    baselines[index] -= height;
                }
            }
        }
    }

    /// <summary>
    /// Sizes the horizontal bars and hands off to the overload. The slot is the plot height divided
    /// by the number of series names the data source returns. Cumulative and share subtypes take
    /// 80% of the slot, and side-by-side bars take 75% split across the series. Below 1% of the
    /// plot width the gap is dropped and 80% of the slot is split instead: a slot of 30 with 4
    /// series gives 5.625, or 6 when that is too small.
    /// </summary>
    private void DrawBarChart(IRenderingContext context, List<List<double>> values)
    {
        double slotHeight = this.GetPlotArea().Height / this.GetDataSource().ReadSeriesNames().Count;
        double gap = slotHeight * 0.03f;
        string subtype = this.GetDataSource().ReadChartSubtype();
        double barHeight;
        if (subtype == ResourceStrings.GetString(-1833400217) || subtype == ResourceStrings.GetString(-1833400123))
        {
            barHeight = slotHeight * 0.8f;
        }
        else
        {
            barHeight = slotHeight * 0.75 / values.Count;
        }

        if (barHeight < this.GetPlotArea().Width * 0.01f)
        {
            gap = 0;
            barHeight = slotHeight * 0.8f / values.Count;
        }

        this.DrawBarChart(context, values, gap, barHeight, null);
    }

    /// <summary>
    /// Draws horizontal bars that start at the plot's left edge, with lengths taken from the value
    /// axis and no outline pen.
    /// </summary>
    private void DrawBarChart(IRenderingContext context, List<List<double>> values, double gap, double barHeight, string subtype)
    {
        // Largest even number not above the series count: 3 series give 2, and 4 give 4.
        int evenCount = values.Count % 2 == 0 ? values.Count : values.Count - 1;
        double top;
        int offsetIndex = 0;
        if (subtype == null)
        {
            subtype = this.GetDataSource().ReadChartSubtype();
        }

        Point origin = new Point(GetPlotArea().Left, GetPlotArea().Bottom);
        Point[] categories = GetCategoryAxis().GetAnchorPoints().ToArray();
        if (subtype == ResourceStrings.GetString(-1833400299))
        {
            double minValue = GetValueAxis().MinValue();
            for (int series = 0; series < values.Count; series++)
            {
                // Every series is read up to the first series' length.
                for (int index = 0; index < values[0].Count; index++)
                {
                    // Integer offset of this series within the group. With 3 series the offsets
                    // are −1, 0 and 1, and the odd-count layout below shifts by half a bar, so
                    // series 1 is centred on the anchor. With 4 series the offsets are −2, −1, 0
                    // and 1, and series 2 starts at the anchor.
                    double position = series - evenCount / 2;
                    if (position == 0.5 || position == -0.5)
                    {
                        offsetIndex = 0;
                    }
                    else
                    {
                        offsetIndex = (int)position;
                    }

                    top = (values.Count % 2 == 0 ? categories[index].Y : categories[index].Y - barHeight / 2) + offsetIndex * (gap + barHeight);
                    Point corner = ChartRenderer.ToPixelPoint(origin.X, top);
                    // The length is the value's distance above the axis minimum times the scale; a
                    // value below the minimum gives a negative width.
                    Point size = ChartRenderer.ToPixelPoint((values[series][index] - minValue) * GetValueAxis().Scale(), barHeight);
                    Rect bar = new Rect(corner.X, corner.Y, size.X, size.Y);
                    context.DrawRectangle(this.GetSeriesBrushes()[series], null, bar);
                }
            }

            return;
        }

        // Share-of-total bars: each series' share of the category total is that fraction of the
        // plot width, laid end to end from the left edge.
        if (subtype == ResourceStrings.GetString(-1833400123))
        {
            int maxCount = 0;
            foreach (List<double> list in values)
            {
                maxCount = list.Count > maxCount ? list.Count : maxCount;
            }

            double[] totals = new double[maxCount];
            for (int series = 0; series < values.Count; series++)
            {
                for (int index = 0; index < values[series].Count; index++)
                {
                    totals[index] += values[series][index];
                }
            }

            int columnCount = 0;
            foreach (List<double> list in values)
            {
                columnCount = list.Count > columnCount ? list.Count : columnCount;
            }

            List<double> offsets = new List<double>();
            for (int index = 0; index < columnCount; index++)
            {
                offsets.Add(origin.X);
            }

            for (int series = 0; series < values.Count; series++)
            {
                // Each bar is centred vertically on its category anchor.
                for (int index = 0; index < values[0].Count; index++)
                {
                    top = categories[index].Y - barHeight / 2;
                    Point corner = ChartRenderer.ToPixelPoint(offsets[index], top);
                    double share = values[series][index] / totals[index];
                    double length = share * GetPlotArea().Width;
                    Point size = ChartRenderer.ToPixelPoint(length, barHeight);
                    Rect bar = new Rect(corner.X, corner.Y, size.X, size.Y);
                    context.DrawRectangle(this.GetSeriesBrushes()[series], null, bar);
                    offsets[index] += length;
                }
            }

            return;
        }

        // Cumulative bars drawn end to end; values that ChartRenderer.IsNormalizedTotal accepts
        // are redrawn as shares instead.
        if (subtype == ResourceStrings.GetString(-1833400217))
        {
            int columnCount = 0;
            for (int series = 0; series < values.Count; series++)
            {
                columnCount = columnCount > values[series].Count ? columnCount : values[series].Count;
            }

            if (ChartRenderer.IsNormalizedTotal(values))
            {
                this.DrawBarChart(context, values, gap, barHeight, ResourceStrings.GetString(-1833400123));
                return;
            }

            double minValue = this.GetValueAxis().MinValue();
            List<double> offsets = new List<double>();
            for (int index = 0; index < columnCount; index++)
            {
                offsets.Add(GetPlotArea().Left);
            }

            for (int series = 0; series < values.Count; series++)
            {
                for (int index = 0; index < values[series].Count; index++)
                {
                    if (index == categories.Length)
                    {
                        break;
                    }

                    top = categories[index].Y - barHeight / 2;
                    Point corner = ChartRenderer.ToPixelPoint(offsets[index], top);
                    // As with cumulative columns, only the first series is measured from the axis
                    // minimum. The length is converted for drawing, but the offsets add up the
                    // unconverted lengths, so the next bar starts at this one's end in plot units.
                    Point size = new Point((values[series][index] - (series == 0 ? minValue : 0)) * GetValueAxis().Scale(), barHeight);
                    Rect bar = new Rect(corner.X, corner.Y, ChartRenderer.ToPixels(size.X), ChartRenderer.ToPixels(size.Y));
                    context.DrawRectangle(this.GetSeriesBrushes()[series], null, bar);
                    offsets[index] += size.X;
                }
            }
        }
    }

    /// <summary>
    /// Draws the first series as slices running clockwise from the top. Each wedge is filled with
    /// the brush at its slice index, so AssignSeriesBrushes must have made one brush per point. A
    /// zero total makes every sweep NaN.
    /// </summary>
    private void DrawPieChart(IRenderingContext context, List<List<double>> values)
    {
        double total = values[0].Sum();
        Rect area = GetPlotArea();
        // Start angle: the looked-up option in degrees, minus 90 so that 0 points straight up on
        // this y-down surface. An option of 30 starts at −60.
        double angle = GetOptions().ContainsKey(ResourceStrings.GetString(-1833400072)) ? double.Parse(GetOptions()[ResourceStrings.GetString(-1833400072)]) - 90 : -90;
        // The radius is half the shorter side of the plot area.
        double radius = this.GetPlotArea().Width > this.GetPlotArea().Height ? this.GetPlotArea().Height / 2 : this.GetPlotArea().Width / 2;
        // With labels requested and fewer than six entries in values (series, not slices), the pie
        // shrinks to 60% of its size to leave room for outside labels.
        if (GetOptions().ContainsKey(ResourceStrings.GetString(-1833400084)) && values.Count < 6)
        {
            radius *= 0.6;
        }

        List<Point> labelAnchors = new List<Point>();
        List<double> sweeps = new List<double>();
        for (int slice = 0; slice < values[0].Count; slice++)
        {
            // Share of 360 degrees with a floor of 1: values [1, 999] give 0.36, raised to 1, and
            // 359.64, so the sweeps can add up to more than 360.
            double sweep = values[0][slice] / total * 360;
            if (sweep < 1)
            {
                sweep = 1;
            }

            sweeps.Add(sweep);
            double startX = Math.Cos(Math.PI * angle / 180);
            double startY = Math.Sin(Math.PI * angle / 180);
            double endX = Math.Cos(Math.PI * (angle + sweep) / 180);
            double endY = Math.Sin(Math.PI * (angle + sweep) / 180);
            startX *= radius;
            startY *= radius;
            endX *= radius;
            endY *= radius;
            Point center = new Point(area.X + area.Width / 2, area.Y + area.Height / 2);
            Point start = new Point(center.X + startX, center.Y + startY);
            Point end = new Point(center.X + endX, center.Y + endY);
            // An arc from the start angle to the end angle, then lines from the centre to the two
            // rim points, closed into a wedge.
            GraphicsPath path = new GraphicsPath();
            path.AddArc(angle, angle + sweep, ChartRenderer.ToPixels(center.X), ChartRenderer.ToPixels(center.Y), ChartRenderer.ToPixels(radius), ChartRenderer.ToPixels(radius), 0, GraphicsPath.EntryType.Move);
            path.AddEntry(GraphicsPath.EntryType.Move, ChartRenderer.ToPixelPoint(center.X, center.Y));
            path.AddEntry(GraphicsPath.EntryType.Line, ChartRenderer.ToPixelPoint(start.X, start.Y));
            path.AddEntry(GraphicsPath.EntryType.Line, ChartRenderer.ToPixelPoint(end.X, end.Y));
            path.AddEntry(GraphicsPath.EntryType.CloseSubpath);
            context.DrawPath(GetSeriesBrushes()[slice], null, path);
            // A thin white line from the centre to the slice end separates this slice from the
            // next.
            context.DrawLine(new Pen(Color.White, 0.5), ChartRenderer.ToPixelPoint(center.X, center.Y), ChartRenderer.ToPixelPoint(end.X, end.Y));
            // The label anchor is the rim point at the middle angle of the slice.
            Point anchor = new Point(center.X + Math.Cos(Math.PI * (angle + sweep / 2) / 180) * radius, center.Y + Math.Sin(Math.PI * (angle + sweep / 2) / 180) * radius);
            labelAnchors.Add(anchor);
            angle += sweep;
        }

        if (GetOptions().ContainsKey(ResourceStrings.GetString(-1833400084)))
        {
            // Horizontal and vertical room start at the full plot size and are narrowed by each
            // anchor's distance to the plot edge on its side; DrawPieLabels uses them as the label
            // box width and height.
            double horizontalRoom = area.Width;
            double verticalRoom = area.Height;
            foreach (Point anchor in labelAnchors)
            {
                if (anchor.X < area.X + area.Width / 2)
                {
                    horizontalRoom = horizontalRoom < anchor.X - area.X + area.Width / 2 ? horizontalRoom : anchor.X - area.X;
                }
                else
                {
                    horizontalRoom = horizontalRoom < area.Right - anchor.X ? horizontalRoom : area.Right - anchor.X;
                }

                if (anchor.Y < area.Y + area.Height / 2)
                {
                    verticalRoom = verticalRoom < anchor.Y - area.Y + area.Height / 2 ? verticalRoom : anchor.Y - area.Y;
                }
                else
                {
                    verticalRoom = verticalRoom < area.Bottom - anchor.Y ? verticalRoom : area.Bottom - anchor.Y;
                }
            }

            // Building the texts may rewrite values[0] as percentages; nothing is drawn when no
            // label option produced any text.
            List<string> labelTexts = this.BuildPieLabelTexts(values[0]);
            if (labelTexts.Count > 0)
            {
                this.DrawPieLabels(context, labelTexts, labelAnchors, sweeps, radius, horizontalRoom, verticalRoom);
            }
        }
    }

    /// <summary>
    /// Plots each pair of x and y series up to the shorter list, then draws an optional trendline,
    /// a line through the points and the markers. The data source's first value picks between two
    /// style families. The value-axis attribute picks whether y grows up from the plot bottom
    /// (direction −1) or down from the top.
    /// </summary>
    private void DrawScatterChart(IRenderingContext context, List<List<double>> xValues, List<List<double>> yValues)
    {
        // Marker settings are indexed by series directly, so each drawn series needs an entry.
        List<Dictionary<string, string>> markers = this.GetDataSource().ReadSeriesValues(this.GetOptions()[ResourceStrings.GetString(-1833400203)]);
        string style = this.GetDataSource().ReadFirstValue();
        List<string> valueLabels = this.GetDataSource().ReadValueLabels();
        double minX = this.GetHorizontalAxis().MinValue();
        double minY = this.GetValueAxis().MinValue();
        Point origin = this.GetValueAxis().GetAttributes()[ResourceStrings.GetString(-1833400161)] == ResourceStrings.GetString(-1833400183) ? new Point(this.GetPlotArea().Left, this.GetPlotArea().Bottom) : new Point(this.GetPlotArea().Left, this.GetPlotArea().Top);
        double direction = this.GetValueAxis().GetAttributes()[ResourceStrings.GetString(-1833400161)] == ResourceStrings.GetString(-1833400183) ? -1 : 1;
        for (int series = 0; series < xValues.Count && series < yValues.Count; series++)
        {
            List<Point> points = new List<Point>();
            for (int index = 0; index < xValues[series].Count && index < yValues[series].Count; index++)
            {
                // Example: x minimum 0, horizontal scale 3 and plot left 50 put x = 10 at 80.
                double x = origin.X + (xValues[series][index] - minX) * this.GetHorizontalAxis().Scale();
                double y = origin.Y + direction * ((yValues[series][index] - minY) * this.GetValueAxis().Scale());
                Point point = ChartRenderer.ToPixelPoint(x, y);
                points.Add(point);
            }

            // A null symbol falls back to the looked-up default, and a missing or unreadable size
            // falls back to 9.
            string symbol = markers[series][ResourceStrings.GetString(-1833399352)] == null ? ResourceStrings.GetString(-1833341650) : markers[series][ResourceStrings.GetString(-1833399352)];
            if (!double.TryParse(markers[series][ResourceStrings.GetString(-1833352311)], out double size))
            {
                size = 9;
            }

            if (style == ResourceStrings.GetString(-1833400140) || style == ResourceStrings.GetString(-1833341713))
            {
                if (this.GetOptions().ContainsKey(ResourceStrings.GetString(-1833400287)))
                {
                    string label = series >= valueLabels.Count ? ResourceStrings.GetString(-1833342057) : valueLabels[series];
                    ChartRenderer.DrawLinearTrendline(context, points, this.GetOptions()[ResourceStrings.GetString(-1833400111)], new Pen(GetSeriesBrushes()[series].Color, 2), label);
                }

                // The series is joined by a straight polyline only when
                // ChartRenderer.HasFewDirectionChanges accepts its points.
                if (ChartRenderer.HasFewDirectionChanges(points))
                {
                    ChartRenderer.DrawDashedPolyline(context, new Pen(GetSeriesBrushes()[series].Color, 2), points, ResourceStrings.GetString(-1833342057));
                }

                if (symbol != ResourceStrings.GetString(-1833340857))
                {
                    foreach (Point point in points)
                    {
                        Pen border = this.CreateBorderPen(this.GetSeriesBorderSettings()[series]);
                        // A border wider than 20% of the marker size is cut to 10%: at size 9, a
                        // border of 2 is cut to 0.9.
                        if (border != null && border.Width > size * 0.2)
                        {
                            border.Width = size * 0.1;
                        }

                        // Each marker is drawn twice, first with the outline and then without, so
                        // the second draw lands over the first.
                        ChartRenderer.DrawMarker(context, point, GetSeriesBrushes()[series], border, symbol, size);
                        ChartRenderer.DrawMarker(context, point, GetSeriesBrushes()[series], null, symbol, size);
                    }
                }
            }
            else
            {
                // Lines are drawn only when this option holds the looked-up value; the options
                // indexer needs the key to exist.
                if (this.GetOptions()[ResourceStrings.GetString(-1833400153)] == ResourceStrings.GetString(-1833352323))
                {
                    double lineWidth = double.Parse(this.GetOptions()[ResourceStrings.GetString(-1833399982)]);
                    // Scales the raw width by the same factor CreateBorderPen applies; a raw width
                    // of 12700 becomes 1.0.
                    lineWidth = 7.874015748031496E-05 * lineWidth;
                    // Smooth curves are drawn only for three or more points with few direction
                    // changes. Exactly two points get a straight line. Other series get markers
                    // only.
                    if (ChartRenderer.HasFewDirectionChanges(points) && points.Count >= 3)
                    {
                        ChartRenderer.DrawSpline(context, points, new Pen(GetSeriesBrushes()[series].Color, lineWidth));
                    }
                    else if (points.Count == 2)
                    {
                        ChartRenderer.DrawDashedPolyline(context, new Pen(GetSeriesBrushes()[series].Color, lineWidth), points, ResourceStrings.GetString(-1833399995));
                    }

                    if (symbol == ResourceStrings.GetString(-1833340857))
                    {
                        // With the looked-up symbol, marker size follows the line width: a width
                        // of 1.0 gives 1.8.
                        size = lineWidth * 1.8;
                    }
                }

                Pen border = this.CreateBorderPen(this.GetSeriesBorderSettings()[series]);
                // That symbol is then swapped for another looked-up symbol, drawn without an
                // outline; outside the line branch the size stays at the parsed or default value.
                if (symbol == ResourceStrings.GetString(-1833340857))
                {
                    symbol = ResourceStrings.GetString(-1833399986);
                    border = null;
                }

                foreach (Point point in points)
                {
                    ChartRenderer.DrawMarker(context, point, GetSeriesBrushes()[series], border, symbol, size);
                    ChartRenderer.DrawMarker(context, point, GetSeriesBrushes()[series], null, symbol, size);
                }

                if (this.GetOptions().ContainsKey(ResourceStrings.GetString(-1833400287)))
                {
                    // Trendline in a thin black pen with the default label text.
                    ChartRenderer.DrawLinearTrendline(context, points, this.GetOptions()[ResourceStrings.GetString(-1833400111)], new Pen(Color.Black, 0.5), ResourceStrings.GetString(-1833342057));
                }
            }
        }
    }

    /// <summary>
    /// Places one filled marker per point of each paired x and y series, with y measured up from
    /// the plot bottom. Marker size is read from the data source's numeric rows at the same series
    /// and index, and sizes below 10 are raised to 10, so 4 draws at 10 and 25 at 25.
    /// </summary>
    public void DrawBubbles(IRenderingContext context, List<List<double>> xValues, List<List<double>> yValues)
    {
        List<List<double>> sizes = this.GetDataSource().ReadNumericRows();
        double minX = this.GetHorizontalAxis().MinValue();
        double minY = this.GetValueAxis().MinValue();
        Point origin = new Point(this.GetPlotArea().Left, this.GetPlotArea().Bottom);
        for (int series = 0; series < xValues.Count && series < yValues.Count; series++)
        {
            for (int index = 0; index < xValues[series].Count && index < yValues[series].Count; index++)
            {
                double x = origin.X + (xValues[series][index] - minX) * this.GetHorizontalAxis().Scale();
                double y = origin.Y - (yValues[series][index] - minY) * this.GetValueAxis().Scale();
                Point point = ChartRenderer.ToPixelPoint(x, y);
                double size = sizes[series][index] < 10 ? 10 : sizes[series][index];
                ChartRenderer.DrawMarker(context, point, GetSeriesBrushes()[series], null, ResourceStrings.GetString(-1833400270), size);
            }
        }
    }

    /// <summary>
    /// Builds an outline pen from one series' settings, or returns null when the dictionary is
    /// empty or lacks the width key; callers pass that null on as no outline. byte.Parse reads the
    /// four colour components and throws for text outside 0 to 255. The width is scaled by the same
    /// factor as scatter line widths. A null dictionary throws on Count.
    /// </summary>
    private Pen CreateBorderPen(Dictionary<string, string> settings)
    {
        Pen pen = null;
        if (settings.Count > 0 && settings.ContainsKey(ResourceStrings.GetString(-1833399944)))
        {
            pen = new Pen(Color.FromArgb(byte.Parse(settings[ResourceStrings.GetString(-1833399960)]), byte.Parse(settings[ResourceStrings.GetString(-1833400040)]), byte.Parse(settings[ResourceStrings.GetString(-1833400056)]), byte.Parse(settings[ResourceStrings.GetString(-1833400008)])), double.Parse(settings[ResourceStrings.GetString(-1833399944)]) * 7.874015748031496E-05);
        }

        return pen;
    }

    /// <summary>
    /// Draws each label centred above its anchor, in a font fitted to the narrowest slot, and falls
    /// back to whole numbers when that font is tiny. Nothing is drawn when the label option is
    /// absent or holds the looked-up value that turns it off, or when either list is empty.
    /// </summary>
    private void DrawValueLabels(IRenderingContext context, List<string> labels, List<Point> anchors)
    {
        if (!GetOptions().ContainsKey(ResourceStrings.GetString(-1833400084)) || GetOptions()[ResourceStrings.GetString(-1833400084)] == ResourceStrings.GetString(-1833349869) || anchors.Count == 0 || labels.Count == 0)
        {
            return;
        }

        // A 1×1 bitmap at 96 dpi exists only to supply a Graphics for measuring text; the using
        // blocks dispose of both.
        using (Bitmap bitmap = new Bitmap(1, 1))
        {
            bitmap.SetResolution(96f, 96f);
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                double slotWidth = 0;
                double labelHeight = 0;
                if (anchors.Count == 1)
                {
                    // A single label gets a fixed box of 30 by 30.
                    slotWidth = 30;
                    labelHeight = 30;
                }
                else
                {
                    int seriesCount = GetValues().Count;
                    // Box height is the smallest gap from any anchor up to the plot top, and at
                    // least 10.
                    labelHeight = anchors.Min(point => Math.Abs(point.Y - GetPlotArea().Top));
                    if (labelHeight < 10)
                    {
                        labelHeight = 10;
                    }

                    // Anchors come in series order, so index and index + seriesCount are the same
                    // series in neighbouring categories. Box width is the smallest such horizontal
                    // distance, starting from the distance between the first two anchors.
                    slotWidth = Math.Abs(anchors[1].X - anchors[0].X);
                    for (int index = 0; index + seriesCount < anchors.Count - 1; index++)
                    {
                        slotWidth = slotWidth < Math.Abs(anchors[index].X - anchors[index + seriesCount].X) ? slotWidth : Math.Abs(anchors[index].X - anchors[index + seriesCount].X);
                    }

                    // If a box centred on an anchor would start left of the plot, the width
                    // becomes twice the smallest distance from an anchor to the plot's left edge:
                    // an anchor 6 from the edge gives 12.
                    if (anchors.Any(point => point.X - slotWidth / 2 < GetPlotArea().X))
                    {
                        slotWidth = anchors.Min(point => DistanceFromPlotLeft(point)) * 2;
                    }
                }

                slotWidth = ChartRenderer.ToPixels(slotWidth);
                labelHeight = ChartRenderer.ToPixels(labelHeight);
                TextBlock probe = new TextBlock(string.Empty, 0, 0, slotWidth, labelHeight, new Font(ResourceStrings.GetString(-1833399573), 9));
                Font font = ChartRenderer.FitFontToLabels(probe, labels, graphics);
                // Below size 5, labels are cut to whole numbers toward zero (12.75 becomes 12,
                // −3.6 becomes −3) and the font is fitted again. The labels list is changed in
                // place.
                if (font.Size < 5)
                {
                    for (int index = 0; index < labels.Count; index++)
                    {
                        labels[index] = ((int)double.Parse(labels[index])).ToString();
                    }

                    font = ChartRenderer.FitFontToLabels(probe, labels, graphics);
                }

                for (int index = 0; index < anchors.Count; index++)
                {
                    // The box bottom sits at the anchor, centred on it horizontally.
                    TextBlock label = new TextBlock(labels[index], ChartRenderer.ToPixels(anchors[index].X) - slotWidth / 2, ChartRenderer.ToPixels(anchors[index].Y) - labelHeight, slotWidth, labelHeight, font);
                    label.Layout(graphics);
                    label.DrawAligned(context, graphics, ResourceStrings.GetString(-1833396877), ResourceStrings.GetString(-1833349326));
                }
            }
        }
    }

    /// <summary>
    /// Places one label per slice: up to two inside large slices and the rest outside, sorted into
    /// top, right, bottom and left groups. All labels then take the smallest font any of them
    /// reached, overlapping runs on each side are restacked with leader lines, and everything is
    /// drawn. The anchors list is rewritten in place with converted points, and texts, anchors and
    /// sweeps must line up by slice.
    /// </summary>
    private void DrawPieLabels(IRenderingContext context, List<string> texts, List<Point> anchors, List<double> sweeps, double radius, double labelWidth, double labelHeight)
    {
        Font font = new Font(ResourceStrings.GetString(-1833399573), 9);
        Bitmap bitmap = new Bitmap(1, 1);
        bitmap.SetResolution(96f, 96f);
        Graphics graphics = Graphics.FromImage(bitmap);
        labelWidth = ChartRenderer.ToPixels(labelWidth);
        labelHeight = ChartRenderer.ToPixels(labelHeight);
        radius = ChartRenderer.ToPixels(radius);
        Rect area = GetPlotArea();
        Point center = new Point(ChartRenderer.ToPixels(area.X + area.Width / 2), ChartRenderer.ToPixels(area.Y + area.Height / 2));
        // True for anchors from 0.85 radius above to 0.87 radius below the centre, that is, on the
        // left or right flank rather than near the top or bottom.
        Func<Point, bool> isNearAnchorBand = point => point.Y >= center.Y - radius * 0.85 && point.Y <= center.Y + radius * 0.87;
        List<TextBlock> sliceLabels = new List<TextBlock>();
        List<TextBlock> topLabels = new List<TextBlock>();
        List<TextBlock> rightLabels = new List<TextBlock>();
        List<TextBlock> bottomLabels = new List<TextBlock>();
        List<TextBlock> leftLabels = new List<TextBlock>();
        List<Point> topAnchors = new List<Point>();
        List<Point> rightAnchors = new List<Point>();
        List<Point> bottomAnchors = new List<Point>();
        List<Point> leftAnchors = new List<Point>();
        for (int index = 0; index < anchors.Count; index++)
        {
            anchors[index] = ChartRenderer.ToPixelPoint(anchors[index].X, anchors[index].Y);
            // An inside label is tried only for slices of at least 28 degrees, for at most two of
            // them, and only when there are fewer than six slices.
            if (sweeps[index] >= 28 && sliceLabels.Count < 2 && anchors.Count < 6)
            {
                Point anchor = anchors[index];
                TextBlock slice = new TextBlock(texts[index], anchor.X, anchor.Y, labelWidth, labelHeight, font);
                slice.Layout(graphics);
                slice.FitBoundsToText(graphics);
                Rect sliceBounds;
                // Inside boxes reach from the rim anchor toward the centre: downward for upper
                // anchors and upward for lower ones, and inward horizontally on the flanks.
                if (!isNearAnchorBand(anchor))
                {
                    if (anchor.Y < center.Y)
                    {
                        sliceBounds = new Rect(anchor.X - slice.GetBounds().Width / 2, anchor.Y, slice.GetBounds().Width, slice.GetBounds().Height);
                    }
                    else
                    {
                        sliceBounds = new Rect(anchor.X - slice.GetBounds().Width / 2, anchor.Y - slice.GetBounds().Height, slice.GetBounds().Width, slice.GetBounds().Height);
                    }
                }
                else if (anchor.X < center.X)
                {
                    if (anchor.Y < center.Y)
                    {
                        sliceBounds = new Rect(anchor.X, anchor.Y, slice.GetBounds().Width, slice.GetBounds().Height);
                    }
                    else
                    {
                        sliceBounds = new Rect(anchor.X, anchor.Y - slice.GetBounds().Height / 2, slice.GetBounds().Width, slice.GetBounds().Height);
                    }
                }
                else
                {
                    if (anchor.Y < center.Y)
                    {
                        sliceBounds = new Rect(anchor.X - slice.GetBounds().Width, anchor.Y, slice.GetBounds().Width, slice.GetBounds().Height);
                    }
                    else
                    {
                        sliceBounds = new Rect(anchor.X - slice.GetBounds().Width, anchor.Y - slice.GetBounds().Height, slice.GetBounds().Width, slice.GetBounds().Height);
                    }
                }

                // A label stays inside only when it is narrower than the radius and clear of the
                // previous inside label by 10; otherwise the slice falls through to an outside
                // label.
                if (slice.GetBounds().Width < radius)
                {
                    if (sliceLabels.Count == 0 || !LabelsOverlap(slice, sliceLabels.Last(), 10))
                    {
                        slice = new TextBlock(texts[index], sliceBounds, font);
                        slice.Layout(graphics);
                        slice.FitBoundsToText(graphics);
                        sliceLabels.Add(slice);
                        continue;
                    }
                }
            }

            Point point = anchors[index];
            TextBlock outside = new TextBlock(texts[index], 0, 0, labelWidth, labelHeight, font);
            outside.Layout(graphics);
            outside.FitBoundsToText(graphics);
            // Flank anchors get side labels. Left ones end at the anchor, pulled right so they do
            // not start before the plot's left edge.
            if (isNearAnchorBand(point))
            {
                if (point.X < center.X)
                {
                    double left = point.X - outside.GetBounds().Width;
                    if (left < ChartRenderer.ToPixels(GetPlotArea().X))
                    {
                        left = ChartRenderer.ToPixels(GetPlotArea().X);
                    }

                    Rect outsideBounds = new Rect(left, point.Y, outside.GetBounds().Width, outside.GetBounds().Height);
                    outside = new TextBlock(texts[index], outsideBounds, font);
                    outside.Layout(graphics);
                    leftLabels.Add(outside);
                    leftAnchors.Add(anchors[index]);
                }
                else
                {
                    // This offsets y by half the height.
                    Rect outsideBounds = new Rect(anchors[index].X, point.Y - outside.GetBounds().Height / 2, outside.GetBounds().Width, outside.GetBounds().Height);
                    outside = new TextBlock(texts[index], outsideBounds, font);
                    outside.Layout(graphics);
                    rightLabels.Add(outside);
                    rightAnchors.Add(anchors[index]);
                }
            }
            else if (point.Y < center.Y)
            {
                // Upper anchors off the flanks get a label centred above them.
                Rect outsideBounds = new Rect(point.X - outside.GetBounds().Width / 2, point.Y - outside.GetBounds().Height, outside.GetBounds().Width, outside.GetBounds().Height);
                outside = new TextBlock(texts[index], outsideBounds, font);
                outside.Layout(graphics);
                topLabels.Add(outside);
                topAnchors.Add(anchors[index]);
            }
            else
            {
                // Lower anchors off the flanks get a label centred below them.
                Rect outsideBounds = new Rect(point.X - outside.GetBounds().Width / 2, point.Y, outside.GetBounds().Width, outside.GetBounds().Height);
                outside = new TextBlock(texts[index], outsideBounds, font);
                outside.Layout(graphics);
                bottomLabels.Add(outside);
                bottomAnchors.Add(anchors[index]);
            }
        }

        // Slices run clockwise from the top, so the top group lists its right-hand labels before
        // its left-hand ones. Moving the first label to the end until the first is no further
        // right than the last restores the order. A rotation that starts at the leftmost label
        // always passes the test, so the loop ends within one pass.
        while (topLabels.Count > 0 && topLabels[0].GetBounds().X > topLabels.Last().GetBounds().X)
        {
            TextBlock first = topLabels[0];
            topLabels.RemoveAt(0);
            Point firstAnchor = topAnchors[0];
            topAnchors.RemoveAt(0);
            topLabels.Add(first);
            topAnchors.Add(firstAnchor);
        }

        List<TextBlock> allLabels = new List<TextBlock>(sliceLabels);
        allLabels.AddRange(topLabels);
        allLabels.AddRange(rightLabels);
        allLabels.AddRange(bottomLabels);
        allLabels.AddRange(leftLabels);
        // Enumerable.Min throws on an empty list, so at least one anchor is needed.
        double fontSize = allLabels.Min(label => label.GetFont().Size);
        Font labelFont = new Font(ResourceStrings.GetString(-1833399573), fontSize);
        System.Drawing.Font systemFont = new System.Drawing.Font(ResourceStrings.GetString(-1833399573), (float)fontSize);
        topLabels.ForEach(label => this.ApplyLabelFont(label, graphics, labelFont, systemFont));
        rightLabels.ForEach(label => this.ApplyLabelFont(label, graphics, labelFont, systemFont));
        bottomLabels.ForEach(label => this.ApplyLabelFont(label, graphics, labelFont, systemFont));
        leftLabels.ForEach(label => this.ApplyLabelFont(label, graphics, labelFont, systemFont));
        sliceLabels.ForEach(label => this.ApplyLabelFont(label, graphics, labelFont, systemFont));
        // Side groups restack as columns and the top and bottom groups as rows; each group is
        // rearranged only when some neighbours overlap.
        this.ArrangeSideLabels(context, ref rightLabels, rightAnchors, ResourceStrings.GetString(-1833341944));
        this.ArrangeSideLabels(context, ref leftLabels, leftAnchors, ResourceStrings.GetString(-1833341862));
        this.ArrangeVerticalLabels(context, ref topLabels, topAnchors, ResourceStrings.GetString(-1833341782));
        this.ArrangeVerticalLabels(context, ref bottomLabels, bottomAnchors, ResourceStrings.GetString(-1833341612));
        sliceLabels.AddRange(topLabels);
        sliceLabels.AddRange(rightLabels);
        sliceLabels.AddRange(bottomLabels);
        sliceLabels.AddRange(leftLabels);
        foreach (TextBlock label in sliceLabels)
        {
            label.DrawAligned(context, graphics, ResourceStrings.GetString(-1833396877), ResourceStrings.GetString(-1833351334));
        }
    }

    /// <summary>
    /// Switches a label to the shared font and resets its height to line height × line count. Line
    /// height is font size × the family's line spacing ÷ its em height: if the spacing is 1.15 em,
    /// size 9 gives 10.35, and a two-line label gets 20.7. A label with no line list counts as one
    /// line.
    /// </summary>
    private void ApplyLabelFont(TextBlock label, Graphics graphics, Font font, System.Drawing.Font systemFont)
    {
        label.SetFont(font);
        label.SetSystemFont(systemFont);
        label.FitBoundsToText(graphics);
        double lineHeight = systemFont.Size * systemFont.FontFamily.GetLineSpacing(systemFont.Style) / systemFont.FontFamily.GetEmHeight(systemFont.Style);
        int lineCount = label.GetLines() == null || label.GetLines().Count < 2 ? 1 : label.GetLines().Count;
        label.SetBounds(new Rect(label.GetBounds().X, label.GetBounds().Y, label.GetBounds().Width, lineHeight * lineCount));
    }

    /// <summary>
    /// Finds runs of overlapping neighbours in one side group and, if any exist, restacks the group
    /// as a column beside the plot and draws leader lines. labels and anchors must be parallel
    /// lists.
    /// </summary>
    private void ArrangeSideLabels(IRenderingContext context, ref List<TextBlock> labels, List<Point> anchors, string side)
    {
        bool overlapping = false;
        List<TextBlock> group = new List<TextBlock>();
        List<Point> groupAnchors = new List<Point>();
        double margin = 5;
        bool inRun = false;
        for (int index = 0; index < labels.Count - 1; index++)
        {
            // The first test pads by 5. Once a run starts, the padding becomes the current label's
            // height, so later neighbours join more readily.
            if (LabelsOverlap(labels[index], labels[index + 1], margin))
            {
                overlapping = true;
                // Only the first overlap of a run adds its left member; later overlaps add just
                // the new label.
                if (!inRun)
                {
                    group.Add(labels[index]);
                    groupAnchors.Add(anchors[index]);
                }

                group.Add(labels[index + 1]);
                groupAnchors.Add(anchors[index + 1]);
                margin = labels[index].GetBounds().Height;
                inRun = true;
            }
            else if (group.Count > 1)
            {
                // After a run ends, a label whose corner lies within 1.5 label heights of the
                // group's last member joins the group.
                inRun = false;
                TextBlock last = group.Last();
                if (!group.Contains(labels[index]) && Math.Sqrt(Math.Pow(last.GetBounds().X - labels[index].GetBounds().X, 2) + Math.Pow(last.GetBounds().Y - labels[index].GetBounds().Y, 2)) < labels[index].GetBounds().Height * 1.5)
                {
                    group.Add(labels[index]);
                    groupAnchors.Add(anchors[index]);
                }
            }
        }

        // The last label joins if it overlaps the group's last member and has different text,
        // which keeps it from being added twice.
        if (group.Count > 0 && LabelsOverlap(labels[labels.Count - 1], group.Last(), 5) && labels.Last().GetText() != group.Last().GetText())
        {
            group.Add(labels[labels.Count - 1]);
            groupAnchors.Add(anchors[anchors.Count - 1]);
        }

        // When more than 70% of the labels wrap onto several lines, the whole side is restacked; 3
        // multi-line labels out of 4 qualify.
        if (labels.Count(label => label.GetLines() != null && label.GetLines().Count > 1) > labels.Count * 0.7)
        {
            group = labels;
            groupAnchors = anchors;
        }

        if (overlapping)
        {
            bool rightSide = side == ResourceStrings.GetString(-1833341944);
            double totalHalfHeight = group.Sum(label => label.GetBounds().Height / 2);
            // The column starts at the middle of the group's vertical spread, raised by a quarter
            // of the summed heights: tops of 100 and 120 with heights of 14 give a totalHalfHeight
            // of 14 and a start of 103.
            bool compact = group.Max(label => label.GetBounds().Y) - group.Min(label => label.GetBounds().Y) < group.Sum(label => label.GetBounds().Height / 2) - 5;
            double y, x;
            if (rightSide)
            {
                if (compact)
                {
                    y = (group.Min(label => label.GetBounds().Y) + group.Max(label => label.GetBounds().Y)) / 2 - totalHalfHeight / 2;
                }
                else
                {
                    y = (group.Min(label => label.GetBounds().Y) + group.Max(label => label.GetBounds().Y)) / 2 - totalHalfHeight / 2;
                }

                // The right column ends past the plot's right edge by 20% of the first label's
                // width; StackVertically right-aligns each label to this x.
                x = ChartRenderer.ToPixels(GetPlotArea().Right);
                x += group[0].GetBounds().Width * 0.2;
            }
            else
            {
                if (compact)
                {
                    y = (group.Max(label => label.GetBounds().Y) + group.Min(label => label.GetBounds().Y)) / 2 + totalHalfHeight / 2;
                }
                else
                {
                    // On the left, a spread-out group stacks upward from its lowest label.
                    y = group.Max(label => label.GetBounds().Y);
                }

                // The left column starts left of the plot edge by 10% of the first label's width.
                x = ChartRenderer.ToPixels(GetPlotArea().X);
                x -= group[0].GetBounds().Width * 0.1;
            }

            Point start = new Point(x, y);
            this.StackVertically(ref group, start, rightSide);
            for (int index = 0; index < group.Count; index++)
            {
                this.DrawLeaderLine(context, group[index], groupAnchors[index], side);
            }
        }
    }

    /// <summary>
    /// Groups overlapping neighbours in the top or bottom group and, if any overlap, lays the group
    /// out as one row near the plot edge with leader lines.
    /// </summary>
    private void ArrangeVerticalLabels(IRenderingContext context, ref List<TextBlock> labels, List<Point> anchors, string side)
    {
        bool overlapping = false;
        List<TextBlock> group = new List<TextBlock>();
        List<Point> groupAnchors = new List<Point>();
        for (int index = 0; index < labels.Count - 1; index++)
        {
            // An overlapping pair is added together, and the index skips past its second member.
            if (LabelsOverlap(labels[index], labels[index + 1], 5))
            {
                overlapping = true;
                group.Add(labels[index]);
                group.Add(labels[index + 1]);
                groupAnchors.Add(anchors[index]);
                groupAnchors.Add(anchors[index + 1]);
                index++;
            }
            else if (group.Count > 1)
            {
                // As on the sides, a label within 1.5 heights of the group's last member joins the
                // group.
                TextBlock last = group.Last();
                if (Math.Sqrt(Math.Pow(last.GetBounds().X - labels[index].GetBounds().X, 2) + Math.Pow(last.GetBounds().Y - labels[index].GetBounds().Y, 2)) < labels[index].GetBounds().Height * 1.5)
                {
                    group.Add(labels[index]);
                    groupAnchors.Add(anchors[index]);
                }
            }
        }

        if (group.Count > 0 && LabelsOverlap(labels[labels.Count - 1], group.Last(), 5))
        {
            // The last label joins unless it already sits at the same x as the group's last
            // member.
            if (labels.Last().GetBounds().X != group.Last().GetBounds().X)
            {
                group.Add(labels[labels.Count - 1]);
                groupAnchors.Add(anchors[anchors.Count - 1]);
            }
        }

        if (overlapping)
        {
            bool topSide = side == ResourceStrings.GetString(-1833341782);
            // The row centre is the middle of the group's span. The top row starts half the summed
            // widths to the left of it and runs rightward: a span from 100 to 180 with two labels
            // 40 wide starts at 100.
            double x = (group.Min(label => label.GetBounds().X) + group.Max(label => label.GetBounds().Right)) / 2;
            double y;
            if (topSide)
            {
                x -= group.Sum(label => label.GetBounds().Width / 2);
                // The top row sits midway between the group's lowest bottom and the plot top,
                // raised by 0.75 of the tallest label.
                y = (group.Max(label => label.GetBounds().Bottom) + ChartRenderer.ToPixels(GetPlotArea().Y)) / 2 - group.Max(label => label.GetBounds().Height) * 0.75;
            }
            else
            {
                // Bottom labels arrive right to left because slices run clockwise, so the bottom
                // row starts half the summed widths to the right and runs leftward.
                x += group.Sum(label => label.GetBounds().Width / 2);
                // The bottom row sits midway between the group's lowest top and the plot bottom.
                y = (group.Max(label => label.GetBounds().Y) + ChartRenderer.ToPixels(GetPlotArea().Bottom)) / 2;
            }

            Point start = new Point(x, y);
            this.StackHorizontally(ref group, start, topSide);
            for (int index = 0; index < group.Count; index++)
            {
                this.DrawLeaderLine(context, group[index], groupAnchors[index], side);
            }
        }
    }

    /// <summary>
    /// Lays labels side by side along start.Y. Rightwards, each label starts where the previous one
    /// ended; leftwards, each ends where the previous one began. Widths 40 and 30 from x 100 land
    /// at 100 and 140 rightwards, or at 60 and 30 leftwards.
    /// </summary>
    private void StackHorizontally(ref List<TextBlock> labels, Point start, bool rightwards)
    {
        for (int index = 0; index < labels.Count; index++)
        {
            if (rightwards)
            {
                labels[index].SetBounds(new Rect(start.X, start.Y, labels[index].GetBounds().Width, labels[index].GetBounds().Height));
                start = new Point(start.X + labels[index].GetBounds().Width, start.Y);
            }
            else
            {
                start = new Point(start.X - labels[index].GetBounds().Width, start.Y);
                labels[index].SetBounds(new Rect(start.X, start.Y, labels[index].GetBounds().Width, labels[index].GetBounds().Height));
            }
        }
    }

    /// <summary>
    /// Stacks labels into a column. On the right, each label's right edge sits at start.X and the
    /// column grows downward by each label's height. On the left, each label starts at start.X and
    /// the column grows upward by the next label's height; the next x is the label's x minus twice
    /// its width, but never left of the current start.X.
    /// </summary>
    private void StackVertically(ref List<TextBlock> labels, Point start, bool rightSide)
    {
        for (int index = 0; index < labels.Count; index++)
        {
            if (rightSide)
            {
                double left = start.X - labels[index].GetBounds().Width;
                labels[index].SetBounds(new Rect(left, start.Y, labels[index].GetBounds().Width, labels[index].GetBounds().Height));
                start = new Point(start.X, start.Y + labels[index].GetBounds().Height);
            }
            else
            {
                double nextX = labels[index].GetBounds().X - 2 * labels[index].GetBounds().Width;
                if (nextX < start.X)
                {
                    nextX = start.X;
                }

                labels[index].SetBounds(new Rect(start.X, start.Y, labels[index].GetBounds().Width, labels[index].GetBounds().Height));
                if (index < labels.Count - 1)
                {
                    start = new Point(nextX, start.Y - labels[index + 1].GetBounds().Height);
                }
            }
        }
    }

    /// <summary>
    /// Draws a tick 3 long off the label edge that faces the pie, then a line from the tick to the
    /// slice anchor, both in a black pen of 0.5. Multi-line labels mostly put the tick just inside
    /// the box edge and single-line labels just outside. The looked-up side names pick the edge;
    /// any other name is treated as the left side.
    /// </summary>
    private void DrawLeaderLine(IRenderingContext context, TextBlock label, Point anchor, string side)
    {
        Point from, to;
        double tick = 3;
        bool multiLine = label.GetLines() != null && label.GetLines().Count > 1;
        Rect bounds = label.GetBounds();
        if (side == ResourceStrings.GetString(-1833341782))
        {
            if (multiLine)
            {
                from = new Point(bounds.X + bounds.Width / 2, bounds.Bottom - tick);
                to = new Point(bounds.X + bounds.Width / 2, bounds.Bottom);
            }
            else
            {
                from = new Point(bounds.X + bounds.Width / 2, bounds.Bottom);
                to = new Point(bounds.X + bounds.Width / 2, bounds.Bottom + tick);
            }
        }
        else if (side == ResourceStrings.GetString(-1833341944))
        {
            // A right label that starts left of its anchor is skipped when the anchor lies within
            // one label height of the box edge nearest to it.
            double edge = bounds.Y >= anchor.Y ? bounds.Y : bounds.Bottom;
            if (bounds.X < anchor.X)
            {
                if (bounds.Height > Math.Abs(edge - anchor.Y))
                {
                    return;
                }
            }

            if (multiLine)
            {
                from = new Point(bounds.X, bounds.Y + bounds.Height / 2);
                to = new Point(bounds.X - tick, bounds.Y + bounds.Height / 2);
            }
            else
            {
                from = new Point(bounds.X, bounds.Y + bounds.Height / 2);
                to = new Point(bounds.X - tick, bounds.Y + bounds.Height / 2);
            }
        }
        else if (side == ResourceStrings.GetString(-1833341612))
        {
            // A bottom label whose top is less than two ticks below the anchor is skipped when the
            // anchor is within one label height of that top.
            if (bounds.Y - anchor.Y < 2 * tick)
            {
                if (Math.Abs(anchor.Y - bounds.Y) < bounds.Height)
                {
                    return;
                }
            }

            if (multiLine)
            {
                from = new Point(bounds.X + bounds.Width / 2, bounds.Top + tick);
                to = new Point(bounds.X + bounds.Width / 2, bounds.Top);
            }
            else
            {
                from = new Point(bounds.X + bounds.Width / 2, bounds.Top);
                to = new Point(bounds.X + bounds.Width / 2, bounds.Top - tick);
            }
        }
        else
        {
            double edge = bounds.Y >= anchor.Y ? bounds.Y : bounds.Bottom;
            // A left label whose right edge is within two ticks of the anchor is skipped under the
            // same height test as the right side.
            if (anchor.X - bounds.Right < 2 * tick)
            {
                if (bounds.Height > Math.Abs(edge - anchor.Y))
                {
                    return;
                }
            }

            if (multiLine)
            {
                from = new Point(bounds.Right - tick, bounds.Y + bounds.Height / 2);
                to = new Point(bounds.Right, bounds.Y + bounds.Height / 2);
            }
            else
            {
                from = new Point(bounds.Right, bounds.Y + bounds.Height / 2);
                to = new Point(bounds.Right + tick, bounds.Y + bounds.Height / 2);
            }
        }

        Pen pen = new Pen(Color.Black, 0.5);
        context.DrawLine(pen, from, to);
        context.DrawLine(pen, to, anchor);
    }

    /// <summary>
    /// Builds one text per slice from up to three looked-up options: category names, percentages,
    /// and plain values, the last only when percentages are off. A category name and a number are
    /// joined with a looked-up separator. When category names are present their count decides how
    /// many numbers are read, so more names than values throws ArgumentOutOfRangeException.
    /// </summary>
    private List<string> BuildPieLabelTexts(List<double> values)
    {
        List<string> texts = new List<string>();
        if (GetOptions().ContainsKey(ResourceStrings.GetString(-1833400024)))
        {
            foreach (string category in GetCategoryLabels())
            {
                texts.Add(category);
            }
        }

        if (GetOptions().ContainsKey(ResourceStrings.GetString(-1833399846)))
        {
            // If every value is below 1, the values are read as fractions and multiplied by 100;
            // otherwise each becomes its share of the total. Both [0.25, 0.75] and [1, 3] become
            // [25, 75]. The list is rewritten in place, so the caller's first series now holds
            // percentages.
            if (values.All(value => value < 1))
            {
                for (int index = 0; index < values.Count; index++)
                {
                    values[index] *= 100;
                }
            }
            else
            {
                double total = values.Sum();
                for (int index = 0; index < values.Count; index++)
                {
                    values[index] = values[index] / total * 100;
                }
            }

            if (texts.Count == 0)
            {
                foreach (double value in values)
                {
                    texts.Add($"{Math.Round(value, 2)}{ResourceStrings.GetString(-1833396370)}");
                }
            }
            else
            {
                for (int index = 0; index < texts.Count; index++)
                {
                    texts[index] = $"{texts[index]}{ResourceStrings.GetString(-1833394194)}{Math.Round(values[index], 2)}{ResourceStrings.GetString(-1833396370)}";
                }
            }
        }

        if (GetOptions().ContainsKey(ResourceStrings.GetString(-1833399860)) && !GetOptions().ContainsKey(ResourceStrings.GetString(-1833399846)))
        {
            // Fractions again show as percentages, so 0.125 becomes 12.5 plus the suffix; larger
            // values show rounded to two decimals with no suffix.
            if (values.All(value => value < 1))
            {
                if (texts.Count == 0)
                {
                    foreach (double value in values)
                    {
                        texts.Add(Math.Round(value * 100, 2).ToString() + ResourceStrings.GetString(-1833396370));
                    }
                }
                else
                {
                    for (int index = 0; index < texts.Count; index++)
                    {
                        texts[index] = texts[index] + ResourceStrings.GetString(-1833394194) + Math.Round(values[index] * 100, 2).ToString() + ResourceStrings.GetString(-1833396370);
                    }
                }
            }
            else if (texts.Count == 0)
            {
                foreach (double value in values)
                {
                    texts.Add(Math.Round(value, 2).ToString());
                }
            }
            else
            {
                for (int index = 0; index < texts.Count; index++)
                {
                    texts[index] = texts[index] + ResourceStrings.GetString(-1833394194) + Math.Round(values[index], 2).ToString();
                }
            }
        }

        return texts;
    }

    /// <summary>
    /// Tests whether two label boxes come within margin of each other, branching on whether first
    /// lies left of or above second. The padding is applied to different sides in each branch, so
    /// argument order matters. Example: first at x 0 with width 20 and second at x 24 with margin 5
    /// give 25 &gt; 24, so they overlap horizontally and the vertical test decides.
    /// </summary>
    private bool LabelsOverlap(TextBlock first, TextBlock second, double margin)
    {
        if (first.GetBounds().X - margin <= second.GetBounds().X)
        {
            if (first.GetBounds().Y - margin <= second.GetBounds().Y)
            {
                return (first.GetBounds().Right + margin > second.GetBounds().Left) && (first.GetBounds().Bottom + margin > second.GetBounds().Top);
            }
            else
            {
                return (first.GetBounds().Right + margin > second.GetBounds().Left) && (second.GetBounds().Bottom + margin > first.GetBounds().Top);
            }
        }
        else
        {
            if (first.GetBounds().Y - margin < second.GetBounds().Y)
            {
                return (second.GetBounds().Right + margin > first.GetBounds().Left - margin) && (first.GetBounds().Bottom > second.GetBounds().Top - margin);
            }
            else
            {
                return (second.GetBounds().Right + margin > first.GetBounds().Left - margin) && (second.GetBounds().Bottom > first.GetBounds().Top - margin);
            }
        }
    }

    /// <summary>
    /// For types containing either looked-up name, returns rows with gaps filled by zeros, unless
    /// the subtype is one of the two drawn side by side in columns; in that case, and for other
    /// types, the stored values come back unchanged. Rows span index 0 through the largest key over
    /// every series map: maps {0:5, 3:2} and {1:4} give [5,0,0,2] and [0,4,0,0].
    /// </summary>
    public List<List<double>> GetExpandedValues()
    {
        if (GetChartType().IndexOf(ResourceStrings.GetString(-1833399683)) != -1 || GetChartType().IndexOf(ResourceStrings.GetString(-1833400235)) != -1)
        {
            string subtype = this.GetDataSource().ReadChartSubtype();
            if (subtype == ResourceStrings.GetString(-1833400315) || subtype == ResourceStrings.GetString(-1833400299))
            {
                return this.GetValues();
            }

            List<Dictionary<int, double>> numericSeries = this.GetDataSource().ReadNumericSeries();
            // Throws InvalidOperationException if there are no maps or any map is empty.
            int lastIndex = numericSeries.Max(map => map.Keys.Max());
            List<List<double>> expanded = new List<List<double>>();
            for (int series = 0; series < this.GetValues().Count; series++)
            {
                // The argument is only the initial capacity; each row ends up with lastIndex + 1
                // entries.
                expanded.Add(new List<double>(lastIndex));
                for (int index = 0; index <= lastIndex; index++)
                {
                    if (numericSeries[series].ContainsKey(index))
                    {
                        expanded[series].Add(numericSeries[series][index]);
                    }
                    else
                    {
                        expanded[series].Add(0);
                    }
                }
            }

            return expanded;
        }
        else
        {
            return this.GetValues();
        }
    }

    /// <summary>
    /// Fills each series as a polygon from the baseline up through its points and back down. The
    /// last series is drawn first, so earlier series paint over later ones. Under the cumulative
    /// subtype, read with a looked-up key, values are first summed as for lines, so each later
    /// series is the taller outline behind the earlier ones.
    /// </summary>
    private void DrawAreaChart(IRenderingContext context, List<List<double>> values)
    {
        if (GetDataSource().ReadChartSubtype(ResourceStrings.GetString(-1833399814)) == ResourceStrings.GetString(-1833400217))
        {
            List<List<double>> cumulative = new List<List<double>>();
            cumulative.Add(values[0]);
            for (int series = 1; series < values.Count; series++)
            {
                List<double> sums = new List<double>();
                for (int index = 0; index < cumulative[series - 1].Count; index++)
                {
                    sums.Add(cumulative[series - 1][index] + values[series][index]);
                }

                cumulative.Add(sums);
            }

            values = cumulative;
        }

        double minValue = GetValueAxis().MinValue();
        double scale = GetValueAxis().Scale();
        for (int series = values.Count - 1; series >= 0; series--)
        {
            Brush brush = GetSeriesBrushes()[series];
            GraphicsPath path = new GraphicsPath();
            Point corner;
            // The baseline is the zero line when the axis minimum is negative (bottom 300, minimum
            // −10 and scale 5 put it at 250), and the plot bottom otherwise.
            if (GetValueAxis().MinValue() < 0)
            {
                corner = ChartRenderer.ToPixelPoint(GetPlotArea().X, GetPlotArea().Bottom + GetValueAxis().MinValue() * GetValueAxis().Scale());
            }
            else
            {
                corner = ChartRenderer.ToPixelPoint(GetPlotArea().X, GetPlotArea().Bottom);
            }

            Point[] categories = GetCategoryAxis().GetAnchorPoints().ToArray();
            path.AddEntry(GraphicsPath.EntryType.Move, corner);
            for (int index = 0; index < categories.Length && index < values[series].Count; index++)
            {
                Point point = ChartRenderer.ToPixelPoint(categories[index].X, GetPlotArea().Bottom - (values[series][index] - minValue) * scale);
                path.AddEntry(GraphicsPath.EntryType.Line, point);
            }

            // The closing corner sits at the rightmost x among the path points, dropped to the
            // baseline.
            double rightEdge = path.Entries.Max(entry => entry.Points.Max(point => point.X));
            if (GetValueAxis().MinValue() < 0)
            {
                corner = new Point(rightEdge, ChartRenderer.ToPixels(GetPlotArea().Bottom + GetValueAxis().MinValue() * GetValueAxis().Scale()));
            }
            else
            {
                corner = new Point(rightEdge, ChartRenderer.ToPixels(GetPlotArea().Bottom));
            }

            path.AddEntry(GraphicsPath.EntryType.Line, corner);
            path.AddEntry(GraphicsPath.EntryType.CloseSubpath);
            context.DrawPath(brush, null, path);
        }
    }

    /// <summary>
    /// Draws each series as a closed polygon along evenly spaced spokes, inside a centred area 70%
    /// of the plot's width and height, over a grid of rings, then adds category labels just outside
    /// the rings. Lines use the requested series colours and markers use the brushes, so both lists
    /// must cover every series.
    /// </summary>
    private void DrawRadarChart(IRenderingContext context, List<List<double>> values)
    {
        Rect area = ChartRenderer.ToPixelRect(GetPlotArea());
        double width = area.Width * 0.7;
        double height = area.Height * 0.7;
        area = new Rect(area.X + area.Width / 2 - width / 2, area.Y + area.Height / 2 - height / 2, width, height);
        double radius = area.Width > area.Height ? area.Height / 2 : area.Width / 2;
        // Returns drawing units per unit of value, the overall minimum and the overall maximum.
        double[] scaleInfo = this.GetRadarScale(radius, values);
        double unit = scaleInfo[0];
        double minValue = scaleInfo[1];
        double maxValue = scaleInfo[2];
        Point center = new Point(area.X + area.Width / 2, area.Y + area.Height / 2);
        // The grid returns the radius at which category labels are placed.
        double labelRadius = this.DrawRadarGrid(context, center, radius, minValue, maxValue);
        List<Dictionary<string, string>> markers = GetDataSource().ReadSeriesValues(ResourceStrings.GetString(-1833399828));
        int spokeCount = values.Max(list => list.Count);
        // One spoke per position of the longest series; shorter series stop early.
        List<Point> spokeEnds = this.GetPolygonPoints(center, radius, spokeCount);
        for (int series = 0; series < values.Count; series++)
        {
            List<Point> points = new List<Point>();
            for (int index = 0; index < values[series].Count; index++)
            {
                Point point = this.GetRadarPoint(center, spokeEnds[index], radius, values[series][index], unit);
                points.Add(point);
            }

            // Repeating the first point closes the polygon.
            points.Add(points[0]);
            Pen pen = new Pen(GetSeriesColors()[series], 1);
            ChartRenderer.DrawDashedPolyline(context, pen, points, ResourceStrings.GetString(-1833342057));
            if (markers.Count > 0)
            {
                string symbol = markers[series % markers.Count][ResourceStrings.GetString(-1833399352)];
                // Markers are skipped for the looked-up symbol and when no marker settings exist.
                if (!(symbol == ResourceStrings.GetString(-1833340857)))
                {
                    double size = double.Parse(markers[series % markers.Count][ResourceStrings.GetString(-1833352311)]);
                    foreach (Point point in points)
                    {
                        ChartRenderer.DrawMarker(context, point, GetSeriesBrushes()[series], null, symbol, size);
                    }
                }
            }
        }

        // Labels come from the first formatted category row, which needs one entry per spoke.
        List<string> categories = GetDataSource().ReadFormattedCategories()[0];
        if (categories.Count > 0)
        {
            this.DrawRadarCategoryLabels(context, this.GetPolygonPoints(center, labelRadius, spokeCount), area, center, categories);
        }
    }

    /// <summary>
    /// Finds the smallest and largest value over every series and returns radius ÷ largest as the
    /// unit: a radius of 100 and a largest value of 50 give 2.
    /// </summary>
    private double[] GetRadarScale(double radius, List<List<double>> values)
    {
        double max = values[0].Max();
        double min = values[0].Min();
        foreach (List<double> series in values)
        {
            double candidate = series.Max();
            if (candidate > max)
            {
                max = candidate;
            }

            candidate = series.Min();
            if (candidate < min)
            {
                min = candidate;
            }
        }

        return new double[] { radius / max, min, max };
    }

    /// <summary>
    /// Moves along the spoke by the fraction (value × unit + 1) ÷ radius, so the point lies value ×
    /// unit + 1 from the centre: unit 2 and value 25 give 51.
    /// </summary>
    private Point GetRadarPoint(Point center, Point spokeEnd, double radius, double value, double unit)
    {
        double dx = spokeEnd.X - center.X;
        double dy = spokeEnd.Y - center.Y;
        double ratio = (value * unit + 1) / radius;
        double x = center.X + dx * ratio;
        double y = center.Y + dy * ratio;
        return new Point(x, y);
    }

    /// <summary>
    /// Returns count points on a circle. The first is at angle 0, straight right, and each later
    /// one is 360 ÷ count degrees further clockwise on this y-down surface; 4 points give right,
    /// bottom, left and top.
    /// </summary>
    private List<Point> GetPolygonPoints(Point center, double radius, int count)
    {
        List<Point> points = new List<Point>();
        double step = 360.0 / count;
        double angle = 0;
        for (int index = 0; index < count; index++)
        {
            double cos = Math.Cos(Math.PI * angle / 180);
            double sin = Math.Sin(Math.PI * angle / 180);
            Point point = new Point(center.X + (radius * cos), center.Y + (radius * sin));
            points.Add(point);
            angle += step;
        }

        return points;
    }

    /// <summary>
    /// Places each category label at its position, shifted left by its width when left of the
    /// centre and up by its height when above it, so each label extends away from the chart. All
    /// labels then take the smallest font any of them reached and are aligned toward the outside.
    /// </summary>
    private void DrawRadarCategoryLabels(IRenderingContext context, List<Point> positions, Rect area, Point center, List<string> texts)
    {
        Bitmap bitmap = new Bitmap(1, 1);
        bitmap.SetResolution(96, 96);
        Graphics graphics = Graphics.FromImage(bitmap);
        // Box height is the area height over half the spoke count, with integer division: 8 spokes
        // on an area 200 high give 50. Box width is the room to the right of the rightmost
        // position; a negative result becomes 20.
        double height = area.Height / (positions.Count / 2);
        double width = area.Right - positions.Max(point => point.X);
        width = width < 0 ? 20 : width;
        height = height < 0 ? 20 : height;
        List<TextBlock> labels = new List<TextBlock>();
        Font font = new Font(ResourceStrings.GetString(-1833399573), 9);
        for (int index = 0; index < positions.Count; index++)
        {
            TextBlock label = new TextBlock(texts[index], 0, 0, width, height, font);
            label.Layout(graphics);
            label.FitBoundsToText(graphics);
            Point position = positions[index];
            if (position.X < center.X)
            {
                position.X = position.X - label.GetBounds().Width;
            }

            if (position.Y < center.Y)
            {
                position.Y = position.Y - label.GetBounds().Height;
            }

            label = new TextBlock(texts[index], position.X, position.Y, label.GetBounds().Width, label.GetBounds().Height, font);
            label.Layout(graphics);
            labels.Add(label);
        }

        double fontSize = labels.Min(label => label.GetSystemFont().Size);
        font = new Font(font.Name, fontSize, font.Style);
        for (int index = 0; index < labels.Count; index++)
        {
            labels[index].SetFont(font);
            string alignment = labels[index].GetBounds().X < center.X ? ResourceStrings.GetString(-1833349735) : ResourceStrings.GetString(-1833396917);
            labels[index].DrawAligned(context, graphics, alignment, ResourceStrings.GetString(-1833351334));
        }
    }

    /// <summary>
    /// Picks a power-of-ten step from the value range, draws one tick label and one ring per step
    /// up the centre line, and returns the radius for the category labels.
    /// </summary>
    private double DrawRadarGrid(IRenderingContext context, Point center, double radius, double minValue, double maxValue)
    {
        Bitmap bitmap = new Bitmap(1, 1);
        bitmap.SetResolution(96, 96);
        Graphics graphics = Graphics.FromImage(bitmap);
        double range = maxValue - minValue;
        double magnitude = 1;
        // For ranges above 1, magnitude becomes the first power of ten that the range does not
        // exceed by more than 10%: a range of 37 gives 100 and a step of 10. Ranges of 1 or less
        // go the other way: 0.05 gives 0.1 and a step of 0.01.
        if (range > 1)
        {
            while ((range / magnitude) > 1.1)
            {
                magnitude *= 10;
            }
        }
        else
        {
            while ((range / (magnitude / 10)) < 1.1)
            {
                magnitude /= 10;
            }
        }

        Console.WriteLine();
        // The step is a tenth of the magnitude.
        double step = magnitude / 10;
        double labelWidth = 10;
        double labelHeight = 10;
        double labelX = center.X - (labelWidth / 2);
        double labelY = center.Y - labelHeight;
        // Ticks start at the minimum rounded toward zero to a multiple of the step and stop before
        // the maximum: minimum 3, maximum 40 and step 10 give 0, 10, 20 and 30.
        double current = minValue - (minValue % step);
        List<string> ticks = new List<string>();
        while (current < maxValue)
        {
            ticks.Add(current.ToString());
            current += step;
        }

        // Rings are spread evenly over the radius; at least two ticks are needed.
        double spacing = radius / (ticks.Count - 1);
        Font font = new Font(ResourceStrings.GetString(-1833399573), 9);
        foreach (string tick in ticks)
        {
            Rect bounds = new Rect(labelX, labelY, labelWidth, labelHeight);
            TextBlock label = new TextBlock(tick, bounds, font);
            label.Layout(graphics);
            label.DrawAligned(context, graphics, ResourceStrings.GetString(-1833396877), ResourceStrings.GetString(-1833351334));
            // Each ring passes through the bottom of its tick label's box, so the first ring has
            // radius 10 and each later one grows by spacing. With radius 90 and four ticks the
            // rings are 10, 40, 70 and 100.
            double ringRadius = center.Y - labelY;
            bounds = new Rect(center.X - ringRadius, center.Y - ringRadius, ringRadius * 2, ringRadius * 2);
            context.DrawEllipse(null, new Pen(Color.Black, 0.5), bounds);
            labelY -= spacing;
        }

        // Radius of the outermost ring, which works out to radius + 10 with two or more ticks: 100
        // in the example above.
        return center.Y - labelY - spacing;
    }

    /// <summary>
    /// Used by DrawValueLabels to keep label boxes from starting left of the plot.
    /// </summary>
    private double DistanceFromPlotLeft(Point point)
    {
        return Math.Abs(point.X - this.GetPlotArea().X);
    }

    #endregion Methods
}
