/*
 * Arranges text labels, each paired with a marker shape and a brush taken from the chart painters,
 * inside a rectangle and paints them. The constructor gathers labels, markers and brushes from
 * every painter into lists read by the same index and sets an alignment mode. Layout stores the
 * bounds and calls ChooseLayout, which compares a single row, a single column and a grid mostly by
 * which gives the larger fitted font. Draw needs Layout first, since it paints nothing while Items
 * is null. MeasureWidth and MeasureHeight rerun ChooseLayout on growing probe rectangles until the
 * font stops growing.
 */
using System.Collections.Generic;
using System.Linq;
using WebAlvetor.WordGlue4;
using WebAlvetor.WordGlue4.Rendering;

/// <summary>
/// Passes rect and reader to the DrawingNode base; the reader is read again below for series values
/// and an alignment value.
/// </summary>
internal sealed class LabelLayout : DrawingNode {
	/// <summary>
	/// Positioned text blocks from the last Layout call; null before Layout or when there are no
	/// labels.
	/// </summary>
	private List<TextBlock> items;
	/// <summary>
	/// Markers, Brushes and Labels are read with the same index i, and the loops that walk them
	/// stop at the shortest list they check.
	/// </summary>
	private List<string> markers;
	private List<Brush> brushes;
	private List<string> labels;
	private Font font;
	private System.Drawing.Graphics graphics;
	private Rect layoutBounds;
	private Color? backgroundColor;
	/// <summary>
	/// Marker edge size, used both when drawing and for the gap Cell.Layout leaves left of each
	/// label's text.
	/// </summary>
	private double markerSize = 5;

	public LabelLayout(Rect rect, System.Drawing.Graphics g, ChartDataReader reader, List<ChartPainter> painters, Font f, Color? background) : base(rect, reader) {
		this.TextGraphics = g;
		this.BaseFont = f;
		this.BuildMarkers(painters, reader);
		this.BuildLabels(painters);
		this.BuildBrushes(painters);
		this.BackgroundColor = background;
		// Any value matching none of the three resource strings falls back to centered mode.
		string alignment = reader.ReadNodeValue();
		if(alignment == ResourceStrings.GetString(-1833396917)) {
			this.SetMode(ElementFlags.Right);
		} else if(alignment == ResourceStrings.GetString(-1833351334)) {
			this.SetMode(ElementFlags.Left);
		} else if(alignment == ResourceStrings.GetString(-1833349735)) {
			this.SetMode(ElementFlags.Justify);
		} else {
			this.SetMode(ElementFlags.Center);
		}
	}
	private List<TextBlock> Items { get { return items; } set { items = value; } }
	private List<string> Markers { get { return markers; } set { markers = value; } }
	private List<Brush> Brushes { get { return brushes; } set { brushes = value; } }
	private List<string> Labels { get { return labels; } set { labels = value; } }
	private Font BaseFont { get { return font; } set { font = value; } }
	private System.Drawing.Graphics TextGraphics { get { return graphics; } set { graphics = value; } }
	private Rect LayoutBounds { get { return layoutBounds; } set { layoutBounds = value; } }
	private Color? BackgroundColor { get { return backgroundColor; } set { backgroundColor = value; } }
	private void BuildLabels(List<ChartPainter> painters) {
		this.Labels = new List<string>();
		// Labels are concatenated in painter order, so a label's index is its position across all
		// painters.
		foreach(var a in painters) { this.Labels.AddRange(a.GetCategoryLabels()); }
	}
	/// <summary>
	/// Each painter adds markers by one of three rules, chosen by its option value: one fixed
	/// marker per value series, one marker read from each series entry of the reader, or one
	/// default marker per category label. One more default marker is appended after all painters,
	/// so Markers can be longer than Labels.
	/// </summary>
	private void BuildMarkers(List<ChartPainter> painters, ChartDataReader reader) {
		this.Markers = new List<string>();
		foreach(var c in painters) {
			if(c.GetOptions()[ResourceStrings.GetString(-1833399518)].IndexOf(ResourceStrings.GetString(-1833341713)) != -1) { // List
				foreach(List<double> values in c.GetValues()) { this.Markers.Add(ResourceStrings.GetString(-1833341713)); }
				continue;
			}
			if(c.GetOptions()[ResourceStrings.GetString(-1833399518)] == ResourceStrings.GetString(-1833398898)) {
				// The count here follows the reader's series values, not the painter's labels.
				foreach(Dictionary<string, string> entry in reader.ReadSeriesValues(ResourceStrings.GetString(-1833399339))) { this.Markers.Add(entry[ResourceStrings.GetString(-1833399352)]); }
				continue;
			}
			foreach(string label in c.GetCategoryLabels()) { this.Markers.Add(ResourceStrings.GetString(-1833397700)); }
		}
		this.Markers.Add(ResourceStrings.GetString(-1833397700));
	}
	private void BuildBrushes(List<ChartPainter> painters) {
		this.Brushes = new List<Brush>();
		// Brushes come per series while Labels come per category, so the two lists can differ in
		// length; the layout and draw loops stop at the shorter.
		foreach(var a in painters) { this.Brushes.AddRange(a.GetSeriesBrushes()); }
	}
	public override void Layout(Rect rect) {
		this.LayoutBounds = rect;
		// Items is recomputed on every call; with no labels it becomes null and Draw returns
		// early.
		this.Items = this.ChooseLayout(this.Labels, rect);
	}
	public override void Draw(IRenderingContext context) {
		if(this.Items == null) { return; }
		var a = !this.BackgroundColor.HasValue ? null : new Brush(this.BackgroundColor.Value);
		context.DrawRectangle(a, null, ChartRenderer.ToPixelRect(this.LayoutBounds));
		// Every label is redrawn at the smallest size among the items so they share one size, with
		// family and style from the first item. Example: sizes 9, 7.5 and 8 give 7.5 for all.
		double b = this.Items.Min(c => c.GetSystemFont().Size);
		var systemFont = new System.Drawing.Font(this.Items[0].GetSystemFont().FontFamily, (float)b, this.Items[0].GetSystemFont().Style);
		var scaledFont = new Font(systemFont.Name, b, (FontStyle)systemFont.Style);
		var lineHeight = ChartRenderer.ToPixels((double)systemFont.Size);
		for(var i = 0; i < this.Items.Count && i < this.Brushes.Count && i < this.Markers.Count; i++) {
			// The marker sits markerSize left of the text box; its y is one line height below the
			// box top, raised by half a marker converted to pixels.
			var x = this.Items[i].GetBounds().Left - this.markerSize;
			var y = this.Items[i].GetBounds().Top + lineHeight - ChartRenderer.ToPixels(this.markerSize / 2);
			// Indexes Brushes and Markers by label position. Entries past the end of either list
			// are not drawn.
			ChartRenderer.DrawMarker(context, new Point(x, y), this.Brushes[i], null, this.Markers[i], this.markerSize);
			// This shared font replaces the font each item got during layout.
			this.Items[i].SetSystemFont(systemFont);
			this.Items[i].SetFont(scaledFont);
			this.Items[i].DrawAligned(context, this.TextGraphics, ResourceStrings.GetString(-1833396917), ResourceStrings.GetString(-1833351334));
		}
		// The stroke width comes from the owner's title style; DrawOutline returns without drawing
		// when the width key is absent.
		var outline = this.GetOwner().ReadTitleStyle();
		this.DrawOutline(context, this.TextGraphics, outline, this.markerSize);
	}
	/// <summary>
	/// Splits the rectangle into a columns by b rows and returns the cells row by row, so label i
	/// lands in row i / a, column i % a; the cell count a*b can exceed the label count.
	/// </summary>
	private List<Rect> GetGridCells(Rect rect) {
		// Insets the area by 2% of the width on each side. Example: X 0, width 100 becomes X 2,
		// width 96.
		rect = new Rect(rect.X + rect.Width * 0.02, rect.Y, rect.Width * 0.96, rect.Height);
		var g = new List<Rect>();
		// Grid capacity
		var a = 1;
		// Starts as one column with one row per label; six or fewer labels never leave this shape.
		var b = this.Labels.Count;
		var r = new TextBlock(string.Empty, 0, 0, rect.Width, rect.Height / b, this.BaseFont);
		var e = 0.0;
		if(this.Labels.Count > 6) {
			// Adds a column while the fitted font keeps growing and stays below the base size.
			// Rows are Labels.Count / a rounded up: 7 labels with a=2 give (7-1+2)/2 = 4 rows,
			// with a=3 give (7-1+3)/3 = 3 rows.
			for(; ChartRenderer.FitFontToLabels(r, this.Labels, this.TextGraphics).Size > e && ChartRenderer.FitFontToLabels(r, this.Labels, this.TextGraphics).Size < this.BaseFont.Size;) {
				e = ChartRenderer.FitFontToLabels(r, this.Labels, this.TextGraphics).Size;
				a++;
				if(this.Labels.Count % a == 0) {
					b = this.Labels.Count / a;
				} else {
					b = (this.Labels.Count - this.Labels.Count % a + a) / a;
				}
				r = new TextBlock(string.Empty, 0, 0, rect.Width / a, rect.Height / b, this.BaseFont);
			}
			// The last pass added a column that did not enlarge the font; it is taken back.
			if(a > 1 && ChartRenderer.FitFontToLabels(r, this.Labels, this.TextGraphics).Size <= e) {
				a--;
				b = this.Labels.Count % a == 0 ? this.Labels.Count / a : (this.Labels.Count - this.Labels.Count % a + a) / a;
			}
		}
		// Grid size
		var i = rect.Height / b;
		var h = rect.Width / a;
		for(var j = 0.0; j < b; j++) {
			for(var k = 0; k < a; k++) {
				g.Add(new Rect(rect.Left + k * h, rect.Top + j * i, h, i));
			}
		}
		return g;
	}
	// Find the optimal layout and size the labels accordingly
	private List<TextBlock> ChooseLayout(List<string> text, Rect rect) {
		// With no labels it returns null, which Layout stores and Draw checks.
		if(text.Count == 0) { return null; }
		var a = this.LayoutLinear(rect);
		var b = this.LayoutGrid(rect, text);
		// Only the first item's font is compared. Example: linear 9.6 against grid 10 keeps linear
		// since 9.6 > 9.5; linear 9.4 picks the grid.
		if(a[0].GetSystemFont().Size > (b[0].GetSystemFont().Size * 0.95) || text.Count <= 6) { // Allow for slight rounding errors, prefer the linear layout
			return a;
		} else {
			return b;
		}
	}
	private List<TextBlock> LayoutLinear(Rect rect) { // Linear layout
		var a = new List<TextBlock>();
		// A single label gets 90% of the width, centered; its text box is shrunk to the text and
		// then centered in that area both ways.
		if(this.Labels.Count == 1) { // One label
			var width = rect.Width * 0.9;
			var height = rect.Height;
			var c = ChartRenderer.ToPixelRect(new Rect(rect.X + rect.Width / 2 - width / 2, rect.Y, width, height));
			var d = new TextBlock(this.Labels[0], c, this.BaseFont);
			d.Layout(this.TextGraphics);
			d.FitBoundsToText(this.TextGraphics);
			d.SetBounds(new Rect(c.X + c.Width / 2 - d.GetBounds().Width / 2, c.Y + c.Height / 2 - d.GetBounds().Height / 2, d.GetBounds().Width, d.GetBounds().Height));
			a.Add(d);
			return a;
		} else { // Two or more labels
			var e = this.LayoutHorizontal(rect);
			var f = this.LayoutVertical(rect);
			// Horizontal wins only with a strictly larger font; ties go to the vertical layout.
			if(e[0].GetSystemFont().Size > f[0].GetSystemFont().Size) {
				a = e;
			} else {
				a = f;
			}
		}
		return a;
	}
	private List<TextBlock> LayoutHorizontal(Rect rect) { // Linear layout, horizontal
		var a = new List<TextBlock>();
		// Each label first gets an equal share of the width. Example: width 300 and 4 labels give
		// 75 per slot.
		var b = rect.Width / this.Labels.Count;
		var c = rect.Height;
		var r = new List<Cell>();
		var e = 0.0;
		// One font is fitted for all labels to one slot and capped at the base size, so text never
		// grows past the configured font.
		var f = ChartRenderer.FitFontToLabels(new TextBlock(string.Empty, ChartRenderer.ToPixelRect(new Rect(0, 0, b, c)), this.BaseFont), this.Labels, this.TextGraphics);
		if(f.Size > this.BaseFont.Size) {
			f = new Font(f.Name, this.BaseFont.Size, this.BaseFont.Style);
		}
		var i = 0.0;
		for(var j = 0; j < this.Labels.Count && j < this.Brushes.Count; j++) {
			var area = new Rect(rect.X + j * b, rect.Y, b, c);
			// The cell is built once to measure its text width, then rebuilt with the area
			// narrowed to that width so the row packs tightly; e sums the row width and i keeps
			// the tallest cell.
			r.Add(new Cell(this.TextGraphics, ChartRenderer.ToPixelRect(area), this.Markers[j], this.markerSize, this.Labels[j], f, this.Brushes[j]));
			var k = r[j].MeasureWidth(this.TextGraphics);
			area = new Rect(area.X, area.Y, k, area.Height);
			r[j] = new Cell(this.TextGraphics, area, this.Markers[j], this.markerSize, this.Labels[j], f, this.Brushes[j]);
			if(r[j].MeasureHeight(this.TextGraphics) > i) {
				i = r[j].MeasureHeight(this.TextGraphics);
			}
			e += k;
		}
		Point l;
		if(i < rect.Height * 0.9) { // Vertical center, fitting text not too close to shape edges.
			// The row is centered horizontally on the rectangle's midpoint using the total width
			// e.
			l = new Point(ChartRenderer.ToPixels(rect.X + rect.Width / 2) - (e / 2), ChartRenderer.ToPixels(rect.Y + rect.Height / 2 - i / 2));
		} else { // Vertical middle will extend text beyond shape edges, skip it.
			l = new Point(ChartRenderer.ToPixels(rect.X + rect.Width / 2) - (e / 2), ChartRenderer.ToPixels(rect.Y));
		}
		// Cells are placed left to right from l, each starting where the previous cell's width
		// ends.
		for(var m = 0; m < r.Count; m++) {
			r[m].Move(l);
			l = new Point(l.X + r[m].GetWidth(), l.Y);
			a.Add(r[m].GetTextItem());
		}
		return a;
	}
	private List<TextBlock> LayoutVertical(Rect rect) { // Linear layout, vertical
		var a = new List<TextBlock>();
		var b = rect.Width;
		// Each label gets an equal share of the height. Example: height 120 and 3 labels give 40
		// per slot.
		var c = rect.Height / this.Labels.Count;
		var r = new List<Cell>();
		var e = 0.0;
		var f = ChartRenderer.FitFontToLabels(new TextBlock(string.Empty, ChartRenderer.ToPixelRect(new Rect(0, 0, b, c)), this.BaseFont), this.Labels, this.TextGraphics);
		if(f.Size > this.BaseFont.Size) {
			f = new Font(f.Name, this.BaseFont.Size, this.BaseFont.Style);
		}
		for(var j = 0; j < this.Labels.Count && j < this.Brushes.Count; j++) {
			var area = new Rect(rect.X, rect.Y + j * c, b, c);
			r.Add(new Cell(this.TextGraphics, ChartRenderer.ToPixelRect(area), this.Markers[j], this.markerSize, this.Labels[j], this.BaseFont, this.Brushes[j]));
			// The measured height, capped at the slot and grown 5%, becomes the cell height, and e
			// sums these for vertical centering.
			var k = r[j].MeasureHeight(this.TextGraphics);
			area = new Rect(area.X, area.Y, area.Width, k);
			r[j] = new Cell(this.TextGraphics, ChartRenderer.ToPixelRect(area), this.Markers[j], this.markerSize, this.Labels[j], f, this.Brushes[j]);
			e += k;
		}
		// The widest label, taken over its wrapped lines or its whole text when unwrapped, sets
		// the block width h.
		var measureFont = new System.Drawing.Font(f.Name, (float)f.Size, (System.Drawing.FontStyle)f.Style);
		// Measure the max text width to get the align left coordinate
		var h = 0.0;
		foreach(var cell in r) {
			double width;
			if(cell.GetTextItem().GetLines() == null || cell.GetTextItem().GetLines().Count == 0) {
				width = this.TextGraphics.MeasureString(cell.GetTextItem().GetText(), measureFont).Width;
			} else {
				width = cell.GetTextItem().GetLines().Max(line => this.TextGraphics.MeasureString(line, measureFont).Width);
			}
			if(h < width) {
				h = width;
			}
		}
		// The block of width h and height e is centered in the rectangle, and all labels share its
		// left edge.
		var p = new Point(ChartRenderer.ToPixels(rect.X + rect.Width / 2 - h / 2), ChartRenderer.ToPixels(rect.Y + rect.Height / 2 - e / 2));
		for(var l = 0; l < r.Count; l++) {
			r[l].Move(p);
			// A fresh TextBlock with font f replaces each cell's item, keeping the moved bounds
			// but taking the running y, and is laid out again.
			var m = new TextBlock(r[l].GetTextItem().GetText(), r[l].GetTextItem().GetBounds(), f);
			m.SetBounds(new Rect(m.GetBounds().X, p.Y, m.GetBounds().Width, m.GetBounds().Height));
			m.Layout(this.TextGraphics);
			a.Add(m);
			p = new Point(p.X, p.Y + r[l].GetHeight());
		}
		return a;
	}
	private List<TextBlock> LayoutGrid(Rect rect, List<string> text) { // Grid layout
		var a = new List<TextBlock>();
		var cells = this.GetGridCells(rect);
		for(var i = 0; i < text.Count; i++) {
			// Each label takes the grid cell of its index; the Cell only yields the text bounds
			// after the marker gap, and its black brush is not drawn.
			var cell = new Cell(this.TextGraphics, cells[i], this.Markers[i], this.markerSize, text[i], this.BaseFont, new Brush(Color.Black));
			a.Add(new TextBlock(text[i], ChartRenderer.ToPixelRect(cell.GetTextItem().GetBounds()), this.BaseFont));
			a[i].Layout(this.TextGraphics);
		}
		return a;
	}
	// Draw a stroke if the shape has an outline.
	private void DrawOutline(IRenderingContext context, System.Drawing.Graphics dummy, Dictionary<string, string> outline, double shapeInset) {
		if(outline == null || !outline.ContainsKey(ResourceStrings.GetString(-1833399305))) { return; }
		var a = ChartRenderer.ToPixelRect(this.LayoutBounds);
		Pen b = null;
		// The stored value is parsed and divided by 10000 for the pen width; example: 12700 gives
		// 1.27. double.Parse throws on a value that is not a number.
		if(outline.ContainsKey(ResourceStrings.GetString(-1833399305))) { b = new Pen(Color.Black, double.Parse(outline[ResourceStrings.GetString(-1833399305)]) / 10000); }
		context.DrawRectangle(null, b, a);
	}
	/// <summary>
	/// Returns a height for the given width, growing a 10-unit probe by 10 until the first font
	/// reaches the base size, the height reaches 200, or three steps fail to enlarge the font.
	/// </summary>
	public override double MeasureWidth(double width) {
		if(this.Labels == null || this.Labels.Count == 0) { return 0; }
		var a = new Rect(0, 0, width, 10);
		var b = this.ChooseLayout(this.Labels, a);
		if(b == null) { return 0; }
		var c = 0;
		while(b[0].GetSystemFont().Size < this.BaseFont.Size && c < 3 && a.Height < 200) {
			var d = b[0].GetSystemFont().Size;
			a = new Rect(0, 0, width, a.Height + 10);
			b = this.ChooseLayout(this.Labels, a);
			if(b[0].GetSystemFont().Size <= d) { c++; } // Break out after three no-increase 10-point steps
		}
		// Each stall compares with the previous step. Example: heights 40, 50 and 60 all give the
		// font of height 30, so c ends at 3 and the result is 60 - 20 = 40.
		if(c > 0) { return a.Height - ((c - 1) * 10); }
		return a.Height;
	}
	/// <summary>
	/// Returns a width for the given height, growing a 10-unit probe by 10 until the first font
	/// reaches the base size or ten steps fail to beat the best size so far.
	/// </summary>
	public override double MeasureHeight(double height) {
		if(this.Labels == null || this.Labels.Count == 0) { return 0; }
		var c = new Rect(0, 0, 10, height);
		var r = this.ChooseLayout(this.Labels, c);
		var e = 0;
		var f = 0.0;
		while(r[0].GetSystemFont().Size < this.BaseFont.Size && e < 10) {
			c = new Rect(0, 0, c.Width + 10, height);
			r = this.ChooseLayout(this.Labels, c);
			if(r[0].GetSystemFont().Size <= f) { e++; } // Break out after ten no-increase 10-point steps
			// f keeps the largest size seen, so a stall here means not beating the best, unlike
			// MeasureWidth, which compares with the previous step.
			f = (r[0].GetSystemFont().Size > f ? r[0].GetSystemFont().Size : f);
		}
		if(e > 0) { return c.Width - ((e - 1) * 10); }
		return c.Width;
	}
	public List<string> GetFieldNameList() {
		// Returns the Labels list itself, so changes by the caller affect later layouts.
		return this.Labels;
	}

	/// <summary>
	/// Pairs a marker and brush with a text block inside one area.
	/// </summary>
	internal struct Cell {
		private Rect area;
		private string marker;
		private double markerSize;
		private TextBlock textItem;
		private Brush markerBrush;
		public Cell(System.Drawing.Graphics g, Rect br, string bc, double bf, string i, Font f, Brush b) {
			this.area = br;
			this.marker = bc;
			this.markerSize = bf;
			this.textItem = new TextBlock(i, br, f);
			this.markerBrush = b;
			// Laying out in the constructor makes the measure methods usable right after
			// construction.
			this.Layout(g);
		}
		private Rect Area { get { return area; } set { area = value; } }
		private string Marker { get { return marker; } set { marker = value; } }
		private double MarkerSize { get { return markerSize; } set { markerSize = value; } }
		private Brush MarkerBrush { get { return markerBrush; } set { markerBrush = value; } }
		public TextBlock GetTextItem() {
			return this.textItem;
		}
		public void SetTextItem(TextBlock item) {
			this.textItem = item;
		}
		public void Layout(System.Drawing.Graphics g) {
			// Example: area X 10, width 100, markerSize 5 gives text X 19 and width 91.
			var a = new Rect(this.Area.X + 2 + this.MarkerSize + 2, this.Area.Y, this.Area.Width - 4 - this.MarkerSize, this.Area.Height);
			this.GetTextItem().SetBounds(a);
			this.GetTextItem().Layout(g);
		}
		public void Draw(IRenderingContext context, System.Drawing.Graphics g) {
			var a = g.MeasureString(this.GetTextItem().GetText(), this.GetTextItem().GetSystemFont());
			// The marker is centered 2 + markerSize/2 right of the area's left edge and half a
			// text height below its top.
			var b = new Point(this.Area.X + 2 + this.MarkerSize / 2, this.Area.Y + ChartRenderer.ToPixels(a.Height / 2f)); // Marker
			ChartRenderer.DrawMarker(context, b, this.MarkerBrush, null, this.Marker, this.MarkerSize);
			this.GetTextItem().DrawAligned(context, g, ResourceStrings.GetString(-1833396877), ResourceStrings.GetString(-1833351334));
		}
		public double MeasureHeight(System.Drawing.Graphics g) { // Height
			var a = g.MeasureString(this.GetTextItem().GetText(), this.GetTextItem().GetSystemFont());
			double b = a.Height;
			if(this.GetTextItem().GetLines() != null && this.GetTextItem().GetLines().Count > 0) { b *= this.GetTextItem().GetLines().Count; }
			if(b > this.GetTextItem().GetBounds().Height) { b = this.GetTextItem().GetBounds().Height; }
			b *= 1.05; // Add margin
			this.GetTextItem().SetBounds(new Rect(this.GetTextItem().GetBounds().X, this.GetTextItem().GetBounds().Y, this.GetTextItem().GetBounds().Width, b));
			return b;
		}
		/// <summary>
		/// The widest wrapped line, or the whole text, in pixels and capped at the box width; the
		/// area is then cut to end at the text's right edge and its width returned.
		/// </summary>
		public double MeasureWidth(System.Drawing.Graphics g) { // Width
			var c = g.MeasureString(this.GetTextItem().GetText(), this.GetTextItem().GetSystemFont());
			var d = ChartRenderer.ToPixels(c.Width);
			if(this.GetTextItem().GetLines() != null && this.GetTextItem().GetLines().Count > 0) {
				var e = this.GetTextItem().GetSystemFont();
				d = ChartRenderer.ToPixels(this.GetTextItem().GetLines().Max(f => g.MeasureString(f, e).Width));
			} // Account for multiple lines
			if(d > this.GetTextItem().GetBounds().Width) { d = this.GetTextItem().GetBounds().Width; }
			this.GetTextItem().SetBounds(new Rect(this.GetTextItem().GetBounds().X, this.GetTextItem().GetBounds().Y, d, this.GetTextItem().GetBounds().Height));
			this.Area = new Rect(this.Area.X, this.Area.Y, this.GetTextItem().GetBounds().Right - this.Area.X, this.Area.Height);
			return this.Area.Width;
		}
		/// <summary>
		/// Moves the area to p and the text box by the same offset, so the text keeps its place
		/// within the area.
		/// </summary>
		public void Move(Point p) {
			var a = p.X - this.Area.X;
			var b = p.Y - this.Area.Y;
			this.Area = new Rect(p.X, p.Y, this.Area.Width, this.Area.Height);
			this.GetTextItem().SetBounds(new Rect(this.GetTextItem().GetBounds().X + a, this.GetTextItem().GetBounds().Y + b, this.GetTextItem().GetBounds().Width, this.GetTextItem().GetBounds().Height));
		}
		public double GetWidth() {
			return this.Area.Width;
		}
		public double GetHeight() {
			return this.Area.Height;
		}
	}
}
