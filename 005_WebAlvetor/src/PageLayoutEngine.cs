/*
 * Computes named rectangles for chart parts inside a page area and stores them in a dictionary
 * that GetRegionMap returns. The constructor sets 5% margins and reads axis bounds from the
 * reader. If those bounds give a plot area with nonzero X, Y, width and height and manual layout
 * is requested, the plot is fixed there: AdjustMargins, AdjustLegendLayout and the stacking
 * helpers fill bands around it. Otherwise LayoutTop, LayoutBottom, LayoutLeft and LayoutRight
 * stack elements inward from each edge, and LayoutPlotArea splits the remainder between axes and
 * the plot. Every region is added with Dictionary.Add, so a key produced twice throws
 * ArgumentException.
 */
using System.Linq;

/// <summary>
/// All layout work happens in the constructor, so regions are complete once it returns; no method
/// clears the map, and adding a key that is already present throws.
/// </summary>
internal sealed class PageLayoutEngine {
    /// <summary>
    /// Private copy of the caller's list. In the manual path the legend element is removed from
    /// this copy only.
    /// </summary>
    private System.Collections.Generic.List<LayoutElement> elements;
    private WebAlvetor.WordGlue4.Rect bounds;
    /// <summary>
    /// Starts at 5% of the area width. AdjustMargins may reduce it to a quarter of that before the
    /// manual-path bands are built.
    /// </summary>
    private double horizontalMargin;
    private double verticalMargin;
    /// <summary>
    /// Region key to rectangle. The keys are the StringTable strings that GetRegionKey and the
    /// layout methods produce.
    /// </summary>
    private System.Collections.Generic.Dictionary<string, WebAlvetor.WordGlue4.Rect> regions;
    public PageLayoutEngine(ChartXmlReader reader, System.Collections.Generic.List<LayoutElement> items, WebAlvetor.WordGlue4.Rect area, bool useManualLayout) {
        // new List<T>(IEnumerable) copies the items, so the Remove in LayoutAroundPlotArea leaves
        // the caller's list untouched.
        SetElements(new System.Collections.Generic.List<LayoutElement>((System.Collections.Generic.IEnumerable<LayoutElement>)items));
        // Example: an area 800 wide and 600 high gives margins of 40 and 30.
        SetHorizontalMargin(area.Width * 0.05);
        SetVerticalMargin(area.Height * 0.05);
        // Bounds and both margins must be set before HasManualLayout runs, because
        // ComputeManualPlotArea scales by the bounds size and clamps against the margins.
        SetBounds(area);
        SetRegions(new System.Collections.Generic.Dictionary<string, WebAlvetor.WordGlue4.Rect>());
        // Values are fractions of the bounds size, parsed later with the invariant culture.
        System.Collections.Generic.Dictionary<string, string> axisBounds = reader.ReadAxisBounds();
        System.Collections.Generic.Dictionary<string, string> legendLayout;
        WebAlvetor.WordGlue4.Rect plotArea;
        // Both conditions must hold. If useManualLayout is false, valid manual bounds are ignored
        // and the automatic path runs.
        if (HasManualLayout(axisBounds) && useManualLayout) {
            legendLayout = reader.ReadLabelSettings();
            plotArea = ComputeManualPlotArea(axisBounds);
            // May add the width and height keys to the label settings. LayoutAroundPlotArea
            // positions the legend only when the dictionary then holds exactly four entries.
            legendLayout = AdjustLegendLayout(plotArea, legendLayout);
            LayoutAroundPlotArea(plotArea, legendLayout);
            return;
        }
        reader.ReadLabelSettings();
        // Top and bottom go first because the left and right elements receive only the vertical
        // span between them. Example: bounds Y=0 and height 600 with top 100 and bottom 50 gives
        // the side elements top 100 and height 450.
        double top = LayoutTop();
        double bottom = LayoutBottom();
        double left = LayoutLeft(GetBounds().Y + top, GetBounds().Height - top - bottom);
        double right = LayoutRight(GetBounds().Y + top, GetBounds().Height - top - bottom);
        // Each of the four values is the space used from that edge. If nothing sits on a side, the
        // value is the margin for that side.
        LayoutPlotArea(top, bottom, left, right);
    }
    private System.Collections.Generic.List<LayoutElement> GetElements() {
        return elements;
    }
    private void SetElements(System.Collections.Generic.List<LayoutElement> value) {
        elements = value;
    }
    private WebAlvetor.WordGlue4.Rect GetBounds() {
        return bounds;
    }
    private void SetBounds(WebAlvetor.WordGlue4.Rect value) {
        bounds = value;
    }
    private double GetHorizontalMargin() {
        return horizontalMargin;
    }
    private void SetHorizontalMargin(double value) {
        horizontalMargin = value;
    }
    private double GetVerticalMargin() {
        return verticalMargin;
    }
    private void SetVerticalMargin(double value) {
        verticalMargin = value;
    }
    private System.Collections.Generic.Dictionary<string, WebAlvetor.WordGlue4.Rect> GetRegions() {
        return regions;
    }
    private void SetRegions(System.Collections.Generic.Dictionary<string, WebAlvetor.WordGlue4.Rect> value) {
        regions = value;
    }
    /// <summary>
    /// True only when all four components of the computed rectangle are nonzero. A plot placed
    /// exactly at X=0 or Y=0 therefore counts as automatic layout.
    /// </summary>
    private bool HasManualLayout(System.Collections.Generic.Dictionary<string, string> layout) {
        WebAlvetor.WordGlue4.Rect rect = ComputeManualPlotArea(layout);
        return rect.X != 0d && rect.Y != 0d && (rect.Width != 0d && !(rect.Height == 0d));
    }
    public System.Collections.Generic.Dictionary<string, WebAlvetor.WordGlue4.Rect> GetRegionMap() {
        return GetRegions();
    }
    /// <summary>
    /// Uses exact type equality, so a subclass of AxisRenderer or BarAxisLabel counts as a regular
    /// element.
    /// </summary>
    private bool IsRegularElement(LayoutElement element) {
        return !(element.GetType() == typeof(AxisRenderer)) && !(element.GetType() == typeof(BarAxisLabel));
    }
    /// <summary>
    /// Stacks non-axis Top elements downward from the bounds top, centred across 90% of the width.
    /// Returns the height used plus one vertical margin, which becomes the top offset for later
    /// steps.
    /// </summary>
    private double LayoutTop() {
        LayoutElement[] topItems = GetElements().Where(IsTopElement).ToArray<LayoutElement>();
        LayoutElement[] titles = topItems.Where(IsTitle).ToArray<LayoutElement>();
        // OrderBy on a bool key puts false before true and is stable, so elements that IsTitle
        // matches move to the end. When there is exactly one such element, the block below moves
        // it to the front. Two or more stay at the end.
        topItems = topItems.OrderBy(IsTitleForOrdering).ToArray<LayoutElement>();
        if (titles.Length == 1) {
            System.Collections.Generic.List<LayoutElement> ordered = topItems.ToList<LayoutElement>();
            ordered.Remove(titles[0]);
            ordered.Insert(0, titles[0]);
            topItems = ordered.ToArray();
        }
        // Leaves 5% on each side. Example: X=0 and width 800 give x=40 and width 720.
        double x = GetBounds().X + GetBounds().Width * 0.05;
        double width = GetBounds().Width * 0.9;
        double offset = 0;
        double maxTitleHeight = GetBounds().Height * 0.2;
        foreach (LayoutElement item in topItems) {
            double height = item.MeasureHeight(width);
            // Only the element keyed 301794745 (WrappedTextShape) is capped. Example: with height
            // 600 the cap is 120, so a measured 150 becomes 120.
            if (height > maxTitleHeight && GetRegionKey(item) == StringTable.Get(301794745)) {
                height = maxTitleHeight;
            }
            // Each element's key comes from GetRegionKey. Types it does not recognise map to
            // string.Empty, so a second such element throws here.
            GetRegions().Add(GetRegionKey(item), new WebAlvetor.WordGlue4.Rect(x, GetBounds().Y + offset, width, height));
            offset += height;
        }
        return offset + GetVerticalMargin();
    }
    /// <summary>
    /// Places non-axis Bottom elements upward from the bounds bottom, starting half a vertical
    /// margin in, with each height capped at half the bounds height. Returns the height used
    /// including that half margin. Example: height 600 and margin 30 start at 15; one element of 40
    /// sits at Bottom-55, and 55 is returned.
    /// </summary>
    private double LayoutBottom() {
        LayoutElement[] bottomItems = GetElements().Where(IsBottomElement).ToArray<LayoutElement>();
        if (bottomItems.Length == 0) {
            return GetVerticalMargin();
        }
        double width = GetBounds().Width * 0.9;
        double offset = GetVerticalMargin() / 2;
        foreach (LayoutElement item in bottomItems) {
            double height = item.MeasureHeight(width);
            height = height > GetBounds().Height / 2 ? GetBounds().Height / 2 : height;
            // Starts one horizontal margin in and is 90% wide. With the 5% margin this matches the
            // band that LayoutTop uses.
            GetRegions().Add(GetRegionKey(item), new WebAlvetor.WordGlue4.Rect(GetBounds().X + GetHorizontalMargin(), GetBounds().Bottom - offset - height, width, height));
            offset += height;
        }
        return offset;
    }
    /// <summary>
    /// Places non-axis Left elements side by side from the bounds left edge, with no inset and no
    /// cap, each measured for the shared height. Returns their total width, or the horizontal
    /// margin when there are none.
    /// </summary>
    private double LayoutLeft(double top, double height) {
        LayoutElement[] leftItems = GetElements().Where(IsLeftElement).ToArray<LayoutElement>();
        if (leftItems.Length == 0) {
            return GetHorizontalMargin();
        }
        double offset = 0;
        foreach (LayoutElement item in leftItems) {
            double width = item.MeasureWidth(height);
            GetRegions().Add(GetRegionKey(item), new WebAlvetor.WordGlue4.Rect(GetBounds().X + offset, top, width, height));
            offset += width;
        }
        return offset;
    }
    /// <summary>
    /// Places non-axis Right elements leftward from half a margin inside the right edge, each
    /// capped at 30% of the bounds width. Returns the width used plus a full margin. Example: width
    /// 800, margin 40 and one element of 100 give X=Right-120 and return 160.
    /// </summary>
    private double LayoutRight(double top, double height) {
        LayoutElement[] rightItems = GetElements().Where(IsRightElement).ToArray<LayoutElement>();
        if (rightItems.Length == 0) {
            return GetHorizontalMargin();
        }
        double offset = GetHorizontalMargin() / 2;
        double maxWidth = GetBounds().Width * 0.3;
        foreach (LayoutElement item in rightItems) {
            double width = item.MeasureWidth(height);
            width = width > maxWidth ? maxWidth : width;
            GetRegions().Add(GetRegionKey(item), new WebAlvetor.WordGlue4.Rect(GetBounds().Right - offset - width, top, width, height));
            offset += width;
        }
        return offset + GetHorizontalMargin();
    }
    private void LayoutPlotArea(double top, double bottom, double left, double right) {
        // Axis elements are exact AxisRenderer or BarAxisLabel instances. Only the first one on
        // each side is measured.
        LayoutElement[] axes = GetElements().Where(IsAxisElement).ToArray<LayoutElement>();
        double bottomAxisHeight = 0;
        double leftAxisWidth = 0;
        double rightAxisWidth = 0;
        double topAxisHeight = 0;
        // With no axes, the bottom and left axis regions take the margins as their size, and the
        // plot becomes a centred square.
        if (axes.Length == 0) {
            bottomAxisHeight = GetVerticalMargin();
            leftAxisWidth = GetHorizontalMargin();
        } else {
            LayoutElement[] leftAxes = axes.Where(axis => axis.GetContainer() == LayoutElement.LayoutContainer.Left).ToArray<LayoutElement>();
            LayoutElement[] bottomAxes = axes.Where(axis => axis.GetContainer() == LayoutElement.LayoutContainer.Bottom).ToArray<LayoutElement>();
            LayoutElement[] rightAxes = axes.Where(axis => axis.GetContainer() == LayoutElement.LayoutContainer.Right).ToArray<LayoutElement>();
            LayoutElement[] topAxes = axes.Where(axis => axis.GetContainer() == LayoutElement.LayoutContainer.Top).ToArray<LayoutElement>();
            // Built from the edge offsets without adding the bounds origin. Its centre supplies
            // the caps applied to the axis sizes below.
            WebAlvetor.WordGlue4.Rect inner = new WebAlvetor.WordGlue4.Rect(left, top, GetBounds().Width - left - right, GetBounds().Height - top - bottom);
            WebAlvetor.WordGlue4.Point center = new WebAlvetor.WordGlue4.Point(inner.X + inner.Width / 2, inner.Y + inner.Height / 2);
            double halfHeight = inner.Height / 2;
            // Only takes effect when the bottom band came back as zero, for example with a zero
            // margin.
            if (bottom == 0 && bottomAxes.Length == 0) {
                bottom = GetVerticalMargin();
            }
            if (leftAxes.Length != 0) {
                leftAxisWidth = leftAxes[0].MeasureWidth(inner.Height);
            }
            // Example: left 40 and inner width 600 put centre.X at 340, so a left axis measuring
            // 400 is cut to 340.
            leftAxisWidth = leftAxisWidth > center.X ? center.X : leftAxisWidth;
            if (bottomAxes.Length != 0) {
                // Measured against the width left after the left axis, so the left axis must be
                // sized first.
                bottomAxisHeight = bottomAxes[0].MeasureHeight(inner.Width - leftAxisWidth);
            }
            bottomAxisHeight = bottomAxisHeight > halfHeight ? halfHeight : bottomAxisHeight;
            if (rightAxes.Length != 0) {
                rightAxisWidth = rightAxes[0].MeasureWidth(inner.Height);
            }
            // When the axis would reach left of the centre from the bounds right edge and has a
            // positive width, centre.X replaces its width.
            rightAxisWidth = GetBounds().Right - rightAxisWidth < center.X && rightAxisWidth > 0 ? center.X : rightAxisWidth;
            if (topAxes.Length != 0) {
                topAxisHeight = topAxes[0].MeasureHeight(inner.Width);
            }
            topAxisHeight = topAxisHeight > center.Y ? center.Y : topAxisHeight;
        }
        // The plot gets whatever remains after the edge bands and the axis sizes.
        double plotHeight = GetBounds().Height - top - bottom - bottomAxisHeight - topAxisHeight;
        double plotWidth = GetBounds().Width - left - right - leftAxisWidth - rightAxisWidth;
        // All four axis-side regions are added even when their size is zero. These keys match the
        // ones GetRegionKey gives axes, and axes are skipped by the edge-stacking methods, so no
        // key is added twice.
        GetRegions().Add(StringTable.Get(301778544), new WebAlvetor.WordGlue4.Rect(GetBounds().Left + left + leftAxisWidth, top, GetBounds().Width - left - right - leftAxisWidth, topAxisHeight));
        GetRegions().Add(StringTable.Get(301778518), new WebAlvetor.WordGlue4.Rect(GetBounds().Left + left, GetBounds().Top + top + topAxisHeight, leftAxisWidth, plotHeight));
        GetRegions().Add(StringTable.Get(301778534), new WebAlvetor.WordGlue4.Rect(GetBounds().Right - right - rightAxisWidth, GetBounds().Top + top, rightAxisWidth, plotHeight));
        GetRegions().Add(StringTable.Get(301778561), new WebAlvetor.WordGlue4.Rect(GetBounds().Left + left + leftAxisWidth, GetBounds().Bottom - bottom - bottomAxisHeight, plotWidth, bottomAxisHeight));
        // With axes, the plot fills the space between them. Without axes, LayoutSquarePlotArea
        // adds the plot key instead, so the key is added exactly once either way.
        if (axes.Length != 0) {
            GetRegions().Add(StringTable.Get(301777274), new WebAlvetor.WordGlue4.Rect(GetBounds().Left + left + leftAxisWidth, GetBounds().Top + top + topAxisHeight, plotWidth, plotHeight));
            return;
        }
        LayoutSquarePlotArea(top, bottom, left, right);
    }
    /// <summary>
    /// Uses the smaller available dimension as the side and centres the square. Example: with left
    /// 40, top 100 and 720x450 free, side=450, X=bounds.X+175 and Y=bounds.Y+100.
    /// </summary>
    private void LayoutSquarePlotArea(double top, double bottom, double left, double right) {
        WebAlvetor.WordGlue4.Rect plot = new WebAlvetor.WordGlue4.Rect(left, top, GetBounds().Width - left - right, GetBounds().Height - top - bottom);
        double side = plot.Width < plot.Height ? plot.Width : plot.Height;
        plot = new WebAlvetor.WordGlue4.Rect(GetBounds().X + plot.X + plot.Width / 2 - side / 2, GetBounds().Y + plot.Y + plot.Height / 2 - side / 2, side, side);
        GetRegions().Add(StringTable.Get(301777274), plot);
    }
    /// <summary>
    /// Matches exact runtime types. Axis types map by container, and Right or any other container
    /// value falls to the default key. Other types return string.Empty.
    /// </summary>
    private string GetRegionKey(LayoutElement element) {
        System.Type type = element.GetType();
        if (type == typeof(WrappedTextShape)) {
            return StringTable.Get(301794745);
        }
        if (type == typeof(ContentItem)) {
            return StringTable.Get(301777316);
        }
        if (type == typeof(TableGridElement)) {
            return StringTable.Get(301778485);
        }
        if (type == typeof(AxisRenderer) || type == typeof(BarAxisLabel)) {
            switch (element.GetContainer()) {
            case LayoutElement.LayoutContainer.Left:
                return StringTable.Get(301778518);
            case LayoutElement.LayoutContainer.Bottom:
                return StringTable.Get(301778561);
            case LayoutElement.LayoutContainer.Top:
                return StringTable.Get(301778544);
            default:
                return StringTable.Get(301778534);
            }
        }
        return string.Empty;
    }
    /// <summary>
    /// Changes the passed dictionary in place and returns it. Exactly four entries, or a missing X
    /// or Y key, returns it unchanged.
    /// </summary>
    private System.Collections.Generic.Dictionary<string, string> AdjustLegendLayout(WebAlvetor.WordGlue4.Rect plotArea, System.Collections.Generic.Dictionary<string, string> legendLayout) {
        if (legendLayout.Count == 4) {
            return legendLayout;
        }
        if (!legendLayout.ContainsKey(StringTable.Get(301801858)) || !legendLayout.ContainsKey(StringTable.Get(301801850))) {
            return legendLayout;
        }
        double topSpace = plotArea.Top - GetBounds().Y;
        double leftSpace = plotArea.X - GetBounds().X;
        double rightSpace = GetBounds().Width - plotArea.Right;
        double bottomSpace = GetBounds().Height - plotArea.Bottom;
        // The probe is a 10x10 square at the scaled position, not offset by the bounds origin.
        // Example: X fraction "0.8" with width 800 gives 640.
        WebAlvetor.WordGlue4.Rect legend = new WebAlvetor.WordGlue4.Rect(double.Parse(legendLayout[StringTable.Get(301801858)], System.Globalization.CultureInfo.InvariantCulture) * GetBounds().Width, double.Parse(legendLayout[StringTable.Get(301801850)], System.Globalization.CultureInfo.InvariantCulture) * GetBounds().Height, 10, 10);
        string position = GetRelativePosition(plotArea, legend);
        // The width and height keys are filled in when the legend is inside the plot, unmatched,
        // or on a side with less than a margin of room.
        if (position == StringTable.Get(301790082) && rightSpace < GetHorizontalMargin() || (position == StringTable.Get(301790070) && leftSpace < GetHorizontalMargin() || (position == StringTable.Get(301790059) && bottomSpace < GetVerticalMargin() || (position == StringTable.Get(301790046) && topSpace < GetVerticalMargin() || (position == StringTable.Get(301790032) || position == StringTable.Get(301790023)))))) {
            if (!legendLayout.ContainsKey(StringTable.Get(301793966))) {
                legendLayout.Add(StringTable.Get(301793966), StringTable.Get(301790005));
            }
            if (!legendLayout.ContainsKey(StringTable.Get(301801842))) {
                legendLayout.Add(StringTable.Get(301801842), StringTable.Get(301790005));
            }
            return legendLayout;
        }
        return legendLayout;
    }
    /// <summary>
    /// Scales four optional fractions by the bounds size. Any absent key stays 0, and double.Parse
    /// throws FormatException on text that is not a number.
    /// </summary>
    private WebAlvetor.WordGlue4.Rect ComputeManualPlotArea(System.Collections.Generic.Dictionary<string, string> layout) {
        double x = 0;
        double y = 0;
        double width = 0;
        double height = 0;
        if (layout.ContainsKey(StringTable.Get(301801858))) {
            x = double.Parse(layout[StringTable.Get(301801858)], System.Globalization.CultureInfo.InvariantCulture) * GetBounds().Width;
        }
        if (layout.ContainsKey(StringTable.Get(301801850))) {
            y = double.Parse(layout[StringTable.Get(301801850)], System.Globalization.CultureInfo.InvariantCulture) * GetBounds().Height;
        }
        if (layout.ContainsKey(StringTable.Get(301793966))) {
            width = double.Parse(layout[StringTable.Get(301793966)], System.Globalization.CultureInfo.InvariantCulture) * GetBounds().Width;
        }
        if (layout.ContainsKey(StringTable.Get(301801842))) {
            height = double.Parse(layout[StringTable.Get(301801842)], System.Globalization.CultureInfo.InvariantCulture) * GetBounds().Height;
        }
        // A nonzero X inside the left margin jumps to twice the margin, while Y is raised only to
        // one margin.
        if (x != 0 && x < GetHorizontalMargin()) {
            x = 2 * GetHorizontalMargin();
        }
        if (y != 0 && y < GetVerticalMargin()) {
            y = GetVerticalMargin();
        }
        // Keeps the right edge within half a margin of the bounds. Example: X=0, width 800, margin
        // 40, x=400 and width 400 give 800 > 780, so width becomes 360.
        if (GetBounds().X + x + width > GetBounds().Right - GetHorizontalMargin() / 2) {
            width = GetBounds().Width - x - GetHorizontalMargin();
        }
        if (GetBounds().Height - (y + height) < GetVerticalMargin()) {
            height = GetBounds().Height - y - GetVerticalMargin();
        }
        // Any zero component returns the raw rectangle without the origin offset, and
        // HasManualLayout reads that as no manual layout.
        if (x == 0 || y == 0 || width == 0 || height == 0) {
            return new WebAlvetor.WordGlue4.Rect(x, y, width, height);
        }
        // Sums all Left elements, axes included, measured at the plot height.
        double leftWidth = GetElements().Where(item => item.GetContainer() == LayoutElement.LayoutContainer.Left).ToList<LayoutElement>().Sum(item => item.MeasureWidth(height));
        // Shifts the plot right to 90% of the left elements' width and keeps its right edge.
        // Example: leftWidth 100 and x=40 give 80 < 100, so width drops by 50 and x becomes 90.
        if (x > 0 && 2 * x < leftWidth) {
            width -= leftWidth * 0.9 - x;
            x = leftWidth * 0.9;
        }
        double bottomHeight = GetElements().Where(item => item.GetContainer() == LayoutElement.LayoutContainer.Bottom).ToList<LayoutElement>().Sum(item => item.MeasureHeight(width));
        double remaining = GetBounds().Height - y - height;
        // When twice the space below the plot is less than the Bottom elements' total height, the
        // height drops by 90% of that total.
        if (height > 0 && 2 * remaining < bottomHeight) {
            height -= bottomHeight * 0.9;
        }
        return new WebAlvetor.WordGlue4.Rect(GetBounds().X + x, GetBounds().Y + y, width, height);
    }
    /// <summary>
    /// AdjustMargins runs first because every band below is built from the possibly reduced
    /// margins.
    /// </summary>
    private void LayoutAroundPlotArea(WebAlvetor.WordGlue4.Rect plotArea, System.Collections.Generic.Dictionary<string, string> legendLayout) {
        AdjustMargins(plotArea, GetElements());
        // GetRegionMap returns the same dictionary as GetRegions.
        GetRegionMap().Add(StringTable.Get(301777274), plotArea);
        // The top band spans the full height above the plot and is inset one margin on each side.
        // The left band ends half a margin short of the plot.
        WebAlvetor.WordGlue4.Rect topBand = new WebAlvetor.WordGlue4.Rect(GetBounds().X + GetHorizontalMargin(), GetBounds().Y, GetBounds().Width - 2 * GetHorizontalMargin(), plotArea.Y - GetBounds().Y);
        WebAlvetor.WordGlue4.Rect leftBand = new WebAlvetor.WordGlue4.Rect(GetBounds().X + GetHorizontalMargin(), plotArea.Y, plotArea.X - GetHorizontalMargin() / 2 - GetBounds().X, plotArea.Height);
        WebAlvetor.WordGlue4.Rect rightBand = new WebAlvetor.WordGlue4.Rect(plotArea.Right, plotArea.Y, GetBounds().Right - plotArea.Right - GetHorizontalMargin(), plotArea.Height);
        WebAlvetor.WordGlue4.Rect bottomBand = new WebAlvetor.WordGlue4.Rect(GetBounds().X + GetHorizontalMargin(), plotArea.Bottom, GetBounds().Width - 2 * GetHorizontalMargin(), GetBounds().Bottom - plotArea.Bottom);
        WebAlvetor.WordGlue4.Rect legend = new WebAlvetor.WordGlue4.Rect(0, 0, 0, 0);
        // The legend is placed only with exactly four entries, each a fraction of the bounds size.
        if (legendLayout.Count == 4) {
            double legendX = double.Parse(legendLayout[StringTable.Get(301801858)], System.Globalization.CultureInfo.InvariantCulture);
            double legendY = double.Parse(legendLayout[StringTable.Get(301801850)], System.Globalization.CultureInfo.InvariantCulture);
            double legendWidth = double.Parse(legendLayout[StringTable.Get(301793966)], System.Globalization.CultureInfo.InvariantCulture);
            double legendHeight = double.Parse(legendLayout[StringTable.Get(301801842)], System.Globalization.CultureInfo.InvariantCulture);
            legend = new WebAlvetor.WordGlue4.Rect(GetBounds().X + legendX * GetBounds().Width, GetBounds().Y + legendY * GetBounds().Height, legendWidth * GetBounds().Width, legendHeight * GetBounds().Height);
            string position = GetRelativePosition(plotArea, legend);
            // A legend inside the plot or unmatched is added without shrinking any band.
            if (position == StringTable.Get(301790032) || position == StringTable.Get(301790023)) {
                GetRegionMap().Add(StringTable.Get(301777316), legend);
            } else {
                if (position == StringTable.Get(301790059)) {
                    // The bottom band is cut to end at the legend's top. The left and right bands
                    // shrink only when the legend fits in them, and the top band starts below the
                    // legend's height.
                    bottomBand = new WebAlvetor.WordGlue4.Rect(bottomBand.X, bottomBand.Y, bottomBand.Width, legend.Y - bottomBand.Y);
                } else if (position == StringTable.Get(301790070)) {
                    if (legend.Width <= leftBand.Width) {
                        leftBand = new WebAlvetor.WordGlue4.Rect(leftBand.X + legend.Width, leftBand.Y, leftBand.Width - legend.Width, leftBand.Height);
                    }
                } else if (position == StringTable.Get(301790082)) {
                    if (legend.Width <= rightBand.Width) {
                        rightBand = new WebAlvetor.WordGlue4.Rect(rightBand.X, rightBand.Y, rightBand.Width - legend.Width, rightBand.Height);
                    }
                } else if (position == StringTable.Get(301790046)) {
                    topBand = new WebAlvetor.WordGlue4.Rect(topBand.X, topBand.Y + legend.Height, topBand.Width, topBand.Height - legend.Height);
                }
                GetRegionMap().Add(StringTable.Get(301777316), legend);
            }
            // Removing the first ContentItem stops it from being stacked into a band as well. It
            // would produce the legend key a second time, and Add would throw.
            LayoutElement[] legends = GetElements().Where(item => item.GetType() == typeof(ContentItem)).ToArray<LayoutElement>();
            if (legends.Length != 0) {
                GetElements().Remove(legends[0]);
            }
        }
        // Each side is ordered with the axis first, then the legend, then the rest. The first item
        // takes the start of its band.
        LayoutElement[] topItems = OrderElements(GetElements().Where(item => item.GetContainer() == LayoutElement.LayoutContainer.Top).ToArray<LayoutElement>(), false);
        LayoutElement[] leftItems = OrderElements(GetElements().Where(item => item.GetContainer() == LayoutElement.LayoutContainer.Left).ToArray<LayoutElement>(), false);
        LayoutElement[] rightItems = OrderElements(GetElements().Where(item => item.GetContainer() == LayoutElement.LayoutContainer.Right).ToArray<LayoutElement>(), false);
        LayoutElement[] bottomItems = OrderElements(GetElements().Where(item => item.GetContainer() == LayoutElement.LayoutContainer.Bottom).ToArray<LayoutElement>(), false);
        // One rectangle is returned per item in order, so each index pairs an element with its
        // rectangle.
        System.Collections.Generic.List<WebAlvetor.WordGlue4.Rect> topRects = StackVertically(topBand, topItems, true);
        for (int index = 0; index < topItems.Length; index++) {
            GetRegions().Add(GetRegionKey(topItems[index]), topRects[index]);
        }
        System.Collections.Generic.List<WebAlvetor.WordGlue4.Rect> leftRects = StackHorizontally(leftBand, leftItems, true);
        for (int index = 0; index < leftItems.Length; index++) {
            GetRegions().Add(GetRegionKey(leftItems[index]), leftRects[index]);
        }
        System.Collections.Generic.List<WebAlvetor.WordGlue4.Rect> rightRects = StackHorizontally(rightBand, rightItems, true);
        for (int index = 0; index < rightItems.Length; index++) {
            GetRegions().Add(GetRegionKey(rightItems[index]), rightRects[index]);
        }
        System.Collections.Generic.List<WebAlvetor.WordGlue4.Rect> bottomRects = StackVertically(bottomBand, bottomItems, true);
        for (int index = 0; index < bottomItems.Length; index++) {
            GetRegions().Add(GetRegionKey(bottomItems[index]), bottomRects[index]);
        }
        // Axis regions are moved flush against the plot edges and span its width or height,
        // keeping the thickness the stacking gave them.
        if (GetRegions().ContainsKey(StringTable.Get(301778561))) {
            GetRegions()[StringTable.Get(301778561)] = new WebAlvetor.WordGlue4.Rect(plotArea.X, plotArea.Bottom, plotArea.Width, GetRegions()[StringTable.Get(301778561)].Height);
        }
        if (GetRegions().ContainsKey(StringTable.Get(301778518))) {
            GetRegions()[StringTable.Get(301778518)] = new WebAlvetor.WordGlue4.Rect(plotArea.X - GetRegions()[StringTable.Get(301778518)].Width, plotArea.Y, GetRegions()[StringTable.Get(301778518)].Width, plotArea.Height);
        }
        if (GetRegions().ContainsKey(StringTable.Get(301778534))) {
            GetRegions()[StringTable.Get(301778534)] = new WebAlvetor.WordGlue4.Rect(plotArea.Right, plotArea.Y, GetRegions()[StringTable.Get(301778534)].Width, plotArea.Height);
        }
        if (GetRegions().ContainsKey(StringTable.Get(301778544))) {
            GetRegions()[StringTable.Get(301778544)] = new WebAlvetor.WordGlue4.Rect(plotArea.X, plotArea.Y - GetRegions()[StringTable.Get(301778544)].Height, plotArea.Width, GetRegions()[StringTable.Get(301778544)].Height);
        }
    }
    /// <summary>
    /// Measures each height at the band width, then scales so the sum fills the band exactly.
    /// Example: band height 100 with measured 30 and 10 gives 75 and 25. If every measured height
    /// is zero, 0/0 makes the heights NaN.
    /// </summary>
    private System.Collections.Generic.List<WebAlvetor.WordGlue4.Rect> StackVertically(WebAlvetor.WordGlue4.Rect band, LayoutElement[] items, bool fromTop) {
        if (items.Length == 0) {
            return new System.Collections.Generic.List<WebAlvetor.WordGlue4.Rect>();
        }
        double[] heights = new double[items.Length];
        double total = 0;
        for (int index = 0; index < items.Length; index++) {
            heights[index] = items[index].MeasureHeight(band.Width);
            total += heights[index];
        }
        System.Collections.Generic.List<WebAlvetor.WordGlue4.Rect> result = new System.Collections.Generic.List<WebAlvetor.WordGlue4.Rect>();
        WebAlvetor.WordGlue4.Point cursor = fromTop ? new WebAlvetor.WordGlue4.Point(band.Left, band.Top) : new WebAlvetor.WordGlue4.Point(band.Left, band.Bottom);
        for (int index = 0; index < heights.Length; index++) {
            double height = band.Height * heights[index] / total;
            // From the bottom, each rectangle sits above the cursor, and the cursor moves upward.
            WebAlvetor.WordGlue4.Point origin = fromTop ? cursor : new WebAlvetor.WordGlue4.Point(cursor.X, cursor.Y - height);
            result.Add(new WebAlvetor.WordGlue4.Rect(origin, new WebAlvetor.WordGlue4.Size(band.Width, height)));
            double step = height;
            if (!fromTop) {
                step *= -1;
            }
            cursor = new WebAlvetor.WordGlue4.Point(cursor.X, cursor.Y + step);
        }
        return result;
    }
    /// <summary>
    /// Widths are shares of the band proportional to the measured widths. With no items, both loops
    /// are skipped and an empty list is returned.
    /// </summary>
    private System.Collections.Generic.List<WebAlvetor.WordGlue4.Rect> StackHorizontally(WebAlvetor.WordGlue4.Rect band, LayoutElement[] items, bool fromLeft) {
        double[] widths = new double[items.Length];
        double total = 0;
        for (int index = 0; index < items.Length; index++) {
            widths[index] = items[index].MeasureWidth(band.Height);
            total += widths[index];
        }
        double overflow = total > band.Width ? (total - band.Width) / items.Length : 0;
        System.Collections.Generic.List<WebAlvetor.WordGlue4.Rect> result = new System.Collections.Generic.List<WebAlvetor.WordGlue4.Rect>();
        WebAlvetor.WordGlue4.Point cursor = fromLeft ? new WebAlvetor.WordGlue4.Point(band.Left, band.Top) : new WebAlvetor.WordGlue4.Point(band.Right, band.Top);
        for (int index = 0; index < widths.Length; index++) {
            // Only the right-to-left origin uses the measured width and the overflow share. The
            // rectangle's width is always the proportional share.
            WebAlvetor.WordGlue4.Point origin = fromLeft ? cursor : new WebAlvetor.WordGlue4.Point(cursor.X - widths[index] + overflow, cursor.Y);
            double width = band.Width * (widths[index] / total);
            result.Add(new WebAlvetor.WordGlue4.Rect(origin, new WebAlvetor.WordGlue4.Size(width, band.Height)));
            double step = width;
            if (!fromLeft) {
                step *= -1;
            }
            cursor = new WebAlvetor.WordGlue4.Point(cursor.X + step, cursor.Y);
        }
        return result;
    }
    /// <summary>
    /// Sorts the target into one of six keys. Containment is tested first, then below, above, left
    /// and right; anything else gets the last key.
    /// </summary>
    private string GetRelativePosition(WebAlvetor.WordGlue4.Rect plotArea, WebAlvetor.WordGlue4.Rect target) {
        // At 0 the subtractions below change nothing.
        double tolerance = 0;
        if (target.X >= plotArea.X && target.Y >= plotArea.Y && target.Right <= plotArea.Right && target.Bottom <= plotArea.Bottom) {
            return StringTable.Get(301790032);
        }
        // A target below the plot matches when it lies within the plot's width, or when it starts
        // at or left of the plot's X and ends past it.
        if (target.Y >= plotArea.Bottom) {
            if (target.X - tolerance >= plotArea.X && target.Right <= plotArea.Right) {
                return StringTable.Get(301790059);
            }
            if (target.X <= plotArea.X && target.Right - tolerance > plotArea.X) {
                return StringTable.Get(301790059);
            }
        }
        if (target.Bottom <= plotArea.Top) {
            if (target.X - tolerance >= plotArea.X && target.Right <= plotArea.Right) {
                return StringTable.Get(301790046);
            }
            if (target.X <= plotArea.X && target.Right - tolerance > plotArea.X) {
                return StringTable.Get(301790046);
            }
        }
        // Requires the target to end at or before the plot's left edge and to lie within its
        // vertical range.
        if (target.Right <= plotArea.Left && target.Y >= plotArea.Y && target.Bottom <= plotArea.Bottom) {
            return StringTable.Get(301790070);
        }
        // This test accepts any target starting at or right of the plot's right edge within its
        // vertical range.
        if (target.Left >= plotArea.Right && target.Y >= plotArea.Y && target.Bottom <= plotArea.Bottom) {
            return StringTable.Get(301790082);
        }
        return StringTable.Get(301790023);
    }
    /// <summary>
    /// Each margin is reduced to a quarter at most once per call.
    /// </summary>
    private void AdjustMargins(WebAlvetor.WordGlue4.Rect plotArea, System.Collections.Generic.List<LayoutElement> items) {
        double bottomSpace = GetBounds().Height - plotArea.Bottom;
        double topSpace = plotArea.Y;
        double leftSpace = plotArea.X;
        double rightSpace = GetBounds().Width - plotArea.Right;
        int leftCount = items.Where(item => item.GetContainer() == LayoutElement.LayoutContainer.Left).Count<LayoutElement>();
        int rightCount = items.Where(item => item.GetContainer() == LayoutElement.LayoutContainer.Right).Count<LayoutElement>();
        int topCount = items.Where(item => item.GetContainer() == LayoutElement.LayoutContainer.Top).Count<LayoutElement>();
        double factor = 2.5;
        // Example: margin 40 and left space 100 give 0.4 > 0.3, so with a Left element present the
        // margin becomes 10. A left space of 0 makes the ratio infinite and also triggers it.
        if (GetHorizontalMargin() / leftSpace > 0.3 && leftCount > 0 || rightSpace < factor * GetHorizontalMargin() && rightCount > 0) {
            SetHorizontalMargin(GetHorizontalMargin() * 0.25);
        }
        // The bottom-space test applies even when there are no Bottom elements.
        if (topSpace < factor * GetVerticalMargin() && topCount > 0 || GetVerticalMargin() / bottomSpace > 0.3) {
            SetVerticalMargin(GetVerticalMargin() * 0.25);
        }
    }
    /// <summary>
    /// Builds the order: the first axis element, then the first ContentItem, then every remaining
    /// item in input order, including any further axes or ContentItems.
    /// </summary>
    private LayoutElement[] OrderElements(LayoutElement[] items, bool reversed) {
        System.Collections.Generic.List<LayoutElement> ordered = new System.Collections.Generic.List<LayoutElement>();
        LayoutElement[] matches = items.Where(item => item.GetType() == typeof(BarAxisLabel) || item.GetType() == typeof(AxisRenderer)).ToArray<LayoutElement>();
        if (matches.Length != 0) {
            ordered.Add(matches[0]);
        }
        matches = items.Where(item => item.GetType() == typeof(ContentItem)).ToArray<LayoutElement>();
        if (matches.Length != 0) {
            ordered.Add(matches[0]);
        }
        matches = items.Where(item => !ordered.Contains(item)).ToArray<LayoutElement>();
        if (matches.Length != 0) {
            ordered.AddRange(matches.ToList<LayoutElement>());
        }
        return ordered.ToArray();
    }
    private bool IsTopElement(LayoutElement element) {
        return element.GetContainer() == LayoutElement.LayoutContainer.Top && IsRegularElement(element);
    }
    /// <summary>
    /// Matches elements whose key is 301794745, which GetRegionKey gives WrappedTextShape.
    /// </summary>
    private bool IsTitle(LayoutElement element) {
        return this.GetRegionKey(element) == StringTable.Get(301794745);
    }
    private bool IsTitleForOrdering(LayoutElement element) {
        return this.GetRegionKey(element) == StringTable.Get(301794745);
    }
    private bool IsBottomElement(LayoutElement element) {
        return element.GetContainer() == LayoutElement.LayoutContainer.Bottom && IsRegularElement(element);
    }
    private bool IsLeftElement(LayoutElement element) {
        return element.GetContainer() == LayoutElement.LayoutContainer.Left && IsRegularElement(element);
    }
    private bool IsRightElement(LayoutElement element) {
        return element.GetContainer() == LayoutElement.LayoutContainer.Right && IsRegularElement(element);
    }
    /// <summary>
    /// The complement of IsRegularElement, so only exact AxisRenderer or BarAxisLabel instances
    /// match.
    /// </summary>
    private bool IsAxisElement(LayoutElement element) {
        return !IsRegularElement(element);
    }
}
