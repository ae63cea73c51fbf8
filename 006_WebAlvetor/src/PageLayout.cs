/*
 * Computes named rectangles for the parts of a chart page (side content, axis bands and a central
 * plot) inside a bounding area, and keeps them in a dictionary that ExportRegions hands out. All
 * the work happens in the constructor, which copies the node list, sets both margins to 5% of the
 * area, and then takes one of two paths. When the reader's axis range gives a plot rectangle with
 * a nonzero position and size, and the caller allows it, the fixed path places the plot there and
 * shares the space around it among the remaining nodes in proportion to their measured sizes.
 * Otherwise the flowing path stacks top, bottom, left and right content inward from the edges,
 * then sizes the axis bands and the plot in what is left. Keys come from GetRegionKey, so two
 * nodes that map to one key make Dictionary.Add throw.
 */
using System;
using System.Collections.Generic;
using System.Linq;

sealed class PageLayout
{
	#region Members
	/// <summary>
	/// Working copy of the caller's nodes; LayoutFixed removes one label node from it, so the copy
	/// keeps the caller's list unchanged.
	/// </summary>
	private List<DrawingNode> nodes;

	private WebAlvetor.WordGlue4.Rect bounds;
	
	/// <summary>
	/// left and right margins
	/// </summary>
	private Double horizontalMargin;
	
	//top and bottom margin
	private Double verticalMargin;

	/// <summary>
	/// Output of the layout, filled only during construction and returned by reference from
	/// ExportRegions.
	/// </summary>
	private Dictionary<String, WebAlvetor.WordGlue4.Rect> regions;

	/// <summary>
	/// Carries a growing selection so that a method group can exclude nodes already picked;
	/// Contains compares with the list's default equality.
	/// </summary>
	private sealed class ExclusionSet
	{
		public List<DrawingNode> selected;

		public ExclusionSet()
		{
		}

		internal Boolean IsNotSelected(DrawingNode node)
		{
			return !selected.Contains(node);
		}
	}

	/// <summary>
	/// Holds the plot's current width and height so that Sum can pass them into node measurement
	/// through a method group. WidthForHeight hands the height to MeasureHeight, and HeightForWidth
	/// hands the width to MeasureWidth.
	/// </summary>
	private sealed class ExtentAccumulator
	{
		public Double height;
		public Double width;

		public ExtentAccumulator()
		{
		}

		internal Double WidthForHeight(DrawingNode node)
		{
			return node.MeasureHeight(height);
		}

		internal Double HeightForWidth(DrawingNode node)
		{
			return node.MeasureWidth(width);
		}
	}

	[global::System.Serializable]
	private sealed class PredicateCache
	{
		/// <summary>
		/// Each Cached field starts null and is filled with a delegate bound to Instance on first
		/// use through the ?? assignment; later calls reuse that delegate.
		/// </summary>
		public static readonly PredicateCache Instance = new PredicateCache();

		public static Func<DrawingNode, Boolean> CachedFilter1;

		public static Func<DrawingNode, Boolean> CachedFilter2;

		public static Func<DrawingNode, Boolean> CachedRankThree;

		public static Func<DrawingNode, Boolean> CachedFilter4;

		public static Func<DrawingNode, Boolean> CachedRankTwo;

		public static Func<DrawingNode, Boolean> CachedRankOne;

		public static Func<DrawingNode, Boolean> CachedBarcodeItem;

		public static Func<DrawingNode, Boolean> CachedSignatureItem;

		public static Func<DrawingNode, Boolean> CachedFilter9;

		public static Func<DrawingNode, Boolean> CachedFilter10;

		public static Func<DrawingNode, Boolean> CachedRankThreeRegion;

		public static Func<DrawingNode, Boolean> CachedFilter12;

		public static Func<DrawingNode, Boolean> CachedRankTwoRegion;

		public static Func<DrawingNode, Boolean> CachedRankThreeSide;

		public static Func<DrawingNode, Boolean> CachedFilter15;

		public static Func<DrawingNode, Boolean> CachedRankZero;

		public static Func<DrawingNode, Boolean> CachedFigureOrImage;

		public static Func<DrawingNode, Boolean> CachedFilter18;

		internal Boolean IsRankThree(DrawingNode node)
		{
			return node.GetMode() == ElementFlags.Right;
		}

		internal Boolean IsRankTwo(DrawingNode node)
		{
			return node.GetMode() == ElementFlags.Left;
		}

		internal Boolean IsRankOne(DrawingNode node)
		{
			return node.GetMode() == ElementFlags.Bottom;
		}

		internal Boolean IsBarcodeItem(DrawingNode node)
		{
			return node.GetType() == typeof(LabelLayout);
		}

		internal Boolean IsSignatureItem(DrawingNode node)
		{
			return node.GetType() == typeof(LabelLayout);
		}

		internal Boolean IsRankThreeRegion(DrawingNode node)
		{
			return node.GetMode() == ElementFlags.Right;
		}

		internal Boolean IsRankTwoRegion(DrawingNode node)
		{
			return node.GetMode() == ElementFlags.Left;
		}

		internal Boolean IsRankThreeSide(DrawingNode node)
		{
			return node.GetMode() == ElementFlags.Right;
		}

		internal Boolean IsRankZero(DrawingNode node)
		{
			return node.GetMode() == ElementFlags.Top;
		}

		internal Boolean IsFigureOrImage(DrawingNode node)
		{
			return node.GetType() == typeof(AxisScale) || node.GetType() == typeof(ChartAxisLayout);
		}
	}

	#endregion

	/// <summary>
	/// The layout is fully computed here; afterwards ExportRegions only returns the result.
	/// </summary>
	public PageLayout(ChartDataReader reader, List<DrawingNode> items, WebAlvetor.WordGlue4.Rect area, Boolean useFixedLayout)
	{
		SetNodes(new List<DrawingNode>(items));
		// Margins are 5% of each dimension; for example, a 1000 by 600 area gives 50 horizontally
		// and 30 vertically.
		SetHorizontalMargin(area.Width * 0.05);
		SetVerticalMargin(area.Height * 0.05);
		SetBounds(area);
		SetRegions(new Dictionary<String, WebAlvetor.WordGlue4.Rect>());
		Dictionary<String, String> axisRange = reader.ReadAxisRange();
		// The non-short-circuit & evaluates HasFixedLayout even when useFixedLayout is false.
		// Either way, the fixed path is taken only when both are true.
		if (HasFixedLayout(axisRange) & useFixedLayout)
		{
			Dictionary<String, String> fontFlags = reader.ReadFontFlags();
			WebAlvetor.WordGlue4.Rect plotRect = GetFixedPlotRect(axisRange);
			// May add default width and height entries to the label box so that LayoutFixed's
			// four-entry test can pass.
			fontFlags = CompleteLabelBox(plotRect, fontFlags);
			LayoutFixed(plotRect, fontFlags);
			return;
		}
		reader.ReadFontFlags();
		// Top and bottom are computed first because the left and right bands only span the height
		// that lies between them.
		Double top = LayoutTop();
		Double bottom = LayoutBottom();
		Double left = LayoutLeft(GetBounds().Y + top, GetBounds().Height - top - bottom);
		Double right = LayoutRight(GetBounds().Y + top, GetBounds().Height - top - bottom);
		LayoutAxes(top, bottom, left, right);
	}

	#region Setters and Getters

	/// <summary>
	/// get set the artifacts list
	/// </summary>
	private List<DrawingNode> GetNodes()
	{
		return nodes;
	}

	private void SetNodes(List<DrawingNode> value)
	{
		nodes = value;
	}

	private WebAlvetor.WordGlue4.Rect GetBounds()
	{
		return bounds;
	}

	private void SetBounds(WebAlvetor.WordGlue4.Rect value)
	{
		bounds = value;
	}

	private Double GetHorizontalMargin()
	{
		return horizontalMargin;
	}

	private void SetHorizontalMargin(Double value)
	{
		horizontalMargin = value;
	}

	private Double GetVerticalMargin()
	{
		return verticalMargin;
	}

	private void SetVerticalMargin(Double value)
	{
		verticalMargin = value;
	}

	private Dictionary<String, WebAlvetor.WordGlue4.Rect> GetRegions()
	{
		return regions;
	}

	private void SetRegions(Dictionary<String, WebAlvetor.WordGlue4.Rect> value)
	{
		regions = value;
	}

	private Boolean HasFixedLayout(Dictionary<String, String> range)
	{
		WebAlvetor.WordGlue4.Rect rect = GetFixedPlotRect(range);
		return rect.X != 0d && rect.Y != 0d && rect.Width != 0d && rect.Height != 0d;
	}

	/// <summary>
	/// Returns the live dictionary, not a copy; LayoutFixed uses it to add regions.
	/// </summary>
	public Dictionary<String, WebAlvetor.WordGlue4.Rect> ExportRegions()
	{
		return GetRegions();
	}

	private Boolean IsNotAxis(DrawingNode node)
	{
		return node.GetType() != typeof(AxisScale) && node.GetType() != typeof(ChartAxisLayout) ? true : false;
	}

	/// <summary>
	/// Stacks non-axis top nodes downward from the bounds top across the middle 90% of the width,
	/// and returns the space used plus the vertical margin.
	/// </summary>
	private Double LayoutTop()
	{
		DrawingNode[] topNodes = GetNodes().Where(IsTopContent).ToArray();
		DrawingNode[] textBlocks = (from node in topNodes
					 where GetRegionKey(node) == ResourceStrings.GetString(-1833350891)
					 select node).ToArray();
		// OrderBy is stable and false sorts before true, so text-block nodes move to the end while
		// the others keep their order.
		topNodes = (from node in topNodes
			 orderby GetRegionKey(node) == ResourceStrings.GetString(-1833350891) ? true : false
			 select node).ToArray();
		// A lone text block is moved to the front instead, so it is placed first at the very top.
		if (textBlocks.Length == 1)
		{
			List<DrawingNode> list = topNodes.ToList();
			list.Remove(textBlocks[0]);
			list.Insert(0, textBlocks[0]);
			topNodes = list.ToArray();
		}
		Double x = GetBounds().X + GetBounds().Width * 0.05;
		Double width = GetBounds().Width * 0.9;
		Double offset = 0d;
		// Only text blocks are capped, at 20% of the bounds height; for example, 120 when the
		// height is 600. MeasureWidth receives the available width and its result is used as the
		// height.
		Double maxTextHeight = GetBounds().Height * 0.2;
		foreach (DrawingNode node in topNodes)
		{
			Double height = node.MeasureWidth(width);
			if (height > maxTextHeight && GetRegionKey(node) == ResourceStrings.GetString(-1833350891))
			{
				height = maxTextHeight;
			}
			GetRegions().Add(GetRegionKey(node), new WebAlvetor.WordGlue4.Rect(x, GetBounds().Y + offset, width, height));
			offset += height;
		}
		return offset + GetVerticalMargin();
	}

	/// <summary>
	/// Stacks non-axis bottom nodes upward from the bounds bottom. It returns the total height
	/// used, or the vertical margin when there are none.
	/// </summary>
	private Double LayoutBottom()
	{
		DrawingNode[] bottomNodes = GetNodes().Where(IsBottomContent).ToArray();
		if (bottomNodes.Length == 0)
		{
			return GetVerticalMargin();
		}
		Double width = GetBounds().Width * 0.9;
		// Starts half a margin above the bottom; for example, with a margin of 30 and one node 40
		// high, the rectangle's top is Bottom−55 and the method returns 55.
		Double offset = GetVerticalMargin() / 2d;
		foreach (DrawingNode node in bottomNodes)
		{
			Double height = node.MeasureWidth(width);
			// Each node is capped at half the bounds height.
			height = ((!(height > GetBounds().Height / 2d)) ? height : (GetBounds().Height / 2d));
			GetRegionKey(node);
			GetRegions().Add(GetRegionKey(node), new WebAlvetor.WordGlue4.Rect(GetBounds().X + GetHorizontalMargin(), GetBounds().Bottom - offset - height, width, height));
			offset += height;
		}
		return offset;
	}

	/// <summary>
	/// Places left nodes side by side from the bounds X with no margin, each as tall as the band
	/// between top and bottom. It returns their summed widths, or the horizontal margin when there
	/// are none.
	/// </summary>
	private Double LayoutLeft(Double y, Double height)
	{
		DrawingNode[] leftNodes = GetNodes().Where(IsLeftContent).ToArray();
		if (leftNodes.Length == 0)
		{
			return GetHorizontalMargin();
		}
		Double offset = 0d;
		foreach (DrawingNode node in leftNodes)
		{
			Double width = node.MeasureHeight(height);
			GetRegions().Add(GetRegionKey(node), new WebAlvetor.WordGlue4.Rect(GetBounds().X + offset, y, width, height));
			offset += width;
		}
		return offset;
	}

	/// <summary>
	/// Places right nodes leftward from the bounds right edge, each capped at 30% of the bounds
	/// width.
	/// </summary>
	private Double LayoutRight(Double y, Double height)
	{
		DrawingNode[] rightNodes = GetNodes().Where(IsRightContent).ToArray();
		if (rightNodes.Length == 0)
		{
			return GetHorizontalMargin();
		}
		Double offset = GetHorizontalMargin() / 2d;
		Double maxWidth = GetBounds().Width * 0.3;
		foreach (DrawingNode node in rightNodes)
		{
			Double width = node.MeasureHeight(height);
			width = ((!(width > maxWidth)) ? width : maxWidth);
			GetRegions().Add(GetRegionKey(node), new WebAlvetor.WordGlue4.Rect(GetBounds().Right - offset - width, y, width, height));
			offset += width;
		}
		// The margin is added on top of the half margin already in offset; for example, a margin
		// of 50 and one node 80 wide place the node at Right−105 and return 155.
		return offset + GetHorizontalMargin();
	}

	/// <summary>
	/// Sizes the four axis bands and the plot from the space left by the side content, measuring
	/// only the first axis found on each side.
	/// </summary>
	private void LayoutAxes(Double top, Double bottom, Double left, Double right)
	{
		DrawingNode[] axes = GetNodes().Where(IsAxis).ToArray();
		Double bottomHeight = 0d;
		Double leftWidth = 0d;
		Double rightWidth = 0d;
		Double topHeight = 0d;
		// Without axes, the left and bottom bands take one margin each, and the plot becomes the
		// centered square from LayoutSquarePlot.
		if (axes.Length == 0)
		{
			bottomHeight = GetVerticalMargin();
			leftWidth = GetHorizontalMargin();
		}
		else
		{
			DrawingNode[] leftAxes = axes.Where((DrawingNode node) => node.GetMode() == ElementFlags.Left).ToArray();
			DrawingNode[] bottomAxes = axes.Where((DrawingNode node) => node.GetMode() == ElementFlags.Bottom).ToArray();
			DrawingNode[] rightAxes = axes.Where(PredicateCache.CachedRankThree ?? (PredicateCache.CachedRankThree = PredicateCache.Instance.IsRankThree)).ToArray();
			DrawingNode[] topAxes = axes.Where((DrawingNode node) => node.GetMode() == ElementFlags.Top).ToArray();
			// The inner rectangle is built from offsets only, without the bounds X or Y; its
			// center point caps the band sizes below.
			WebAlvetor.WordGlue4.Rect rect = new WebAlvetor.WordGlue4.Rect(left, top, GetBounds().Width - left - right, GetBounds().Height - top - bottom);
			WebAlvetor.WordGlue4.Point point = new WebAlvetor.WordGlue4.Point(rect.X + rect.Width / 2d, rect.Y + rect.Height / 2d);
			Double halfHeight = rect.Height / 2d;
			if (leftAxes.Length != 0)
			{
				GetAxisLabelSize((ChartAxisLabel)(object)leftAxes[0]);
			}
			// A zero bottom reserve with no bottom axis falls back to the vertical margin.
			if (bottom == 0d)
			{
				if (bottomAxes.Length == 0)
				{
					bottom = GetVerticalMargin();
				}
			}
			if (leftAxes.Length != 0)
			{
				leftWidth = leftAxes[0].MeasureHeight(rect.Height);
			}
			// Caps each band so that it cannot pass the center; for example, with bounds 1000×600,
			// top 60, bottom 30, left 50 and right 50 the center is (500, 315), so a left axis
			// measuring 700 becomes 500 and a bottom axis is capped at 255.
			leftWidth = ((leftWidth > point.X) ? point.X : leftWidth);
			if (bottomAxes.Length != 0)
			{
				// The bottom axis is measured against the width left after the left axis band.
				bottomHeight = bottomAxes[0].MeasureWidth(rect.Width - leftWidth);
			}
			bottomHeight = ((bottomHeight > halfHeight) ? halfHeight : bottomHeight);
			if (rightAxes.Length != 0)
			{
				rightWidth = rightAxes[0].MeasureHeight(rect.Height);
			}
			// A positive right width whose band would start left of the center X is replaced by
			// the center X.
			rightWidth = (((!(GetBounds().Right - rightWidth < point.X) || !(rightWidth > 0d)) ? rightWidth : point.X));
			if (topAxes.Length != 0)
			{
				topHeight = topAxes[0].MeasureWidth(rect.Width);
			}
			topHeight = ((topHeight > point.Y) ? point.Y : topHeight);
		}
		Double height = GetBounds().Height - top - bottom - bottomHeight - topHeight;
		Double width = GetBounds().Width - left - right - leftWidth - rightWidth;
		// All four axis bands are always added, even with zero size, so these keys exist after the
		// flowing layout.
		GetRegions().Add(ResourceStrings.GetString(-1833399588), new WebAlvetor.WordGlue4.Rect(GetBounds().Left + left + leftWidth, top, GetBounds().Width - left - right - leftWidth, topHeight));
		GetRegions().Add(ResourceStrings.GetString(-1833399558), new WebAlvetor.WordGlue4.Rect(GetBounds().Left + left, GetBounds().Top + top + topHeight, leftWidth, height));
		GetRegions().Add(ResourceStrings.GetString(-1833399606), new WebAlvetor.WordGlue4.Rect(GetBounds().Right - right - rightWidth, GetBounds().Top + top, rightWidth, height));
		GetRegions().Add(ResourceStrings.GetString(-1833399763), new WebAlvetor.WordGlue4.Rect(GetBounds().Left + left + leftWidth, GetBounds().Bottom - bottom - bottomHeight, width, bottomHeight));
		if (axes.Length != 0)
		{
			GetRegions().Add(ResourceStrings.GetString(-1833398826), new WebAlvetor.WordGlue4.Rect(GetBounds().Left + left + leftWidth, GetBounds().Top + top + topHeight, width, height));
		}
		else
		{
			LayoutSquarePlot(top, bottom, left, right);
		}
	}

	/// <summary>
	/// Centers the largest square that fits the space inside the reserves. For example, with bounds
	/// at the origin, left 50, top 60, width 900 and height 510, the side is 510 and the square
	/// lies at (245, 60).
	/// </summary>
	private void LayoutSquarePlot(Double top, Double bottom, Double left, Double right)
	{
		WebAlvetor.WordGlue4.Rect rect = new WebAlvetor.WordGlue4.Rect(left, top, GetBounds().Width - left - right, GetBounds().Height - top - bottom);
		Double side = ((rect.Width < rect.Height) ? rect.Width : rect.Height);
		rect = new WebAlvetor.WordGlue4.Rect(GetBounds().X + rect.X + rect.Width / 2d - side / 2d, GetBounds().Y + rect.Y + rect.Height / 2d - side / 2d, side, side);
		GetRegions().Add(ResourceStrings.GetString(-1833398826), rect);
	}

	/// <summary>
	/// Maps a node's exact runtime type, without subclasses, to its region key. Axes are split by
	/// mode, and any mode other than Left, Bottom or Top gets the fourth key. Unknown types share
	/// the empty string.
	/// </summary>
	private String GetRegionKey(DrawingNode node)
	{
		Type type = node.GetType();
		if ((object)type == typeof(TextBlockElement))
		{
			return ResourceStrings.GetString(-1833350891);
		}
		if ((object)type == typeof(LabelLayout))
		{
			return ResourceStrings.GetString(-1833399032);
		}
		if ((object)type == typeof(NoteItem))
		{
			return ResourceStrings.GetString(-1833399655);
		}
		if ((object)type == typeof(AxisScale) || (object)type == typeof(ChartAxisLayout))
		{
			switch (node.GetMode())
			{
				case ElementFlags.Left:
					return ResourceStrings.GetString(-1833399558);
				case ElementFlags.Bottom:
					return ResourceStrings.GetString(-1833399763);
				case ElementFlags.Top:
					return ResourceStrings.GetString(-1833399588);
				default:
					return ResourceStrings.GetString(-1833399606);
			}
		}
		return String.Empty;
	}

	/// <summary>
	/// Returns 30 for an exact AxisScale and 40 for anything else.
	/// </summary>
	private Double GetAxisLabelSize(ChartAxisLabel label)
	{
		if ((object)label.GetType() == typeof(AxisScale))
		{
			return 30d;
		}
		return 40d;
	}

	/// <summary>
	/// Mutates and returns the same dictionary. A box with four entries, or one without both
	/// position keys, comes back unchanged.
	/// </summary>
	private Dictionary<String, String> CompleteLabelBox(WebAlvetor.WordGlue4.Rect plotRect, Dictionary<String, String> box)
	{
		if (box.Count == 4)
		{
			return box;
		}
		if (!box.ContainsKey(ResourceStrings.GetString(-1833341650)) || !box.ContainsKey(ResourceStrings.GetString(-1833341482)))
		{
			return box;
		}
		Double topSpace = plotRect.Top - GetBounds().Y;
		Double leftSpace = plotRect.X - GetBounds().X;
		Double rightSpace = GetBounds().Width - plotRect.Right;
		Double bottomSpace = GetBounds().Height - plotRect.Bottom;
		// A 10×10 probe at the box's fractional position, scaled without the bounds offset, is
		// used only to classify its side relative to the plot.
		WebAlvetor.WordGlue4.Rect anchor = new WebAlvetor.WordGlue4.Rect(Double.Parse(box[ResourceStrings.GetString(-1833341650)], System.Globalization.CultureInfo.InvariantCulture) * GetBounds().Width, Double.Parse(box[ResourceStrings.GetString(-1833341482)], System.Globalization.CultureInfo.InvariantCulture) * GetBounds().Height, 10.0, 10.0);
		// Defaults are added when the probe lies on a side whose free space is below the margin,
		// inside the plot, or in none of the four sides.
		if ((GetRelativePosition(plotRect, anchor) == ResourceStrings.GetString(-1833386188) && rightSpace < GetHorizontalMargin()) || (GetRelativePosition(plotRect, anchor) == ResourceStrings.GetString(-1833386208) && leftSpace < GetHorizontalMargin()) || (GetRelativePosition(plotRect, anchor) == ResourceStrings.GetString(-1833386195) && bottomSpace < GetVerticalMargin()) || (GetRelativePosition(plotRect, anchor) == ResourceStrings.GetString(-1833386024) && topSpace < GetVerticalMargin()) || GetRelativePosition(plotRect, anchor) == ResourceStrings.GetString(-1833386046) || GetRelativePosition(plotRect, anchor) == ResourceStrings.GetString(-1833385999))
		{
			// Only missing size keys are added, so sizes the reader already supplied are kept.
			if (!box.ContainsKey(ResourceStrings.GetString(-1833349630)))
			{
				box.Add(ResourceStrings.GetString(-1833349630), ResourceStrings.GetString(-1833385985));
			}
			if (!box.ContainsKey(ResourceStrings.GetString(-1833341474)))
			{
				box.Add(ResourceStrings.GetString(-1833341474), ResourceStrings.GetString(-1833385985));
			}
			return box;
		}
		return box;
	}

	/// <summary>
	/// Converts the axis range's fractional x, y, width and height into a plot rectangle, clamping
	/// it to the margins and making room for left and bottom nodes.
	/// </summary>
	private WebAlvetor.WordGlue4.Rect GetFixedPlotRect(Dictionary<String, String> range)
	{
		ExtentAccumulator extent = new ExtentAccumulator();
		Double x = 0d;
		Double y = 0d;
		extent.width = 0d;
		extent.height = 0d;
		if (range.ContainsKey(ResourceStrings.GetString(-1833341650)))
		{
			// Position and size values are fractions of the bounds, for example 0.1 of a width of
			// 500 gives 50; they are parsed with the invariant culture.
			x = Double.Parse(range[ResourceStrings.GetString(-1833341650)], System.Globalization.CultureInfo.InvariantCulture) * GetBounds().Width;
		}
		if (range.ContainsKey(ResourceStrings.GetString(-1833341482)))
		{
			y = Double.Parse(range[ResourceStrings.GetString(-1833341482)], System.Globalization.CultureInfo.InvariantCulture) * GetBounds().Height;
		}
		if (range.ContainsKey(ResourceStrings.GetString(-1833349630)))
		{
			extent.width = Double.Parse(range[ResourceStrings.GetString(-1833349630)], System.Globalization.CultureInfo.InvariantCulture) * GetBounds().Width;
		}
		if (range.ContainsKey(ResourceStrings.GetString(-1833341474)))
		{
			extent.height = Double.Parse(range[ResourceStrings.GetString(-1833341474)], System.Globalization.CultureInfo.InvariantCulture) * GetBounds().Height;
		}
		// A nonzero x inside the margin is pushed out to twice the margin; y is pushed only to one
		// margin.
		if (x != 0d && x < GetHorizontalMargin())
		{
			x = 2.0 * GetHorizontalMargin();
		}
		if (y != 0d && y < GetVerticalMargin())
		{
			y = GetVerticalMargin();
		}
		// For example, with width 1000, margin 50, x 100 and width 880, the right edge 980 passes
		// 975, so the width becomes 850.
		if (GetBounds().X + x + extent.width > GetBounds().Right - GetHorizontalMargin() / 2d)
		{
			extent.width = GetBounds().Width - x - GetHorizontalMargin();
		}
		if (GetBounds().Height - (y + extent.height) < GetVerticalMargin())
		{
			extent.height = GetBounds().Height - y - GetVerticalMargin();
		}
		// Any zero part returns the unoffset rectangle at once, and HasFixedLayout then rejects
		// it.
		if (x == 0d || y == 0d || extent.width == 0d || extent.height == 0d)
		{
			return new WebAlvetor.WordGlue4.Rect(x, y, extent.width, extent.height);
		}
		// Sums the widths that all Left-mode nodes report for the current plot height, not only
		// axes.
		Double leftAxesWidth = GetNodes().Where(PredicateCache.CachedRankTwo ?? (PredicateCache.CachedRankTwo = PredicateCache.Instance.IsRankTwo)).ToList()
			.Sum(extent.WidthForHeight);
		// When x is less than half of that sum, the plot's left edge moves to 90% of the sum and
		// the width shrinks by the same amount; for example, x 60 and a sum of 200 give x 180 and
		// 120 less width.
		if (x > 0d && 2.0 * x < leftAxesWidth)
		{
			extent.width -= leftAxesWidth * 0.9 - x;
			x = (leftAxesWidth = leftAxesWidth * 0.9);
		}
		// Measured against the width as adjusted above.
		Double bottomAxesHeight = GetNodes().Where(PredicateCache.CachedRankOne ?? (PredicateCache.CachedRankOne = PredicateCache.Instance.IsRankOne)).ToList()
			.Sum(extent.HeightForWidth);
		Double bottomSpace = GetBounds().Height - y - extent.height;
		// If twice the space below the plot is less than the bottom nodes' height, the plot loses
		// 90% of that height.
		if (extent.height > 0d && 2.0 * bottomSpace < bottomAxesHeight)
		{
			extent.height -= bottomAxesHeight * 0.9;
		}
		return new WebAlvetor.WordGlue4.Rect(GetBounds().X + x, GetBounds().Y + y, extent.width, extent.height);
	}

	/// <summary>
	/// The margins are adjusted before any area is derived, so a shrunk margin applies to every
	/// band below.
	/// </summary>
	private void LayoutFixed(WebAlvetor.WordGlue4.Rect plotRect, Dictionary<String, String> box)
	{
		AdjustMargins(plotRect, GetNodes());
		ExportRegions().Add(ResourceStrings.GetString(-1833398826), plotRect);
		// Four bands around the plot: top and bottom span the width inside the margins, while left
		// and right span the plot's height.
		WebAlvetor.WordGlue4.Rect topArea = new WebAlvetor.WordGlue4.Rect(GetBounds().X + GetHorizontalMargin(), GetBounds().Y, GetBounds().Width - 2.0 * GetHorizontalMargin(), plotRect.Y - GetBounds().Y);
		// The X is the bounds X plus the margin, like the other areas.
		WebAlvetor.WordGlue4.Rect leftArea = new WebAlvetor.WordGlue4.Rect(GetBounds().X + GetHorizontalMargin(), plotRect.Y, plotRect.X - GetHorizontalMargin() / 2d - GetBounds().X, plotRect.Height);
		WebAlvetor.WordGlue4.Rect rightArea = new WebAlvetor.WordGlue4.Rect(plotRect.Right, plotRect.Y, GetBounds().Right - plotRect.Right - GetHorizontalMargin(), plotRect.Height);
		WebAlvetor.WordGlue4.Rect bottomArea = new WebAlvetor.WordGlue4.Rect(GetBounds().X + GetHorizontalMargin(), plotRect.Bottom, GetBounds().Width - 2.0 * GetHorizontalMargin(), GetBounds().Bottom - plotRect.Bottom);
		WebAlvetor.WordGlue4.Rect labelRect = new WebAlvetor.WordGlue4.Rect(0.0, 0.0, 0.0, 0.0);
		// The label box is placed only when all four fractions exist; it is then scaled with the
		// bounds offset, unlike the probe in CompleteLabelBox.
		if (box.Count == 4)
		{
			Double relativeX = Double.Parse(box[ResourceStrings.GetString(-1833341650)], System.Globalization.CultureInfo.InvariantCulture);
			Double relativeY = Double.Parse(box[ResourceStrings.GetString(-1833341482)], System.Globalization.CultureInfo.InvariantCulture);
			Double relativeWidth = Double.Parse(box[ResourceStrings.GetString(-1833349630)], System.Globalization.CultureInfo.InvariantCulture);
			Double relativeHeight = Double.Parse(box[ResourceStrings.GetString(-1833341474)], System.Globalization.CultureInfo.InvariantCulture);
			labelRect = new WebAlvetor.WordGlue4.Rect(GetBounds().X + relativeX * GetBounds().Width, GetBounds().Y + relativeY * GetBounds().Height, relativeWidth * GetBounds().Width, relativeHeight * GetBounds().Height);
			String position = GetRelativePosition(plotRect, labelRect);
			// Inside the plot or in none of the four sides, the label overlaps no band; otherwise
			// the band on its side gives up the label's space first.
			if (position == ResourceStrings.GetString(-1833386046) || position == ResourceStrings.GetString(-1833385999))
			{
				ExportRegions().Add(ResourceStrings.GetString(-1833399032), labelRect);
			}
			else
			{
				if (position == ResourceStrings.GetString(-1833386195))
				{
					bottomArea = new WebAlvetor.WordGlue4.Rect(bottomArea.X, bottomArea.Y, bottomArea.Width, labelRect.Y - bottomArea.Y);
				}
				else if (position == ResourceStrings.GetString(-1833386208))
				{
					// The left and right bands shrink only when the label fits within them.
					if (!(labelRect.Width > leftArea.Width))
					{
						leftArea = new WebAlvetor.WordGlue4.Rect(leftArea.X + labelRect.Width, leftArea.Y, leftArea.Width - labelRect.Width, leftArea.Height);
					}
				}
				else if (position == ResourceStrings.GetString(-1833386188))
				{
					if (!(labelRect.Width > rightArea.Width))
					{
						rightArea = new WebAlvetor.WordGlue4.Rect(rightArea.X, rightArea.Y, rightArea.Width - labelRect.Width, rightArea.Height);
					}
				}
				else if (position == ResourceStrings.GetString(-1833386024))
				{
					topArea = new WebAlvetor.WordGlue4.Rect(topArea.X, topArea.Y + labelRect.Height, topArea.Width, topArea.Height - labelRect.Height);
				}
				ExportRegions().Add(ResourceStrings.GetString(-1833399032), labelRect);
			}
			// The first exact LabelLayout node is taken out of the nodes because its region is
			// already set, and stacking it again would add the same key twice.
			DrawingNode[] labels = GetNodes().Where(PredicateCache.CachedSignatureItem ?? (PredicateCache.CachedSignatureItem = PredicateCache.Instance.IsSignatureItem)).ToArray();
			if (labels.Length != 0)
			{
				GetNodes().Remove(labels[0]);
			}
		}
		// Nodes are grouped by mode, axes included. OrderNodes puts the first axis first, then the
		// first label, then the rest.
		DrawingNode[] topNodes = OrderNodes((from node in GetNodes()
					  where node.GetMode() == ElementFlags.Top
					  select node).ToArray(), false);
		DrawingNode[] leftNodes = OrderNodes((from node in GetNodes()
					  where node.GetMode() == ElementFlags.Left
					  select node).ToArray(), false);
		DrawingNode[] rightNodes = OrderNodes(GetNodes().Where(PredicateCache.CachedRankThreeRegion ?? (PredicateCache.CachedRankThreeRegion = PredicateCache.Instance.IsRankThreeRegion)).ToArray(), false);
		DrawingNode[] bottomNodes = OrderNodes((from node in GetNodes()
					   where node.GetMode() == ElementFlags.Bottom
					   select node).ToArray(), false);
		Double leftWidth = 0d;
		foreach (DrawingNode node in leftNodes)
		{
			leftWidth += node.MeasureHeight(plotRect.Height);
		}
		// Each stacking call returns one rectangle per node in the same order, so index i pairs
		// them.
		List<WebAlvetor.WordGlue4.Rect> topRects = StackVertically(topArea, topNodes, true);
		for (Int32 i = 0; i < topNodes.Length; i++)
		{
			GetRegions().Add(GetRegionKey(topNodes[i]), topRects[i]);
		}
		List<WebAlvetor.WordGlue4.Rect> leftRects = StackHorizontally(leftArea, leftNodes, true);
		for (Int32 j = 0; j < leftNodes.Length; j++)
		{
			GetRegions().Add(GetRegionKey(leftNodes[j]), leftRects[j]);
		}
		List<WebAlvetor.WordGlue4.Rect> rightRects = StackHorizontally(rightArea, rightNodes, true);
		for (Int32 k = 0; k < rightNodes.Length; k++)
		{
			GetRegions().Add(GetRegionKey(rightNodes[k]), rightRects[k]);
		}
		List<WebAlvetor.WordGlue4.Rect> bottomRects = StackVertically(bottomArea, bottomNodes, true);
		for (Int32 l = 0; l < bottomNodes.Length; l++)
		{
			GetRegions().Add(GetRegionKey(bottomNodes[l]), bottomRects[l]);
		}
		// Snaps each axis band against the plot edge, keeping the thickness from stacking while
		// matching the plot's width or height.
		if (GetRegions().ContainsKey(ResourceStrings.GetString(-1833399763)))
		{
			GetRegions()[ResourceStrings.GetString(-1833399763)] = new WebAlvetor.WordGlue4.Rect(plotRect.X, plotRect.Bottom, plotRect.Width, GetRegions()[ResourceStrings.GetString(-1833399763)].Height);
		}
		if (GetRegions().ContainsKey(ResourceStrings.GetString(-1833399558)))
		{
			GetRegions()[ResourceStrings.GetString(-1833399558)] = new WebAlvetor.WordGlue4.Rect(plotRect.X - GetRegions()[ResourceStrings.GetString(-1833399558)].Width, plotRect.Y, GetRegions()[ResourceStrings.GetString(-1833399558)].Width, plotRect.Height);
		}
		if (GetRegions().ContainsKey(ResourceStrings.GetString(-1833399606)))
		{
			GetRegions()[ResourceStrings.GetString(-1833399606)] = new WebAlvetor.WordGlue4.Rect(plotRect.Right, plotRect.Y, GetRegions()[ResourceStrings.GetString(-1833399606)].Width, plotRect.Height);
		}
		if (GetRegions().ContainsKey(ResourceStrings.GetString(-1833399588)))
		{
			GetRegions()[ResourceStrings.GetString(-1833399588)] = new WebAlvetor.WordGlue4.Rect(plotRect.X, plotRect.Y - GetRegions()[ResourceStrings.GetString(-1833399588)].Height, plotRect.Width, GetRegions()[ResourceStrings.GetString(-1833399588)].Height);
		}
	}

	/// <summary>
	/// Divides the area's height among the items in proportion to their measured heights, so the
	/// pieces fill the area exactly. Zero items return an empty list.
	/// </summary>
	private List<WebAlvetor.WordGlue4.Rect> StackVertically(WebAlvetor.WordGlue4.Rect area, DrawingNode[] items, Boolean fromTop)
	{
		if (items.Length == 0)
		{
			return new List<WebAlvetor.WordGlue4.Rect>();
		}
		Double[] heights = new Double[items.Length];
		Double total = 0d;
		for (Int32 i = 0; i < items.Length; i++)
		{
			heights[i] = items[i].MeasureWidth(area.Width);
			total += heights[i];
		}
		List<WebAlvetor.WordGlue4.Rect> list = new List<WebAlvetor.WordGlue4.Rect>();
		WebAlvetor.WordGlue4.Point point = (fromTop ? new WebAlvetor.WordGlue4.Point(area.Left, area.Top) : new WebAlvetor.WordGlue4.Point(area.Left, area.Bottom));
		for (Int32 j = 0; j < heights.Length; j++)
		{
			// For example, an area 100 high with measurements of 30 and 10 gives 75 and 25. If
			// every measurement is zero, 0/0 yields NaN heights.
			Double height = area.Height * heights[j] / total;
			WebAlvetor.WordGlue4.Point origin = (fromTop ? point : new WebAlvetor.WordGlue4.Point(point.X, point.Y - height));
			list.Add(new WebAlvetor.WordGlue4.Rect(origin, new WebAlvetor.WordGlue4.Size(area.Width, height)));
			Double step = height;
			// When stacking from the bottom, each rectangle's origin is placed one height above
			// the cursor and the cursor moves upward.
			if (!fromTop)
			{
				step *= -1d;
			}
			point = new WebAlvetor.WordGlue4.Point(point.X, point.Y + step);
		}
		return list;
	}

	/// <summary>
	/// Divides the area's width in proportion to the measured widths; for example, an area 200 wide
	/// with 150 and 250 gives 75 and 125. With no items the loops do not run, so it returns an
	/// empty list.
	/// </summary>
	private List<WebAlvetor.WordGlue4.Rect> StackHorizontally(WebAlvetor.WordGlue4.Rect area, DrawingNode[] items, Boolean fromLeft)
	{
		Double[] widths = new Double[items.Length];
		Double total = 0d;
		for (Int32 i = 0; i < items.Length; i++)
		{
			widths[i] = items[i].MeasureHeight(area.Height);
			total += widths[i];
		}
		// The per-item overflow only shifts origins when stacking from the right; with fromLeft
		// true it has no effect.
		Double overflow = ((!(total > area.Width)) ? 0d : ((total - area.Width) / (Double)items.Length));
		List<WebAlvetor.WordGlue4.Rect> list = new List<WebAlvetor.WordGlue4.Rect>();
		WebAlvetor.WordGlue4.Point point = (fromLeft ? new WebAlvetor.WordGlue4.Point(area.Left, area.Top) : new WebAlvetor.WordGlue4.Point(area.Right, area.Top));
		for (Int32 j = 0; j < widths.Length; j++)
		{
			WebAlvetor.WordGlue4.Point origin = (fromLeft ? point : new WebAlvetor.WordGlue4.Point(point.X - widths[j] + overflow, point.Y));
			Double width = area.Width * (widths[j] / total);
			list.Add(new WebAlvetor.WordGlue4.Rect(origin, new WebAlvetor.WordGlue4.Size(width, area.Height)));
			Double step = width;
			if (!fromLeft)
			{
				step *= -1d;
			}
			point = new WebAlvetor.WordGlue4.Point(point.X + step, point.Y);
		}
		return list;
	}

	/// <summary>
	/// Classifies the target against the reference in a fixed order: inside, below, above, left,
	/// right, then a fall-through result.
	/// </summary>
	private String GetRelativePosition(WebAlvetor.WordGlue4.Rect reference, WebAlvetor.WordGlue4.Rect target)
	{
		// With zero tolerance, the subtractions below leave the comparisons unchanged.
		Double tolerance = 0d;
		if (target.X >= reference.X && target.Y >= reference.Y && target.Right <= reference.Right && target.Bottom <= reference.Bottom)
		{
			return ResourceStrings.GetString(-1833386046);
		}
		// Below or above also matches a target that starts at or left of the reference's left edge
		// but reaches past it.
		if (target.Y >= reference.Bottom)
		{
			if (target.X - tolerance >= reference.X && target.Right <= reference.Right)
			{
				return ResourceStrings.GetString(-1833386195);
			}
			if (target.X <= reference.X && target.Right - tolerance > reference.X)
			{
				return ResourceStrings.GetString(-1833386195);
			}
		}
		if (target.Bottom <= reference.Top)
		{
			if (target.X - tolerance >= reference.X && target.Right <= reference.Right)
			{
				return ResourceStrings.GetString(-1833386024);
			}
			if (target.X <= reference.X && target.Right - tolerance > reference.X)
			{
				return ResourceStrings.GetString(-1833386024);
			}
		}
		if (target.Right <= reference.Left && target.Y >= reference.Y && target.Bottom <= reference.Bottom)
		{
			return ResourceStrings.GetString(-1833386208);
		}
		// This test is reached only after the left test fails; a vertically enclosed target that
		// starts at or after the plot's right edge falls here.
		if (target.Left >= reference.Right && target.Y >= reference.Y && target.Bottom <= reference.Bottom)
		{
			return ResourceStrings.GetString(-1833386188);
		}
		return ResourceStrings.GetString(-1833385999);
	}

	/// <summary>
	/// Quarters a margin when the plot leaves too little room on a side that has content; the
	/// spaces come from the plot rectangle, which already includes the bounds offset.
	/// </summary>
	private void AdjustMargins(WebAlvetor.WordGlue4.Rect plotRect, List<DrawingNode> items)
	{
		Double bottomSpace = GetBounds().Height - plotRect.Bottom;
		Double topSpace = plotRect.Y;
		Double leftSpace = plotRect.X;
		Double rightSpace = GetBounds().Width - plotRect.Right;
		Int32 leftCount = items.Where(PredicateCache.CachedRankTwoRegion ?? (PredicateCache.CachedRankTwoRegion = PredicateCache.Instance.IsRankTwoRegion)).Count();
		Int32 rightCount = items.Where(PredicateCache.CachedRankThreeSide ?? (PredicateCache.CachedRankThreeSide = PredicateCache.Instance.IsRankThreeSide)).Count();
		Int32 topCount = items.Where(PredicateCache.CachedRankZero ?? (PredicateCache.CachedRankZero = PredicateCache.Instance.IsRankZero)).Count();
		Double factor = 2.5;
		Double leftRatio = GetHorizontalMargin() / leftSpace;
		// For example, a margin of 50 and a left space of 120 give a ratio of 0.42, above 0.3, so
		// the margin becomes 12.5 when any Left-mode node exists.
		if (leftRatio > 0.3 && leftCount > 0 || rightSpace < factor * GetHorizontalMargin() && rightCount > 0)
		{
			SetHorizontalMargin(GetHorizontalMargin() * 0.25);
		}
		Double bottomRatio = GetVerticalMargin() / bottomSpace;
		// The bottom ratio alone also triggers the change, whether or not any bottom nodes exist.
		if (topSpace < factor * GetVerticalMargin() && topCount > 0 || bottomRatio > 0.3)
		{
			SetVerticalMargin(GetVerticalMargin() * 0.25);
		}
	}

	private DrawingNode[] OrderNodes(DrawingNode[] items, Boolean option)
	{
		ExclusionSet exclusion = new ExclusionSet
		{
			selected = new List<DrawingNode>()
		};
		DrawingNode[] found = items.Where(PredicateCache.CachedFigureOrImage ?? (PredicateCache.CachedFigureOrImage = PredicateCache.Instance.IsFigureOrImage)).ToArray();
		if (found.Length != 0)
		{
			exclusion.selected.Add(found[0]);
		}
		found = items.Where((DrawingNode node) => node.GetType() == typeof(LabelLayout)).ToArray();
		if (found.Length != 0)
		{
			exclusion.selected.Add(found[0]);
		}
		// The remaining nodes keep their input order after the two picks.
		found = items.Where(exclusion.IsNotSelected).ToArray();
		if (found.Length != 0)
		{
			exclusion.selected.AddRange(found.ToList());
		}
		return exclusion.selected.ToArray();
	}

	#endregion
	/// <summary>
	/// The four side predicates exclude axes so that the flowing layout leaves the axes to
	/// LayoutAxes.
	/// </summary>
	bool IsTopContent(DrawingNode node)
	{
		return node.GetMode() == ElementFlags.Top && IsNotAxis(node);
	}

	bool IsBottomContent(DrawingNode node)
	{
		return node.GetMode() == ElementFlags.Bottom && IsNotAxis(node);
	}

	bool IsLeftContent(DrawingNode node)
	{
		return node.GetMode() == ElementFlags.Left && IsNotAxis(node);
	}

	bool IsRightContent(DrawingNode node)
	{
		return node.GetMode() == ElementFlags.Right && IsNotAxis(node);
	}

	bool IsAxis(DrawingNode node)
	{
		return !IsNotAxis(node);
	}
}
