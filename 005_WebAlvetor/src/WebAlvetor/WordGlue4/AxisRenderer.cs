/*
 * Builds and draws one numeric chart axis. The constructor turns the data series and a string
 * option map into tick label strings, and ComputeStepSize picks the step from the value range. The
 * layout override __na1e70ae0828619034ecaf601 then places one text block and one tick point per
 * label along the target rectangle. It also stores minimum, maximum, step and scale, which map
 * values to positions. Render draws the title, labels, grid lines, tick lines and the axis line
 * from that state, so layout must run before Render. The two remaining overrides return the width
 * or height the axis needs by widening a trial rectangle until the label font fits.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using WebAlvetor.WordGlue4.Rendering;
using Color = WebAlvetor.WordGlue4.Rendering.Color;
using Font = WebAlvetor.WordGlue4.Rendering.Font;
using FontStyle = System.Drawing.FontStyle;
using Pen = WebAlvetor.WordGlue4.Rendering.Pen;
using Point = WebAlvetor.WordGlue4.Point;

#nullable enable
namespace WebAlvetor.WordGlue4
{
	internal sealed class AxisRenderer : TextFitLayout
	{
		public AxisRenderer(List<List<double>> values, Dictionary<string, string> options, Font font, Rect bounds) : base(bounds, new Rect(0.0, 0.0, 0.0, 0.0), options)
		{
			this.SetFont(font);
			this.SetTickPoints(new List<Point>());
			this.SetTitle(null);
			if (values == null || values.Count == 0)
			{
				List<double> range;
				if (options.ContainsKey("high"))
				{
					if (options.ContainsKey("low"))
					{
						range = new List<double>
						{
							double.Parse(options["low"]),
							double.Parse(options["high"])
						};
					}
					else
					{
						range = new List<double>
						{
							0.0,
							double.Parse(options["high"])
						};
					}
				}
				else
				{
					range = new List<double>
					{
						0.0,
						1.0
					};
				}
				// Only the local reference is replaced here, so a null or empty list passed by the
				// caller is left as it was.
				values = new List<List<double>>();
				values.Add(range);
			}
			string axis = options["axis"];
			this.SetLabels(this.BuildLabels(values, axis, false));
			this.CreateLabelBlocks();
		}

		/// <summary>
		/// Scale is in pixels per axis unit: target height or width divided by (maximum − minimum),
		/// as set by the layout pass.
		/// </summary>
		public double GetScale()
		{
			return this.scale;
		}

		public void SetScale(double value)
		{
			this.scale = value;
		}

		public double GetMinimum()
		{
			return this.minimum;
		}

		public void SetMinimum(double value)
		{
			this.minimum = value;
		}

		private double GetMaximum()
		{
			return this.maximum;
		}

		private void SetMaximum(double value)
		{
			this.maximum = value;
		}

		private double GetStep()
		{
			return this.step;
		}

		private void SetStep(double value)
		{
			this.step = value;
		}

		private List<TextBlock> GetLabelBlocks()
		{
			return this.labelBlocks;
		}

		private void SetLabelBlocks(List<TextBlock> value)
		{
			this.labelBlocks = value;
		}

		private List<string> GetLabels()
		{
			return this.labels;
		}

		private void SetLabels(List<string> value)
		{
			this.labels = value;
		}

		private Font GetFont()
		{
			return this.font;
		}

		private void SetFont(Font value)
		{
			this.font = value;
		}

		private List<Point> GetTickPoints()
		{
			return this.tickPoints;
		}

		private void SetTickPoints(List<Point> value)
		{
			this.tickPoints = value;
		}

		private TextBlock GetTitle()
		{
			return this.title;
		}

		private void SetTitle(TextBlock value)
		{
			this.title = value;
		}

		private Rect GetPlotArea()
		{
			return this.plotArea;
		}

		private void SetPlotArea(Rect value)
		{
			this.plotArea = value;
		}

		/// <summary>
		/// Returns 0 when there is no first series or it is empty. Otherwise it takes max and min
		/// over every series; a flat series is widened to include 0, and an all-zero series becomes
		/// 0..1. Min is then lowered to low if low is smaller. Ranges under 20 go through a small
		/// ladder of fixed steps. Larger ranges use log10 of the range.
		/// </summary>
		public double ComputeStepSize(List<List<double>> values, double low)
		{
			if (values.Count == 0 || values[0].Count == 0)
			{
				return 0.0;
			}
			double max = values[0].Max();
			double min = values[0].Min();
			for (int i = 1; i < values.Count; i++)
			{
				// Max() and Min() throw on an empty later series; only the first series is checked
				// for emptiness above.
				max = (values[i].Max() > max) ? values[i].Max() : max;
				min = ((values[i].Min() < min) ? values[i].Min() : min);
			}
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
			// dataMin keeps the data minimum after the flat-series widening but before low is
			// applied; the log10 branch below uses it to pick step 20 instead of 10.
			double dataMin = min;
			if (low < min)
			{
				min = low;
			}
			double range = max - min;
			double stepSize = -1.0;
			// Each later test overrides the earlier ones, so their order matters. Range 15 gives
			// 5. Range 7 with max 9 gives 2. Range 4 first becomes 1 (range < 6), then 0.5 (range
			// < 4.8), then 1 again through the exact match.
			if (range < 20.0)
			{
				stepSize = 2.0;
				if (range >= 12.0)
				{
					stepSize = 5.0;
				}
				if (range < 8.0 && max > 10.0 || range < 6.0)
				{
					stepSize = 1.0;
				}
				if (range < 4.8)
				{
					stepSize = 0.5;
				}
				if (range == 4.0)
				{
					stepSize = 1.0;
				}
				// For small ranges the step starts at 1 and is divided by 10 until the range holds
				// at least 1.5 steps. Range 0.6 gives 0.1, which holds 6 steps, so neither the ×2
				// nor the ÷2 adjustment applies.
				if (range <= 2.0)
				{
					stepSize = 1.0;
					while (range / stepSize < 1.5)
					{
						stepSize /= 10.0;
					}
					if (range / stepSize > 10.0)
					{
						stepSize *= 2.0;
					}
					else if (range / stepSize < 4.0 && (max >= 0.3 || min == 0.0))
					{
						stepSize /= 2.0;
					}
				}
				return stepSize;
			}
			// From here range holds log10 of the span, rounded to one decimal before each test.
			// Span 100 gives 2.0, so the step is 10, or 20 if dataMin ≥ 30. Span 30 gives 1.5, so
			// the step is 5.
			range = Math.Log10(range);
			if (Math.Round(range, 1) <= 2.5)
			{
				stepSize = 50.0;
			}
			if (Math.Round(range, 1) <= 2.2)
			{
				stepSize = 10.0;
				if (dataMin >= 30.0)
				{
					stepSize = 20.0;
				}
			}
			if (Math.Round(range, 1) <= 1.6)
			{
				stepSize = 5.0;
			}
			if (Math.Round(range, 1) <= 1.0)
			{
				stepSize = 2.0;
			}
			// No bracket matched, so the span is above about 10^2.5. The step becomes
			// 10^(round(log10 − 1)) and widens when it would give more than 10 steps. Span 20000
			// gives 1000 and 20 steps; that does not exceed the limit of 20, so the step doubles
			// to 2000. The limit drops to 18 once the step reaches 10000.
			if (stepSize == -1.0)
			{
				range -= 1.0;
				double exponent = Math.Round(range);
				stepSize = Math.Pow(10.0, exponent);
				double count = (max - min) / stepSize;
				if (count > 10.0)
				{
					double limit = (stepSize < 10000.0) ? 20.0 : 18.0;
					if (count > limit)
					{
						stepSize *= 5.0;
					}
					else
					{
						stepSize *= 2.0;
					}
				}
			}
			return stepSize;
		}

		/// <summary>
		/// Returns null when the first series is empty and a fixed preset list when the axis option
		/// contains '|' or UsesPresetLabels says so. Otherwise it produces evenly spaced numeric
		/// strings from the rounded minimum up past the maximum, and it also stores the chosen
		/// step.
		/// </summary>
		private List<string> BuildLabels(List<List<double>> values, string axis, bool unused)
		{
			List<List<double>> series = values;
			if (series.Count == 0 || series[0].Count == 0)
			{
				return null;
			}
			if (axis == null)
			{
				axis = "left";
			}
			List<string> result = new List<string>
			{
				"auto",
				"-90|90",
				"-80|80",
				"-75|75",
				"-50|50",
				"-40|40",
				"-30|30",
				"-25|25",
				"-10|10",
				"-5|5",
				"-1|1"
			};
			if (axis.IndexOf('|') != -1 || (axis != "labels|meter" && this.UsesPresetLabels(values)))
			{
				return result;
			}
			int longest = 0;
			foreach (List<double> row in series)
			{
				longest = ((row.Count > longest) ? row.Count : longest);
			}
			// Holds per-index sums over all series, sized to the longest series. When the axis
			// option is "stacked", this list is appended to series, and series is the caller's
			// list, so the caller's list gains a row.
			List<double> sums = new List<double>(new double[longest]);
			for (int i = 0; i < series.Count; i++)
			{
				for (int j = 0; j < series[i].Count; j++)
				{
					sums[j] += series[i][j];
				}
			}
			if (this.GetOptions()["axis"] == "stacked")
			{
				series.Add(sums);
			}
			// The high and low options seed max and min, and the loop only widens them with data,
			// so a high below the data maximum is overridden.
			double max = (this.GetOptions().ContainsKey("high") ? double.Parse(this.GetOptions()["high"]) : series[0].Max());
			double min = (this.GetOptions().ContainsKey("low") ? double.Parse(this.GetOptions()["low"]) : series[0].Min());
			double dataMin = series[0].Min();
			double dataMax = series[0].Min();
			for (int k = 0; k < series.Count; k++)
			{
				double rowMax = series[k].Max();
				double rowMin = series[k].Min();
				max = ((rowMax > max) ? series[k].Max() : max);
				min = ((rowMin < min) ? series[k].Min() : min);
				dataMax = ((dataMax > rowMax) ? dataMax : rowMax);
				dataMin = ((dataMin < rowMin) ? dataMin : rowMin);
			}
			bool belowLow = false;
			double low;
			// belowLow records that data falls under the requested low. If low is under the data,
			// the axis starts at low. If the data sits within 5% of the span below low, it snaps
			// to low and the flag clears. Without a low option, a positive minimum is pulled down
			// to 0.
			if (this.GetOptions().ContainsKey("low") && double.TryParse(this.GetOptions()["low"], out low))
			{
				double distance = Math.Abs(min - low) / (max - min);
				belowLow = (min < low);
				if (low < min)
				{
					min = low;
				}
				else if (distance < 0.05)
				{
					min = low;
					belowLow = false;
				}
			}
			else if (min > 0.0)
			{
				min = 0.0;
			}
			double stepSize = this.ComputeStepSize(series, min);
			bool noLow = !this.GetOptions().ContainsKey("low");
			// Switches to starting at the data minimum when the alignment is top, or, with no low
			// option, when zero would waste space. Example: series 110..120 with no low gives min
			// 0, span 120 and step 20. Every series minimum, 110, exceeds 5×20, so min becomes 110
			// and the step is recomputed as 2.
			if ((3.0 * stepSize > max && max > 10.0 && noLow && this.GetAlignment() == "bottom") || this.GetAlignment() == "top" || (max - dataMin < stepSize && noLow) || (series.All((List<double> item) => item.Min() > 5.0 * stepSize + min) && noLow))
			{
				min = dataMin;
				belowLow = true;
				stepSize = this.ComputeStepSize(series, dataMin);
			}
			// Rounds max up to a step boundary. A max within 1 of 100 snaps to 100. A remainder of
			// at least 72% of a step adds a whole step. With a high option at or above the data
			// max, max is kept. Otherwise a remainder of at least half a step, or none, moves to
			// the next multiple: 120 with step 2 becomes 122.
			if (Math.Abs(100.0 - max) < 1.0)
			{
				max = 100.0;
			}
			else if (max % stepSize >= stepSize * 0.72)
			{
				max += stepSize;
			}
			else if (this.GetOptions().ContainsKey("high") && max >= dataMax)
			{
				if (max >= dataMax)
				{
					dataMax = max;
				}
				else if ((dataMax - max) % stepSize >= stepSize * 0.5 || dataMax - max == 0.0)
				{
					max = max + stepSize - max % stepSize;
				}
			}
			else if (max % stepSize >= stepSize * 0.5 || max % stepSize == 0.0)
			{
				max = max + stepSize - max % stepSize;
			}
			// Rounds a positive min down to a step multiple, and one step further when belowLow is
			// set: 110 with step 2 becomes 108. A negative min moves to the step multiple below
			// it: −7 with step 2 gives −3.5, ceil −3, minus 1 gives −4, so −8.
			if (min > 0.0)
			{
				if (min % stepSize >= stepSize * 0.5 || min < 0.0)
				{
					min = min - min % stepSize;
				}
				else if (belowLow)
				{
					min = min - min % stepSize - stepSize;
				}
			}
			else if (min < 0.0)
			{
				double steps = min / stepSize;
				steps = Math.Ceiling(steps) - 1.0;
				min = stepSize * steps;
				if (min - dataMin > -1.0 && -min % dataMin < stepSize * 0.1)
				{
					min -= stepSize;
				}
			}
			double requestedLow;
			if (this.GetOptions().ContainsKey("low") && double.TryParse(this.GetOptions()["low"], out requestedLow) && requestedLow < dataMin)
			{
				min = requestedLow;
			}
			// Percent labels with every series max under 1.05 and at least one above 0.99 fix max
			// at 1.0, so fractional data spans 0..1.
			bool isPercent = (this.GetOptions()["labels"] == "percent" || this.GetOptions()["labels"] == "%") && series.All((List<double> item) => item.Max() < 1.05) && series.Any((List<double> item) => item.Max() > 0.99);
			if (isPercent)
			{
				max = 1.0;
			}
			double value = min;
			result = new List<string>();
			if (max == 100.0 && min == 0.0)
			{
				max = 91.0;
			}
			// Emits labels while value < max + step. Continuing the 108..122 example with step 2,
			// this yields 108, 110, … 122. Values that drift off a step multiple, for example
			// through 0.1 steps, are rounded to the step's decimal places.
			while (value < max + stepSize)
			{
				if (value % stepSize != 0.0)
				{
					double scaled = stepSize;
					int digits = 0;
					while (scaled < 1.0)
					{
						scaled *= 10.0;
						digits++;
					}
					value = Math.Round(value, digits);
				}
				result.Add(value.ToString() ?? "");
				value += stepSize;
			}
			this.SetStep(stepSize);
			return result;
		}

		/// <summary>
		/// Creates placeholder 10×10 blocks at the origin; the layout pass later replaces them with
		/// positioned ones. For a preset axis it makes one more block than there are labels, texted
		/// 0, 10, 20, and so on. For percent labels that all parse, each value is multiplied by 100
		/// when all are ≤ 10, so 0.25 becomes 25.
		/// </summary>
		private void CreateLabelBlocks()
		{
			this.SetLabelBlocks(new List<TextBlock>());
			if (this.GetOptions()["axis"].IndexOf('|') != -1)
			{
				for (int i = 0; i <= this.GetLabels().Count; i++)
				{
					this.GetLabelBlocks().Add(new TextBlock(string.Concat(i * 10), 0.0, 0.0, 10.0, 10.0, this.GetFont()));
				}
				return;
			}
			if ((this.GetOptions()["labels"] == "%" || this.GetOptions()["labels"] == "percent") && this.GetLabels().All((string label) => double.TryParse(label, out _)))
			{
				int factor = this.GetLabels().All((string label) => double.Parse(label) <= 10.0) ? 100 : 1;
				foreach (string label in this.GetLabels())
				{
					this.GetLabelBlocks().Add(new TextBlock((double.Parse(label) * (double)factor).ToString() ?? "", 0.0, 0.0, 10.0, 10.0, this.GetFont()));
				}
				return;
			}
			foreach (string label in this.GetLabels())
			{
				this.GetLabelBlocks().Add(new TextBlock(label, 0.0, 0.0, 10.0, 10.0, this.GetFont()));
			}
		}

		/// <summary>
		/// Returns at once when plotArea is null, leaving earlier state as it was. Otherwise it
		/// rebuilds the label blocks and appends tick points. When FitsWithinBounds returns true
		/// for the full label list, it lays out the list returned by ThinLabels instead. At least
		/// two labels must remain, because the step is read from the first two.
		/// </summary>
		public override void __na1e70ae0828619034ecaf601(Graphics graphics, Rect? plotArea, Rect targetRect, Color color)
		{
			if (plotArea == null)
			{
				return;
			}
			this.SetLabelBlocks(new List<TextBlock>());
			this.SetPlotArea(plotArea.Value);
			this.SetTargetRect(targetRect);
			// The options "text", "direction" and "align" are read with the indexer, so they must
			// be present.
			string titleText = this.GetOptions()["text"];
			List<string> shown;
			if (this.GetAlignment() == "left" || this.GetAlignment() == "right")
			{
				if (this.FitsWithinBounds(this.MeasureTextBlock(this.GetLabels(), this.GetFont(), titleText.Length > 0), this.GetLabels(), graphics))
				{
					shown = this.ThinLabels(graphics, this.GetLabels(), this.GetFont());
				}
				else
				{
					shown = this.GetLabels();
				}
				TextBlock measured = this.MeasureTextBlock(shown, this.GetFont(), titleText.Length > 0);
				double labelWidth = measured.apc().Width;
				if (titleText.Length > 0)
				{
					// The title takes whatever width the labels leave and uses the axis font
					// family at size 10. It sits on the outer side: left of the labels for a left
					// axis, right of them for a right axis.
					double titleWidth = this.GetTargetRect().Width - labelWidth;
					if (this.GetAlignment() == "left")
					{
						this.SetTitle(new TextBlock(titleText, this.GetTargetRect().X, this.GetTargetRect().Top, titleWidth, this.GetTargetRect().Height, new Font(this.GetFont().Name, 10.0)));
					}
					else
					{
						this.SetTitle(new TextBlock(titleText, this.GetTargetRect().Right - titleWidth, this.GetTargetRect().Top, titleWidth, this.GetTargetRect().Height, new Font(this.GetFont().Name, 10.0)));
					}
				}
				double labelHeight = measured.apc().Height;
				labelWidth -= 2.25;
				this.SetMinimum(double.Parse(shown[0]));
				// Example: labels 0..50 on a 200-high target give scale 4. Without "reverse",
				// label 20 is placed at Top + 80; with "reverse" it is measured upward from
				// Bottom, at Bottom − 80.
				this.SetScale(this.GetTargetRect().Height / (double.Parse(shown.Last<string>()) - this.GetMinimum()));
				double labelX = (this.GetAlignment() == "left") ? (this.GetTargetRect().Right - labelWidth - 2.25) : (this.GetTargetRect().Left + 2.25);
				double tickX = (this.GetAlignment() == "left") ? this.GetPlotArea().Left : this.GetPlotArea().Right;
				double origin = (this.GetOptions()["direction"] == "reverse") ? this.GetTargetRect().Bottom : this.GetTargetRect().Top;
				double direction = (double)((this.GetOptions()["direction"] == "reverse") ? -1 : 1);
				this.SetLabelBlocks(new List<TextBlock>());
				double extent = origin + direction * (labelHeight * (double)shown.Count);
				// If the stacked label heights would run outside the bounds, the label height is
				// reset to 1.8 times the gap between the bottom of the bounds and the bottom of
				// the target.
				if (extent < 0.0 || extent > this.GetBounds().Bottom)
				{
					labelHeight = (this.GetBounds().Bottom - this.GetTargetRect().Bottom) * 1.8;
				}
				for (int i = 0; i < shown.Count; i++)
				{
					// A label containing '%' is parsed without its last character, so "25%" gives
					// 25.
					double value = (shown[i].IndexOf("%") == -1) ? double.Parse(shown[i]) : double.Parse(shown[i].Substring(0, shown[i].Length - 1));
					double y = origin + direction * (value - this.GetMinimum()) * this.GetScale();
					this.GetLabelBlocks().Add(new TextBlock(shown[i], BrushFactory.bhq(labelX), BrushFactory.bhq(y - labelHeight / 2.0), BrushFactory.bhq(labelWidth), BrushFactory.bhq(labelHeight), this.GetFont()));
					this.GetLabelBlocks()[i].apx(color);
					this.GetTickPoints().Add(BrushFactory.bhq(tickX, y));
				}
				this.SetLabels(shown);
				// Step, maximum, minimum and scale are recomputed from the final label strings, so
				// later callers see the values of the thinned list.
				this.SetStep(double.Parse(this.GetLabels()[1]) - double.Parse(this.GetLabels()[0]));
				this.SetMaximum(double.Parse(this.GetLabels().Last<string>()));
				this.SetMinimum(double.Parse(this.GetLabels()[0]));
				this.SetStep(double.Parse(this.GetLabels()[1]) - double.Parse(this.GetLabels()[0]));
				this.SetScale(this.GetTargetRect().Height / (this.GetMaximum() - this.GetMinimum()));
			}
			else
			{
				if (this.FitsWithinBounds(this.MeasureTextBlock(this.GetLabels(), this.GetFont(), titleText.Length > 0), this.GetLabels(), graphics))
				{
					shown = this.ThinLabels(graphics, this.GetLabels(), this.GetFont());
				}
				else
				{
					shown = this.GetLabels();
				}
				TextBlock measured = this.MeasureTextBlock(shown, this.GetFont(), titleText.Length > 0);
				// Labels are spaced evenly from the left edge: 5 labels on a 400-wide target give
				// spacing 100, and each label is centred on its x.
				double spacing = this.GetTargetRect().Width / (double)(shown.Count - 1);
				double labelWidth = spacing;
				double labelHeight = measured.apc().Height;
				if (titleText.Length > 0)
				{
					double titleHeight = this.GetTargetRect().Height - labelHeight;
					double titleY = (this.GetOptions()["align"] == "bottom") ? (this.GetTargetRect().Top + labelHeight) : this.GetTargetRect().Top;
					this.SetTitle(new TextBlock(titleText, this.GetTargetRect().X, titleY, this.GetTargetRect().Width, titleHeight, this.GetFont()));
				}
				// When a label centred on the last tick would pass the right edge of the bounds,
				// every label width becomes twice the margin between the plot area and that edge.
				if (this.GetPlotArea().Left + spacing * ((double)shown.Count - 0.5) > this.GetBounds().Right)
				{
					labelWidth = 2.0 * (this.GetBounds().Right - this.GetPlotArea().Right);
				}
				double labelY = (this.GetAlignment() == "bottom") ? (this.GetTargetRect().Top + 2.25) : (this.GetTargetRect().Bottom - labelHeight);
				double tickY = (this.GetAlignment() == "bottom") ? this.GetPlotArea().Bottom : this.GetPlotArea().Top;
				double x = this.GetTargetRect().Left;
				for (int j = 0; j < shown.Count; j++)
				{
					this.GetLabelBlocks().Add(new TextBlock(shown[j], BrushFactory.bhq(x - labelWidth / 2.0), BrushFactory.bhq(labelY), BrushFactory.bhq(labelWidth), BrushFactory.bhq(labelHeight), this.GetFont()));
					this.GetLabelBlocks()[j].apx(color);
					this.GetTickPoints().Add(BrushFactory.bhq(x, tickY));
					x += spacing;
				}
				this.SetMaximum(double.Parse(this.GetLabelBlocks().Last<TextBlock>().apa()));
				this.SetMinimum(double.Parse(shown[0]));
				this.SetStep(double.Parse(shown[1]) - double.Parse(shown[0]));
				this.SetScale(this.GetTargetRect().Width / (this.GetMaximum() - this.GetMinimum()));
			}
			// Applies to both orientations: maximum is re-read from the last label block's text
			// and minimum from the first shown label.
			this.SetMaximum(double.Parse(this.GetLabelBlocks().Last<TextBlock>().apa()));
			this.SetMinimum(double.Parse(shown[0]));
		}

		/// <summary>
		/// A 1×1 bitmap at 96 dpi supplies a Graphics object used only for measuring text. Drawing
		/// happens in this order: title, labels, grid lines, tick lines, axis line.
		/// </summary>
		public override void Render(IRenderingContext context)
		{
			Bitmap bitmap = new Bitmap(1, 1);
			bitmap.SetResolution(96f, 96f);
			Graphics graphics = Graphics.FromImage(bitmap);
			this.DrawTitle(context, graphics, this.GetTitle());
			this.DrawLabels(context, graphics);
			Pen pen = new Pen(Color.Black, 0.5);
			List<string> texts = new List<string>();
			foreach (TextBlock block in this.GetLabelBlocks())
			{
				texts.Add(block.apa());
			}
			this.DrawGridLines(context, pen);
			this.DrawTickMarks(context, pen, texts);
			this.DrawAxisLine(context);
		}

		/// <summary>
		/// Maps the align option to the text anchor on the plot side: a left axis anchors labels at
		/// their right edge, centred vertically. Labels are reformatted first, and FormatLabels
		/// must return one entry per block because both lists are indexed together.
		/// </summary>
		private void DrawLabels(IRenderingContext context, Graphics graphics)
		{
			string horizontal = "center";
			string vertical = "top";
			if (this.GetOptions()["align"] == "left")
			{
				horizontal = "right";
				vertical = "center";
			}
			if (this.GetOptions()["align"] == "right")
			{
				horizontal = "left";
				vertical = "center";
			}
			if (this.GetOptions()["align"] == "top")
			{
				horizontal = "center";
				vertical = "bottom";
			}
			this.SetLabels(this.FormatLabels());
			// The font fitted to the first block is capped at the axis font size and then applied
			// to every label.
			Font fitted = BrushFactory.bhp(this.GetLabelBlocks()[0], this.GetLabels(), graphics);
			if (fitted.Size > this.GetFont().Size)
			{
				fitted = this.GetFont();
			}
			for (int i = 0; i < this.GetLabelBlocks().Count; i++)
			{
				this.GetLabelBlocks()[i].apb(this.GetLabels()[i]);
				this.GetLabelBlocks()[i].aph(new Font(fitted.Name, fitted.Size, fitted.Style));
				this.GetLabelBlocks()[i].apf(new System.Drawing.Font(fitted.FontFamily.Name, (float)fitted.Size));
				if (this.GetOptions()["textangle"] == "auto" || this.GetOptions()["textangle"] == "autovertical")
				{
					this.GetLabelBlocks()[i].apm(context, graphics, horizontal, vertical);
				}
				else
				{
					TextBlock block = this.GetLabelBlocks()[i];
					// A textangle value that is not "auto" or "autovertical" is divided by −60000.
					// For example, "5400000" gives −90 degrees, and "-5400000" gives 90.
					double angle = double.Parse(this.GetOptions()["textangle"]) / -60000.0;
					TextBlock rotated = this.RotateBlock(block, angle, false);
					rotated.apx(this.GetLabelBlocks()[i].api().Color);
					Font rotatedFont = BrushFactory.bhp(rotated, this.GetLabels(), graphics);
					if (rotatedFont.Size > this.GetFont().Size)
					{
						rotatedFont = this.GetFont();
					}
					rotated.aph(rotatedFont);
					rotated.apf(new System.Drawing.Font(rotated.apg().Name, (float)rotated.apg().Size));
					rotated.apq(graphics);
					double width;
					double height;
					if (rotated.apk() == null || rotated.apk().Count == 1)
					{
						width = (double)graphics.MeasureString(rotated.apa(), rotated.ape()).Width;
						height = (double)graphics.MeasureString(rotated.apa(), rotated.ape()).Height;
					}
					else
					{
						width = (double)rotated.apk().Max((string line) => graphics.MeasureString(line, rotated.ape()).Width);
						height = rotated.apk().Count * graphics.MeasureString(rotated.apa(), rotated.ape()).Height;
					}
					// The drawing anchor depends on the angle. At 90 degrees the text is centred
					// on its measured height and shifted down by its width. At −90 it is shifted
					// right by half its height. Any other angle is centred horizontally and offset
					// down by width × sin(angle).
					double sin = Math.Sin(Math.PI * angle / 180.0);
					Point position;
					if (angle == 90.0)
					{
						position = new Point(block.apc().X + block.apc().Width / 2.0 - height / 2.0, block.apc().Y + BrushFactory.bhq(width));
					}
					else if (angle == -90.0)
					{
						position = new Point(block.apc().X + block.apc().Width / 2.0 + height / 2.0, block.apc().Y);
					}
					else
					{
						position = new Point(block.apc().X + block.apc().Width / 2.0 - BrushFactory.bhq(width / 2.0), block.apc().Y + BrushFactory.bhq(width) * sin);
					}
					rotated.aps(context, graphics, angle, position, rotated.apk() != null && rotated.apk().Count != 1);
				}
			}
		}

		/// <summary>
		/// Returns when no title was set by layout. The title is made bold in both font forms. For
		/// left or right axes, the block's width and height are swapped so the text can be drawn
		/// rotated, 90 degrees for left and −90 for right.
		/// </summary>
		private void DrawTitle(IRenderingContext context, Graphics graphics, TextBlock title)
		{
			if (this.GetTitle() == null)
			{
				return;
			}
			title.apf(new System.Drawing.Font(title.ape().FontFamily.Name, title.ape().Size, FontStyle.Bold));
			title.aph(new Font(title.apg().Name, title.apg().Size, Rendering.FontStyle.Bold));
			double x;
			double y;
			TextBlock block;
			if (this.GetAlignment() == "left" || this.GetAlignment() == "right")
			{
				block = new TextBlock(title.apa(), BrushFactory.bhq(title.apc().X), BrushFactory.bhq(title.apc().Y), BrushFactory.bhq(title.apc().Height), BrushFactory.bhq(title.apc().Width), title.apg());
			}
			else
			{
				block = new TextBlock(title.apa(), BrushFactory.bhq(title.apc()), title.apg());
			}
			block.apq(graphics);
			if (this.GetAlignment() == "bottom")
			{
				block.apm(context, graphics, "center", "top");
			}
			if (this.GetAlignment() == "top")
			{
				block.apm(context, graphics, "center", "bottom");
			}
			if (this.GetAlignment() == "left" || this.GetAlignment() == "right")
			{
				// The anchor is the title centre shifted by half the measured text width along the
				// rotated direction, downward for a left axis and upward for a right one.
				// Multi-line titles measure only the first line.
				int sign = (this.GetAlignment() == "left") ? 1 : -1;
				if (block.apk() == null || block.apk().Count == 1)
				{
					x = BrushFactory.bhq(title.apc().X + title.apc().Width / 2.0);
					y = BrushFactory.bhq(title.apc().Top + title.apc().Height / 2.0) + (double)sign * BrushFactory.bhq((double)(graphics.MeasureString(block.apa(), block.ape()).Width / 2f));
				}
				else
				{
					x = title.apc().Left + title.apc().Width / 2.0;
					y = title.apc().Top + title.apc().Height / 2.0 + (double)sign * (double)(graphics.MeasureString(block.apk()[0], block.ape()).Width / 2f);
					x = BrushFactory.bhq(x);
					y = BrushFactory.bhq(y);
				}
				Point position = new Point(x, y);
				block.apf(new System.Drawing.Font(block.ape().FontFamily.Name, block.ape().Size, FontStyle.Bold));
				double angle = (double)((this.GetAlignment() == "left") ? 90 : -90);
				block.aps(context, graphics, angle, position, true);
			}
		}

		/// <summary>
		/// Results depend on BrushFactory.bhs; past that check, it sums the series per index. It
		/// returns true when every sum exceeds 2, or when every sum is under 1.1 and the labels
		/// option is "%".
		/// </summary>
		private bool UsesPresetLabels(List<List<double>> values)
		{
			if (BrushFactory.bhs(values))
			{
				List<double> sums = new List<double>();
				int length = values.Max((List<double> row) => row.Count);
				for (int i = 0; i < length; i++)
				{
					sums.Add(0.0);
				}
				for (int j = 0; j < values.Count; j++)
				{
					for (int k = 0; k < values[j].Count; k++)
					{
						sums[k] += values[j][k];
					}
				}
				if (sums.All((double sum) => sum > 2.0))
				{
					return true;
				}
				if (sums.All((double sum) => sum < 1.1) && this.GetOptions()["labels"] == "%")
				{
					return true;
				}
				return false;
			}
			return false;
		}

		/// <summary>
		/// Draws full-width lines across the plot area, not short marks. With the "tickmarks"
		/// option each gap between ticks is split into 5, so ticks 100 apart give a line every 20.
		/// With only "tickmarks_major" there is one line per tick. A closing line is drawn at the
		/// last tick point.
		/// </summary>
		private void DrawTickMarks(IRenderingContext context, Pen pen, List<string> texts)
		{
			if (!this.GetOptions().ContainsKey("tickmarks") && !this.GetOptions().ContainsKey("tickmarks_major"))
			{
				return;
			}
			double divisions = 1.0;
			if (this.GetOptions().ContainsKey("tickmarks"))
			{
				divisions = 5.0;
			}
			if (this.GetOptions()["align"] == "left" || this.GetOptions()["align"] == "right")
			{
				for (int i = 0; i < this.GetTickPoints().Count - 1; i++)
				{
					double spacing = (this.GetTickPoints()[i + 1].Y - this.GetTickPoints()[i].Y) / divisions;
					double y = this.GetTickPoints()[i].Y;
					for (int j = 0; j < divisions; j++)
					{
						Point start = new Point(BrushFactory.bhq(this.GetPlotArea().Left), y);
						Point end = new Point(BrushFactory.bhq(this.GetPlotArea().Right), y);
						context.DrawLine(pen, start, end);
						y += spacing;
					}
				}
				context.DrawLine(pen, new Point(BrushFactory.bhq(this.GetPlotArea().Left), this.GetTickPoints().Last<Point>().Y), new Point(BrushFactory.bhq(this.GetPlotArea().Right), this.GetTickPoints().Last<Point>().Y));
				return;
			}
			for (int k = 0; k < this.GetTickPoints().Count - 1; k++)
			{
				double spacing = (this.GetTickPoints()[k + 1].X - this.GetTickPoints()[k].X) / divisions;
				double x = this.GetTickPoints()[k].X;
				for (int l = 0; l < divisions; l++)
				{
					Point start = new Point(x, BrushFactory.bhq(this.GetPlotArea().Bottom));
					Point end = new Point(x, BrushFactory.bhq(this.GetPlotArea().Top));
					context.DrawLine(pen, start, end);
					x += spacing;
				}
			}
			context.DrawLine(pen, new Point(this.GetTickPoints().Last<Point>().X, BrushFactory.bhq(this.GetPlotArea().Top)), new Point(this.GetTickPoints().Last<Point>().X, BrushFactory.bhq(this.GetPlotArea().Bottom)));
		}

		/// <summary>
		/// Draws the target rectangle's edge that faces the plot with a 0.76-wide pen; an alignment
		/// other than left, right, top or bottom draws nothing.
		/// </summary>
		private void DrawAxisLine(IRenderingContext context)
		{
			Pen pen = new Pen(Color.Black, 0.76);
			if (this.GetAlignment() == "left")
			{
				context.DrawLine(pen, BrushFactory.bhq(this.GetTargetRect().Right, this.GetTargetRect().Bottom), BrushFactory.bhq(this.GetTargetRect().Right, this.GetTargetRect().Top));
			}
			if (this.GetAlignment() == "bottom")
			{
				context.DrawLine(pen, BrushFactory.bhq(this.GetTargetRect().Left, this.GetTargetRect().Top), BrushFactory.bhq(this.GetTargetRect().Right, this.GetTargetRect().Top));
			}
			if (this.GetAlignment() == "top")
			{
				context.DrawLine(pen, BrushFactory.bhq(this.GetTargetRect().Left, this.GetTargetRect().Bottom), BrushFactory.bhq(this.GetTargetRect().Right, this.GetTargetRect().Bottom));
			}
			if (this.GetAlignment() == "right")
			{
				context.DrawLine(pen, BrushFactory.bhq(this.GetTargetRect().Left, this.GetTargetRect().Bottom), BrushFactory.bhq(this.GetTargetRect().Left, this.GetTargetRect().Top));
			}
		}

		/// <summary>
		/// With labels "%", numeric labels that do not all contain a percent sign get "%" appended,
		/// and are multiplied by 100 when all are ≤ 10, so 0.25 becomes "25%". A date format
		/// instead rebuilds the list from the original labels using DateTime.FromOADate.
		/// Non-numeric labels are dropped there, so the result can be shorter than the block list.
		/// </summary>
		private List<string> FormatLabels()
		{
			if (!this.GetOptions().ContainsKey("labels") || this.GetLabels() == null)
			{
				return this.GetLabels();
			}
			List<string> formatted = this.GetLabels();
			if (this.GetOptions()["labels"] == "%" && !this.GetLabels().All((string label) => label.IndexOf("%") != -1) && this.GetLabels().All((string label) => double.TryParse(label, out _)))
			{
				formatted = new List<string>();
				int factor = (this.GetLabels().All((string label) => double.Parse(label) <= 10.0) ? 100 : 1);
				for (int i = 0; i < this.GetLabels().Count; i++)
				{
					formatted.Add((double.Parse(this.GetLabels()[i]) * (double)factor).ToString() + "%");
				}
			}
			string format = this.GetOptions()["labels"];
			if (format.IndexOf("dateUS") != -1 || format.IndexOf("date") != -1)
			{
				formatted = new List<string>();
				for (int j = 0; j < this.GetLabels().Count; j++)
				{
					double parsed;
					if (double.TryParse(this.GetLabels()[j], out parsed))
					{
						DateTime dateTime = DateTime.FromOADate(double.Parse(this.GetLabels()[j]));
						formatted.Add(dateTime.ToString());
					}
				}
			}
			return formatted;
		}

		/// <summary>
		/// Runs when either "gridlines" or "gridlines_major" is set, passing each tick point to
		/// DrawAlignmentMark.
		/// </summary>
		private void DrawGridLines(IRenderingContext context, Pen pen)
		{
			if (!this.GetOptions().ContainsKey("gridlines") && !this.GetOptions().ContainsKey("gridlines_major"))
			{
				return;
			}
			foreach (Point point in this.GetTickPoints())
			{
				this.DrawAlignmentMark(context, point, pen);
			}
		}

		/// <summary>
		/// Needs at least two source labels. The list is thinned repeatedly while FitsWithinBounds
		/// returns true for the current list.
		/// </summary>
		private List<string> ThinLabels(Graphics graphics, List<string> source, Font labelFont)
		{
			double stepSize = double.Parse(source[1]) - double.Parse(source[0]);
			List<string> thinned = source;
			TextBlock block = this.MeasureTextBlock(source, labelFont, false);
			// A 0..100 list tries the fixed steps 10, 20, 25 and 50 in order. Step 25, for
			// example, yields 0, 25, 50, 75, 100.
			if (double.Parse(source.Last<string>()) == 100.0 && double.Parse(source[0]) == 0.0)
			{
				double[] steps = new double[]
				{
					10.0,
					20.0,
					25.0,
					50.0
				};
				int i = 0;
				while (this.FitsWithinBounds(block, thinned, graphics) && i < steps.Length)
				{
					thinned = new List<string>();
					stepSize = steps[i];
					double value = double.Parse(source[0]);
					while (value < 101.0)
					{
						thinned.Add(value.ToString());
						value += stepSize;
					}
					block = this.MeasureTextBlock(thinned, labelFont, false);
					i++;
				}
			}
			else
			{
				while (this.FitsWithinBounds(block, thinned, graphics) && thinned.Count > 2)
				{
					thinned = new List<string>();
					double last = double.Parse(source.Last<string>());
					// Steps above 1 grow by 1.5 when the last value sits more than one step past a
					// multiple of twice the step, and double otherwise. Example: last 50 with step
					// 10 gives 50 % 20 = 10, so the step doubles to 20 and the list becomes 0, 20,
					// 40, 60. Steps of 1 or less are doubled and rounded to a few more decimals
					// than the step has. The loop stops once two or fewer labels remain.
					if (stepSize > 1.0)
					{
						if (last % (stepSize * 2.0) > stepSize)
						{
							stepSize *= 1.5;
						}
						else
						{
							stepSize *= 2.0;
						}
					}
					else
					{
						double scaled = stepSize;
						int digits = 1;
						while (scaled <= 1.0)
						{
							scaled *= 10.0;
							digits++;
						}
						stepSize = Math.Round(stepSize * 2.0, digits);
					}
					for (double value = double.Parse(source[0]); value < last + stepSize; value += stepSize)
					{
						thinned.Add(value.ToString());
					}
					block = this.MeasureTextBlock(thinned, labelFont, false);
				}
			}
			// Returns the same source instance when the count did not change.
			if (thinned.Count == source.Count)
			{
				return source;
			}
			return thinned;
		}

		/// <summary>
		/// The height is split into one slot per label gap. The longest formatted label is tried in
		/// a rectangle that starts 10 wide and grows by 5. Growth continues while the block's font
		/// size stays under the axis font size and is still rising after block.apq runs. The result
		/// is that width, plus 1.5 times the title's text height when a title is set.
		/// </summary>
		public override double __ne24623941dadaff4628e8379(double height)
		{
			Bitmap bitmap = new Bitmap(1, 1);
			bitmap.SetResolution(96f, 96f);
			Graphics graphics = Graphics.FromImage(bitmap);
			System.Drawing.Font measureFont = new System.Drawing.Font(this.GetFont().FontFamily.Name, (float)this.GetFont().Size, this.GetFont().Style);
			height /= (double)(this.GetLabels().Count - 1);
			string longest = string.Empty;
			foreach (string label in this.FormatLabels())
			{
				longest = ((label.Length > longest.Length) ? label : longest);
			}
			Rect rect = new Rect(0.0, 0.0, 10.0, height);
			TextBlock block = new TextBlock(longest, rect, this.GetFont());
			double previousSize = 0.0;
			block.apq(graphics);
			while (block.ape().Size < this.GetFont().Size && block.ape().Size > previousSize)
			{
				previousSize = block.ape().Size;
				rect = new Rect(0.0, 0.0, rect.Width + 5.0, height);
				block = new TextBlock(longest, rect, this.GetFont());
				block.apq(graphics);
			}
			if (this.GetOptions().ContainsKey("text") && this.GetOptions()["text"].Length > 0)
			{
				return block.apc().Width + (double)graphics.MeasureString(this.GetOptions()["text"], measureFont).Height * 1.5;
			}
			return block.apc().Width;
		}

		/// <summary>
		/// Mirrors the width measurement for horizontal axes: the rectangle height grows by 5 until
		/// the font reaches the axis size. Growth stops after 5 consecutive tries that do not
		/// enlarge it.
		/// </summary>
		public override double __n9098b43f77cccce3db84f5b1(double width)
		{
			Bitmap bitmap = new Bitmap(1, 1);
			bitmap.SetResolution(96f, 96f);
			Graphics graphics = Graphics.FromImage(bitmap);
			System.Drawing.Font measureFont = new System.Drawing.Font(this.GetFont().FontFamily.Name, (float)this.GetFont().Size, this.GetFont().Style);
			string format = this.GetOptions()["labels"];
			if (format.IndexOf("dateUS") != -1 || format.IndexOf("date") != -1)
			{
				Console.WriteLine();
			}
			width /= (double)(this.GetLabels().Count - 1);
			string longest = string.Empty;
			foreach (string label in this.FormatLabels())
			{
				longest = ((label.Length > longest.Length) ? label : longest);
			}
			Rect rect = new Rect(0.0, 0.0, width, 10.0);
			TextBlock block = new TextBlock(longest, rect, this.GetFont());
			double previousSize = 0.0;
			block.apq(graphics);
			int stalled = 0;
			while (block.ape().Size < this.GetFont().Size && stalled < 5)
			{
				previousSize = block.ape().Size;
				rect = new Rect(0.0, 0.0, width, rect.Height + 5.0);
				block = new TextBlock(longest, rect, this.GetFont());
				block.apq(graphics);
				if (block.ape().Size <= previousSize)
				{
					stalled++;
				}
				else
				{
					stalled = 0;
				}
			}
			double result = block.apc().Height;
			// Takes back the height added by stalled tries after the first: 3 stalled tries
			// subtract 10.
			if (stalled > 0)
			{
				result -= (double)(5 * (stalled - 1));
			}
			if (this.GetOptions().ContainsKey("text") && this.GetOptions()["text"].Length > 0)
			{
				return result + (double)graphics.MeasureString(this.GetOptions()["text"], measureFont).Height * 1.5;
			}
			return result;
		}

		/// <summary>
		/// Set by the layout pass from the first and last labels, so callers can convert values to
		/// pixels.
		/// </summary>
		private double scale;

		private double minimum;

		private double maximum;

		private double step;

		/// <summary>
		/// Holds one block per label, which DrawLabels pairs with labels by index. The layout pass
		/// replaces the whole list.
		/// </summary>
		private List<TextBlock> labelBlocks;

		private List<string> labels;

		private Font font;

		/// <summary>
		/// Created once in the constructor; each layout pass appends one point per shown label, and
		/// the tick and grid drawing reads them in order.
		/// </summary>
		private List<Point> tickPoints;

		/// <summary>
		/// Stays null until the layout pass runs with non-empty "text"; DrawTitle skips drawing
		/// while it is null.
		/// </summary>
		private TextBlock title;

		private Rect plotArea;
	}
}
