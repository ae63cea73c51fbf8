/*
 * Draws one chart's plot area onto an IRenderingContext. The constructors store the chart type,
 * the value tables, the options and per-series colours, names and outlines. The caller supplies
 * the axes, the anchor geometry, the chart reader and the plot bounds through the setters, and
 * AssignSeriesBrushes has to run before Render, because the drawing routines fetch their fill
 * brushes from seriesBrushes by series or slice index. Render picks a routine by the chart-type
 * string. Most routines turn a value into a pixel as bottom minus (value minus axis minimum) times
 * axis scale. Text size is measured on a 1x1 bitmap Graphics set to 96 dpi. Pie labels are sorted
 * into inside, top, right, bottom and left groups, overlap-checked, given one shared font size,
 * fanned out and tied back to their slices with leader lines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brush = WebAlvetor.WordGlue4.Rendering.Brush;
using Color = WebAlvetor.WordGlue4.Rendering.Color;
using Font = WebAlvetor.WordGlue4.Rendering.Font;
using GraphicsPath = WebAlvetor.WordGlue4.Rendering.GraphicsPath;
using IRenderingContext = WebAlvetor.WordGlue4.Rendering.IRenderingContext;
using Pen = WebAlvetor.WordGlue4.Rendering.Pen;
using Point = WebAlvetor.WordGlue4.Point;
using Rect = WebAlvetor.WordGlue4.Rect;

/// <summary>
/// Keeps all chart state in private fields behind Get/Set pairs, and the rendering code reads that
/// state only through the getters.
/// </summary>
internal sealed class ChartRenderer
{
	/// <summary>
	/// secondaryValues stays unset here. That suits every chart type except bubble and scatter,
	/// which read secondaryValues as their x coordinates.
	/// </summary>
	public ChartRenderer(string chartType, List<List<double>> values, Dictionary<string, string> options, List<Color> seriesColors, List<string> seriesNames, List<Dictionary<string, string>> seriesOutlines)
	{
		this.SetChartType(chartType);
		this.SetValues(values);
		this.SetOptions(options);
		this.SetSeriesNames(seriesNames);
		this.SetSeriesColors(seriesColors);
		this.SetSeriesOutlines(seriesOutlines);
	}

	/// <summary>
	/// Use this overload for charts that pair an x table (secondaryValues) with a y table (values),
	/// as RenderScatter and RenderBubbles expect.
	/// </summary>
	public ChartRenderer(string chartType, List<List<double>> secondaryValues, List<List<double>> values, Dictionary<string, string> options, List<Color> seriesColors, List<string> seriesNames, List<Dictionary<string, string>> seriesOutlines)
	{
		this.SetChartType(chartType);
		this.SetSecondaryValues(secondaryValues);
		this.SetValues(values);
		this.SetOptions(options);
		this.SetSeriesNames(seriesNames);
		this.SetSeriesColors(seriesColors);
		this.SetSeriesOutlines(seriesOutlines);
	}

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

	public AxisRenderer GetPrimaryAxis()
	{
		return this.primaryAxis;
	}

	public void SetPrimaryAxis(AxisRenderer value)
	{
		this.primaryAxis = value;
	}

	public BarAxisLabel GetGeometry()
	{
		return this.geometry;
	}

	public void SetGeometry(BarAxisLabel value)
	{
		this.geometry = value;
	}

	public AxisRenderer GetSecondaryAxis()
	{
		return this.secondaryAxis;
	}

	public void SetSecondaryAxis(AxisRenderer value)
	{
		this.secondaryAxis = value;
	}

	public ChartXmlReader GetChartData()
	{
		return this.chartData;
	}

	public void SetChartData(ChartXmlReader value)
	{
		this.chartData = value;
	}

	public Rect GetPlotBounds()
	{
		return this.plotBounds;
	}

	public void SetPlotBounds(Rect value)
	{
		this.plotBounds = value;
	}

	public Brush[] GetSeriesBrushes()
	{
		return this.seriesBrushes;
	}

	public void SetSeriesBrushes(Brush[] value)
	{
		this.seriesBrushes = value;
	}

	public List<string> GetSeriesNames()
	{
		return this.seriesNames;
	}

	public void SetSeriesNames(List<string> value)
	{
		this.seriesNames = value;
	}

	private List<Color> GetSeriesColors()
	{
		return this.seriesColors;
	}

	private void SetSeriesColors(List<Color> value)
	{
		this.seriesColors = value;
	}

	private List<Dictionary<string, string>> GetSeriesOutlines()
	{
		return this.seriesOutlines;
	}

	private void SetSeriesOutlines(List<Dictionary<string, string>> value)
	{
		this.seriesOutlines = value;
	}

	/// <summary>
	/// Builds one brush per series and records the colours it uses in usedColors, so that charts
	/// sharing the set get distinct colours. Pure white becomes gray so that a series stays visible
	/// on a white page. Every given colour gets a brush, so brush i belongs to colour i.
	/// </summary>
	public void AssignSeriesBrushes(ref HashSet<Color> usedColors)
	{
		List<Brush> list = new List<Brush>();
		foreach (Color color in this.GetSeriesColors())
		{
			Brush brush;
			if (color.R == 255 && color.G == 255 && color.B == 255)
			{
				brush = new Brush(Color.Gray);
			}
			else
			{
				brush = new Brush(color);
			}
			list.Add(brush);
		}
		// A fallback palette that is cycled and darkened when the given series colours are too few
		// for the number of brushes needed.
		System.Drawing.Color[] array = new System.Drawing.Color[]
		{
			System.Drawing.Color.FromArgb(79, 129, 189),
			System.Drawing.Color.FromArgb(192, 80, 77),
			System.Drawing.Color.FromArgb(155, 187, 89),
			System.Drawing.Color.FromArgb(128, 100, 162),
			System.Drawing.Color.FromArgb(75, 172, 198),
			System.Drawing.Color.FromArgb(247, 150, 70),
			System.Drawing.Color.FromArgb(31, 73, 125),
			System.Drawing.Color.AliceBlue,
			System.Drawing.Color.BlueViolet,
			System.Drawing.Color.Fuchsia
		};
		// The number of brushes needed. If the type string does not contain the tested marker,
		// this is one brush per series. Otherwise it is one brush per value of the first series,
		// which matches routines that index brushes by point.
		int num = (this.GetChartType().IndexOf(StringTable.Get(301778762)) == -1) ? this.GetValues().Count : this.GetValues()[0].Count;
		int num2 = 0;
		if (list.Count < num)
		{
			// num3 is how many brushes are still missing and num4 is the brightness factor. Each
			// candidate colour is a palette entry with R, G and B multiplied by num4 and truncated
			// to a byte. For example, (79,129,189) at factor 0.9 becomes (71,116,170).
			int num3 = num - list.Count;
			double num4 = 1.0;
			int num5 = 0;
			while (num5 < num3 && num4 > 0.0)
			{
				Color color2 = Color.FromArgb((byte)(array[(num5 + num2) % array.Length].R * num4), (byte)(array[(num5 + num2) % array.Length].G * num4), (byte)(array[(num5 + num2) % array.Length].B * num4));
				Brush brush2 = new Brush(color2);
				// On a clash with a colour already used by another chart or by this chart, the
				// loop budget grows by one so another candidate is tried, and the factor drops by
				// 0.1. The loop also stops once the factor reaches zero, so the brush array can
				// end up shorter than num.
				if (usedColors.Contains(color2) || this.GetSeriesColors().Contains(color2))
				{
					num3++;
					num4 -= 0.1;
				}
				else
				{
					usedColors.Add(color2);
					list.Add(brush2);
					// This also fires at num5 = 0. As a result, only the first added colour keeps
					// factor 1.0, and palette entries 1 to 9 come out scaled by 0.9. The factor
					// drops again when the index wraps to 10, 20 and so on.
					if (num5 % array.Length == 0)
					{
						num4 -= 0.1;
					}
				}
				num5++;
			}
		}
		else
		{
			// When the given colours are enough, they are registered in usedColors so later charts
			// sharing the set avoid them. A white input is recorded as the gray that replaced it.
			foreach (Brush brush3 in list)
			{
				usedColors.Add(brush3.Color);
			}
		}
		this.SetSeriesBrushes(list.ToArray());
	}

	/// <summary>
	/// A null chart type draws nothing, and so does a type string that matches no branch. For the
	/// first pair of types, the option is read with the dictionary indexer, so that key must be
	/// present or KeyNotFoundException is thrown.
	/// </summary>
	public void Render(IRenderingContext context)
	{
		string text = this.GetChartType();
		if (text == null)
		{
			return;
		}
		if (text == StringTable.Get(301778641) || text == StringTable.Get(301778733))
		{
			if (this.GetOptions()[StringTable.Get(301778630)] == StringTable.Get(301801949))
			{
				this.RenderHorizontalBars(context, this.GetValues());
				return;
			}
			this.RenderColumns(context, this.GetValues());
		}
		else if (text == StringTable.Get(301778748) || text == StringTable.Get(301778716))
		{
			this.RenderPie(context, this.GetValues());
		}
		else if (text == StringTable.Get(301777203))
		{
			this.RenderRadar(context, this.GetValues());
		}
		else if (text == StringTable.Get(301778703) || text == StringTable.Get(301778169))
		{
			this.RenderLines(context, this.GetValues());
		}
		else if (text == StringTable.Get(301777167))
		{
			this.RenderBubbles(context, this.GetSecondaryValues(), this.GetValues());
		}
		else if (text == StringTable.Get(301778153))
		{
			this.RenderArea(context, this.GetValues());
		}
		else if (text == StringTable.Get(301777186))
		{
			this.RenderScatter(context, this.GetSecondaryValues(), this.GetValues());
		}
	}

	private void RenderLines(IRenderingContext context, List<List<double>> series)
	{
		// The category names read here serve as per-series line styles. Missing entries are padded
		// with a default style so that lineStyles[s] exists for every series.
		List<string> lineStyles = this.GetChartData().ReadCategoryNames();
		if (lineStyles.Count < series.Count)
		{
			for (int i = lineStyles.Count; i < series.Count; i++)
			{
				lineStyles.Add(StringTable.Get(301803323));
			}
		}
		// Widths are indexed modulo their count, so fewer widths than series wrap around. A zero
		// width is drawn as 1.0 in the plain path below.
		double[] lineWidths = this.GetChartData().ReadSeriesWidths();
		string grouping = this.GetChartData().ReadNodeValue();
		List<Dictionary<int, double>> indexedValues = this.GetChartData().ReadIndexedValues();
		Rect bounds = this.GetPlotBounds();
		Point origin = new Point(bounds.X, bounds.Y + bounds.Height);
		Point[] anchors = this.GetGeometry().GetAnchors().ToArray();
		// Marker entries are indexed modulo their count, so the list must not be empty. Each entry
		// must hold the shape key and a size that double.Parse accepts.
		List<Dictionary<string, string>> markers = this.GetChartData().ReadDataPoints(this.GetOptions()[StringTable.Get(301778137)]);
		// The grouping is normalised to the plain path in three cases: a single series under the
		// stacking value (nothing to stack), the other grouping value, or no grouping at all.
		if ((grouping == StringTable.Get(301778123) && series.Count == 1) || grouping == StringTable.Get(301778105) || grouping == null)
		{
			grouping = StringTable.Get(301778089);
		}
		if (grouping == StringTable.Get(301778123))
		{
			// Stacking turns each series into a running sum. For example, {1,2} and {3,4} become
			// {1,2} and {4,6}. Each sum row takes the length of the previous row, so later series
			// need at least that many values.
			List<List<double>> stacked = new List<List<double>>();
			stacked.Add(series[0]);
			for (int j = 1; j < series.Count; j++)
			{
				List<double> sums = new List<double>();
				for (int k = 0; k < stacked[j - 1].Count; k++)
				{
					sums.Add(stacked[j - 1][k] + series[j][k]);
				}
				stacked.Add(sums);
			}
			// The summed series are then drawn by the plain-line path as ordinary lines.
			grouping = StringTable.Get(301778089);
			series = stacked;
		}
		if (grouping == StringTable.Get(301778089))
		{
			// A point's y is origin.Y - (value - minimum) * scale. For example, with a bottom of
			// 400, minimum 0 and scale 2, the value 50 lands at y = 300.
			double minimum = this.GetPrimaryAxis().GetMinimum();
			for (int s = 0; s < series.Count; s++)
			{
				// MatchSeriesValues returns the values keyed by category index, and x comes from
				// the anchor at that index. Keys.Min throws on an empty dictionary, so each series
				// needs at least one matched value.
				Dictionary<int, double> indexed = BrushFactory.MatchSeriesValues(indexedValues, series[s]);
				int firstIndex = indexed.Keys.Min();
				Point start = BrushFactory.Snap(anchors[firstIndex].X, origin.Y - (indexed[firstIndex] - minimum) * this.GetPrimaryAxis().GetScale());
				List<List<Point>> segments = new List<List<Point>>();
				List<Point> points = new List<Point>();
				points.Add(start);
				int previous = firstIndex;
				// When there are more indexed values than anchors, the series list itself is drawn
				// in order as a single segment and stops at the last anchor.
				if (indexed.Keys.Count > anchors.Length)
				{
					for (int m = 1; m < series[s].Count; m++)
					{
						if (m == anchors.Length)
						{
							break;
						}
						double y = origin.Y - (series[s][m] - minimum) * this.GetPrimaryAxis().GetScale();
						Point item = BrushFactory.Snap(anchors[m].X, y);
						points.Add(item);
					}
					segments.Add(points);
				}
				else
				{
					// Otherwise, a jump of more than 2 between consecutive category keys closes
					// the current segment and starts a new one, so keys 0,1,2,6,7 split between 2
					// and 6. A segment is kept only if it has at least two points.
					foreach (int key in indexed.Keys)
					{
						if (key - previous > 2)
						{
							previous = key;
							if (points.Count > 1)
							{
								segments.Add(points);
							}
							points = new List<Point>();
						}
						double y2 = origin.Y - (indexed[key] - minimum) * this.GetPrimaryAxis().GetScale();
						Point item2 = BrushFactory.Snap(anchors[key].X, y2);
						points.Add(item2);
						previous = key;
					}
					if (points.Count > 1)
					{
						segments.Add(points);
					}
				}
				// A line width of zero falls back to 1.0, and any other width is used as read.
				Pen pen = (lineWidths[s % lineWidths.Length] == 0.0) ? new Pen(this.GetSeriesBrushes()[s].Color, 1.0) : new Pen(this.GetSeriesBrushes()[s].Color, lineWidths[s % lineWidths.Length]);
				foreach (List<Point> segment in segments)
				{
					BrushFactory.DrawLines(context, pen, segment, lineStyles[s]);
				}
				string markerShape = markers[s % markers.Count][StringTable.Get(301778788)];
				double markerSize = double.Parse(markers[s % markers.Count][StringTable.Get(301797157)]);
				// The outline pen, if the series has one, is thinned to a tenth of the marker
				// size. For example, size 7 gives a 0.7-wide outline.
				Pen outline = this.CreateOutlinePen(this.GetSeriesOutlines()[s]);
				if (outline != null)
				{
					outline.Width = markerSize * 0.1;
				}
				// For the compared marker shape, when the line has a width, the marker is swapped
				// for another shape sized at 1.8 times the line width with no outline. A width of
				// 2 gives a size of 3.6.
				if (markerShape == StringTable.Get(301808875) && lineWidths[s % lineWidths.Length] > 0.0)
				{
					markerShape = StringTable.Get(301778078);
					markerSize = lineWidths[s % lineWidths.Length] * 1.8;
					outline = null;
				}
				// Markers are drawn for every segment, and for a lone last point that forms no
				// segment.
				foreach (Point point in segments.Contains(points) ? segments.SelectMany(seg => seg) : segments.SelectMany(seg => seg).Concat(points))
				{
					BrushFactory.DrawMarker(context, point, this.GetSeriesBrushes()[s], outline, markerShape, markerSize);
				}
				// Points from all segments are flattened into one list so that the trend line,
				// drawn only when its option key exists, fits the whole series.
				points = new List<Point>();
				foreach (List<Point> collection in segments)
				{
					points.AddRange(collection);
				}
				if (this.GetOptions().ContainsKey(StringTable.Get(301778061)))
				{
					BrushFactory.DrawTrendLine(context, points, this.GetOptions()[StringTable.Get(301778045)], outline, StringTable.Get(301803323));
				}
			}
		}
		// Percent-stacked lines: each point is placed by the running sum of the series so far as
		// a share of the column total.
		if (grouping == StringTable.Get(301778025))
		{
			// totals holds the sum of each column across all series. The lengths come from
			// series[0], so every series needs at least that many values.
			double[] totals = new double[series[0].Count];
			for (int n = 0; n < series.Count; n++)
			{
				for (int c = 0; c < series[0].Count; c++)
				{
					totals[c] += series[n][c];
				}
			}
			double[][] heights = new double[series.Count][];
			double[] cumulative = new double[series[0].Count];
			for (int s2 = 0; s2 < series.Count; s2++)
			{
				heights[s2] = new double[series[0].Count];
				for (int c2 = 0; c2 < series[0].Count; c2++)
				{
					cumulative[c2] += series[s2][c2];
					// Each height is the running share times the scale, with no axis minimum. For
					// example, column values 2, 3 and 5 (total 10) sit at shares 0.2, 0.5 and 1.0,
					// so the last series lands at origin.Y - scale.
					heights[s2][c2] = origin.Y - cumulative[c2] / totals[c2] * this.GetPrimaryAxis().GetScale();
				}
			}
			for (int s3 = 0; s3 < heights.Length; s3++)
			{
				Point first = BrushFactory.Snap(anchors[0].X, heights[s3][0]);
				List<Point> line = new List<Point>();
				line.Add(first);
				string shape = markers[s3 % markers.Count][StringTable.Get(301778788)];
				double size = double.Parse(markers[s3 % markers.Count][StringTable.Get(301797157)]);
				for (int c3 = 1; c3 < heights[0].Length; c3++)
				{
					Point item3 = BrushFactory.Snap(anchors[c3].X, heights[s3][c3]);
					line.Add(item3);
				}
				Pen pen2 = new Pen(this.GetSeriesBrushes()[s3].Color, lineWidths[s3 % lineWidths.Length]);
				BrushFactory.DrawLines(context, pen2, line, lineStyles[s3]);
				foreach (Point item4 in line)
				{
					BrushFactory.DrawMarker(context, item4, this.GetSeriesBrushes()[s3], this.CreateOutlinePen(this.GetSeriesOutlines()[s3]), shape, size);
				}
			}
		}
	}

	private void RenderColumns(IRenderingContext context, List<List<double>> series)
	{
		// The slot is the plot width per anchor, and the gap is 3% of a slot. Stacked and percent
		// bars take 75% of a slot. Clustered bars split that 75% among the series: for example, a
		// width of 600 with 10 anchors gives a slot of 60, and 3 series get 15 each.
		double slot = this.GetPlotBounds().Width / this.GetGeometry().GetAnchors().Count;
		double gap = slot * 0.03f;
		this.GetChartData().ReadIndexedValues();
		string grouping = this.GetChartData().ReadNodeValue();
		double barWidth;
		if (grouping == StringTable.Get(301778123) || grouping == StringTable.Get(301778025))
		{
			barWidth = slot * 0.75;
		}
		else
		{
			barWidth = slot * 0.75 / series.Count;
		}
		// When a bar would be narrower than 1.2% of the plot width (7.2 for a width of 600), the
		// gap is dropped and the bars share 90% of the slot instead.
		if (barWidth < this.GetPlotBounds().Width * 0.012f)
		{
			gap = 0.0;
			barWidth = slot * 0.9f / series.Count;
		}
		// Passing null makes the overload read the grouping from the chart data itself.
		this.RenderColumns(context, series, gap, barWidth, null);
	}

	private void RenderColumns(IRenderingContext context, List<List<double>> series, double gap, double barWidth, string grouping)
	{
		if (series == null || series.Count == 0 || this.GetGeometry() == null)
		{
			return;
		}
		List<List<double>> result = new List<List<double>>();
		List<Dictionary<int, double>> indexedValues = this.GetChartData().ReadIndexedValues();
		Point[] anchors = this.GetGeometry().GetAnchors().ToArray();
		// Series longer than the anchor list lose their zero values, and series that end up empty
		// are removed. These RemoveAt calls act on the caller's lists, which when called from
		// Render are the stored values, so the changes persist.
		for (int i = 0; i < series.Count; i++)
		{
			if (series[i].Count > anchors.Length)
			{
				if (series[i] == null)
				{
					continue;
				}
				for (int k = 0; k < series[i].Count; k++)
				{
					if (series[i][k] == 0.0)
					{
						series[i].RemoveAt(k);
						k--;
					}
				}
			}
			if (series[i].Count == 0)
			{
				series.RemoveAt(i);
				i--;
			}
			else
			{
				List<double> row = new List<double>();
				// A series shorter than the anchor list is rebuilt to one value per anchor from
				// indexedValues[i], with 0 where a category has no value. The index i counts after
				// any removed series.
				if (series[i].Count < anchors.Length)
				{
					Dictionary<int, double> indexed = indexedValues[i];
					for (int j = 0; j < anchors.Length; j++)
					{
						if (indexed.ContainsKey(j))
						{
							row.Add(indexed[j]);
						}
						else
						{
							row.Add(0.0);
						}
					}
				}
				else
				{
					foreach (double item in series[i])
					{
						row.Add(item);
					}
				}
				result.Add(row);
			}
		}
		series = result;
		if (grouping == null)
		{
			grouping = this.GetChartData().ReadNodeValue();
		}
		// filled counts the non-zero bars in each category, and placed counts how many of them
		// have already been positioned. Together they size and step each clustered group.
		int categoryCount = series.Max((List<double> row) => row.Count);
		List<int> filled = new List<int>(new int[categoryCount]);
		List<int> placed = new List<int>(new int[categoryCount]);
		for (int s = 0; s < series.Count; s++)
		{
			for (int c = 0; c < series[s].Count; c++)
			{
				if (series[s][c] != 0.0)
				{
					filled[c] = filled[c] + 1;
				}
			}
		}
		Rect bounds = this.GetPlotBounds();
		Point origin = new Point(bounds.X, bounds.Bottom);
		double minimum = this.GetPrimaryAxis().GetMinimum();
		double scale = this.GetPrimaryAxis().GetScale();
		if (grouping == StringTable.Get(301778105) || grouping == StringTable.Get(301778089))
		{
			List<string> labels = new List<string>();
			List<Point> labelPositions = new List<Point>();
			for (int m = 0; m < series.Count; m++)
			{
				for (int n = 0; n < series[m].Count; n++)
				{
					if (n == anchors.Length)
					{
						break;
					}
					// A clustered group is centred on its anchor. For example, with anchor 100, 3
					// filled bars, width 15 and gap 1.8, groupWidth is 50.4 and the bars start at
					// 74.8, 91.6 and 108.4. Zero values do not advance placed.
					double groupWidth = filled[n] * (barWidth + gap);
					double x;
					if (filled[n] == 0)
					{
						x = anchors[n].X;
					}
					else
					{
						x = anchors[n].X - groupWidth / 2.0 + placed[n] * (gap + barWidth);
					}
					if (series[m][n] != 0.0)
					{
						placed[n] = placed[n] + 1;
					}
					double height;
					double top;
					// With a negative minimum, the zero line sits at bottom + minimum * scale. For
					// example, with bottom 400, minimum -10 and scale 2 it is at 380. A value of 5
					// then spans 370 to 380 and a value of -5 spans 380 to 390. With a minimum of
					// zero or more, negative bars get zero height.
					if (series[m][n] < 0.0)
					{
						top = origin.Y + minimum * scale;
						if (minimum < 0.0)
						{
							height = series[m][n] * scale * -1.0;
						}
						else
						{
							height = 0.0;
						}
					}
					else if (minimum < 0.0)
					{
						height = series[m][n] * scale;
						top = origin.Y + minimum * scale - height;
					}
					else
					{
						height = (series[m][n] - minimum) * scale;
						top = origin.Y - height;
					}
					Point topLeft = BrushFactory.Snap(x, top);
					Point size = BrushFactory.Snap(barWidth, height);
					// Each label is anchored at the top centre of its bar and shows the value
					// rounded to 2 decimals. DrawColumnLabels decides whether labels are drawn at
					// all.
					labelPositions.Add(new Point(x + barWidth / 2.0, top));
					labels.Add(Math.Round(series[m][n], 2).ToString());
					Rect rect = new Rect(topLeft.X, topLeft.Y, size.X, size.Y);
					context.DrawRectangle(this.GetSeriesBrushes()[m], this.CreateOutlinePen(this.GetSeriesOutlines()[m]), rect);
				}
			}
			this.DrawColumnLabels(context, labels, labelPositions);
			return;
		}
		if (grouping == StringTable.Get(301778025))
		{
			// In percent mode, each segment's height is its share of the category total times the
			// full plot height, and segments stack upward from the bottom through tops. For
			// example, values 1 and 3 in a plot 200 high give segments of 50 and 150.
			int num10 = 0;
			foreach (List<double> list8 in series)
			{
				num10 = ((list8.Count > num10) ? list8.Count : num10);
			}
			double[] totals = new double[num10];
			for (int s2 = 0; s2 < series.Count; s2++)
			{
				for (int c2 = 0; c2 < series[s2].Count; c2++)
				{
					totals[c2] += series[s2][c2];
				}
			}
			int num14 = 0;
			foreach (List<double> list9 in series)
			{
				num14 = ((list9.Count > num14) ? list9.Count : num14);
			}
			List<double> tops = new List<double>();
			for (int t = 0; t < num14; t++)
			{
				tops.Add(origin.Y);
			}
			for (int s3 = 0; s3 < series.Count; s3++)
			{
				for (int c3 = 0; c3 < series[s3].Count; c3++)
				{
					double x2 = anchors[c3].X - barWidth / 2.0;
					double share = series[s3][c3] / totals[c3];
					double height2 = share * this.GetPlotBounds().Height;
					double top2 = tops[c3] - height2;
					Point topLeft2 = BrushFactory.Snap(x2, top2);
					Point size2 = BrushFactory.Snap(barWidth, height2);
					Rect rect2 = new Rect(topLeft2.X, topLeft2.Y, size2.X, size2.Y);
					context.DrawRectangle(this.GetSeriesBrushes()[s3], this.CreateOutlinePen(this.GetSeriesOutlines()[s3]), rect2);
					tops[c3] = tops[c3] - height2;
				}
			}
			return;
		}
		if (grouping == StringTable.Get(301778123))
		{
			int longest = 0;
			for (int s4 = 0; s4 < series.Count; s4++)
			{
				longest = ((longest > series[s4].Count) ? longest : series[s4].Count);
			}
			// Series that SumsToHundred accepts are redrawn through the percent branch. The
			// grouping is passed explicitly so that ReadNodeValue is not consulted again.
			if (BrushFactory.SumsToHundred(series))
			{
				this.RenderColumns(context, series, gap, barWidth, StringTable.Get(301778025));
				return;
			}
			List<double> stackTops = new List<double>();
			for (int t2 = 0; t2 < longest; t2++)
			{
				stackTops.Add(origin.Y);
			}
			for (int s5 = 0; s5 < series.Count; s5++)
			{
				for (int c5 = 0; c5 < series[s5].Count; c5++)
				{
					if (c5 == anchors.Length)
					{
						break;
					}
					// Stacked bars are centred on the anchor, and stackTops tracks the current top
					// of each category's stack.
					double x3 = anchors[c5].X - barWidth / 2.0;
					// Only the bottom segment is measured from the axis minimum, since the stack
					// starts at the bottom of the plot.
					double height3 = (series[s5][c5] - (s5 == 0 ? minimum : 0.0)) * scale;
					double top3 = stackTops[c5] - height3;
					Point topLeft3 = BrushFactory.Snap(x3, top3);
					Point size3 = BrushFactory.Snap(barWidth, height3);
					Rect rect3 = new Rect(topLeft3.X, topLeft3.Y, size3.X, size3.Y);
					context.DrawRectangle(this.GetSeriesBrushes()[s5], this.CreateOutlinePen(this.GetSeriesOutlines()[s5]), rect3);
					stackTops[c5] = stackTops[c5] - height3;
				}
			}
		}
	}

	private void RenderHorizontalBars(IRenderingContext context, List<List<double>> series)
	{
		// The slot is the plot height per category. Stacked and percent bars get 80% of it, and
		// clustered bars share 75% among the series. The thinness check compares against 1% of the
		// plot width.
		double slot = this.GetPlotBounds().Height / this.GetChartData().ReadCategories().Count;
		double gap = slot * 0.03f;
		string grouping = this.GetChartData().ReadNodeValue();
		double barHeight;
		if (grouping == StringTable.Get(301778123) || grouping == StringTable.Get(301778025))
		{
			barHeight = slot * 0.8f;
		}
		else
		{
			barHeight = slot * 0.75 / series.Count;
		}
		if (barHeight < this.GetPlotBounds().Width * 0.01f)
		{
			gap = 0.0;
			barHeight = slot * 0.8f / series.Count;
		}
		this.RenderHorizontalBars(context, series, gap, barHeight, null);
	}

	private void RenderHorizontalBars(IRenderingContext context, List<List<double>> series, double gap, double barHeight, string grouping)
	{
		// evenCount is the series count rounded down to an even number, and the integer evenCount
		// / 2 centres the offsets. For example, with 3 series the offsets are -1, 0 and 1, each
		// step is gap + barHeight, and the odd count also shifts the bars up by half a bar.
		int evenCount = (series.Count % 2 == 0) ? series.Count : (series.Count - 1);
		int offset = 0;
		if (grouping == null)
		{
			grouping = this.GetChartData().ReadNodeValue();
		}
		Point origin = new Point(this.GetPlotBounds().Left, this.GetPlotBounds().Bottom);
		Point[] anchors = this.GetGeometry().GetAnchors().ToArray();
		// In this grouping, bars grow rightward from the plot's left edge by (value - minimum) *
		// scale. Horizontal bars are drawn without an outline pen.
		if (grouping == StringTable.Get(301778105))
		{
			double minimum = this.GetPrimaryAxis().GetMinimum();
			for (int i = 0; i < series.Count; i++)
			{
				for (int j = 0; j < series[0].Count; j++)
				{
					double position = i - evenCount / 2;
					if (position == 0.5 || position == -0.5)
					{
						offset = 0;
					}
					else
					{
						offset = (int)position;
					}
					double y = ((series.Count % 2 == 0) ? anchors[j].Y : (anchors[j].Y - barHeight / 2.0)) + offset * (gap + barHeight);
					Point topLeft = BrushFactory.Snap(origin.X, y);
					Point size = BrushFactory.Snap((series[i][j] - minimum) * this.GetPrimaryAxis().GetScale(), barHeight);
					Rect rect = new Rect(topLeft.X, topLeft.Y, size.X, size.Y);
					context.DrawRectangle(this.GetSeriesBrushes()[i], null, rect);
				}
			}
			return;
		}
		// In percent mode, each segment's width is its share of the category total times the plot
		// width, and lefts advances to the right by that width for the next series.
		if (grouping == StringTable.Get(301778025))
		{
			int num6 = 0;
			foreach (List<double> list in series)
			{
				num6 = ((list.Count > num6) ? list.Count : num6);
			}
			double[] totals = new double[num6];
			for (int k = 0; k < series.Count; k++)
			{
				for (int l = 0; l < series[k].Count; l++)
				{
					totals[l] += series[k][l];
				}
			}
			int num7 = 0;
			foreach (List<double> list2 in series)
			{
				num7 = ((list2.Count > num7) ? list2.Count : num7);
			}
			List<double> lefts = new List<double>();
			for (int m = 0; m < num7; m++)
			{
				lefts.Add(origin.X);
			}
			for (int n = 0; n < series.Count; n++)
			{
				for (int c = 0; c < series[0].Count; c++)
				{
					double y2 = anchors[c].Y - barHeight / 2.0;
					Point topLeft2 = BrushFactory.Snap(lefts[c], y2);
					double share = series[n][c] / totals[c];
					double width = share * this.GetPlotBounds().Width;
					Point size2 = BrushFactory.Snap(width, barHeight);
					Rect rect2 = new Rect(topLeft2.X, topLeft2.Y, size2.X, size2.Y);
					context.DrawRectangle(this.GetSeriesBrushes()[n], null, rect2);
					lefts[c] += width;
				}
			}
			return;
		}
		// Stacked bars go through the percent branch when SumsToHundred accepts the data.
		// Otherwise only the first series is measured from the axis minimum, and stackLefts tracks
		// each category's right end.
		if (grouping == StringTable.Get(301778123))
		{
			int longest = 0;
			for (int s = 0; s < series.Count; s++)
			{
				longest = ((longest > series[s].Count) ? longest : series[s].Count);
			}
			if (BrushFactory.SumsToHundred(series))
			{
				this.RenderHorizontalBars(context, series, gap, barHeight, StringTable.Get(301778025));
				return;
			}
			double minimum2 = this.GetPrimaryAxis().GetMinimum();
			List<double> stackLefts = new List<double>();
			for (int t = 0; t < longest; t++)
			{
				stackLefts.Add(this.GetPlotBounds().Left);
			}
			for (int s2 = 0; s2 < series.Count; s2++)
			{
				for (int c2 = 0; c2 < series[s2].Count; c2++)
				{
					if (c2 == anchors.Length)
					{
						break;
					}
					double y3 = anchors[c2].Y - barHeight / 2.0;
					Point topLeft3 = BrushFactory.Snap(stackLefts[c2], y3);
					Point size3 = new Point((series[s2][c2] - (s2 == 0 ? minimum2 : 0.0)) * this.GetPrimaryAxis().GetScale(), barHeight);
					Rect rect3 = new Rect(topLeft3.X, topLeft3.Y, BrushFactory.Snap(size3.X), BrushFactory.Snap(size3.Y));
					context.DrawRectangle(this.GetSeriesBrushes()[s2], null, rect3);
					stackLefts[c2] += size3.X;
				}
			}
		}
	}

	private void RenderPie(IRenderingContext context, List<List<double>> series)
	{
		// Slices come from the first series only. The start angle is -90 degrees, which points
		// straight up because y grows downward, plus the rotation option when it is present. For
		// example, a rotation of 30 starts at -60.
		double total = series[0].Sum();
		Rect bounds = this.GetPlotBounds();
		double angle = this.GetOptions().ContainsKey(StringTable.Get(301778004)) ? (double.Parse(this.GetOptions()[StringTable.Get(301778004)]) - 90.0) : -90.0;
		// The radius is half of the smaller plot side, shrunk to 60% when the label option is set
		// and there are fewer than 6 series, which leaves room for outside labels.
		double radius = (this.GetPlotBounds().Width > this.GetPlotBounds().Height) ? (this.GetPlotBounds().Height / 2.0) : (this.GetPlotBounds().Width / 2.0);
		if (this.GetOptions().ContainsKey(StringTable.Get(301777984)) && series.Count < 6)
		{
			radius *= 0.6;
		}
		List<Point> labelPoints = new List<Point>();
		List<double> sweeps = new List<double>();
		for (int i = 0; i < series[0].Count; i++)
		{
			// A slice's sweep is its share of 360 degrees: values 1, 1 and 2 give 90, 90 and 180.
			// Every slice gets at least 1 degree so that tiny values stay visible, which can push
			// the total past 360.
			double sweep = series[0][i] / total * 360.0;
			if (sweep < 1.0)
			{
				sweep = 1.0;
			}
			sweeps.Add(sweep);
			double startX = Math.Cos(Math.PI * angle / 180.0);
			double startY = Math.Sin(Math.PI * angle / 180.0);
			double endX = Math.Cos(Math.PI * (angle + sweep) / 180.0);
			double endY = Math.Sin(Math.PI * (angle + sweep) / 180.0);
			startX *= radius;
			startY *= radius;
			endX *= radius;
			endY *= radius;
			Point center = new Point(bounds.X + bounds.Width / 2.0, bounds.Y + bounds.Height / 2.0);
			Point start = new Point(center.X + startX, center.Y + startY);
			Point end = new Point(center.X + endX, center.Y + endY);
			GraphicsPath graphicsPath = new GraphicsPath();
			// Each wedge is an arc plus the lines centre to start to end, filled without an
			// outline. A thin white line along the end edge then separates it from the next slice.
			graphicsPath.AddArc(angle, angle + sweep, BrushFactory.Snap(center.X), BrushFactory.Snap(center.Y), BrushFactory.Snap(radius), BrushFactory.Snap(radius), 0.0, GraphicsPath.EntryType.Move);
			graphicsPath.AddEntry(GraphicsPath.EntryType.Move, BrushFactory.Snap(center.X, center.Y));
			graphicsPath.AddEntry(GraphicsPath.EntryType.Line, BrushFactory.Snap(start.X, start.Y));
			graphicsPath.AddEntry(GraphicsPath.EntryType.Line, BrushFactory.Snap(end.X, end.Y));
			graphicsPath.AddEntry(GraphicsPath.EntryType.CloseSubpath);
			context.DrawPath(this.GetSeriesBrushes()[i], null, graphicsPath);
			context.DrawLine(new Pen(Color.White, 0.5), BrushFactory.Snap(center.X, center.Y), BrushFactory.Snap(end.X, end.Y));
			// The label anchor is the point on the rim at the middle of the slice's angle.
			Point labelPoint = new Point(center.X + Math.Cos(Math.PI * (angle + sweep / 2.0) / 180.0) * radius, center.Y + Math.Sin(Math.PI * (angle + sweep / 2.0) / 180.0) * radius);
			labelPoints.Add(labelPoint);
			angle += sweep;
		}
		if (this.GetOptions().ContainsKey(StringTable.Get(301777984)))
		{
			// width and height start at the plot size and are cut down toward each label point's
			// distance from the nearest side and vertical plot edges. The result bounds every
			// label's box.
			double width = bounds.Width;
			double height = bounds.Height;
			foreach (Point point in labelPoints)
			{
				if (point.X < bounds.X + bounds.Width / 2.0)
				{
					width = ((width < point.X - bounds.X + bounds.Width / 2.0) ? width : (point.X - bounds.X));
				}
				else
				{
					width = ((width < bounds.Right - point.X) ? width : (bounds.Right - point.X));
				}
				if (point.Y < bounds.Y + bounds.Height / 2.0)
				{
					height = ((height < point.Y - bounds.Y + bounds.Height / 2.0) ? height : (point.Y - bounds.Y));
				}
				else
				{
					height = ((height < bounds.Bottom - point.Y) ? height : (bounds.Bottom - point.Y));
				}
			}
			// BuildPieLabelTexts can rewrite series[0] in place when percentages are requested.
			// Labels are drawn only when it produces some text.
			List<string> labels = this.BuildPieLabelTexts(series[0]);
			if (labels.Count > 0)
			{
				this.DrawPieLabels(context, labels, labelPoints, sweeps, radius, width, height);
			}
		}
	}

	private void RenderScatter(IRenderingContext context, List<List<double>> xValues, List<List<double>> yValues)
	{
		List<Dictionary<string, string>> markers = this.GetChartData().ReadDataPoints(this.GetOptions()[StringTable.Get(301778137)]);
		string style = this.GetChartData().ReadFirstValue();
		List<string> names = this.GetChartData().ReadSeriesNameList();
		double xMinimum = this.GetSecondaryAxis().GetMinimum();
		double yMinimum = this.GetPrimaryAxis().GetMinimum();
		Point origin = (this.GetPrimaryAxis().GetOptions()[StringTable.Get(301777971)] == StringTable.Get(301777957)) ? new Point(this.GetPlotBounds().Left, this.GetPlotBounds().Bottom) : new Point(this.GetPlotBounds().Left, this.GetPlotBounds().Top);
		double direction = (this.GetPrimaryAxis().GetOptions()[StringTable.Get(301777971)] == StringTable.Get(301777957)) ? -1.0 : 1.0;
		for (int i = 0; i < xValues.Count && i < yValues.Count; i++)
		{
			List<Point> points = new List<Point>();
			for (int j = 0; j < xValues[i].Count && j < yValues[i].Count; j++)
			{
				double x = origin.X + (xValues[i][j] - xMinimum) * this.GetSecondaryAxis().GetScale();
				double y = origin.Y + direction * ((yValues[i][j] - yMinimum) * this.GetPrimaryAxis().GetScale());
				Point item = BrushFactory.Snap(x, y);
				points.Add(item);
			}
			string shape = (markers[i][StringTable.Get(301778788)] == null) ? StringTable.Get(301801858) : markers[i][StringTable.Get(301778788)];
			double size;
			if (!double.TryParse(markers[i][StringTable.Get(301797157)], out size))
			{
				size = 9.0;
			}
			if (style == StringTable.Get(301777944) || style == StringTable.Get(301801539))
			{
				if (this.GetOptions().ContainsKey(StringTable.Get(301778061)))
				{
					string lineStyle = (i >= names.Count) ? StringTable.Get(301803323) : names[i];
					BrushFactory.DrawTrendLine(context, points, this.GetOptions()[StringTable.Get(301778045)], new Pen(this.GetSeriesBrushes()[i].Color, 2.0), lineStyle);
				}
				if (BrushFactory.HasVisibleSpan(points))
				{
					BrushFactory.DrawLines(context, new Pen(this.GetSeriesBrushes()[i].Color, 2.0), points, StringTable.Get(301803323));
				}
				if (shape != StringTable.Get(301808875))
				{
					foreach (Point point in points)
					{
						Pen pen = this.CreateOutlinePen(this.GetSeriesOutlines()[i]);
						if (pen != null && pen.Width > size * 0.2)
						{
							pen.Width = size * 0.1;
						}
						BrushFactory.DrawMarker(context, point, this.GetSeriesBrushes()[i], pen, shape, size);
						BrushFactory.DrawMarker(context, point, this.GetSeriesBrushes()[i], null, shape, size);
					}
				}
			}
			else
			{
				if (this.GetOptions()[StringTable.Get(301777931)] == StringTable.Get(301797329))
				{
					double lineWidth = double.Parse(this.GetOptions()[StringTable.Get(301778430)]);
					lineWidth = 7.874015748031496e-05 * lineWidth;
					// A smooth curve needs at least three points. Exactly two points are drawn as a
					// straight line.
					if (BrushFactory.HasVisibleSpan(points) && points.Count >= 3)
					{
						BrushFactory.DrawSmoothCurve(context, points, new Pen(this.GetSeriesBrushes()[i].Color, lineWidth));
					}
					else if (points.Count == 2)
					{
						BrushFactory.DrawLines(context, new Pen(this.GetSeriesBrushes()[i].Color, lineWidth), points, StringTable.Get(301778409));
					}
					if (shape == StringTable.Get(301808875))
					{
						size = lineWidth * 1.8;
					}
				}
				Pen outline = this.CreateOutlinePen(this.GetSeriesOutlines()[i]);
				if (shape == StringTable.Get(301808875))
				{
					shape = StringTable.Get(301778402);
					outline = null;
				}
				foreach (Point point2 in points)
				{
					BrushFactory.DrawMarker(context, point2, this.GetSeriesBrushes()[i], outline, shape, size);
					BrushFactory.DrawMarker(context, point2, this.GetSeriesBrushes()[i], null, shape, size);
				}
				if (this.GetOptions().ContainsKey(StringTable.Get(301778061)))
				{
					BrushFactory.DrawTrendLine(context, points, this.GetOptions()[StringTable.Get(301778045)], new Pen(Color.Black, 0.5), StringTable.Get(301803323));
				}
			}
		}
	}

	public void RenderBubbles(IRenderingContext context, List<List<double>> xValues, List<List<double>> yValues)
	{
		List<List<double>> sizes = this.GetChartData().ReadNumericTable();
		double xMinimum = this.GetSecondaryAxis().GetMinimum();
		double yMinimum = this.GetPrimaryAxis().GetMinimum();
		Point origin = new Point(this.GetPlotBounds().Left, this.GetPlotBounds().Bottom);
		for (int i = 0; i < xValues.Count && i < yValues.Count; i++)
		{
			for (int j = 0; j < xValues[i].Count && j < yValues[i].Count; j++)
			{
				double x = origin.X + (xValues[i][j] - xMinimum) * this.GetSecondaryAxis().GetScale();
				double y = origin.Y - (yValues[i][j] - yMinimum) * this.GetPrimaryAxis().GetScale();
				Point point = BrushFactory.Snap(x, y);
				double width = (sizes[i][j] < 10.0) ? 10.0 : sizes[i][j];
				BrushFactory.DrawMarker(context, point, this.GetSeriesBrushes()[i], null, StringTable.Get(301778078), width);
			}
		}
	}

	private Pen CreateOutlinePen(Dictionary<string, string> outline)
	{
		Pen result = null;
		// An empty outline entry, or one with no width key, means no outline, and null is
		// returned. Otherwise the four colour components must parse as bytes. The width is divided
		// by 12700, so a value of 12700 gives a pen 1.0 wide.
		if (outline.Count > 0 && outline.ContainsKey(StringTable.Get(301778388)))
		{
			result = new Pen(Color.FromArgb(byte.Parse(outline[StringTable.Get(301778372)]), byte.Parse(outline[StringTable.Get(301778356)]), byte.Parse(outline[StringTable.Get(301778340)]), byte.Parse(outline[StringTable.Get(301778324)])), double.Parse(outline[StringTable.Get(301778388)]) * 7.874015748031496e-05);
		}
		return result;
	}

	private void DrawColumnLabels(IRenderingContext context, List<string> labels, List<Point> positions)
	{
		// Labels are drawn only when the label option exists and its value is not the compared off
		// value.
		if (!this.GetOptions().ContainsKey(StringTable.Get(301777984)) || this.GetOptions()[StringTable.Get(301777984)] == StringTable.Get(301793727) || positions.Count == 0 || labels.Count == 0)
		{
			return;
		}
		// The 1x1 bitmap at 96 dpi exists only to provide a Graphics for measuring text, and both
		// objects are disposed when done.
		using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(1, 1))
		{
			bitmap.SetResolution(96f, 96f);
			using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(bitmap))
			{
				double labelWidth = 0.0;
				double labelHeight;
				// A single label gets a fixed 30 by 30 box, since there is no neighbour to measure
				// spacing against.
				if (positions.Count == 1)
				{
					labelWidth = 30.0;
					labelHeight = 30.0;
				}
				else
				{
					int seriesCount = this.GetValues().Count;
					// The box height is the smallest gap between any label point and the plot top,
					// with a floor of 10.
					labelHeight = positions.Min((Point p) => Math.Abs(p.Y - this.GetPlotBounds().Top));
					if (labelHeight < 10.0)
					{
						labelHeight = 10.0;
					}
					// The box width starts as the distance between the first two label points. It
					// is then narrowed to the smallest distance between points that are
					// seriesCount entries apart in the list.
					labelWidth = Math.Abs(positions[1].X - positions[0].X);
					for (int i = 0; i + seriesCount < positions.Count - 1; i++)
					{
						labelWidth = ((labelWidth < Math.Abs(positions[i].X - positions[i + seriesCount].X)) ? labelWidth : Math.Abs(positions[i].X - positions[i + seriesCount].X));
					}
					// If any centred box would cross the plot's left edge, the width becomes twice
					// the smallest distance from a point to that edge.
					if (positions.Any((Point p) => p.X - labelWidth / 2.0 < this.GetPlotBounds().X))
					{
						labelWidth = positions.Min((Point p) => Math.Abs(p.X - this.GetPlotBounds().X)) * 2.0;
					}
				}
				labelWidth = BrushFactory.Snap(labelWidth);
				labelHeight = BrushFactory.Snap(labelHeight);
				TextBlock template = new TextBlock(string.Empty, 0.0, 0.0, labelWidth, labelHeight, new Font(StringTable.Get(301778503), 9.0));
				Font textFont = BrushFactory.FitFont(template, labels, graphics);
				// When the fitted font falls below 5, the labels are cut to whole numbers,
				// truncating toward zero ("12.75" becomes "12"), and the font is fitted again.
				if (textFont.Size < 5.0)
				{
					for (int j = 0; j < labels.Count; j++)
					{
						labels[j] = ((int)double.Parse(labels[j])).ToString();
					}
					textFont = BrushFactory.FitFont(template, labels, graphics);
				}
				for (int k = 0; k < positions.Count; k++)
				{
					// Each label box sits directly above its point and is centred on it
					// horizontally.
					TextBlock label = new TextBlock(labels[k], BrushFactory.Snap(positions[k].X) - labelWidth / 2.0, BrushFactory.Snap(positions[k].Y) - labelHeight, labelWidth, labelHeight, textFont);
					label.FitText(graphics);
					label.Draw(context, graphics, StringTable.Get(301783519), StringTable.Get(301794206));
				}
			}
		}
	}

	private void DrawPieLabels(IRenderingContext context, List<string> labels, List<Point> points, List<double> sweeps, double radius, double maxWidth, double maxHeight)
	{
		Font font = new Font(StringTable.Get(301778503), 9.0);
		System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(1, 1);
		bitmap.SetResolution(96f, 96f);
		System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(bitmap);
		maxWidth = BrushFactory.Snap(maxWidth);
		maxHeight = BrushFactory.Snap(maxHeight);
		radius = BrushFactory.Snap(radius);
		Rect bounds = this.GetPlotBounds();
		Point center = new Point(BrushFactory.Snap(bounds.X + bounds.Width / 2.0), BrushFactory.Snap(bounds.Y + bounds.Height / 2.0));
		// A point counts as a side point when its y lies between 0.85 radius above the centre and
		// 0.87 radius below it. Points outside this band get top or bottom labels.
		Func<Point, bool> isInCenterBand = (Point p) => p.Y >= center.Y - radius * 0.85 && p.Y <= center.Y + radius * 0.87;
		List<TextBlock> inside = new List<TextBlock>();
		List<TextBlock> top = new List<TextBlock>();
		List<TextBlock> right = new List<TextBlock>();
		List<TextBlock> bottom = new List<TextBlock>();
		List<TextBlock> left = new List<TextBlock>();
		List<Point> topPoints = new List<Point>();
		List<Point> rightPoints = new List<Point>();
		List<Point> bottomPoints = new List<Point>();
		List<Point> leftPoints = new List<Point>();
		for (int i = 0; i < points.Count; i++)
		{
			points[i] = BrushFactory.Snap(points[i].X, points[i].Y);
			// At most 2 labels go inside the pie. A label qualifies only if its slice spans at
			// least 28 degrees, there are fewer than 6 slices, the label is narrower than the
			// radius, and it does not come within 10 of the previous inside label.
			if (sweeps[i] >= 28.0 && inside.Count < 2 && points.Count < 6)
			{
				Point p = points[i];
				TextBlock label = new TextBlock(labels[i], p.X, p.Y, maxWidth, maxHeight, font);
				label.FitText(graphics);
				label.WrapLines(graphics);
				Rect size = label.GetBounds();
				Rect placement;
				// Inside labels are pulled inward from the rim. Above the centre the box hangs
				// below the point and below the centre it sits above the point. Inside the band
				// the box extends toward the centre side.
				if (!isInCenterBand(p))
				{
					if (p.Y < center.Y)
					{
						placement = new Rect(p.X - size.Width / 2.0, p.Y, size.Width, size.Height);
					}
					else
					{
						placement = new Rect(p.X - size.Width / 2.0, p.Y - size.Height, size.Width, size.Height);
					}
				}
				else if (p.X < center.X)
				{
					if (p.Y < center.Y)
					{
						placement = new Rect(p.X, p.Y, size.Width, size.Height);
					}
					else
					{
						placement = new Rect(p.X, p.Y - size.Height / 2.0, size.Width, size.Height);
					}
				}
				else if (p.Y < center.Y)
				{
					placement = new Rect(p.X - size.Width, p.Y, size.Width, size.Height);
				}
				else
				{
					placement = new Rect(p.X - size.Width, p.Y - size.Height, size.Width, size.Height);
				}
				if (label.GetBounds().Width < radius)
				{
					if (inside.Count == 0 || !this.Overlaps(label, inside.Last(), 10.0))
					{
						label = new TextBlock(labels[i], placement, font);
						label.FitText(graphics);
						label.WrapLines(graphics);
						inside.Add(label);
						continue;
					}
				}
			}
			// Every label that did not go inside is placed outside the rim. Band points go to the
			// left or right group, and the rest go to the top or bottom, each box extending away
			// from the pie.
			Point point = points[i];
			TextBlock outer = new TextBlock(labels[i], 0.0, 0.0, maxWidth, maxHeight, font);
			outer.FitText(graphics);
			outer.WrapLines(graphics);
			Rect outerSize = outer.GetBounds();
			if (isInCenterBand(point))
			{
				if (point.X < center.X)
				{
					double x = point.X - outerSize.Width;
					// Left labels are clamped so that they never start left of the plot area.
					if (x < BrushFactory.Snap(this.GetPlotBounds().X))
					{
						x = BrushFactory.Snap(this.GetPlotBounds().X);
					}
					outer = new TextBlock(labels[i], new Rect(x, point.Y, outerSize.Width, outerSize.Height), font);
					outer.FitText(graphics);
					left.Add(outer);
					leftPoints.Add(points[i]);
				}
				else
				{
					outer = new TextBlock(labels[i], new Rect(points[i].X, point.Y - outerSize.Height / 2.0, outerSize.Width, outerSize.Height), font);
					outer.FitText(graphics);
					right.Add(outer);
					rightPoints.Add(points[i]);
				}
			}
			else if (point.Y < center.Y)
			{
				outer = new TextBlock(labels[i], new Rect(point.X - outerSize.Width / 2.0, point.Y - outerSize.Height, outerSize.Width, outerSize.Height), font);
				outer.FitText(graphics);
				top.Add(outer);
				topPoints.Add(points[i]);
			}
			else
			{
				outer = new TextBlock(labels[i], new Rect(point.X - outerSize.Width / 2.0, point.Y, outerSize.Width, outerSize.Height), font);
				outer.FitText(graphics);
				bottom.Add(outer);
				bottomPoints.Add(points[i]);
			}
		}
		// The top group is rotated in step with topPoints until its first label is not right of
		// its last. For example, x values 50, 10, 30 become 10, 30, 50.
		while (top.Count > 0 && top[0].GetBounds().X > top.Last().GetBounds().X)
		{
			TextBlock item = top[0];
			top.RemoveAt(0);
			Point item2 = topPoints[0];
			topPoints.RemoveAt(0);
			top.Add(item);
			topPoints.Add(item2);
		}
		List<TextBlock> all = new List<TextBlock>(inside);
		all.AddRange(top);
		all.AddRange(right);
		all.AddRange(bottom);
		all.AddRange(left);
		// All labels then share the smallest fitted font size. All is never empty here, because
		// every label was added to exactly one group.
		double minSize = all.Min((TextBlock label) => label.GetFont().Size);
		font = new Font(StringTable.Get(301778503), minSize);
		System.Drawing.Font systemFont = new System.Drawing.Font(StringTable.Get(301778503), (float)minSize);
		top.ForEach(delegate(TextBlock label)
		{
			this.ApplyLabelFont(label, graphics, font, systemFont);
		});
		right.ForEach(delegate(TextBlock label)
		{
			this.ApplyLabelFont(label, graphics, font, systemFont);
		});
		bottom.ForEach(delegate(TextBlock label)
		{
			this.ApplyLabelFont(label, graphics, font, systemFont);
		});
		left.ForEach(delegate(TextBlock label)
		{
			this.ApplyLabelFont(label, graphics, font, systemFont);
		});
		inside.ForEach(delegate(TextBlock label)
		{
			this.ApplyLabelFont(label, graphics, font, systemFont);
		});
		// After the side groups are rearranged, the inside list is reused to collect every label
		// so that each is drawn once.
		this.ArrangeSideLabels(context, ref right, rightPoints, StringTable.Get(301801636));
		this.ArrangeSideLabels(context, ref left, leftPoints, StringTable.Get(301801718));
		this.ArrangeVerticalLabels(context, ref top, topPoints, StringTable.Get(301801478));
		this.ArrangeVerticalLabels(context, ref bottom, bottomPoints, StringTable.Get(301801976));
		inside.AddRange(top);
		inside.AddRange(right);
		inside.AddRange(bottom);
		inside.AddRange(left);
		foreach (TextBlock label in inside)
		{
			label.Draw(context, graphics, StringTable.Get(301783519), StringTable.Get(301796342));
		}
	}

	private void ApplyLabelFont(TextBlock label, System.Drawing.Graphics graphics, Font font, System.Drawing.Font systemFont)
	{
		label.SetFont(font);
		label.SetSystemFont(systemFont);
		label.WrapLines(graphics);
		// The line height is the font size times the family's line spacing divided by its em
		// height. For example, 9 × 2400 / 2048 is about 10.55.
		double lineHeight = systemFont.Size * systemFont.FontFamily.GetLineSpacing(systemFont.Style) / systemFont.FontFamily.GetEmHeight(systemFont.Style);
		// A label with no wrapped lines, or with just one, still counts as one line, so the box
		// never collapses to zero height.
		int lineCount = (label.GetLines() == null || label.GetLines().Count < 2) ? 1 : label.GetLines().Count;
		label.SetBounds(new Rect(label.GetBounds().X, label.GetBounds().Y, label.GetBounds().Width, lineHeight * lineCount));
	}

	private void ArrangeSideLabels(IRenderingContext context, ref List<TextBlock> labels, List<Point> points, string side)
	{
		bool overlapping = false;
		List<TextBlock> group = new List<TextBlock>();
		List<Point> groupPoints = new List<Point>();
		double margin = 5.0;
		bool inRun = false;
		// Overlapping neighbours start or extend a run in group, and a run's first label is added
		// only once. After the first overlap, the margin becomes that label's height. When a run
		// ends, a label within 1.5 heights of the group's last entry also joins.
		for (int i = 0; i < labels.Count - 1; i++)
		{
			if (this.Overlaps(labels[i], labels[i + 1], margin))
			{
				overlapping = true;
				if (!inRun)
				{
					group.Add(labels[i]);
					groupPoints.Add(points[i]);
				}
				group.Add(labels[i + 1]);
				groupPoints.Add(points[i + 1]);
				margin = labels[i].GetBounds().Height;
				inRun = true;
			}
			else if (group.Count > 1)
			{
				inRun = false;
				TextBlock last = group.Last();
				double distance = Math.Sqrt(Math.Pow(last.GetBounds().X - labels[i].GetBounds().X, 2.0) + Math.Pow(last.GetBounds().Y - labels[i].GetBounds().Y, 2.0));
				if (!group.Contains(labels[i]) && distance < labels[i].GetBounds().Height * 1.5)
				{
					group.Add(labels[i]);
					groupPoints.Add(points[i]);
				}
			}
		}
		// The final label joins if it overlaps the group's last label and carries different text.
		if (group.Count > 0 && this.Overlaps(labels[labels.Count - 1], group.Last(), 5.0) && labels.Last().GetText() != group.Last().GetText())
		{
			group.Add(labels[labels.Count - 1]);
			groupPoints.Add(points[points.Count - 1]);
		}
		// When more than 70% of the labels wrap onto several lines, the whole side is rearranged.
		// For example, 8 of 10 qualifies because 8 > 7.
		if (labels.Count((TextBlock label) => label.GetLines() != null && label.GetLines().Count > 1) > labels.Count * 0.7)
		{
			group = labels;
			groupPoints = points;
		}
		// Labels move only if at least one adjacent pair overlapped. Otherwise they keep their
		// initial boxes and get no leader lines.
		if (overlapping)
		{
			bool rightSide = side == StringTable.Get(301801636);
			double halfHeightSum = group.Sum((TextBlock label) => label.GetBounds().Height / 2.0);
			// The group is compact when the spread of its tops is smaller than half its summed
			// heights minus 5. On the right side both branches compute the same starting y.
			bool compact = group.Max((TextBlock label) => label.GetBounds().Y) - group.Min((TextBlock label) => label.GetBounds().Y) < group.Sum((TextBlock label) => label.GetBounds().Height / 2.0) - 5.0;
			double y;
			double x;
			if (rightSide)
			{
				if (compact)
				{
					y = (group.Min((TextBlock label) => label.GetBounds().Y) + group.Max((TextBlock label) => label.GetBounds().Y)) / 2.0 - halfHeightSum / 2.0;
				}
				else
				{
					y = (group.Min((TextBlock label) => label.GetBounds().Y) + group.Max((TextBlock label) => label.GetBounds().Y)) / 2.0 - halfHeightSum / 2.0;
				}
				// Right-side labels end at the plot's right edge plus 20% of the first label's
				// width and are stacked downward. Left-side labels start near the plot's left edge
				// and are stacked upward from y.
				x = BrushFactory.Snap(this.GetPlotBounds().Right);
				x += group[0].GetBounds().Width * 0.2;
			}
			else
			{
				if (compact)
				{
					y = (group.Max((TextBlock label) => label.GetBounds().Y) + group.Min((TextBlock label) => label.GetBounds().Y)) / 2.0 + halfHeightSum / 2.0;
				}
				else
				{
					y = group.Max((TextBlock label) => label.GetBounds().Y);
				}
				x = BrushFactory.Snap(this.GetPlotBounds().X);
				x -= group[0].GetBounds().Width * 0.1;
			}
			Point location = new Point(x, y);
			this.LayoutVertically(ref group, location, rightSide);
			for (int j = 0; j < group.Count; j++)
			{
				// groupPoints was appended in step with group, so each leader line joins a label
				// to its own slice point.
				this.DrawLeaderLine(context, group[j], groupPoints[j], side);
			}
		}
	}

	private void ArrangeVerticalLabels(IRenderingContext context, ref List<TextBlock> labels, List<Point> points, string side)
	{
		bool overlapping = false;
		List<TextBlock> group = new List<TextBlock>();
		List<Point> groupPoints = new List<Point>();
		for (int i = 0; i < labels.Count - 1; i++)
		{
			// An overlapping pair is added together, and i skips past the partner so that it is
			// not tested again as a first element.
			if (this.Overlaps(labels[i], labels[i + 1], 5.0))
			{
				overlapping = true;
				group.Add(labels[i]);
				group.Add(labels[i + 1]);
				groupPoints.Add(points[i]);
				groupPoints.Add(points[i + 1]);
				i++;
			}
			else if (group.Count > 1)
			{
				TextBlock last = group.Last();
				double distance = Math.Sqrt(Math.Pow(last.GetBounds().X - labels[i].GetBounds().X, 2.0) + Math.Pow(last.GetBounds().Y - labels[i].GetBounds().Y, 2.0));
				if (distance < labels[i].GetBounds().Height * 1.5)
				{
					group.Add(labels[i]);
					groupPoints.Add(points[i]);
				}
			}
		}
		// The final label joins if it overlaps the group's last label and sits at a different x.
		if (group.Count > 0 && this.Overlaps(labels[labels.Count - 1], group.Last(), 5.0))
		{
			if (labels.Last().GetBounds().X != group.Last().GetBounds().X)
			{
				group.Add(labels[labels.Count - 1]);
				groupPoints.Add(points[points.Count - 1]);
			}
		}
		if (overlapping)
		{
			bool above = side == StringTable.Get(301801478);
			// The row is centred on the group's horizontal span. A top row shifts left by half the
			// summed widths and runs forward, raised by 0.75 of the tallest label. A bottom row
			// shifts right by half the widths and runs backward.
			double x = (group.Min((TextBlock label) => label.GetBounds().X) + group.Max((TextBlock label) => label.GetBounds().Right)) / 2.0;
			double y;
			if (above)
			{
				x -= group.Sum((TextBlock label) => label.GetBounds().Width / 2.0);
				y = (group.Max((TextBlock label) => label.GetBounds().Bottom) + BrushFactory.Snap(this.GetPlotBounds().Y)) / 2.0 - group.Max((TextBlock label) => label.GetBounds().Height) * 0.75;
			}
			else
			{
				x += group.Sum((TextBlock label) => label.GetBounds().Width / 2.0);
				y = (group.Max((TextBlock label) => label.GetBounds().Y) + BrushFactory.Snap(this.GetPlotBounds().Bottom)) / 2.0;
			}
			Point location = new Point(x, y);
			this.LayoutHorizontally(ref group, location, above);
			for (int j = 0; j < group.Count; j++)
			{
				this.DrawLeaderLine(context, group[j], groupPoints[j], side);
			}
		}
	}

	/// <summary>
	/// Going forward, each label is placed at the current x and x then advances by its width. Going
	/// backward, x first steps left and the label is placed there. For example, widths 20 and 30
	/// from x = 100 give 100 and 120 forward, and 80 and 50 backward.
	/// </summary>
	private void LayoutHorizontally(ref List<TextBlock> labels, Point location, bool forward)
	{
		for (int i = 0; i < labels.Count; i++)
		{
			if (forward)
			{
				labels[i].SetBounds(new Rect(location.X, location.Y, labels[i].GetBounds().Width, labels[i].GetBounds().Height));
				location = new Point(location.X + labels[i].GetBounds().Width, location.Y);
			}
			else
			{
				location = new Point(location.X - labels[i].GetBounds().Width, location.Y);
				labels[i].SetBounds(new Rect(location.X, location.Y, labels[i].GetBounds().Width, labels[i].GetBounds().Height));
			}
		}
	}

	/// <summary>
	/// Going downward, the labels' right edges line up at location.X and each label sits below the
	/// previous one. Going upward, each label starts at location.X. The next label rises by its own
	/// height, and its x is this label's old left minus twice its width, but never less than the
	/// current x.
	/// </summary>
	private void LayoutVertically(ref List<TextBlock> labels, Point location, bool downward)
	{
		for (int i = 0; i < labels.Count; i++)
		{
			if (downward)
			{
				double x = location.X - labels[i].GetBounds().Width;
				labels[i].SetBounds(new Rect(x, location.Y, labels[i].GetBounds().Width, labels[i].GetBounds().Height));
				location = new Point(location.X, location.Y + labels[i].GetBounds().Height);
			}
			else
			{
				double x2 = labels[i].GetBounds().X - 2.0 * labels[i].GetBounds().Width;
				if (x2 < location.X)
				{
					x2 = location.X;
				}
				labels[i].SetBounds(new Rect(location.X, location.Y, labels[i].GetBounds().Width, labels[i].GetBounds().Height));
				if (i < labels.Count - 1)
				{
					location = new Point(x2, location.Y - labels[i + 1].GetBounds().Height);
				}
			}
		}
	}

	/// <summary>
	/// A 3-unit stub leaves the label edge that faces the pie, and a second line joins the stub to
	/// the slice point. For multi-line labels the stub lies inside the box instead of outside it.
	/// </summary>
	private void DrawLeaderLine(IRenderingContext context, TextBlock label, Point anchor, string side)
	{
		Point start;
		Point end;
		double length = 3.0;
		bool multiLine = label.GetLines() != null && label.GetLines().Count > 1;
		Rect box = label.GetBounds();
		if (side == StringTable.Get(301801478))
		{
			if (multiLine)
			{
				start = new Point(box.X + box.Width / 2.0, box.Bottom - length);
				end = new Point(box.X + box.Width / 2.0, box.Bottom);
			}
			else
			{
				start = new Point(box.X + box.Width / 2.0, box.Bottom);
				end = new Point(box.X + box.Width / 2.0, box.Bottom + length);
			}
		}
		else if (side == StringTable.Get(301801636))
		{
			// The right-side line is skipped when the box starts left of the anchor and the anchor
			// is within one box height of the box's nearer top or bottom edge.
			double nearY = (box.Y >= anchor.Y) ? box.Y : box.Bottom;
			if (box.X < anchor.X && box.Height > Math.Abs(nearY - anchor.Y))
			{
				return;
			}
			if (multiLine)
			{
				start = new Point(box.X, box.Y + box.Height / 2.0);
				end = new Point(box.X - length, box.Y + box.Height / 2.0);
			}
			else
			{
				start = new Point(box.X, box.Y + box.Height / 2.0);
				end = new Point(box.X - length, box.Y + box.Height / 2.0);
			}
		}
		else if (side == StringTable.Get(301801976))
		{
			// The bottom line is skipped when the box sits less than 6 below the anchor and
			// overlaps it vertically.
			if (box.Y - anchor.Y < 2.0 * length && Math.Abs(anchor.Y - box.Y) < box.Height)
			{
				return;
			}
			if (multiLine)
			{
				start = new Point(box.X + box.Width / 2.0, box.Top + length);
				end = new Point(box.X + box.Width / 2.0, box.Top);
			}
			else
			{
				start = new Point(box.X + box.Width / 2.0, box.Top);
				end = new Point(box.X + box.Width / 2.0, box.Top - length);
			}
		}
		else
		{
			// For the remaining side, the line is skipped when the box's right edge is within 6 of
			// the anchor and the anchor is vertically close to the box.
			double nearY2 = (box.Y >= anchor.Y) ? box.Y : box.Bottom;
			if (anchor.X - box.Right < 2.0 * length && box.Height > Math.Abs(nearY2 - anchor.Y))
			{
				return;
			}
			if (multiLine)
			{
				start = new Point(box.Right - length, box.Y + box.Height / 2.0);
				end = new Point(box.Right, box.Y + box.Height / 2.0);
			}
			else
			{
				start = new Point(box.Right, box.Y + box.Height / 2.0);
				end = new Point(box.Right + length, box.Y + box.Height / 2.0);
			}
		}
		Pen pen = new Pen(Color.Black, 0.5);
		context.DrawLine(pen, start, end);
		context.DrawLine(pen, end, anchor);
	}

	private List<string> BuildPieLabelTexts(List<double> values)
	{
		List<string> list = new List<string>();
		// Series names come first when their option is set. The percent and value options then
		// either produce the text on their own or append to the names. Only list.Count entries are
		// combined, so the number of names governs the count.
		if (this.GetOptions().ContainsKey(StringTable.Get(301778308)))
		{
			foreach (string item in this.GetSeriesNames())
			{
				list.Add(item);
			}
		}
		if (this.GetOptions().ContainsKey(StringTable.Get(301778294)))
		{
			// In percent mode, values that are all below 1 are treated as fractions and multiplied
			// by 100. Otherwise each value becomes its share of the sum, so 1 and 3 become 25 and
			// 75. Either way, values is changed in place.
			if (values.All((double a) => a < 1.0))
			{
				for (int i = 0; i < values.Count; i++)
				{
					values[i] *= 100.0;
				}
			}
			else
			{
				double total = values.Sum();
				for (int j = 0; j < values.Count; j++)
				{
					values[j] = values[j] / total * 100.0;
				}
			}
			if (list.Count == 0)
			{
				foreach (double value in values)
				{
					list.Add(string.Format(StringTable.Get(301778272), Math.Round(value, 2)));
				}
			}
			else
			{
				for (int k = 0; k < list.Count; k++)
				{
					list[k] = string.Format(StringTable.Get(301778261), list[k], Math.Round(values[k], 2));
				}
			}
		}
		// The value option applies only without the percent option. Fractions below 1 are shown
		// times 100 with a suffix, and other values are shown rounded to 2 decimals. A separator
		// joins them to any names.
		if (this.GetOptions().ContainsKey(StringTable.Get(301778250)) && !this.GetOptions().ContainsKey(StringTable.Get(301778294)))
		{
			if (values.All((double g) => g < 1.0))
			{
				if (list.Count == 0)
				{
					foreach (double num2 in values)
					{
						list.Add(Math.Round(num2 * 100.0, 2).ToString() + StringTable.Get(301784002));
					}
				}
				else
				{
					for (int l = 0; l < list.Count; l++)
					{
						list[l] = list[l] + StringTable.Get(301781826) + Math.Round(values[l] * 100.0, 2).ToString() + StringTable.Get(301784002);
					}
				}
			}
			else if (list.Count == 0)
			{
				foreach (double num3 in values)
				{
					list.Add(Math.Round(num3, 2).ToString());
				}
			}
			else
			{
				for (int m = 0; m < list.Count; m++)
				{
					list[m] = list[m] + StringTable.Get(301781826) + Math.Round(values[m], 2).ToString();
				}
			}
		}
		return list;
	}

	private bool Overlaps(TextBlock first, TextBlock second, double margin)
	{
		// A box overlap test that widens the comparison by margin, with branches by which box lies
		// further left and higher. For example, with margin 5, boxes (0,0,20,10) and (22,0,…)
		// count as overlapping because 20 + 5 > 22.
		if (first.GetBounds().X - margin <= second.GetBounds().X)
		{
			if (first.GetBounds().Y - margin <= second.GetBounds().Y)
			{
				if (first.GetBounds().Right + margin > second.GetBounds().Left)
				{
					return first.GetBounds().Bottom + margin > second.GetBounds().Top;
				}
				return false;
			}
			if (first.GetBounds().Right + margin > second.GetBounds().Left)
			{
				return second.GetBounds().Bottom + margin > first.GetBounds().Top;
			}
			return false;
		}
		if (first.GetBounds().Y - margin < second.GetBounds().Y)
		{
			if (second.GetBounds().Right + margin > first.GetBounds().Left - margin)
			{
				return first.GetBounds().Bottom > second.GetBounds().Top - margin;
			}
			return false;
		}
		if (second.GetBounds().Right + margin > first.GetBounds().Left - margin)
		{
			return second.GetBounds().Bottom > first.GetBounds().Top - margin;
		}
		return false;
	}

	public List<List<double>> GetExpandedValues()
	{
		// For chart types whose string contains either tested marker, and whose grouping is not
		// one of the two plain values, each series is rebuilt to max + 1 entries from its indexed
		// values. For example, keys {0,2} give [v0, 0, v2]. The indexed list needs one entry per
		// series.
		if (this.GetChartType().IndexOf(StringTable.Get(301778641)) != -1 || this.GetChartType().IndexOf(StringTable.Get(301778169)) != -1)
		{
			string text = this.GetChartData().ReadNodeValue();
			if (text == StringTable.Get(301778089) || text == StringTable.Get(301778105))
			{
				return this.GetValues();
			}
			List<Dictionary<int, double>> list = this.GetChartData().ReadIndexedValues();
			int max = list.Max((Dictionary<int, double> indexed) => indexed.Max((KeyValuePair<int, double> pair) => pair.Key));
			List<List<double>> result = new List<List<double>>();
			for (int i = 0; i < this.GetValues().Count; i++)
			{
				result.Add(new List<double>(max));
				for (int j = 0; j <= max; j++)
				{
					if (list[i].ContainsKey(j))
					{
						result[i].Add(list[i][j]);
					}
					else
					{
						result[i].Add(0.0);
					}
				}
			}
			return result;
		}
		return this.GetValues();
	}

	private void RenderArea(IRenderingContext context, List<List<double>> series)
	{
		// When the tested node holds the stacking value, the series become running sums, built the
		// same way as for stacked lines.
		if (this.GetChartData().ReadNodeValue(StringTable.Get(301778232)) == StringTable.Get(301778123))
		{
			List<List<double>> list = new List<List<double>>();
			list.Add(series[0]);
			for (int i = 1; i < series.Count; i++)
			{
				List<double> values = new List<double>();
				for (int j = 0; j < list[i - 1].Count; j++)
				{
					values.Add(list[i - 1][j] + series[i][j]);
				}
				list.Add(values);
			}
			series = list;
		}
		double minimum = this.GetPrimaryAxis().GetMinimum();
		double scale = this.GetPrimaryAxis().GetScale();
		// Series are filled from last to first. With stacking, the later series have the larger
		// sums, so drawing them first leaves each lower band painted on top and visible.
		for (int k = series.Count - 1; k >= 0; k--)
		{
			Brush brush = this.GetSeriesBrushes()[k];
			GraphicsPath graphicsPath = new GraphicsPath();
			Point baseline;
			// When the axis minimum is negative, the area closes onto the zero line at bottom +
			// minimum * scale instead of the plot bottom.
			if (this.GetPrimaryAxis().GetMinimum() < 0.0)
			{
				baseline = BrushFactory.Snap(this.GetPlotBounds().X, this.GetPlotBounds().Bottom + this.GetPrimaryAxis().GetMinimum() * this.GetPrimaryAxis().GetScale());
			}
			else
			{
				baseline = BrushFactory.Snap(this.GetPlotBounds().X, this.GetPlotBounds().Bottom);
			}
			Point[] array = this.GetGeometry().GetAnchors().ToArray();
			graphicsPath.AddEntry(GraphicsPath.EntryType.Move, baseline);
			for (int l = 0; l < array.Length && l < series[k].Count; l++)
			{
				Point point = BrushFactory.Snap(array[l].X, this.GetPlotBounds().Bottom - (series[k][l] - minimum) * scale);
				graphicsPath.AddEntry(GraphicsPath.EntryType.Line, point);
			}
			// The closing edge drops from the path's rightmost x back to the baseline, which seals
			// the polygon however many anchors the series covered.
			double right = graphicsPath.Entries.Max((entry) => entry.Points.Max((Point p) => p.X));
			if (this.GetPrimaryAxis().GetMinimum() < 0.0)
			{
				baseline = new Point(right, BrushFactory.Snap(this.GetPlotBounds().Bottom + this.GetPrimaryAxis().GetMinimum() * this.GetPrimaryAxis().GetScale()));
			}
			else
			{
				baseline = new Point(right, BrushFactory.Snap(this.GetPlotBounds().Bottom));
			}
			graphicsPath.AddEntry(GraphicsPath.EntryType.Line, baseline);
			graphicsPath.AddEntry(GraphicsPath.EntryType.CloseSubpath);
			context.DrawPath(brush, null, graphicsPath);
		}
	}

	private void RenderRadar(IRenderingContext context, List<List<double>> series)
	{
		Rect area = BrushFactory.Snap(this.GetPlotBounds());
		// The radar uses the central 70% of the plot in each direction, and its radius is half of
		// the smaller side.
		double width = area.Width * 0.7;
		double height = area.Height * 0.7;
		area = new Rect(area.X + area.Width / 2.0 - width / 2.0, area.Y + area.Height / 2.0 - height / 2.0, width, height);
		double radius = (area.Width > area.Height) ? (area.Height / 2.0) : (area.Width / 2.0);
		// The range is {radius / maximum, minimum, maximum} over all series. For example, a
		// maximum of 50 with radius 100 gives a factor of 2.
		double[] range = this.GetRadarRange(radius, series);
		double scaleFactor = range[0];
		double minimum = range[1];
		double maximum = range[2];
		Point center = new Point(area.X + area.Width / 2.0, area.Y + area.Height / 2.0);
		double gridRadius = this.DrawRadarGrid(context, center, radius, minimum, maximum);
		List<Dictionary<string, string>> markers = this.GetChartData().ReadDataPoints(StringTable.Get(301778218));
		int spokeCount = series.Max((List<double> row) => row.Count);
		List<Point> spokes = this.GetRadarSpokes(center, radius, spokeCount);
		for (int i = 0; i < series.Count; i++)
		{
			List<Point> points = new List<Point>();
			for (int j = 0; j < series[i].Count; j++)
			{
				Point point = this.ProjectRadarPoint(center, spokes[j], radius, series[i][j], scaleFactor);
				points.Add(point);
			}
			// Repeating the first point closes the polygon. Its pen uses the raw series colour
			// rather than the brush, so a white input is not swapped for gray here.
			points.Add(points[0]);
			Pen pen = new Pen(this.GetSeriesColors()[i], 1.0);
			BrushFactory.DrawLines(context, pen, points, StringTable.Get(301803323));
			if (markers.Count > 0)
			{
				string shape = markers[i % markers.Count][StringTable.Get(301778788)];
				if (shape != StringTable.Get(301808875))
				{
					double size = double.Parse(markers[i % markers.Count][StringTable.Get(301797157)]);
					foreach (Point marker in points)
					{
						BrushFactory.DrawMarker(context, marker, this.GetSeriesBrushes()[i], null, shape, size);
					}
				}
			}
		}
		// Category labels sit on spokes at the returned outer grid radius rather than the plot
		// radius.
		List<string> categories = this.GetChartData().ReadCategoryTables()[0];
		if (categories.Count > 0)
		{
			this.DrawRadarCategoryLabels(context, this.GetRadarSpokes(center, gridRadius, spokeCount), area, center, categories);
		}
	}

	private double[] GetRadarRange(double radius, List<List<double>> series)
	{
		double num = series[0].Max();
		double num2 = series[0].Min();
		foreach (List<double> list in series)
		{
			double num3 = list.Max();
			if (num3 > num)
			{
				num = num3;
			}
			num3 = list.Min();
			if (num3 < num2)
			{
				num2 = num3;
			}
		}
		// radius / maximum is the factor that ProjectRadarPoint multiplies each value by. Its
		// minimum and maximum also bound the grid rings.
		return new double[]
		{
			radius / num,
			num2,
			num
		};
	}

	private Point ProjectRadarPoint(Point center, Point spoke, double radius, double value, double scaleFactor)
	{
		double num = spoke.X - center.X;
		double num2 = spoke.Y - center.Y;
		// A point is placed along its spoke at (value × factor + 1) / radius of the spoke's
		// length. For example, with radius 100, factor 2 and value 25, it lands at 0.51 of the
		// spoke, 51 units out.
		double num3 = (value * scaleFactor + 1.0) / radius;
		return new Point(center.X + num * num3, center.Y + num2 * num3);
	}

	private List<Point> GetRadarSpokes(Point center, double radius, int count)
	{
		List<Point> list = new List<Point>();
		// The step is an integer division of 360, so 7 spokes get 51 degrees each. Spokes start
		// pointing right and turn clockwise on screen because y grows downward. A count of zero
		// throws.
		double num = (double)(360 / count);
		double num2 = 0.0;
		for (int i = 0; i < count; i++)
		{
			double num3 = Math.Cos(Math.PI * num2 / 180.0);
			double num4 = Math.Sin(Math.PI * num2 / 180.0);
			Point item = new Point(center.X + radius * num3, center.Y + radius * num4);
			list.Add(item);
			num2 += num;
		}
		return list;
	}

	private void DrawRadarCategoryLabels(IRenderingContext context, List<Point> points, Rect area, Point center, List<string> names)
	{
		System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(1, 1);
		bitmap.SetResolution(96f, 96f);
		System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(bitmap);
		// The label height divides the area by half the spoke count using integer division. The
		// width is the room right of the rightmost spoke point. Negative results fall back to 20.
		double height = area.Height / (points.Count / 2);
		double width = area.Right - points.Max((Point p) => p.X);
		width = ((width < 0.0) ? 20.0 : width);
		height = ((height < 0.0) ? 20.0 : height);
		List<TextBlock> list = new List<TextBlock>();
		Font font = new Font(StringTable.Get(301778503), 9.0);
		for (int i = 0; i < points.Count; i++)
		{
			TextBlock label = new TextBlock(names[i], 0.0, 0.0, width, height, font);
			label.FitText(graphics);
			label.WrapLines(graphics);
			Point point = points[i];
			// Labels left of the centre are shifted left by their width, and labels above it are
			// shifted up by their height, so each box extends away from the radar.
			if (point.X < center.X)
			{
				point.X = point.X - label.GetBounds().Width;
			}
			if (point.Y < center.Y)
			{
				point.Y = point.Y - label.GetBounds().Height;
			}
			label = new TextBlock(names[i], point.X, point.Y, label.GetBounds().Width, label.GetBounds().Height, font);
			label.FitText(graphics);
			list.Add(label);
		}
		// Every category label is redrawn with the smallest fitted size, and each is aligned
		// toward its own side of the centre.
		double size = list.Min((TextBlock label) => label.GetSystemFont().Size);
		font = new Font(font.Name, size, font.Style);
		for (int j = 0; j < list.Count; j++)
		{
			list[j].SetFont(font);
			string alignment = (list[j].GetBounds().X < center.X) ? StringTable.Get(301793589) : StringTable.Get(301783527);
			list[j].Draw(context, graphics, alignment, StringTable.Get(301796342));
		}
	}

	private double DrawRadarGrid(IRenderingContext context, Point center, double radius, double minimum, double maximum)
	{
		System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(1, 1);
		bitmap.SetResolution(96f, 96f);
		System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(bitmap);
		double span = maximum - minimum;
		double step = 1.0;
		// The step becomes the power of ten that covers the span within a factor of 1.1. For
		// example, a span of 45 goes 1, 10, 100 and stops, since 45 / 100 is not above 1.1.
		if (span > 1.0)
		{
			while (span / step > 1.1)
			{
				step *= 10;
			}
		}
		else
		{
			// Divides the step by 10 while the next smaller power of ten still covers the span
			// divided by 1.1.
			while (span / (step / 10) < 1.1)
			{
				step /= 10;
			}
		}
		Console.WriteLine();
		// The tick step is a tenth of the step.
		double tickStep = step / 10;
		double labelWidth = 10.0;
		double labelHeight = 10.0;
		double left = center.X - labelWidth / 2.0;
		double top = center.Y - labelHeight;
		// Ticks start at the minimum rounded toward zero to a multiple of tickStep. For example,
		// minimum 5, maximum 50 and tickStep 10 give 0, 10, 20, 30, 40, so ring spacing is radius
		// / 4.
		double start = minimum - minimum % tickStep;
		List<string> list = new List<string>();
		for (double tick = start; tick < maximum; tick += tickStep)
		{
			list.Add(tick.ToString());
		}
		double spacing = radius / (list.Count - 1);
		Font font = new Font(StringTable.Get(301778503), 9.0);
		foreach (string text in list)
		{
			Rect box = new Rect(left, top, labelWidth, labelHeight);
			TextBlock label = new TextBlock(text, box, font);
			label.FitText(graphics);
			label.Draw(context, graphics, StringTable.Get(301783519), StringTable.Get(301796342));
			// The ring radius is the distance from the centre up to the current label top, so the
			// first ring is 10, the label height, and each later ring is one spacing larger.
			double ringRadius = center.Y - top;
			box = new Rect(center.X - ringRadius, center.Y - ringRadius, ringRadius * 2.0, ringRadius * 2.0);
			context.DrawEllipse(null, new Pen(Color.Black, 0.5), box);
			top -= spacing;
		}
		// After the loop, top has moved one spacing past the last ring, so subtracting spacing
		// returns that last ring's radius.
		return center.Y - top - spacing;
	}

	private string chartType;

	private List<List<double>> values;

	private List<List<double>> secondaryValues;

	/// <summary>
	/// Many keys are read with the indexer, so a chart type's required options must be present or
	/// lookups throw.
	/// </summary>
	private Dictionary<string, string> options;

	private AxisRenderer primaryAxis;

	/// <summary>
	/// Provides the anchor points, one per category, that columns, bars, lines and areas are
	/// positioned against.
	/// </summary>
	private BarAxisLabel geometry;

	private AxisRenderer secondaryAxis;

	private ChartXmlReader chartData;

	/// <summary>
	/// The plot rectangle in output units, with y growing downward, so larger values sit at smaller
	/// y.
	/// </summary>
	private Rect plotBounds;

	/// <summary>
	/// Filled by AssignSeriesBrushes and indexed by series, or by slice for per-point charts. It
	/// must hold at least as many brushes as the routines index.
	/// </summary>
	private Brush[] seriesBrushes;

	private List<string> seriesNames;

	private List<Color> seriesColors;

	/// <summary>
	/// One entry per series, read by CreateOutlinePen. An empty entry means the series has no
	/// outline.
	/// </summary>
	private List<Dictionary<string, string>> seriesOutlines;
}
