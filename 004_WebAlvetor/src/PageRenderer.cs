/*
 * Builds one chart page from the chart data read by ChartDataReader and draws it onto an
 * IRenderingContext. The constructor scales the page area, reads fonts and makes a 1x1 measuring
 * Graphics, then calls Render. BuildItems creates the legend, the title, the axes (through
 * BuildBoxItems), an optional data table and a footer. Between the axes and the footer it builds a
 * PageLayout, whose named regions place each item and supply ContentBounds, the plot area given to
 * every series painter. Render then draws in layers, and Items, ContentItems, Layout and
 * ContentBounds carry state from building to drawing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using WebAlvetor.WordGlue4;
using WebAlvetor.WordGlue4.Rendering;

internal sealed class PageRenderer
{
	/// <summary>
	/// BuildItems and the helpers index this by key without checking, so a missing font name throws
	/// KeyNotFoundException.
	/// </summary>
	private Dictionary<string, Font> fonts;

	private IRenderingContext renderContext;

	/// <summary>
	/// Page rectangle after scaling by the constructor, or the unscaled size set by ResetForSize.
	/// </summary>
	private Rect Bounds { get; set; }

	/// <summary>
	/// Used only to measure text and lay out items; nothing drawn on it reaches the output.
	/// </summary>
	private System.Drawing.Graphics MeasureGraphics { get; set; }

	/// <summary>
	/// Region taken from the layout; it becomes every painter's plot area and the inner background
	/// fill.
	/// </summary>
	private Rect ContentBounds { get; set; }

	private ChartDataReader Owner { get; set; }

	private string Name { get; set; }

	private List<ChartPainter> ContentItems { get; set; }

	private List<ChartAxisLabel> Layouts { get; set; }

	/// <summary>
	/// Drawing nodes in insertion order: legend, title, axes, table, then footer last.
	/// </summary>
	private List<DrawingNode> Items { get; set; }

	private PageLayout Layout { get; set; }

	/// <summary>
	/// Passed to PageLayout; false when the requested area has zero or negative width or height.
	/// </summary>
	private bool HasSize { get; set; }

	public PageRenderer(Stream stream, Stream stream2, Stream stream3, Stream stream4, IRenderingContext context, Rect area, string name, double factor)
	{
		// Tested on the unscaled area, so a 0x200 area gives false even though Bounds is still
		// built.
		this.HasSize = area.Width > 0.0 && area.Height > 0.0;
		// Every coordinate is multiplied by 4/3, so an area of 0,0,300,150 becomes 0,0,400,200.
		this.Bounds = new Rect(area.X * 1.3333333333333333, area.Y * 1.3333333333333333, area.Width * 1.3333333333333333, area.Height * 1.3333333333333333);
		this.Owner = new ChartDataReader(stream, stream2);
		// Context, fonts and MeasureGraphics must all be set before Render, because BuildItems
		// reads the fonts and measures with the Graphics and Render draws to the context; a
		// constructed renderer has therefore already drawn its page.
		this.SetRenderContext(context);
		this.SetFonts(this.Owner.ReadFonts());
		this.CreateMeasureGraphics();
		this.Name = name;
		this.Render();
	}

	public Dictionary<string, Font> GetFonts()
	{
		return this.fonts;
	}

	public void SetFonts(Dictionary<string, Font> value)
	{
		this.fonts = value;
	}

	public IRenderingContext GetRenderContext()
	{
		return this.renderContext;
	}

	public void SetRenderContext(IRenderingContext context)
	{
		this.renderContext = context;
	}

	/// <summary>
	/// Rebuilds only the PageLayout from the given items and the current Bounds; the items keep
	/// their earlier positions.
	/// </summary>
	private void UpdateLayout(List<DrawingNode> items)
	{
		this.Layout = new PageLayout(this.Owner, items, this.Bounds, this.HasSize);
	}

	private void CreateMeasureGraphics()
	{
		// A 1x1 bitmap at 96 dpi is enough to obtain a Graphics for measuring, and the antialias
		// hint makes measurements follow antialiased text rendering.
		System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(1, 1);
		bitmap.SetResolution(96f, 96f);
		this.MeasureGraphics = System.Drawing.Graphics.FromImage(bitmap);
		this.MeasureGraphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
	}

	private void BuildItems()
	{
		// The first list becomes value axes (AxisScale) and the second category axes
		// (ChartAxisLayout) in BuildBoxItems.
		List<Dictionary<string, string>> seriesOptions = this.Owner.ReadDataLabels();
		List<Dictionary<string, string>> axisOptions = this.Owner.ReadSeriesInfo();
		this.Items = new List<DrawingNode>();
		HashSet<Color> colors = new HashSet<Color>();
		this.ContentItems = this.Owner.ReadSeriesList();
		if (this.ContentItems.Count > 0)
		{
			// The same colour set is handed to each painter in turn, so brushes chosen by earlier
			// painters are in the set when later ones pick theirs.
			foreach (ChartPainter item in this.ContentItems)
			{
				item.AssignSeriesBrushes(ref colors);
			}
		}
		Dictionary<string, Color> backgrounds = this.Owner.ReadChartColors();
		// Stays null when the colour map lacks the legend-region key, and the legend is built
		// without a background.
		Color? pageBackground;
		if (backgrounds.ContainsKey(StringTable.dtg(-1932943858)))
		{
			pageBackground = new Color?(backgrounds[StringTable.dtg(-1932943858)]);
		}
		else
		{
			pageBackground = null;
		}
		// The legend is added only when there are series names and the data reports a legend.
		if (this.Owner.ReadSeriesNames().Count > 0 && this.Owner.HasLegend())
		{
			LabelLayout header = new LabelLayout(this.Bounds, this.MeasureGraphics, this.Owner, this.ContentItems, this.GetFonts()[StringTable.dtg(-1932943823)], pageBackground);
			this.Items.Add(header);
		}
		if (this.Owner.ReadTitle().Length > 0)
		{
			TextBlockElement text = new TextBlockElement(this.Bounds, this.MeasureGraphics, this.Owner.ReadTitle(), this.GetFonts()[StringTable.dtg(-1932943840)], default(WebAlvetor.WordGlue4.Point?));
			this.Items.Add(text);
		}
		this.Layouts = this.BuildBoxItems(this.ContentItems, seriesOptions, axisOptions);
		this.Items.AddRange(this.Layouts);
		// Only the first content item supplies the table, so the table is skipped when there is
		// none.
		if (this.Owner.HasDataTable() && this.ContentItems.Count > 0)
		{
			NoteItem chart = this.CreateChart(this.Items, this.ContentItems[0]);
			if (chart != null)
			{
				this.Items.Add(chart);
			}
		}
		// The layout sees every item except the footer, which is added after the regions are
		// fixed.
		this.Layout = new PageLayout(this.Owner, this.Items, this.Bounds, this.HasSize);
		this.ContentBounds = this.Layout.ExportRegions()[StringTable.dtg(-1932943664)];
		foreach (ChartPainter item in this.ContentItems)
		{
			item.SetPlotArea(this.ContentBounds);
			item.SetDataSource(this.Owner);
		}
		// Items are matched by exact type with GetType, so a subclass of these types gets no
		// layout here.
		for (int i = 0; i < this.Items.Count; i++)
		{
			if (this.Items[i].GetType() == typeof(TextBlockElement))
			{
				this.Items[i].Layout(this.Layout.ExportRegions()[StringTable.dtg(-1933026797)]);
			}
			if (this.Items[i].GetType() == typeof(LabelLayout))
			{
				this.Items[i].Layout(this.Layout.ExportRegions()[StringTable.dtg(-1932943858)]);
			}
			// Each axis is rendered into the measuring Graphics against ContentBounds and the fill
			// rectangle for its side, coloured by the series colour found for its kind and name
			// attribute.
			if (this.Items[i].GetType() == typeof(ChartAxisLayout) || this.Items[i].GetType() == typeof(AxisScale))
			{
				ChartAxisLabel layout = (ChartAxisLabel)this.Items[i];
				string kind = (this.Items[i].GetType() == typeof(ChartAxisLayout)) ? StringTable.dtg(-1932943629) : StringTable.dtg(-1932943679);
				Color color = this.Owner.FindSeriesColor(kind, layout.GetAttributes()[StringTable.dtg(-1932943643)]);
				Rect fill = this.GetFillRect((ChartAxisLabel)this.Items[i], this.Layout.ExportRegions());
				layout.Render(this.MeasureGraphics, new Rect?(this.ContentBounds), fill, color);
				this.Items[i] = layout;
			}
		}
		// Needs Layout and the laid-out axis blocks, so it runs only after the loop above.
		this.ArrangeChartTables(this.Items);
		this.Items.Add(new FooterItem(this.MeasureGraphics, this.Owner, this.Bounds, this.ContentBounds, this.GetFonts()));
	}

	/// <summary>
	/// Z-order: background, then axes, then series, then legend, title, table and footer on top,
	/// and the border last; each call rebuilds Items and ContentItems from the data.
	/// </summary>
	public void Render()
	{
		this.BuildItems();
		this.DrawBackground();
		foreach (DrawingNode item in this.Items)
		{
			if (item.GetType() == typeof(ChartAxisLayout) || item.GetType() == typeof(AxisScale))
			{
				item.Draw(this.GetRenderContext());
			}
		}
		foreach (ChartPainter item in this.ContentItems)
		{
			item.Render(this.GetRenderContext());
		}
		foreach (DrawingNode item in this.Items)
		{
			if (item.GetType() != typeof(ChartAxisLayout) && item.GetType() != typeof(AxisScale))
			{
				item.Draw(this.GetRenderContext());
			}
		}
		this.DrawBorder();
	}

	/// <summary>
	/// Returns value axes (AxisScale) first, then category axes (ChartAxisLayout), and binds each
	/// painter to its axes along the way. With no painters and exactly two value-axis option sets,
	/// it returns two scales without points at once. If the first painter has one particular chart
	/// type, it returns an empty list. With no painters and any other count, no points or labels
	/// are collected, so the result is empty.
	/// </summary>
	public List<ChartAxisLabel> BuildBoxItems(List<ChartPainter> contentItems, List<Dictionary<string, string>> seriesOptions, List<Dictionary<string, string>> axisOptions)
	{
		List<ChartAxisLabel> result = new List<ChartAxisLabel>();
		List<AxisScale> series = new List<AxisScale>();
		if (contentItems.Count == 0)
		{
			if (seriesOptions.Count == 2)
			{
				AxisScale first = new AxisScale(null, seriesOptions[0], this.GetFonts()[StringTable.dtg(-1932943638)], this.Bounds);
				AxisScale second = new AxisScale(null, seriesOptions[1], this.GetFonts()[StringTable.dtg(-1932943638)], this.Bounds);
				result.Add(first);
				result.Add(second);
				return result;
			}
		}
		else
		{
			if (contentItems[0].GetChartType() == StringTable.dtg(-1932943719))
			{
				return new List<ChartAxisLabel>();
			}
		}
		// A painter joins a value axis when any of its options whose key contains the name key
		// holds this axis name. A painter matching through several keys is added to members more
		// than once.
		foreach (Dictionary<string, string> options in seriesOptions)
		{
			string name = options[StringTable.dtg(-1932943643)];
			List<List<double>> points = new List<List<double>>();
			List<ChartPainter> members = new List<ChartPainter>();
			foreach (ChartPainter item in contentItems)
			{
				item.SetDataSource(this.Owner);
				foreach (string key in item.GetOptions().Keys)
				{
					if (key.IndexOf(StringTable.dtg(-1932943643)) != -1 && item.GetOptions()[key] == name)
					{
						// For these two chart types, the axis direction decides the data: one pair
						// of directions takes the primary values, any other takes the secondary
						// values, which are first built as index lists when missing or all empty.
						if (item.GetChartType() == StringTable.dtg(-1932943736) || item.GetChartType() == StringTable.dtg(-1932943707))
						{
							if (options[StringTable.dtg(-1933017578)] == StringTable.dtg(-1932949939) || options[StringTable.dtg(-1933017578)] == StringTable.dtg(-1933025633))
							{
								foreach (List<double> point in item.GetValues())
								{
									points.Add(point);
								}
							}
							else
							{
								if (item.GetSecondaryValues() == null || item.GetSecondaryValues().All((List<double> point) => point.Count == 0))
								{
									item.SetSecondaryValues(ChartRenderer.BuildIndexLists(item.GetValues()));
								}
								foreach (List<double> point in item.GetSecondaryValues())
								{
									points.Add(point);
								}
							}
						}
						else
						{
							points.AddRange(item.GetExpandedValues());
						}
						members.Add(item);
					}
				}
			}
			// An option set that gathers no points produces no scale, and its painters stay
			// unbound here.
			if (points.Count == 0)
			{
				Console.WriteLine();
			}
			else
			{
				AxisScale seriesItem = new AxisScale(points, options, this.GetFonts()[StringTable.dtg(-1932943638)], this.Bounds);
				foreach (ChartPainter member in members)
				{
					// For the two chart types, a direction outside both pairs leaves the painter
					// unbound to this scale.
					if (member.GetChartType() == StringTable.dtg(-1932943736) || member.GetChartType() == StringTable.dtg(-1932943707))
					{
						if (options[StringTable.dtg(-1933017578)] == StringTable.dtg(-1932949939) || options[StringTable.dtg(-1933017578)] == StringTable.dtg(-1933025633))
						{
							member.SetValueAxis(seriesItem);
						}
						else
						{
							if (options[StringTable.dtg(-1933017578)] == StringTable.dtg(-1933026252) || options[StringTable.dtg(-1933017578)] == StringTable.dtg(-1933028260))
							{
								member.SetHorizontalAxis(seriesItem);
							}
						}
					}
					else
					{
						member.SetValueAxis(seriesItem);
					}
				}
				series.Add(seriesItem);
			}
		}
		// Fallback for the two chart types: the loops do not stop at a match, so the last scale
		// with a fitting direction wins.
		foreach (ChartPainter item in contentItems)
		{
			if (item.GetChartType() == StringTable.dtg(-1932943736) || item.GetChartType() == StringTable.dtg(-1932943707))
			{
				if (item.GetValueAxis() == null)
				{
					foreach (AxisScale seriesItem in series)
					{
						if (seriesItem.GetDirection() == StringTable.dtg(-1932949939) || seriesItem.GetDirection() == StringTable.dtg(-1933025633))
						{
							item.SetValueAxis(seriesItem);
						}
					}
				}
				if (item.GetHorizontalAxis() == null)
				{
					foreach (AxisScale seriesItem in series)
					{
						if (seriesItem.GetDirection() == StringTable.dtg(-1933026252) || seriesItem.GetDirection() == StringTable.dtg(-1933028260))
						{
							item.SetHorizontalAxis(seriesItem);
						}
					}
				}
			}
		}
		result.AddRange(series);
		List<ChartAxisLayout> axes = new List<ChartAxisLayout>();
		// With no category-axis options only the value axes are returned.
		if (axisOptions == null)
		{
			return result;
		}
		foreach (Dictionary<string, string> options in axisOptions)
		{
			string name = options[StringTable.dtg(-1932943643)];
			List<string> labels = new List<string>();
			List<ChartPainter> members = new List<ChartPainter>();
			int index = 0;
			// The label sets are read by position in step with contentItems, so the list needs an
			// entry for each painter the loop reaches.
			List<List<string>> labelSets = this.Owner.ReadFormattedCategories();
			foreach (ChartPainter item in contentItems)
			{
				List<string> itemLabels = labelSets[index];
				// A null entry after labels were collected ends the scan. A null or empty entry
				// otherwise adds labels generated from that painter and ends the scan, without
				// adding the painter to members.
				if (itemLabels == null && labels.Count > 0)
				{
					break;
				}
				if (itemLabels == null || itemLabels.Count == 0)
				{
					itemLabels = ChartRenderer.BuildSeriesLabels(item);
					foreach (string label in itemLabels)
					{
						labels.Add(label);
					}
					break;
				}
				// Membership here matches any option value equal to the axis name. Labels are
				// appended whole unless every one is already present, so {A,B} followed by {B,C}
				// gives A,B,B,C.
				foreach (string key in item.GetOptions().Keys)
				{
					if (item.GetOptions()[key] == name)
					{
						members.Add(item);
						if (!itemLabels.All((string label) => labels.Contains(label)))
						{
							foreach (string label in itemLabels)
							{
								labels.Add(label);
							}
						}
					}
				}
				index++;
			}
			if (labels.Count == 0)
			{
				continue;
			}
			// An axis whose labels are all empty strings is skipped, and its members keep no
			// category axis.
			if (!labels.All((string label) => label.Length == 0))
			{
				ChartAxisLayout axis;
				if (options.ContainsKey(StringTable.dtg(-1932945069)))
				{
					axis = new ChartAxisLayout(this.Bounds, labels, options, this.GetFonts()[StringTable.dtg(-1932945076)], this.Owner.ReadSeriesIndexMaps(options[StringTable.dtg(-1932943643)]));
				}
				else
				{
					axis = new ChartAxisLayout(this.Bounds, labels, options, this.GetFonts()[StringTable.dtg(-1932945076)], null);
				}
				foreach (ChartPainter member in members)
				{
					member.SetCategoryAxis(axis);
				}
				axes.Add(axis);
			}
		}
		// Painters still without a category axis take one by direction; one chart type with a
		// specific option value takes the first direction, the rest the other, and the last
		// matching axis wins.
		foreach (ChartPainter item in contentItems)
		{
			if (item.GetCategoryAxis() == null)
			{
				if (item.GetChartType() == StringTable.dtg(-1932945029) && item.GetOptions()[StringTable.dtg(-1932945044)] == StringTable.dtg(-1933017481))
				{
					foreach (ChartAxisLayout axis in axes)
					{
						if (axis.GetAttributes()[StringTable.dtg(-1933017578)] == StringTable.dtg(-1932949939))
						{
							item.SetCategoryAxis(axis);
						}
					}
				}
				else
				{
					foreach (ChartAxisLayout axis in axes)
					{
						if (axis.GetAttributes()[StringTable.dtg(-1933017578)] == StringTable.dtg(-1933026252))
						{
							item.SetCategoryAxis(axis);
						}
					}
				}
			}
		}
		result.AddRange(axes);
		return result;
	}

	/// <summary>
	/// Inset by one unit on every side, so bounds 0,0,400,300 give a border at 1,1,398,298.
	/// </summary>
	private void DrawBorder()
	{
		this.GetRenderContext().DrawRectangle(null, new Pen(Color.Black, 1.0), ChartRenderer.ToPixelRect(new Rect(this.Bounds.X + 1.0, this.Bounds.Y + 1.0, this.Bounds.Width - 2.0, this.Bounds.Height - 2.0)));
	}

	/// <summary>
	/// The base colour is white unless the first painter has brushes, in which case its first brush
	/// colour is used. A palette index from 1 to 42 fills only the content area from the palette's
	/// colour map. Any other index fills the whole page and then the content area from the chart
	/// colours.
	/// </summary>
	private void DrawBackground()
	{
		Color baseColor;
		if (this.ContentItems.Count == 0 || this.ContentItems[0].GetSeriesBrushes() == null)
		{
			baseColor = Color.White;
		}
		else
		{
			baseColor = this.ContentItems[0].GetSeriesBrushes()[0].Color;
		}
		Color accent = this.Owner.ReadBackgroundColors()[StringTable.dtg(-1932945121)];
		int scheme = this.Owner.ReadPaletteIndex();
		if (scheme >= 1 && scheme <= 42)
		{
			ColorPalette palette = new ColorPalette(this.Owner.ReadPaletteIndex(), baseColor, accent);
			Dictionary<string, Color> colors = palette.BuildColorMap();
			Rect area = ChartRenderer.ToPixelRect(this.ContentBounds);
			Brush brush = new Brush(colors[StringTable.dtg(-1932945147)]);
			this.GetRenderContext().DrawRectangle(brush, null, area);
			return;
		}
		Rect contentArea = ChartRenderer.ToPixelRect(this.ContentBounds);
		Rect pageArea = ChartRenderer.ToPixelRect(this.Bounds);
		Brush pageBrush = new Brush(this.Owner.ReadChartColors()[StringTable.dtg(-1932945092)]);
		Brush contentBrush = new Brush(this.Owner.ReadChartColors()[StringTable.dtg(-1932943664)]);
		this.GetRenderContext().DrawRectangle(pageBrush, null, pageArea);
		this.GetRenderContext().DrawRectangle(contentBrush, null, contentArea);
	}

	/// <summary>
	/// Works only when the current context is an SvgRenderingContext; any other context throws
	/// InvalidCastException on the cast.
	/// </summary>
	public void SaveSvg(string path)
	{
		((SvgRenderingContext)this.GetRenderContext()).Save(path);
	}

	/// <summary>
	/// Left, Bottom and Top each map to their own region, and every other mode falls back to one
	/// shared region.
	/// </summary>
	private Rect GetFillRect(ChartAxisLabel layout, Dictionary<string, Rect> rects)
	{
		switch (layout.GetMode())
		{
		case ElementFlags.Left:
			return rects[StringTable.dtg(-1932945109)];
		case ElementFlags.Bottom:
			return rects[StringTable.dtg(-1932944934)];
		case ElementFlags.Top:
			return rects[StringTable.dtg(-1932944948)];
		default:
			return rects[StringTable.dtg(-1932944900)];
		}
	}

	/// <summary>
	/// Replaces the context with a new embedded-image SVG context of the given size and sets Bounds
	/// at the origin without the 4/3 scaling. Only Layout is rebuilt; Items, ContentBounds and the
	/// drawing stay as they were until Render runs again.
	/// </summary>
	public void ResetForSize(System.Drawing.Rectangle size)
	{
		this.SetRenderContext(new SvgRenderingContext(new WebAlvetor.WordGlue4.Size(size.Width, size.Height), SvgRenderingContext.ImageHandling.Embedded, 1.0));
		this.Bounds = new Rect(0.0, 0.0, (double)size.Width, (double)size.Height);
		this.UpdateLayout(this.Items);
	}

	public string GetName()
	{
		return this.Name;
	}

	/// <summary>
	/// Returns null when there is no left category axis or no series names. Otherwise it pairs the
	/// label blocks with the first painter's values and an empty options map.
	/// </summary>
	private NoteItem CreateChart(List<DrawingNode> items, ChartPainter first)
	{
		// Only the first left-side axis supplies the category labels, each as a 30x30 block
		// at size 9.
		DrawingNode[] charts = items.Where((DrawingNode item) => item.GetMode() == ElementFlags.Left && item.GetType() == typeof(ChartAxisLayout)).ToArray();
		if (charts.Length == 0)
		{
			return null;
		}
		ChartAxisLayout axis = (ChartAxisLayout)charts[0];
		List<TextBlock> blocks = new List<TextBlock>();
		foreach (string label in axis.GetPublicLabels())
		{
			blocks.Add(new TextBlock(label, 0.0, 0.0, 30.0, 30.0, new Font(StringTable.dtg(-1932944915), 9.0)));
		}
		List<string> seriesNames = this.Owner.ReadSeriesNames();
		if (seriesNames.Count == 0)
		{
			return null;
		}
		List<List<double>> points = first.GetValues();
		Dictionary<string, string> options = new Dictionary<string, string>();
		return new NoteItem(this.Bounds, this.Owner, blocks, seriesNames, points, options, this.GetFonts()[StringTable.dtg(-1932943823)]);
	}

	/// <summary>
	/// The given list selects the axis, while the tables are found in Items; BuildItems passes
	/// Items, so both are the same list. Every table is arranged in its region against the first
	/// left axis's blocks.
	/// </summary>
	private void ArrangeChartTables(List<DrawingNode> items)
	{
		DrawingNode[] tables = items.Where((DrawingNode item) => item.GetMode() == ElementFlags.Left && item.GetType() == typeof(ChartAxisLayout)).ToArray();
		if (tables.Length == 0)
		{
			return;
		}
		ChartAxisLayout axis = (ChartAxisLayout)tables[0];
		for (int i = 0; i < this.Items.Count; i++)
		{
			if (this.Items[i].GetType() == typeof(NoteItem))
			{
				((NoteItem)this.Items[i]).Arrange(this.Layout.ExportRegions()[StringTable.dtg(-1932944993)], axis.GetPublicBlocks());
			}
		}
	}

	public Rect GetBounds()
	{
		return this.Bounds;
	}

	/// <summary>
	/// Draws straight onto the current context, outside the layer order used by Render.
	/// </summary>
	public void DrawBitmap(Bitmap bitmap, Rect area)
	{
		this.GetRenderContext().DrawImage(bitmap, area);
	}
}
