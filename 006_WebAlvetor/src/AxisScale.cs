/*
 * Builds and draws a numeric chart axis. The constructor turns the series data into a list of tick
 * value strings with a rounded step. When there is no data, it uses a range taken from the min and
 * max attributes or 0..1 instead. Render lays those values out along the given bounds as text
 * blocks and tick points, thinning them when they do not fit, then fixes min, max, step and scale
 * from the labels it kept. Draw renders title, labels, ticks, grid lines and the axis line from
 * that state, so it depends on Render having filled the label blocks and tick points first.
 */
using System;
using System.Linq;
using WebAlvetor.WordGlue4;
using WebAlvetor.WordGlue4.Rendering;
using Brush = WebAlvetor.WordGlue4.Rendering.Brush;
using Color = WebAlvetor.WordGlue4.Rendering.Color;
using Font = WebAlvetor.WordGlue4.Rendering.Font;
using Image = System.Drawing.Image;
using Pen = WebAlvetor.WordGlue4.Rendering.Pen;
using Point = WebAlvetor.WordGlue4.Point;

using System.Collections.Generic;

internal sealed class AxisScale : ChartAxisLabel
{
	/// <summary>
	/// Length units per value unit along the axis: the axis length divided by (last label − first
	/// label), set by Render.
	/// </summary>
	private double scale;
	private double minValue;
	private double maxValue;
	private double step;
	/// <summary>
	/// One text block per tick label; BuildLabels fills it with 10×10 placeholders, and Render
	/// replaces them with positioned blocks.
	/// </summary>
	private List<TextBlock> labelBlocks;
	/// <summary>
	/// Tick values as strings, produced by BuildValues, replaced by the thinned list in Render and
	/// by formatted text in DrawLabels.
	/// </summary>
	private List<string> values;
	private Font labelFont;
	/// <summary>
	/// Pixel positions where each tick meets the plot area; Render appends to this list and the
	/// tick and grid drawing read it.
	/// </summary>
	private List<Point> tickPoints;
	private TextBlock axisTitle;
	private Rect plotArea;
	/// <summary>
	/// With null or empty data, a single two-value series {min, max} is synthesized so the step
	/// logic still has a range; for example, only a max attribute of "50" gives the series [0, 50].
	/// </summary>
	public AxisScale(List<List<double>> data, Dictionary<string, string> attributes, Font font, Rect bounds)
		: base(bounds, new Rect(0.0, 0.0, 0.0, 0.0), attributes)
	{
		SetLabelFont(font);
		SetTickPoints(new List<Point>());
		SetAxisTitle(null);
		if (data == null || data.Count == 0)
		{
			List<double> range;
			if (attributes.ContainsKey(ResourceStrings.GetString(-1833399886)))
			{
				if (attributes.ContainsKey(ResourceStrings.GetString(-1833399876)))
				{
					// The pair is stored as {min, max}, so BuildValues sees the attribute min as
					// the series minimum and the attribute max as its maximum.
					range = new List<double>(new double[2] { double.Parse(attributes[ResourceStrings.GetString(-1833399876)]), double.Parse(attributes[ResourceStrings.GetString(-1833399886)]) });
				}
				else
				{
					range = new List<double>(new double[2] { 0.0, double.Parse(attributes[ResourceStrings.GetString(-1833399886)]) });
				}
			}
			else
			{
				range = new List<double>(new double[2] { 0.0, 1.0 });
			}
			data = new List<List<double>>();
			data.Add(range);
		}
		// The chart-type attribute is read with the dictionary indexer, so it must be present or
		// construction throws KeyNotFoundException.
		string chartType = attributes[ResourceStrings.GetString(-1833399898)];
		SetValues(BuildValues(data, chartType, false));
		BuildLabels();
	}
	/// <summary>
	/// Getter and setter share the name and differ only by parameter; Render sets the value and
	/// callers read it back.
	/// </summary>
	public double Scale()
	{
		return scale;
	}
	public void Scale(double value)
	{
		scale = value;
	}
	public double MinValue()
	{
		return minValue;
	}
	public void MinValue(double value)
	{
		minValue = value;
	}
	private double GetMaxValue()
	{
		return maxValue;
	}
	private void SetMaxValue(double value)
	{
		maxValue = value;
	}
	private double GetStep()
	{
		return step;
	}
	private void SetStep(double value)
	{
		step = value;
	}
	private List<TextBlock> GetLabelBlocks()
	{
		return labelBlocks;
	}
	private void SetLabelBlocks(List<TextBlock> value)
	{
		labelBlocks = value;
	}
	private List<string> GetValues()
	{
		return values;
	}
	private void SetValues(List<string> value)
	{
		values = value;
	}
	private Font GetLabelFont()
	{
		return labelFont;
	}
	private void SetLabelFont(Font value)
	{
		labelFont = value;
	}
	private List<Point> GetTickPoints()
	{
		return tickPoints;
	}
	private void SetTickPoints(List<Point> value)
	{
		tickPoints = value;
	}
	private TextBlock GetAxisTitle()
	{
		return axisTitle;
	}
	private void SetAxisTitle(TextBlock value)
	{
		axisTitle = value;
	}
	private Rect GetPlotArea()
	{
		return plotArea;
	}
	private void SetPlotArea(Rect value)
	{
		plotArea = value;
	}
	/// <summary>
	/// Picks a tick interval from the overall range of all series, with the baseline pulled in when
	/// it lies below the data. Spans under 20 use fixed thresholds, and spans of 2 or less scale a
	/// unit step by tenths. Larger spans use the rounded base-10 logarithm of the span. Returns 0
	/// for empty input.
	/// </summary>
	public double ComputeStep(List<List<double>> series, double baseline)
	{
		if (series.Count == 0 || series[0].Count == 0)
		{
			return 0.0;
		}
		double max = series[0].Max();
		double min = series[0].Min();
		for (int i = 1; i < series.Count; i++)
		{
			max = ((series[i].Max() > max) ? series[i].Max() : max);
			min = ((series[i].Min() < min) ? series[i].Min() : min);
		}
		// A flat series is widened to reach zero so the span is not zero. For example, all values
		// 7 give the range 0..7, and all values 0 give the range 0..1.
		if (max == min)
		{
			if (min > 0.0)
			{
				min = 0.0;
			}
			else if (max < 0.0)
			{
				max = 0.0;
			}
			else
			{
				max = 1.0;
			}
		}
		// Captured before the baseline lowers min, so the later test for starting at 30 or more
		// looks at the data itself and not at the baseline.
		double dataMin = min;
		if (baseline < min)
		{
			min = baseline;
		}
		double span = max - min;
		double interval = -1.0;
		// Traced values for small spans: span 15 gives 5, span 7 with max 7 gives 2, and span 4
		// passes through 1 and 0.5 and ends at exactly 1.
		if (span < 20.0)
		{
			interval = 2.0;
			if (span >= 12.0)
			{
				interval = 5.0;
			}
			if (span < 8.0 && max > 10.0 || span < 6.0)
			{
				interval = 1.0;
			}
			if (span < 4.8)
			{
				interval = 0.5;
			}
			if (span == 4.0)
			{
				interval = 1.0;
			}
			// Spans above 2 return here; smaller spans fall through to the decimal search below.
			if (!(span <= 2.0))
			{
				return interval;
			}
			interval = 1.0;
			// For example, span 1 divides the step down to 0.1, and 1 / 0.1 = 10 is neither above
			// 10 nor below 4, so the result is 0.1. Span 0.3 gives 0.1 first and then halves it to
			// 0.05, because 0.3 / 0.1 is under 4 and max ≥ 0.3.
			while (span / interval < 1.5)
			{
				interval /= 10.0;
			}
			if (span / interval > 10.0)
			{
				interval *= 2.0;
			}
			else if (span / interval < 4.0 && (max >= 0.3 || min == 0.0))
			{
				interval /= 2.0;
			}
		}
		else
		{
			// From here span holds log10 of the range; each check rounds it to one decimal. For
			// example, a range of 30 gives 1.5, which ends at interval 5, and a range of 100 gives
			// 2.0, which gives 10 (or 20 when the data starts at 30 or more).
			span = Math.Log10(span);
			if (Math.Round(span, 1) <= 2.5)
			{
				interval = 50.0;
			}
			if (Math.Round(span, 1) <= 2.2)
			{
				interval = 10.0;
				if (dataMin >= 30.0)
				{
					interval = 20.0;
				}
			}
			if (Math.Round(span, 1) <= 1.6)
			{
				interval = 5.0;
			}
			if (Math.Round(span, 1) <= 1.0)
			{
				interval = 2.0;
			}
			// Above a log of 2.5, the interval starts at 10^(round(log − 1)) and is multiplied
			// when that would make more than 10 ticks. For example, a range of 2000 gives log 3.3,
			// so the interval starts at 100 with 20 ticks, which is not above the limit of 20, so
			// it is doubled to 200.
			if (interval == -1.0)
			{
				span -= 1.0;
				double exponent = Math.Round(span);
				interval = Math.Pow(10.0, exponent);
				double count = (max - min) / interval;
				if (count > 10.0)
				{
					double limit = ((interval >= 10000.0) ? 18 : 20);
					if (count > limit)
					{
						interval *= 5.0;
					}
					else
					{
						interval *= 2.0;
					}
				}
			}
		}
		return interval;
	}
	/// <summary>
	/// Produces the tick value strings and stores the chosen step. It returns null for empty data,
	/// and a fixed list of eleven strings for matching chart types or fixed-scale stacked data.
	/// Otherwise it takes the data range, adjusts min and max to the attributes and to step
	/// multiples, and steps from min to past max.
	/// </summary>
	private List<string> BuildValues(List<List<double>> data, string chartType, bool isCategory)
	{
		List<List<double>> series = data;
		if (series.Count == 0 || series[0].Count == 0)
		{
			return null;
		}
		if (chartType == null)
		{
			chartType = ResourceStrings.GetString(-1833352196);
		}
		List<string> result = new List<string>(new string[11]
		{
			ResourceStrings.GetString(-1833349869), ResourceStrings.GetString(-1833400746), ResourceStrings.GetString(-1833400767), ResourceStrings.GetString(-1833400760), ResourceStrings.GetString(-1833400717), ResourceStrings.GetString(-1833400710), ResourceStrings.GetString(-1833400731), ResourceStrings.GetString(-1833400724), ResourceStrings.GetString(-1833400809), ResourceStrings.GetString(-1833400802),
			ResourceStrings.GetString(-1833400823)
		});
		if (chartType.IndexOf(ResourceStrings.GetString(-1833343350)) != -1 || (chartType != ResourceStrings.GetString(-1833400299) && UsesFixedScale(data)))
		{
			return result;
		}
		int length = 0;
		foreach (List<double> item in series)
		{
			length = ((item.Count > length) ? item.Count : length);
		}
		// Sums each index position across series; shorter series contribute only up to their own
		// length.
		List<double> totals = new List<double>(new double[length]);
		for (int i = 0; i < series.Count; i++)
		{
			for (int j = 0; j < series[i].Count; j++)
			{
				totals[j] += series[i][j];
			}
		}
		if (GetAttributes()[ResourceStrings.GetString(-1833399898)] == ResourceStrings.GetString(-1833400217))
		{
			// For one chart type, the per-index totals are added to the series list as an extra
			// series so the range covers the stacked height; this adds to the list the caller
			// passed in.
			series.Add(totals);
		}
		double max = ((GetAttributes().ContainsKey(ResourceStrings.GetString(-1833399886))) ? double.Parse(GetAttributes()[ResourceStrings.GetString(-1833399886)]) : series[0].Max());
		double min = (GetAttributes().ContainsKey(ResourceStrings.GetString(-1833399876)) ? double.Parse(GetAttributes()[ResourceStrings.GetString(-1833399876)]) : series[0].Min());
		double lowest = series[0].Min();
		double highest = series[0].Min();
		// The loop includes series 0, so highest ends as the largest value in any series and
		// lowest as the smallest, whatever they were seeded with.
		for (int k = 0; k < series.Count; k++)
		{
			double seriesMax = series[k].Max();
			double seriesMin = series[k].Min();
			max = ((seriesMax > max) ? series[k].Max() : max);
			min = ((seriesMin < min) ? series[k].Min() : min);
			highest = ((highest > seriesMax) ? highest : seriesMax);
			lowest = ((lowest < seriesMin) ? lowest : seriesMin);
		}
		bool lowered = false;
		// A parsed min attribute below the data is used as is. One above the data is used only
		// when it lies within 5% of the span from the data minimum; lowered then records whether
		// the data still reaches below min. For example, data 12..112 with attribute 15 gives 3 /
		// 100 = 0.03, so min becomes 15. With attribute 30, min stays 12 and lowered is true.
		if (GetAttributes().ContainsKey(ResourceStrings.GetString(-1833399876)) && double.TryParse(GetAttributes()[ResourceStrings.GetString(-1833399876)], out var fixedMin))
		{
			double distance = Math.Abs(min - fixedMin) / (max - min);
			lowered = min < fixedMin;
			if (fixedMin < min)
			{
				min = fixedMin;
			}
			else if (distance < 0.05)
			{
				min = fixedMin;
				lowered = false;
			}
		}
		else if (min > 0.0)
		{
			min = 0.0;
		}
		double interval = ComputeStep(series, min);
		bool autoMin = !GetAttributes().ContainsKey(ResourceStrings.GetString(-1833399876));
		// & binds tighter than && and ||, so there are four alternatives: a large step against max
		// > 10 for one direction, the other direction outright, data narrower than one step, or
		// every series starting more than five steps above min. The last three each need no min
		// attribute, except the direction-only one. For example, data 1000..1010 first gets step
		// 200; since 10 < 200, min becomes 1000 and the step is recomputed to 2.
		if ((3.0 * interval > max && max > 10.0) & autoMin && GetDirection() == ResourceStrings.GetString(-1833349326) || GetDirection() == ResourceStrings.GetString(-1833351334) || (max - lowest < interval & autoMin) || (series.All((List<double> item) => item.Min() > 5.0 * interval + min) & autoMin))
		{
			min = lowest;
			lowered = true;
			interval = ComputeStep(series, lowest);
		}
		// Rounds max upward to the step. Values within 1 of 100 snap to 100. A remainder of at
		// least 72% of the step adds a whole step: 48 with step 10 becomes 58. A remainder of at
		// least half, or zero, rounds up to the next multiple: 47 becomes 50, and 40 becomes 50.
		if (Math.Abs(100.0 - max) < 1.0)
		{
			max = 100.0;
		}
		else if (max % interval >= interval * 0.72)
		{
			max += interval;
		}
		else if (GetAttributes().ContainsKey(ResourceStrings.GetString(-1833399886)) && max >= highest)
		{
			highest = max;
		}
		else if (max % interval >= interval * 0.5 || max % interval == 0.0)
		{
			max = max + interval - max % interval;
		}
		// Positive min is rounded down to a step multiple when its remainder is at least half a
		// step; otherwise a lowered min drops one extra step. For example, 1000 with step 2
		// becomes 998.
		if (min > 0.0)
		{
			if (min % interval >= interval * 0.5 || min < 0.0)
			{
				min = min - min % interval;
			}
			else if (lowered)
			{
				min = min - min % interval - interval;
			}
		}
		else if (min < 0.0)
		{
			// Negative min moves to the step multiple at or below it, one step further: −7 with
			// step 5 gives ceil(−1.4) − 1 = −2, so min is −10.
			double steps = min / interval;
			steps = Math.Ceiling(steps) - 1.0;
			min = interval * steps;
			if (min - lowest > -1.0 && -min % lowest < interval * 0.1)
			{
				min -= interval;
			}
		}
		// A parsed min attribute below all data overrides the rounding above.
		if (GetAttributes().ContainsKey(ResourceStrings.GetString(-1833399876)) && double.TryParse(GetAttributes()[ResourceStrings.GetString(-1833399876)], out var requestedMin) && requestedMin < lowest)
		{
			min = requestedMin;
		}
		// For either of two format values, data whose maxima are all under 1.05 and at least one
		// above 0.99 ends at exactly 1.
		if ((GetAttributes()[ResourceStrings.GetString(-1833339120)] == ResourceStrings.GetString(-1833400781) || GetAttributes()[ResourceStrings.GetString(-1833339120)] == ResourceStrings.GetString(-1833400769)) && series.All((List<double> item) => item.Max() < 1.05) && series.Any((List<double> item) => item.Max() > 0.99))
		{
			max = 1.0;
		}
		double current = min;
		result = new List<string>();
		// Together with the loop bound of max + step, a 0..100 range with step 10 ends at 100 (100
		// < 101), not at 110.
		if (max == 100.0 && min == 0.0)
		{
			max = 91.0;
		}
		while (current < max + interval)
		{
			// Repeated addition drifts off exact multiples, so the value is rounded to as many
			// decimals as the step needs; step 0.05 needs 2, which turns 0.15000000000000002 into
			// 0.15.
			if (current % interval != 0.0)
			{
				double factor = interval;
				int digits = 0;
				for (; factor < 1.0; factor *= 10.0)
				{
					digits++;
				}
				current = Math.Round(current, digits);
			}
			result.Add(current.ToString());
			current += interval;
		}
		SetStep(interval);
		return result;
	}
	/// <summary>
	/// Creates placeholder label blocks from the values. The chart type that gets the fixed value
	/// list instead gets labels 0, 10, 20 … with one more block than there are values. For two
	/// format values, numeric values of 10 or less are multiplied by 100, so "0.5" becomes "50".
	/// </summary>
	private void BuildLabels()
	{
		SetLabelBlocks(new List<TextBlock>());
		if (GetAttributes()[ResourceStrings.GetString(-1833399898)].IndexOf(ResourceStrings.GetString(-1833343350)) != -1)
		{
			for (int i = 0; i <= GetValues().Count(); i++)
			{
				GetLabelBlocks().Add(new TextBlock((i * 10).ToString(), 0.0, 0.0, 10.0, 10.0, GetLabelFont()));
			}
			return;
		}
		if ((GetAttributes()[ResourceStrings.GetString(-1833339120)] == ResourceStrings.GetString(-1833400769) || GetAttributes()[ResourceStrings.GetString(-1833339120)] == ResourceStrings.GetString(-1833400781)) && GetValues().All((string s) => double.TryParse(s, out _)))
		{
			int factor = ((GetValues().All((string s) => double.Parse(s) <= 10.0)) ? 100 : 1);
			foreach (string item in GetValues())
			{
				GetLabelBlocks().Add(new TextBlock((double.Parse(item) * (double)factor).ToString(), 0.0, 0.0, 10.0, 10.0, GetLabelFont()));
			}
			return;
		}
		foreach (string item2 in GetValues())
		{
			GetLabelBlocks().Add(new TextBlock(item2, 0.0, 0.0, 10.0, 10.0, GetLabelFont()));
		}
	}
	/// <summary>
	/// Positions labels and ticks for the axis and derives min, max, step and scale from the labels
	/// that fit. It does nothing when no plot bounds are given. Vertical directions place labels by
	/// value along the height; other directions space them evenly across the width.
	/// </summary>
	public override void Render(System.Drawing.Graphics graphics, Rect? plotBounds, Rect bounds, Color color)
	{
		if (!plotBounds.HasValue)
		{
			return;
		}
		SetLabelBlocks(new List<TextBlock>());
		SetPlotArea(plotBounds.Value);
		SetBounds3(bounds);
		string title = GetAttributes()[ResourceStrings.GetString(-1833350891)];
		List<string> labels;
		if (GetDirection() == ResourceStrings.GetString(-1833396917) || GetDirection() == ResourceStrings.GetString(-1833349735))
		{
			// Labels that would not fit are replaced by a thinned list with a larger step before
			// any measuring for layout.
			if (NeedsRotation(MeasureLabelArea(GetValues(), GetLabelFont(), title.Length > 0), GetValues(), graphics))
			{
				labels = ThinValues(graphics, GetValues(), GetLabelFont());
			}
			else
			{
				labels = GetValues();
			}
			TextBlock area = MeasureLabelArea(labels, GetLabelFont(), title.Length > 0);
			double width = area.GetBounds().Width;
			if (title.Length > 0)
			{
				double titleWidth = GetBounds3().Width - width;
				if (GetDirection() == ResourceStrings.GetString(-1833396917))
				{
					// The title takes the width left over after the labels, in a 10-point version
					// of the label font, on the outer side of the labels.
					SetAxisTitle(new TextBlock(title, GetBounds3().X, GetBounds3().Top, titleWidth, GetBounds3().Height, new Font(GetLabelFont().Name, 10.0)));
				}
				else
				{
					SetAxisTitle(new TextBlock(title, GetBounds3().Right - titleWidth, GetBounds3().Top, titleWidth, GetBounds3().Height, new Font(GetLabelFont().Name, 10.0)));
				}
			}
			double height = area.GetBounds().Height;
			width -= 2.25;
			MinValue(double.Parse(labels[0]));
			// For example, an axis height of 200 with labels 0..100 gives a scale of 2.
			Scale(GetBounds3().Height / (double.Parse(labels.Last()) - MinValue()));
			double x = ((GetDirection() == ResourceStrings.GetString(-1833396917)) ? (GetBounds3().Right - width - 2.25) : (GetBounds3().Left + 2.25));
			double tickX = ((GetDirection() == ResourceStrings.GetString(-1833396917)) ? GetPlotArea().Left : GetPlotArea().Right);
			// When the attribute matches, values grow upward from the bottom edge (sign −1). With
			// bounds 0..200 and labels 0..100, the value 50 lands at y = 200 − 50 × 2 = 100.
			double origin = ((GetAttributes()[ResourceStrings.GetString(-1833400161)] == ResourceStrings.GetString(-1833400183)) ? GetBounds3().Bottom : GetBounds3().Top);
			double sign = ((GetAttributes()[ResourceStrings.GetString(-1833400161)] == ResourceStrings.GetString(-1833400183)) ? (-1) : 1);
			SetLabelBlocks(new List<TextBlock>());
			double end = origin + sign * (height * (double)labels.Count);
			// If the stacked label heights would run past the top or below the outer bounds, a
			// label height is derived from the gap below the axis bounds instead.
			if (end < 0.0 || end > GetBounds().Bottom)
			{
				height = (GetBounds().Bottom - GetBounds3().Bottom) * 1.8;
			}
			for (int i = 0; i < labels.Count; i++)
			{
				// A value carrying the suffix string has its last character removed before
				// parsing.
				double value = ((labels[i].IndexOf(ResourceStrings.GetString(-1833396370)) == -1) ? double.Parse(labels[i]) : double.Parse(labels[i].Substring(0, labels[i].Length - 1)));
				double y = origin + sign * (value - MinValue()) * Scale();
				// Each label block is centred vertically on its value's y position, and its tick
				// sits at the plot edge on that same y.
				GetLabelBlocks().Add(new TextBlock(labels[i], ChartRenderer.ToPixels(x), ChartRenderer.ToPixels(y - height / 2.0), ChartRenderer.ToPixels(width), ChartRenderer.ToPixels(height), GetLabelFont()));
				GetLabelBlocks()[i].SetColor(color);
				GetTickPoints().Add(ChartRenderer.ToPixelPoint(tickX, y));
			}
			SetValues(labels);
			// The chosen labels become the values. Step, min, max and scale are recomputed from
			// them, which needs at least two labels.
			SetStep(double.Parse(GetValues()[1]) - double.Parse(GetValues()[0]));
			SetMaxValue(double.Parse(GetValues().Last()));
			MinValue(double.Parse(GetValues()[0]));
			SetStep(double.Parse(GetValues()[1]) - double.Parse(GetValues()[0]));
			Scale(GetBounds3().Height / (GetMaxValue() - MinValue()));
		}
		else
		{
			if (NeedsRotation(MeasureLabelArea(GetValues(), GetLabelFont(), title.Length > 0), GetValues(), graphics))
			{
				labels = ThinValues(graphics, GetValues(), GetLabelFont());
			}
			else
			{
				labels = GetValues();
			}
			TextBlock area2 = MeasureLabelArea(labels, GetLabelFont(), title.Length > 0);
			// Labels are spread so that the first sits on the left edge and the last on the right
			// edge. For example, a width of 300 with 4 labels gives spacing 100.
			double spacing = GetBounds3().Width / (double)(labels.Count - 1);
			double labelWidth = spacing;
			double height2 = area2.GetBounds().Height;
			if (title.Length > 0)
			{
				double titleHeight = GetBounds3().Height - height2;
				double titleY = ((GetAttributes()[ResourceStrings.GetString(-1833341680)] == ResourceStrings.GetString(-1833349326)) ? (GetBounds3().Top + height2) : GetBounds3().Top);
				SetAxisTitle(new TextBlock(title, GetBounds3().X, titleY, GetBounds3().Width, titleHeight, GetLabelFont()));
			}
			// When the last label's half-width would overhang the outer bounds, every label is
			// narrowed to twice the space to the right of the plot area.
			if (GetPlotArea().Left + spacing * ((double)labels.Count - 0.5) > GetBounds().Right)
			{
				labelWidth = 2.0 * (GetBounds().Right - GetPlotArea().Right);
			}
			double labelY = ((GetDirection() == ResourceStrings.GetString(-1833349326)) ? (GetBounds3().Top + 2.25) : (GetBounds3().Bottom - height2));
			double tickY = ((GetDirection() == ResourceStrings.GetString(-1833349326)) ? GetPlotArea().Bottom : GetPlotArea().Top);
			double position = GetBounds3().Left;
			for (int j = 0; j < labels.Count; j++)
			{
				GetLabelBlocks().Add(new TextBlock(labels[j], ChartRenderer.ToPixels(position - labelWidth / 2.0), ChartRenderer.ToPixels(labelY), ChartRenderer.ToPixels(labelWidth), ChartRenderer.ToPixels(height2), GetLabelFont()));
				GetLabelBlocks()[j].SetColor(color);
				GetTickPoints().Add(ChartRenderer.ToPixelPoint(position, tickY));
				position += spacing;
			}
			// Max comes from the text of the last block, which here is the same string as the last
			// label.
			SetMaxValue(double.Parse(GetLabelBlocks().Last().GetText()));
			MinValue(double.Parse(labels[0]));
			SetStep(double.Parse(labels[1]) - double.Parse(labels[0]));
			Scale(GetBounds3().Width / (GetMaxValue() - MinValue()));
		}
		SetMaxValue(double.Parse(GetLabelBlocks().Last().GetText()));
		MinValue(double.Parse(labels[0]));
	}
	/// <summary>
	/// The 1×1 bitmap at 96 dpi only supplies a Graphics for text measurement; drawing goes through
	/// the context. The label texts are gathered after DrawLabels, so they hold the formatted
	/// strings.
	/// </summary>
	public override void Draw(IRenderingContext context)
	{
		System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(1, 1);
		bitmap.SetResolution(96f, 96f);
		System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(bitmap);
		DrawTitle(context, graphics, GetAxisTitle());
		DrawLabels(context, graphics);
		Pen pen = new Pen(Color.Black, 0.5);
		List<string> texts = new List<string>();
		foreach (TextBlock item in GetLabelBlocks())
		{
			texts.Add(item.GetText());
		}
		DrawTickMarks(context, pen);
		DrawGridLines(context, pen, texts);
		DrawAxisLine(context);
	}
	/// <summary>
	/// Alignment depends on the attribute keyed -1833341680 and defaults to the pair used when it
	/// matches none of the three ids tested. Labels use a font fitted to the values, never larger
	/// than the label font. A rotation attribute other than the two plain ids draws each label
	/// rotated.
	/// </summary>
	private void DrawLabels(IRenderingContext context, System.Drawing.Graphics graphics)
	{
		string horizontalAlign = ResourceStrings.GetString(-1833396877);
		string verticalAlign = ResourceStrings.GetString(-1833351334);
		if (GetAttributes()[ResourceStrings.GetString(-1833341680)] == ResourceStrings.GetString(-1833396917))
		{
			horizontalAlign = ResourceStrings.GetString(-1833349735);
			verticalAlign = ResourceStrings.GetString(-1833396877);
		}
		if (GetAttributes()[ResourceStrings.GetString(-1833341680)] == ResourceStrings.GetString(-1833349735))
		{
			horizontalAlign = ResourceStrings.GetString(-1833396917);
			verticalAlign = ResourceStrings.GetString(-1833396877);
		}
		if (GetAttributes()[ResourceStrings.GetString(-1833341680)] == ResourceStrings.GetString(-1833351334))
		{
			horizontalAlign = ResourceStrings.GetString(-1833396877);
			verticalAlign = ResourceStrings.GetString(-1833349326);
		}
		// The formatted values are written back, so later calls see already formatted text;
		// FormatValues checks for the suffix so it does not add it twice.
		SetValues(FormatValues());
		Font fittedFont = ChartRenderer.FitFontToLabels(GetLabelBlocks()[0], GetValues(), graphics);
		if (fittedFont.Size > GetLabelFont().Size)
		{
			fittedFont = GetLabelFont();
		}
		for (int i = 0; i < GetLabelBlocks().Count; i++)
		{
			GetLabelBlocks()[i].SetText(GetValues()[i]);
			GetLabelBlocks()[i].SetFont(new Font(fittedFont.Name, fittedFont.Size, fittedFont.Style));
			GetLabelBlocks()[i].SetSystemFont(new System.Drawing.Font(fittedFont.FontFamily.Name, (float)fittedFont.Size));
			if (GetAttributes()[ResourceStrings.GetString(-1833399628)] == ResourceStrings.GetString(-1833349869) || GetAttributes()[ResourceStrings.GetString(-1833399628)] == ResourceStrings.GetString(-1833399431))
			{
				GetLabelBlocks()[i].DrawAligned(context, graphics, horizontalAlign, verticalAlign);
				continue;
			}
			TextBlock label = GetLabelBlocks()[i];
			// The attribute is in 60000ths of a degree with the sign reversed, so "−2700000" gives
			// 45 degrees.
			double angle = double.Parse(GetAttributes()[ResourceStrings.GetString(-1833399628)]) / -60000.0;
			TextBlock rotated = RotateLabel(label, angle, false);
			rotated.SetColor(GetLabelBlocks()[i].GetBrush().Color);
			Font rotatedFont = ChartRenderer.FitFontToLabels(rotated, GetValues(), graphics);
			if (rotatedFont.Size > GetLabelFont().Size)
			{
				rotatedFont = GetLabelFont();
			}
			rotated.SetFont(rotatedFont);
			rotated.SetSystemFont(new System.Drawing.Font(rotated.GetFont().Name, (float)rotated.GetFont().Size));
			rotated.Layout(graphics);
			double textWidth;
			double textHeight;
			if (rotated.GetLines() == null || rotated.GetLines().Count == 1)
			{
				textWidth = graphics.MeasureString(rotated.GetText(), rotated.GetSystemFont()).Width;
				textHeight = graphics.MeasureString(rotated.GetText(), rotated.GetSystemFont()).Height;
			}
			else
			{
				textWidth = rotated.GetLines().Max((string s) => graphics.MeasureString(s, rotated.GetSystemFont()).Width);
				// Multi-line height is the line count times the measured height of the whole text.
				textHeight = (double)(rotated.GetLines().Count * graphics.MeasureString(rotated.GetText(), rotated.GetSystemFont()).Height);
			}
			// At ±90 degrees the text is centred across the label slot by half its height. Other
			// angles offset it by half its width, with a vertical shift of width × sin(angle).
			double sine = Math.Sin(Math.PI * angle / 180.0);
			Point location;
			if (angle == 90.0)
			{
				location = new Point(label.GetBounds().X + label.GetBounds().Width / 2.0 - textHeight / 2.0, label.GetBounds().Y + ChartRenderer.ToPixels(textWidth));
			}
			else if (angle == -90.0)
			{
				location = new Point(label.GetBounds().X + label.GetBounds().Width / 2.0 + textHeight / 2.0, label.GetBounds().Y);
			}
			else
			{
				location = new Point(label.GetBounds().X + label.GetBounds().Width / 2.0 - ChartRenderer.ToPixels(textWidth / 2.0), label.GetBounds().Y + ChartRenderer.ToPixels(textWidth) * sine);
			}
			rotated.DrawRotatedText(context, graphics, angle, location, rotated.GetLines() != null && rotated.GetLines().Count != 1);
		}
	}
	/// <summary>
	/// Draws the axis title in bold. Above and below the plot it is drawn aligned in its box;
	/// beside the plot it is drawn rotated by 90 or −90 degrees about its centre, shifted by half
	/// the text width so it stays centred.
	/// </summary>
	private void DrawTitle(IRenderingContext context, System.Drawing.Graphics graphics, TextBlock title)
	{
		if (GetAxisTitle() == null)
		{
			return;
		}
		title.SetSystemFont(new System.Drawing.Font(title.GetSystemFont().FontFamily.Name, title.GetSystemFont().Size, System.Drawing.FontStyle.Bold));
		title.SetFont(new Font(title.GetFont().Name, title.GetFont().Size, FontStyle.Bold));
		double x;
		double y;
		TextBlock block;
		if (GetDirection() == ResourceStrings.GetString(-1833396917) || GetDirection() == ResourceStrings.GetString(-1833349735))
		{
			// Width and height are swapped because the block is drawn rotated.
			block = new TextBlock(title.GetText(), ChartRenderer.ToPixels(title.GetBounds().X), ChartRenderer.ToPixels(title.GetBounds().Y), ChartRenderer.ToPixels(title.GetBounds().Height), ChartRenderer.ToPixels(title.GetBounds().Width), title.GetFont());
		}
		else
		{
			block = new TextBlock(title.GetText(), ChartRenderer.ToPixelRect(title.GetBounds()), title.GetFont());
		}
		block.Layout(graphics);
		if (GetDirection() == ResourceStrings.GetString(-1833349326))
		{
			block.DrawAligned(context, graphics, ResourceStrings.GetString(-1833396877), ResourceStrings.GetString(-1833351334));
		}
		if (GetDirection() == ResourceStrings.GetString(-1833351334))
		{
			block.DrawAligned(context, graphics, ResourceStrings.GetString(-1833396877), ResourceStrings.GetString(-1833349326));
		}
		if (GetDirection() == ResourceStrings.GetString(-1833396917) || GetDirection() == ResourceStrings.GetString(-1833349735))
		{
			int sign = ((GetDirection() == ResourceStrings.GetString(-1833396917)) ? 1 : (-1));
			if (block.GetLines() == null || block.GetLines().Count == 1)
			{
				x = ChartRenderer.ToPixels(title.GetBounds().X + title.GetBounds().Width / 2.0);
				y = ChartRenderer.ToPixels(title.GetBounds().Top + title.GetBounds().Height / 2.0) + (double)sign * ChartRenderer.ToPixels(graphics.MeasureString(block.GetText(), block.GetSystemFont()).Width / 2f);
			}
			else
			{
				x = title.GetBounds().Left + title.GetBounds().Width / 2.0;
				y = title.GetBounds().Top + title.GetBounds().Height / 2.0 + (double)sign * ((double)graphics.MeasureString(block.GetLines()[0], block.GetSystemFont()).Width / 2.0);
				x = ChartRenderer.ToPixels(x);
				y = ChartRenderer.ToPixels(y);
			}
			Point location = new Point(x, y);
			block.SetSystemFont(new System.Drawing.Font(block.GetSystemFont().FontFamily.Name, block.GetSystemFont().Size, System.Drawing.FontStyle.Bold));
			double angle = ((GetDirection() == ResourceStrings.GetString(-1833396917)) ? 90 : (-90));
			block.DrawRotatedText(context, graphics, angle, location, true);
		}
	}
	/// <summary>
	/// Reports a fixed scale only for data that ChartRenderer.IsNormalizedTotal accepts. That
	/// requires every per-index total to be above 2, or every total to be below 1.1 with one
	/// particular format value.
	/// </summary>
	private bool UsesFixedScale(List<List<double>> series)
	{
		if (ChartRenderer.IsNormalizedTotal(series))
		{
			List<double> totals = new List<double>();
			for (int i = Enumerable.Max(series, (List<double> item) => item.Count); i > 0; i--)
			{
				totals.Add(0.0);
			}
			for (int j = 0; j < series.Count; j++)
			{
				for (int k = 0; k < series[j].Count; k++)
				{
					totals[k] += series[j][k];
				}
			}
			if (totals.All((double d) => d > 2.0))
			{
				return true;
			}
			if (totals.All((double d) => d < 1.1) && GetAttributes()[ResourceStrings.GetString(-1833339120)] == ResourceStrings.GetString(-1833400769))
			{
				return true;
			}
			return false;
		}
		return false;
	}
	/// <summary>
	/// Draws grid lines only when at least one of two attributes is present. With the first one
	/// present, each tick gap is split into 5 lines instead of 1; for example, ticks at y 200 and
	/// 100 get lines at 200, 180, 160, 140 and 120.
	/// </summary>
	private void DrawGridLines(IRenderingContext context, Pen pen, List<string> texts)
	{
		if (!GetAttributes().ContainsKey(ResourceStrings.GetString(-1833400794)) && !GetAttributes().ContainsKey(ResourceStrings.GetString(-1833400611)))
		{
			return;
		}
		double divisions = 1.0;
		if (GetAttributes().ContainsKey(ResourceStrings.GetString(-1833400794)))
		{
			divisions = 5.0;
		}
		if (GetAttributes()[ResourceStrings.GetString(-1833341680)] == ResourceStrings.GetString(-1833396917) || GetAttributes()[ResourceStrings.GetString(-1833341680)] == ResourceStrings.GetString(-1833349735))
		{
			for (int i = 0; i < GetTickPoints().Count - 1; i++)
			{
				double gap = (GetTickPoints()[i + 1].Y - GetTickPoints()[i].Y) / divisions;
				double y = GetTickPoints()[i].Y;
				for (int j = 0; (double)j < divisions; j++)
				{
					Point start = new Point(ChartRenderer.ToPixels(GetPlotArea().Left), y);
					Point end = new Point(ChartRenderer.ToPixels(GetPlotArea().Right), y);
					context.DrawLine(pen, start, end);
					y += gap;
				}
			}
			// The loop stops before the last tick, so the line through it is drawn separately.
			context.DrawLine(pen, new Point(ChartRenderer.ToPixels(GetPlotArea().Left), GetTickPoints().Last().Y), new Point(ChartRenderer.ToPixels(GetPlotArea().Right), GetTickPoints().Last().Y));
			return;
		}
		for (int k = 0; k < GetTickPoints().Count - 1; k++)
		{
			double gap2 = (GetTickPoints()[k + 1].X - GetTickPoints()[k].X) / divisions;
			double x = GetTickPoints()[k].X;
			for (int l = 0; (double)l < divisions; l++)
			{
				Point start2 = new Point(x, ChartRenderer.ToPixels(GetPlotArea().Bottom));
				Point end2 = new Point(x, ChartRenderer.ToPixels(GetPlotArea().Top));
				context.DrawLine(pen, start2, end2);
				x += gap2;
			}
		}
		context.DrawLine(pen, new Point(GetTickPoints().Last().X, ChartRenderer.ToPixels(GetPlotArea().Top)), new Point(GetTickPoints().Last().X, ChartRenderer.ToPixels(GetPlotArea().Bottom)));
	}
	/// <summary>
	/// Draws the axis line along the edge of the axis bounds that faces the plot, chosen by
	/// direction, with a 0.76-wide black pen.
	/// </summary>
	private void DrawAxisLine(IRenderingContext context)
	{
		Pen pen = new Pen(Color.Black, 0.76);
		if (GetDirection() == ResourceStrings.GetString(-1833396917))
		{
			context.DrawLine(pen, ChartRenderer.ToPixelPoint(GetBounds3().Right, GetBounds3().Bottom), ChartRenderer.ToPixelPoint(GetBounds3().Right, GetBounds3().Top));
		}
		if (GetDirection() == ResourceStrings.GetString(-1833349326))
		{
			context.DrawLine(pen, ChartRenderer.ToPixelPoint(GetBounds3().Left, GetBounds3().Top), ChartRenderer.ToPixelPoint(GetBounds3().Right, GetBounds3().Top));
		}
		if (GetDirection() == ResourceStrings.GetString(-1833351334))
		{
			context.DrawLine(pen, ChartRenderer.ToPixelPoint(GetBounds3().Left, GetBounds3().Bottom), ChartRenderer.ToPixelPoint(GetBounds3().Right, GetBounds3().Bottom));
		}
		if (GetDirection() == ResourceStrings.GetString(-1833349735))
		{
			context.DrawLine(pen, ChartRenderer.ToPixelPoint(GetBounds3().Left, GetBounds3().Bottom), ChartRenderer.ToPixelPoint(GetBounds3().Left, GetBounds3().Top));
		}
	}
	/// <summary>
	/// Returns the values unchanged when there is no format attribute. For one format, numeric
	/// values all at or below 10 are multiplied by 100 and the suffix is appended, so "0.25"
	/// becomes "25" plus the suffix. Date formats reparse the raw values as OLE Automation dates;
	/// they replace any suffixed result and drop entries that are not numeric.
	/// </summary>
	private List<string> FormatValues()
	{
		if (!GetAttributes().ContainsKey(ResourceStrings.GetString(-1833339120)) || GetValues() == null)
		{
			return GetValues();
		}
		List<string> result = GetValues();
		if (GetAttributes()[ResourceStrings.GetString(-1833339120)] == ResourceStrings.GetString(-1833400769) && !GetValues().All((string s) => s.IndexOf(ResourceStrings.GetString(-1833396370)) != -1) && GetValues().All((string s) => double.TryParse(s, out _)))
		{
			result = new List<string>();
			int factor = ((GetValues().All((string s) => double.Parse(s) <= 10.0)) ? 100 : 1);
			for (int i = 0; i < GetValues().Count; i++)
			{
				result.Add((double.Parse(GetValues()[i]) * (double)factor).ToString() + ResourceStrings.GetString(-1833396370));
			}
		}
		string format = GetAttributes()[ResourceStrings.GetString(-1833339120)];
		if (format.IndexOf(ResourceStrings.GetString(-1833396869)) != -1 || format.IndexOf(ResourceStrings.GetString(-1833341482)) != -1)
		{
			result = new List<string>();
			for (int j = 0; j < GetValues().Count; j++)
			{
				if (double.TryParse(GetValues()[j], out var parsed))
				{
					// DateTime.ToString uses the current culture's default date and time pattern.
					DateTime dateTime = DateTime.FromOADate(double.Parse(GetValues()[j]));
					result.Add(dateTime.ToString());
				}
			}
		}
		return result;
	}
	private void DrawTickMarks(IRenderingContext context, Pen pen)
	{
		// Tick marks are drawn only when either of two attributes is present; each tick point is
		// then drawn with DrawTickMark.
		if (!GetAttributes().ContainsKey(ResourceStrings.GetString(-1833399641)) && !GetAttributes().ContainsKey(ResourceStrings.GetString(-1833399461)))
		{
			return;
		}
		foreach (Point item in GetTickPoints())
		{
			DrawTickMark(context, item, pen);
		}
	}
	/// <summary>
	/// Widens the step until the labels fit or only two remain, and needs at least two source
	/// values. A 0..100 axis tries steps 10, 20, 25 and 50 in turn. Other steps above 1 double when
	/// the last value's remainder modulo twice the step is at most one step, and grow by 1.5
	/// otherwise. Smaller steps double and are rounded. Because generation continues while a value
	/// is below last + step, the result can end past the original last value: 0..90 thinned to step
	/// 20 ends at 100.
	/// </summary>
	private List<string> ThinValues(System.Drawing.Graphics graphics, List<string> source, Font font)
	{
		double interval = double.Parse(source[1]) - double.Parse(source[0]);
		List<string> result = source;
		bool wrap = false;
		TextBlock area = MeasureLabelArea(source, font, wrap);
		if (double.Parse(source.Last()) == 100.0 && double.Parse(source[0]) == 0.0)
		{
			double[] steps = new double[4] { 10.0, 20.0, 25.0, 50.0 };
			int index = 0;
			while (NeedsRotation(area, result, graphics))
			{
				if (index >= steps.Length)
				{
					break;
				}
				result = new List<string>();
				interval = steps[index];
				for (double value = double.Parse(source[0]); value < 101.0; value += interval)
				{
					result.Add(value.ToString());
				}
				area = MeasureLabelArea(result, font, wrap);
				index++;
			}
		}
		else
		{
			while (NeedsRotation(area, result, graphics) && result.Count > 2)
			{
				result = new List<string>();
				double last = double.Parse(source.Last());
				if (interval > 1.0)
				{
					if (last % (interval * 2.0) <= interval)
					{
						interval *= 2.0;
					}
					else
					{
						interval *= 1.5;
					}
				}
				else
				{
					// digits is one more than the number of tenfold multiplications needed to pass
					// 1; for example, step 0.1 gives 3 digits, and the new step is 0.2.
					double scaled = interval;
					int digits = 1;
					while (scaled <= 1.0)
					{
						scaled *= 10.0;
						digits++;
					}
					interval = Math.Round(interval * 2.0, digits);
				}
				for (double value2 = double.Parse(source[0]); value2 < last + interval; value2 += interval)
				{
					result.Add(value2.ToString());
				}
				area = MeasureLabelArea(result, font, wrap);
			}
		}
		// An unchanged count returns the original list.
		if (result.Count == source.Count)
		{
			return source;
		}
		return result;
	}
	/// <summary>
	/// Estimates the axis depth from the longest formatted label, laid out in one label's share of
	/// the given length. The frame is widened 5 units at a time while the laid-out font is still
	/// below the label font and still growing. The result is the frame width, plus 1.5 title-line
	/// heights when a title is set.
	/// </summary>
	public override double MeasureHeight(double length)
	{
		System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(1, 1);
		bitmap.SetResolution(96f, 96f);
		System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(bitmap);
		System.Drawing.Font font = new System.Drawing.Font(GetLabelFont().FontFamily.Name, (float)GetLabelFont().Size, (System.Drawing.FontStyle)GetLabelFont().Style);
		length /= (double)(GetValues().Count - 1);
		string longest = string.Empty;
		foreach (string item in FormatValues())
		{
			longest = ((item.Length > longest.Length) ? item : longest);
		}
		Rect frame = new Rect(0.0, 0.0, 10.0, length);
		TextBlock block = new TextBlock(longest, frame, GetLabelFont());
		double previousSize = 0.0;
		block.Layout(graphics);
		while ((double)block.GetSystemFont().Size < GetLabelFont().Size && (double)block.GetSystemFont().Size > previousSize)
		{
			previousSize = block.GetSystemFont().Size;
			frame = new Rect(0.0, 0.0, frame.Width + 5.0, length);
			block = new TextBlock(longest, frame, GetLabelFont());
			block.Layout(graphics);
		}
		if (GetAttributes().ContainsKey(ResourceStrings.GetString(-1833350891)) && GetAttributes()[ResourceStrings.GetString(-1833350891)].Length > 0)
		{
			return block.GetBounds().Width + (double)graphics.MeasureString(GetAttributes()[ResourceStrings.GetString(-1833350891)], font).Height * 1.5;
		}
		return block.GetBounds().Width;
	}
	/// <summary>
	/// Like MeasureHeight with the roles swapped: the frame is one label slot wide and grows 5
	/// units taller per attempt. It stops once the font reaches the label size or after 5 attempts
	/// in a row without growth.
	/// </summary>
	public override double MeasureWidth(double length)
	{
		System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(1, 1);
		bitmap.SetResolution(96f, 96f);
		System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(bitmap);
		System.Drawing.Font font = new System.Drawing.Font(GetLabelFont().FontFamily.Name, (float)GetLabelFont().Size, (System.Drawing.FontStyle)GetLabelFont().Style);
		string format = GetAttributes()[ResourceStrings.GetString(-1833339120)];
		if (format.IndexOf(ResourceStrings.GetString(-1833396869)) != -1 || format.IndexOf(ResourceStrings.GetString(-1833341482)) != -1)
		{
			Console.WriteLine();
		}
		length /= (double)(GetValues().Count - 1);
		string longest = string.Empty;
		foreach (string item in FormatValues())
		{
			longest = ((item.Length > longest.Length) ? item : longest);
		}
		Rect frame = new Rect(0.0, 0.0, length, 10.0);
		TextBlock block = new TextBlock(longest, frame, GetLabelFont());
		double previousSize = 0.0;
		block.Layout(graphics);
		int stalled = 0;
		while ((double)block.GetSystemFont().Size < GetLabelFont().Size && stalled < 5)
		{
			previousSize = block.GetSystemFont().Size;
			frame = new Rect(0.0, 0.0, length, frame.Height + 5.0);
			block = new TextBlock(longest, frame, GetLabelFont());
			block.Layout(graphics);
			if (block.GetSystemFont().Size <= previousSize)
			{
				stalled++;
			}
			else
			{
				stalled = 0;
			}
		}
		double height = block.GetBounds().Height;
		// Removes the growth added by stalled attempts after the first; for example, 3 stalls take
		// 10 units off the height.
		if (stalled > 0)
		{
			height -= (double)(5 * (stalled - 1));
		}
		if (GetAttributes().ContainsKey(ResourceStrings.GetString(-1833350891)) && GetAttributes()[ResourceStrings.GetString(-1833350891)].Length > 0)
		{
			return height + (double)graphics.MeasureString(GetAttributes()[ResourceStrings.GetString(-1833350891)], font).Height * 1.5;
		}
		return height;
	}
}
