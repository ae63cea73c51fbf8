/*
 * Turns chart data read from two streams into a laid-out vector drawing sent to a rendering
 * context. The constructor scales the requested bounds, reads fonts, prepares a text-measuring
 * Graphics and immediately calls Render. Render first runs BuildLayout, which creates axes,
 * legends, titles and an optional table grid as layout elements, builds a PageLayoutEngine over
 * them, and pushes the engine's plot region into every chart. Drawing then goes in layers:
 * background, axis and legend elements, the charts themselves, the remaining elements, and finally
 * a border. Reset swaps in a fresh SVG context and rebuilds only the layout engine over the
 * existing elements, drawing nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using WebAlvetor.WordGlue4.Rendering;
using Rect = WebAlvetor.WordGlue4.Rect;
using Size = WebAlvetor.WordGlue4.Size;

internal sealed class DocumentRenderer
{
	// Input
	private Rect bounds;					// The presentation size
	private System.Drawing.Graphics measureGraphics;				// Used to measure strings easily using the same font rendering engine
	/// <summary>
	/// Font lookups by key; BuildLayout, BuildCells and CreateTableGrid index it with fixed keys
	/// such as titleFont, smallTitleFont and axisTextFont, so a map missing one of those keys
	/// throws KeyNotFoundException when that element is built.
	/// </summary>
	private Dictionary<string, Font> fontMap;

	/// <summary>
	/// The presentation size
	/// </summary>
	private Rect GetBounds() { return this.bounds; }
	private void SetBounds(Rect a) { this.bounds = a; }

	/// <summary>
	/// Used to measure strings using the same rendering engine as we use for the final product
	/// </summary>
	private System.Drawing.Graphics GetMeasureGraphics() { return this.measureGraphics; }
	private void SetMeasureGraphics(System.Drawing.Graphics a) { this.measureGraphics = a; }

	public Dictionary<string, Font> GetFontMap() { return this.fontMap; }
	public void SetFontMap(Dictionary<string, Font> a) { this.fontMap = a; }

	/// <summary>
	/// Set from the layout engine's mapArea region in BuildLayout and read by DrawBackground and
	/// the charts, so it only holds a meaningful value after layout has run.
	/// </summary>
	private Rect plotBounds;								// The chart size
	private ChartXmlReader reader;
	private IRenderingContext renderingContext; // Where to send the final vector output
	private string title;
	private List<ChartRenderer> charts;
	private List<TextFitLayout> groups;
	private List<LayoutElement> elements;
	private PageLayoutEngine layoutEngine;
	/// <summary>
	/// True only when the constructor received a positive width and a positive height; it is passed
	/// to every PageLayoutEngine built here.
	/// </summary>
	private bool hasRenderBounds;

	private Rect GetPlotBounds() { return this.plotBounds; }
	private void SetPlotBounds(Rect a) { this.plotBounds = a; }

	private ChartXmlReader GetReader() { return this.reader; }
	private void SetReader(ChartXmlReader a) { this.reader = a; }

	/// <summary>
	/// Where to send the final vector output
	/// </summary>
	public IRenderingContext GetRenderingContext() { return this.renderingContext; }
	public void SetRenderingContext(IRenderingContext a) { this.renderingContext = a; }

	private string GetTitle() { return this.title; }
	private void SetTitle(string a) { this.title = a; }

	private List<ChartRenderer> GetCharts() { return this.charts; }
	private void SetCharts(List<ChartRenderer> a) { this.charts = a; }

	private List<TextFitLayout> GetGroups() { return this.groups; }
	private void SetGroups(List<TextFitLayout> a) { this.groups = a; }

	private List<LayoutElement> GetElements() { return this.elements; }
	private void SetElements(List<LayoutElement> a) { this.elements = a; }

	private PageLayoutEngine GetLayoutEngine() { return this.layoutEngine; }
	private void SetLayoutEngine(PageLayoutEngine a) { this.layoutEngine = a; }

	private bool HasRenderBounds() { return this.hasRenderBounds; }
	private void SetHasRenderBounds(bool a) { this.hasRenderBounds = a; }

	/// <summary>
	/// Replaces the layout engine with one built from the given elements and the current bounds;
	/// the charts' plot bounds and the elements' sizes are not touched here.
	/// </summary>
	private void RebuildLayout(List<LayoutElement> a)
	{
		this.SetLayoutEngine(new PageLayoutEngine(this.GetReader(), a, this.GetBounds(), this.HasRenderBounds()));
	}

	/// <summary>
	/// Reads the chart from the given streams and renders it to the rendering context.
	/// </summary>
	/// <param name="stream1">First data stream</param>
	/// <param name="stream2">Second data stream</param>
	/// <param name="stream3">Third data stream</param>
	/// <param name="stream4">Fourth data stream</param>
	/// <param name="rc">Rendering.IRenderingContext object to draw into</param>
	/// <param name="renderBounds">Rect object</param>
	/// <param name="title">document title</param>
	/// <param name="scale">scale value</param>
	public DocumentRenderer(Stream stream1, Stream stream2, Stream stream3,
		Stream stream4, IRenderingContext rc, Rect renderBounds, string title, double scale)
	{
		// A zero or negative width or height counts as no explicit render size; the flag is taken
		// from the unscaled values.
		this.SetHasRenderBounds(renderBounds.Width > 0 && renderBounds.Height > 0);

		// Every coordinate is scaled by 4/3, so a request of 300 by 150 at the origin becomes 400
		// by 200 layout units, and a non-zero X or Y offset grows by the same factor.
		this.SetBounds(new Rect(renderBounds.X * 1.33333333333333333, renderBounds.Y * 1.33333333333333333, renderBounds.Width * 1.33333333333333333, renderBounds.Height * 1.33333333333333333));

		// The reader must exist before the font map is read and before Render, which takes all
		// chart data from it; it is built from the first two streams.
		this.SetReader(new ChartXmlReader(stream1, stream2));
		this.SetRenderingContext(rc);

		// Fonts are read before Render because every text element built during layout looks up its
		// font in this map.
		this.SetFontMap(this.GetReader().ReadFontMap());

		this.CreateMeasureGraphics();

		this.SetTitle(title);

		// Rendering happens inside the constructor, so the rendering context holds the full
		// drawing as soon as the object exists.
		this.Render();
	}

	/// <summary>
	/// Builds a Graphics over a 1x1 bitmap fixed at 96 DPI with antialiased text; it is only used
	/// to measure strings, so the bitmap's size does not matter, while the fixed resolution keeps
	/// measurements independent of the display.
	/// </summary>
	private void CreateMeasureGraphics()
	{
		System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(1, 1);
		bmp.SetResolution(96.0f, 96.0f);

		this.SetMeasureGraphics(System.Drawing.Graphics.FromImage(bmp));

		// Set font rendering hint
		this.GetMeasureGraphics().TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
	}

	/// <summary>
	/// Assembles the element list in a fixed order: series brushes, the content item and title,
	/// axes and legends, the optional table grid, then the layout engine, and finally per-element
	/// sizing against the engine's regions. Charts receive their plot bounds only once the engine
	/// exists, and the TextRenderer is appended after the sizing loop, so that loop never resizes
	/// it.
	/// </summary>
	private void BuildLayout()
	{
		// Collect my data sources
		List<Dictionary<string, string>> groupData = this.GetReader().ReadSeriesDescriptors();
		// groupData feeds axis creation and groupStyles feeds legend creation in BuildCells.
		List<Dictionary<string, string>> groupStyles = this.GetReader().ReadMergedSeriesDescriptors();

		this.SetElements(new List<LayoutElement>());
		// One set is passed by reference to each chart in turn, so the colors gathered accumulate
		// across all charts.
		var allColors = new System.Collections.Generic.HashSet<Color>();
		this.SetCharts(this.GetReader().BuildSeries());
		if (this.GetCharts().Count > 0)
		{
			foreach (ChartRenderer chart in this.GetCharts()) { chart.AssignSeriesBrushes(ref allColors); }
		}
		Dictionary<string, Color> nameToColor = GetReader().ReadThemeColors();
		Color? defaultColor;

		// defaultColor stays null when the theme has no windowBgColor entry, and ContentItem then
		// receives null.
		if (nameToColor.ContainsKey("windowBgColor"))
			defaultColor = nameToColor["windowBgColor"];
		else
			defaultColor = null;

		// The content item is added only when series labels exist and the reader also reports an
		// embedded workbook.
		if (this.GetReader().ReadSeriesLabels().Count > 0 && this.GetReader().HasEmbeddedWorkbook())
		{
			ContentItem titler = new ContentItem(GetBounds(), GetMeasureGraphics(), GetReader(), GetCharts(), this.GetFontMap()["smallTitleFont"], defaultColor);
			this.GetElements().Add(titler);
		}

		// An empty chart title adds no title shape, so the titleGrid sizing below has nothing to
		// size.
		if (this.GetReader().ReadChartTitle().Length > 0)
		{
			WrappedTextShape titleShape = new WrappedTextShape(GetBounds(), this.GetMeasureGraphics(), this.GetReader().ReadChartTitle(), this.GetFontMap()["titleFont"], null);
			this.GetElements().Add(titleShape);
		}

		this.SetGroups(this.BuildCells(this.GetCharts(), groupData, groupStyles));

		this.GetElements().AddRange(GetGroups());

		if (this.GetReader().HasPlotArea() == true && this.GetCharts().Count > 0)
		{
			// Only the first chart supplies the table values, so the table grid is skipped when
			// there is no chart.
			TableGridElement tableGrid = this.CreateTableGrid(this.GetElements(), GetCharts()[0]);
			if (tableGrid != null)
			{
				this.GetElements().Add(tableGrid);
			}
		}

		// The region map is read straight after the engine is built, so every element that needs a
		// region must already be in the list at this point.
		this.SetLayoutEngine(new PageLayoutEngine(GetReader(), GetElements(), GetBounds(), this.HasRenderBounds()));
		// mapArea is the plot region; a region map without this key throws.
		this.SetPlotBounds(this.GetLayoutEngine().GetRegionMap()["mapArea"]);
		foreach (ChartRenderer chart in this.GetCharts())
		{
			chart.SetPlotBounds(this.GetPlotBounds());
			// SetChartData runs again here, after the new plot bounds are set; BuildCells already
			// called it once per chart.
			chart.SetChartData(GetReader());
		}

		// Quick changes to the labels/titles
		for (int i = 0; i < GetElements().Count; i++)
		{
			// These checks compare exact types, so subclasses of these element types are not sized
			// by this loop.
			if (this.GetElements()[i].GetType() == typeof(WrappedTextShape))
			{
				this.GetElements()[i].__na1e70ae0828619034ecaf601(this.GetLayoutEngine().GetRegionMap()["titleGrid"]);
			}
			if (this.GetElements()[i].GetType() == typeof(ContentItem))
			{
				// ContentItem elements are sized from the region named windowBgColor, the same
				// name as the theme color read above.
				this.GetElements()[i].__na1e70ae0828619034ecaf601(this.GetLayoutEngine().GetRegionMap()["windowBgColor"]);
			}
			if (this.GetElements()[i].GetType() == typeof(BarAxisLabel) || this.GetElements()[i].GetType() == typeof(AxisRenderer))
			{
				// What type?
				TextFitLayout temp = (TextFitLayout)GetElements()[i];
				// Legends are looked up with type r and axes with c, together with the element's
				// id option, to find their series color.
				string type = this.GetElements()[i].GetType() == typeof(BarAxisLabel) ? "r" : "c";
				Color mongofriesWithSalt = GetReader().FindSeriesColor(type, temp.GetOptions()["id"]);

				// The region used depends on the element's container, as chosen by
				// GetLegendBounds.
				Rect legresized = GetLegendBounds((TextFitLayout)GetElements()[i], this.GetLayoutEngine().GetRegionMap());

				temp.__na1e70ae0828619034ecaf601(this.GetMeasureGraphics(), GetPlotBounds(), legresized, mongofriesWithSalt);
				GetElements()[i] = temp;
			}
		}
		// Runs after the sizing loop, so the legend whose bars are handed to the grid has already
		// been sized.
		LayoutTableGrid(GetElements());
		// Appended last, so it is drawn after every other element and before the border.
		this.GetElements().Add(new TextRenderer(this.GetMeasureGraphics(), GetReader(), GetBounds(), GetPlotBounds(), this.GetFontMap()));
	}

	/// <summary>
	/// Lays out the chart and draws it to the rendering context.
	/// </summary>
	public void Render()
	{
		// Layout is rebuilt on every call, replacing the elements, charts and layout engine.
		this.BuildLayout();

		this.DrawBackground();

		// Axes and legends are drawn before the charts so the series appear over them; every other
		// element is drawn on top of the series.
		foreach(var obj in GetElements())
		{
			if (obj.GetType() == typeof(BarAxisLabel) || obj.GetType() == typeof(AxisRenderer)) { obj.Render(GetRenderingContext()); }
		}

		foreach (ChartRenderer chart in this.GetCharts())
		{
			chart.Render(GetRenderingContext());
		}

		foreach (var obj in GetElements())
		{
			if (obj.GetType() != typeof(BarAxisLabel) && obj.GetType() != typeof(AxisRenderer)) { obj.Render(GetRenderingContext()); }
		}

		// The border goes last so nothing is drawn over it.
		this.DrawBorder();
	}

	/// <summary>
	/// Builds the axes and labels for the series.
	/// </summary>
	public List<TextFitLayout> BuildCells(List<ChartRenderer> tableData, List<Dictionary<string, string>> aGroupStyles, List<Dictionary<string, string>> bGroupStyles)
	{
		// Works in two passes: aGroupStyles produce AxisRenderer objects from the values of series
		// linked to each style's id, and bGroupStyles produce BarAxisLabel legends from category
		// names. After each pass, charts still missing an axis or a legend get a fallback. Axes
		// come before legends in the returned list.
		List<TextFitLayout> cells = new List<TextFitLayout>();
		List<AxisRenderer> xAxes = new List<AxisRenderer>();

		// With no charts, exactly two axis styles yield two axes without values and an early
		// return; any other count falls through to the loops, which then match nothing.
		if (tableData.Count == 0)
		{
			AxisRenderer firstAxis;
			AxisRenderer secondAxis;
			if (aGroupStyles.Count == 2)
			{
				firstAxis = new AxisRenderer(null, aGroupStyles[0], this.GetFontMap()["axisTextFont"], GetBounds());
				secondAxis = new AxisRenderer(null, aGroupStyles[1], this.GetFontMap()["axisTextFont"], GetBounds());
				cells.Add(firstAxis);
				cells.Add(secondAxis);
				return cells;
			}
		}
		else
		if (tableData[0].GetChartType() == "spark")
		{
			// When the first chart is a spark chart, no axes or legends are built for any chart.
			return new List<TextFitLayout>();
		}

		foreach (Dictionary<string, string> xA in aGroupStyles)
		{
			// Match the series with this style by id
			String yPrint = xA["id"];
			List<List<double>> groupAs = new List<List<double>>();
			List<ChartRenderer> goodData = new List<ChartRenderer>();
			foreach (ChartRenderer cd in tableData)
			{
				cd.SetChartData(this.GetReader());
				// A chart matches when any option key containing the substring id has a value
				// equal to the style's id.
				foreach (string key in cd.GetOptions().Keys)
					if (key.IndexOf("id") != -1 && cd.GetOptions()[key] == yPrint)
					{
						if (cd.GetChartType() == "plotgrid" || cd.GetChartType() == "bargrid")
						{
							// For grid charts, y and y2 styles collect the primary values; any
							// other axis collects the secondary values, which are generated from
							// the primary values when null or all empty.
							if (xA["axis"] == "y" || xA["axis"] == "y2")
							{
								foreach (List<double> list in cd.GetValues())
									groupAs.Add(list);
							}
							else
							{
								if (cd.GetSecondaryValues() == null || cd.GetSecondaryValues().All(x => x.Count == 0))
									cd.SetSecondaryValues(BrushFactory.bhu(cd.GetValues()));
								foreach (List<double> list in cd.GetSecondaryValues())
									groupAs.Add(list);
							}
						}
						else
						{
							// Other chart types add their expanded values whatever the style's
							// axis.
							groupAs.AddRange(cd.GetExpandedValues());
						}
						goodData.Add(cd);
					}
			}
			// A style that matched no values produces no axis.
			if (groupAs.Count == 0) { Console.WriteLine(); }
			else
			{
				AxisRenderer temp = new AxisRenderer(groupAs, xA, this.GetFontMap()["axisTextFont"], this.GetBounds());
				foreach (ChartRenderer cd in goodData)
				{
					if (cd.GetChartType() == "plotgrid" || cd.GetChartType() == "bargrid")
					{
						// Grid charts take x and x2 axes as secondary and y and y2 axes as
						// primary, and nothing for any other axis value; non-grid charts always
						// take the axis as primary, so a later matching style replaces an earlier
						// one.
						if (xA["axis"] == "y" || xA["axis"] == "y2")
						{
							cd.SetPrimaryAxis(temp);
						}
						else if (xA["axis"] == "x" || xA["axis"] == "x2")
						{
							cd.SetSecondaryAxis(temp);
						}
					}
					else
					{
						cd.SetPrimaryAxis(temp);
					}
				}
				xAxes.Add(temp);
			}
		}

		// If one of the series has not been matched with an axis, match it to any fitting axis
		foreach (ChartRenderer chart in tableData)
		{
			// A grid chart without an axis takes a fitting one from xAxes; the loop does not stop
			// at the first match, so the last fitting axis wins.
			if (chart.GetChartType() == "plotgrid" || chart.GetChartType() == "bargrid")
			{
				if (chart.GetPrimaryAxis() == null)
				{
					foreach (AxisRenderer tmp in xAxes)
					{
						if (tmp.GetAlignment() == "y" || tmp.GetAlignment() == "y2")
						{
							chart.SetPrimaryAxis(tmp);
						}
					}
				}
				if (chart.GetSecondaryAxis() == null)
				{
					foreach (AxisRenderer tmp in xAxes)
					{
						if (tmp.GetAlignment() == "x" || tmp.GetAlignment() == "x2")
						{
							chart.SetSecondaryAxis(tmp);
						}
					}
				}
			}
		}

		cells.AddRange(xAxes);

		List<BarAxisLabel> updatedCharts = new List<BarAxisLabel>();

		// A null legend style list returns the axes only.
		if (bGroupStyles == null)
			return cells;

		foreach (Dictionary<string, string> dfs in bGroupStyles)
		{
			String yPrint = dfs["id"];
			List<String> colorNames = new List<String>();

			List<ChartRenderer> goodData = new List<ChartRenderer>();

			int pieCounter = 0;
			// Tables are indexed by pieCounter, which counts the charts scanned in order, so a
			// list shorter than the charts reached throws ArgumentOutOfRangeException.
			List<List<string>> categoryTables = this.GetReader().ReadCategoryTables();
			foreach(ChartRenderer cd in tableData)
			{
				List<String> fakeVar;

				// Once some names have been collected, a null table ends the scan for this style.
				if ((fakeVar = categoryTables[pieCounter]) == null && colorNames.Count > 0)
					break;

				// A null or empty table takes its names from the chart itself, and the scan then
				// stops without linking that chart to the style.
				if (fakeVar == null || fakeVar.Count == 0)
				{
					fakeVar = BrushFactory.bhr(cd);

					foreach (var colorname in fakeVar)
					{
						colorNames.Add(colorname);
					}
					break;
				}

				foreach (string key in cd.GetOptions().Keys)
				{
					// Unlike the axis pass, any option value equal to the id matches here,
					// whatever its key.
					if (cd.GetOptions()[key] == yPrint)
					{
						goodData.Add(cd);
						if (fakeVar == null || fakeVar.Count == 0)
						{
							fakeVar = BrushFactory.bhr(cd);
						}

						// The whole table is appended when at least one of its names is not yet
						// collected; a table whose names are all present adds nothing.
						if (!fakeVar.All(x => colorNames.Contains(x)))
						{
							foreach (var colorname in fakeVar)
							{
								colorNames.Add(colorname);
							}
						}
					}
				}

				pieCounter++;
			}

			// A legend is built only when at least one collected name is non-empty.
			if(colorNames.Count != 0)
				if (!colorNames.All(x => x.Length == 0))
				{
					BarAxisLabel temp;
					// A style with a section key also passes the category indexes for its id;
					// without one, null is passed.
					if (dfs.ContainsKey("section"))
						temp = new BarAxisLabel(GetBounds(), colorNames, dfs, GetFontMap()["titleFont"], GetReader().ReadCategoryIndexes(dfs["id"]));
					else
						temp = new BarAxisLabel(GetBounds(), colorNames, dfs, GetFontMap()["titleFont"], null);

					// Every chart linked to this style takes this legend as its geometry.
					foreach (ChartRenderer vec in goodData)
					{
						vec.SetGeometry(temp);
					}
					updatedCharts.Add(temp);
				}
		}

		foreach (ChartRenderer chart in tableData)
		{
			if (chart.GetGeometry() == null)
			{
				// Charts still without a legend fall back: mappedplot charts with a delta legend
				// type take a y-axis legend, all others an x-axis legend, with the last match
				// winning. legendType is only read for mappedplot charts, thanks to short-circuit
				// evaluation.
				if (chart.GetChartType() == "mappedplot" && chart.GetOptions()["legendType"] == "delta")
				{
					foreach (BarAxisLabel pie in updatedCharts)
					{
						if (pie.GetOptions()["axis"] == "y")
						{
							chart.SetGeometry(pie);
						}
					}
				}
				else
				{
					foreach (BarAxisLabel pie in updatedCharts)
					{
						if (pie.GetOptions()["axis"] == "x")
						{
							chart.SetGeometry(pie);
						}
					}
				}
			}
		}

		cells.AddRange(updatedCharts);

		return cells;
	}

	/// <summary>
	/// Draws a border around the edge of the rendering area
	/// </summary>
	private void DrawBorder()
	{
		// The rectangle is inset by one unit on every side; bounds of 0,0,400,200 give
		// 1,1,398,198.
		GetRenderingContext().DrawRectangle(null, new Pen(Color.Black , 1.0), BrushFactory.bhq(new Rect(this.GetBounds().X + 1, this.GetBounds().Y + 1, this.GetBounds().Width - 2, this.GetBounds().Height - 2)));
	}

	/// <summary>
	/// Draws the background
	/// </summary>
	private void DrawBackground()
	{
		// This color comes from the first chart's first series brush, or white when there is no
		// chart or no brush list; only the 1 to 42 branch uses it.
		Color windowBgColor;
		if (this.GetCharts().Count == 0 || this.GetCharts()[0].GetSeriesBrushes() == null)
			windowBgColor = Color.White;
		else
			windowBgColor = this.GetCharts()[0].GetSeriesBrushes()[0].Color;
		// The background colors must contain titleGridColor even when the second branch, which
		// ignores it, is taken.
		Color titleGrid = this.GetReader().ReadBackgroundColor()["titleGridColor"];
		int fmtNum = this.GetReader().ReadFirstSeriesIndex();
		// Values 1 to 42 paint only the plot area in the computed plotColor; any other value
		// paints the whole bounds in plainbgColor and then the plot area in mapArea.
		if (fmtNum >= 1 && fmtNum <= 42)
		{
			hm old = new hm(this.GetReader().ReadFirstSeriesIndex(), windowBgColor, titleGrid);
			Dictionary<string, Color> fillcols = old.bzb();
			Rect plot = BrushFactory.bhq(this.GetPlotBounds());
			Brush plotb = new Brush(fillcols["plotColor"]);
			this.GetRenderingContext().DrawRectangle(plotb, null, plot);
		}
		else
		{
			Rect rect = BrushFactory.bhq(this.GetPlotBounds());
			Rect rect2 = BrushFactory.bhq(this.GetBounds());
			Brush brush = new Brush(this.GetReader().ReadThemeColors()["plainbgColor"]);
			Brush brush2 = new Brush(this.GetReader().ReadThemeColors()["mapArea"]);

			// Background behind the whole thing
			this.GetRenderingContext().DrawRectangle(brush, null, rect2);
			// Background behind the plot
			this.GetRenderingContext().DrawRectangle(brush2, null, rect);
		}
	}

	/// <summary>
	/// Saves the SVG output to a file.
	/// </summary>
	public void SaveSvg(string fileName)
	{
		((SvgRenderingContext)GetRenderingContext()).Save(fileName);
	}

	/// <summary>
	/// Provides the rectangle that contains a legend object, given the sizes from the layout and the legend's container
	/// </summary>
	/// <param name="obj">Legend object</param>
	/// <param name="sizeHash">Dictionary&lt;String , Rect > object containing sizes from the layout</param>
	/// <returns>Rect representing the size of the legend's total space</returns>
	private Rect GetLegendBounds(TextFitLayout obj, Dictionary<string , Rect> sizeHash)
	{
		// Three containers map to their own size regions; every other container falls back to
		// multiColorLegendSize.
		switch (obj.GetContainer())
		{
			case LayoutElement.LayoutContainer.bba:
				return sizeHash["discreteLegendSize"];
			case LayoutElement.LayoutContainer.bby:
				return sizeHash["citationLegendSize"];
			case LayoutElement.LayoutContainer.bab:
				return sizeHash["deltaLegendSize"];
			default:
				return sizeHash["multiColorLegendSize"];
		}
	}

	/// <summary>
	/// The new SVG context is sized to the bitmap, embeds images and uses scale 1, and the bounds
	/// become the bitmap's size at the origin without the constructor's 4/3 scaling. Only the
	/// layout engine is rebuilt; nothing is drawn until Render runs.
	/// </summary>
	public void Reset(System.Drawing.Rectangle bitmapBounds)
	{
		// Reset the rendering output to be the target bitmap.
		this.SetRenderingContext(new SvgRenderingContext(new Size(bitmapBounds.Width, bitmapBounds.Height), SvgRenderingContext.ImageHandling.Embedded, 1d));
		this.SetBounds(new WebAlvetor.WordGlue4.Rect(0d, 0d, bitmapBounds.Width, bitmapBounds.Height));
		this.RebuildLayout(this.GetElements());
	}

	public string GetDocumentTitle()
	{
		return this.GetTitle();
	}

	/// <summary>
	/// Uses the first legend in the bba container and the first chart's values; returns null when
	/// there is no such legend or there are no series labels. Each label text becomes a 30 by 30
	/// block at the origin in 9-point Helvetica, and the grid receives an empty option dictionary.
	/// </summary>
	private TableGridElement CreateTableGrid( List<LayoutElement> elementList, ChartRenderer chart)
	{
		LayoutElement[] labels = elementList.Where(element => element.GetContainer() == LayoutElement.LayoutContainer.bba && element.GetType() == typeof(BarAxisLabel)).ToArray();

		if (labels.Length == 0)
			return null;

		BarAxisLabel label = labels[0] as BarAxisLabel;
		List<TextBlock> blocks = new List<TextBlock>();
		foreach(string text in label.LabelTexts())
		{
			blocks.Add(new TextBlock(text, 0 , 0 ,30 , 30 , new Font("Helvetica" , 9.0)));
		}

		List<string> xIds = GetReader().ReadSeriesLabels();
		if (xIds.Count == 0) { return null; }
		var yAxis = chart.GetValues();
		Dictionary<string , string> gs = new Dictionary<string , string>();
		return new TableGridElement(GetBounds(), this.GetReader(), blocks, xIds, yAxis, gs, this.GetFontMap()["smallTitleFont"]);
	}

	/// <summary>
	/// Lays out every TableGridElement in a region from the layout engine, passing the bars of the
	/// first bba legend; without such a legend nothing is laid out.
	/// </summary>
	private void LayoutTableGrid(List<LayoutElement> elementList)
	{
		LayoutElement[] labels = elementList.Where(element => element.GetContainer() == LayoutElement.LayoutContainer.bba && element.GetType() == typeof(BarAxisLabel)).ToArray();
		if (labels.Length == 0)
		{
			return;
		}
		BarAxisLabel label = labels[0] as BarAxisLabel;
		for (int i = 0; i < GetElements().Count; i++)
		{
			if (GetElements()[i].GetType() == typeof(TableGridElement))
			{
				((TableGridElement)GetElements()[i]).Layout(GetLayoutEngine().GetRegionMap()[StringTable.cin(301778485)], label.Bars());
			}
		}
	}

	/// <summary>
	/// Returns the bounds in use: scaled by 4/3 after construction, or sized to the bitmap after
	/// Reset.
	/// </summary>
	public Rect GetOuterBounds()
	{
		return this.GetBounds();
	}

	/// <summary>
	/// Draws an image into the given bounds.
	/// </summary>
	public void DrawImage2(Bitmap image, Rect bounds)
	{
		// Draws into whichever context is current, so after Reset the image goes to the new SVG
		// context.
		GetRenderingContext().DrawImage(image, bounds);
	}
}
