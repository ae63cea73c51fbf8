using System.Collections.Generic;
using System.Text;
using WebAlvetor.WordGlue4;
using WebAlvetor.WordGlue4.Rendering;
using Xunit;

/// <summary>
/// The drawing contexts a page is rendered through: the SVG writer's clipping and the GDI
/// context's drawing onto a bitmap, in pixels at 96 per inch (a point is 4/3 of a pixel).
/// </summary>
public class RenderingTests
{
	// Nested clips narrow to their intersection; a shape wholly outside the clip is left out, a
	// line is cut to it, and popping the clips draws whole again. (Fills are left out here: their
	// colour names are hidden strings.)
	[Fact]
	public void SvgDropsWhatLiesOutsideTheClipAndCutsLinesToIt()
	{
		SvgRenderingContext svg = new SvgRenderingContext(new Size(100, 100), SvgRenderingContext.ImageHandling.None, 1.0);
		Pen pen = new Pen(Color.Red, 1);
		svg.PushClip(new Rect(0, 0, 50, 50));
		svg.PushClip(new Rect(25, 0, 50, 50));
		svg.DrawRectangle(null, pen, new Rect(30, 10, 10, 10));
		svg.DrawRectangle(null, pen, new Rect(60, 10, 10, 10));
		svg.DrawLine(pen, new Point(0, 25), new Point(100, 25));
		svg.PopClip();
		svg.PopClip();
		svg.DrawLine(pen, new Point(0, 75), new Point(100, 75));
		StringBuilder text = new StringBuilder();
		svg.Save(text, null);

		string output = text.ToString();
		Xunit.Assert.Contains("<rect x=\"30\" y=\"10\" width=\"10\" height=\"10\" style=\"fill:none;stroke:#FF0000;stroke-width:1\" />", output);
		Xunit.Assert.DoesNotContain("x=\"60\"", output);
		// Both ends lay outside: they take the clip's edges, the right one found first.
		Xunit.Assert.Contains("<line x1=\"50\" y1=\"25\" x2=\"25\" y2=\"25\"", output);
		Xunit.Assert.Contains("<line x1=\"0\" y1=\"75\" x2=\"100\" y2=\"75\"", output);
		Xunit.Assert.EndsWith("</g></svg>", output);
	}

	// Recorded drawing replayed at an offset keeps its clip around it: the clip moves with the
	// shapes.
	[Fact]
	public void ReplayedClipMovesWithTheContent()
	{
		DeferredRenderingContext recorded = new DeferredRenderingContext();
		recorded.PushClip(new Rect(0, 0, 50, 50));
		recorded.DrawRectangle(null, new Pen(Color.Red, 1), new Rect(30, 10, 10, 10));
		recorded.PopClip();
		SvgRenderingContext svg = new SvgRenderingContext(new Size(200, 100), SvgRenderingContext.ImageHandling.None, 1.0);
		recorded.Replay(svg, new Point(100, 0), null);
		StringBuilder text = new StringBuilder();
		svg.Save(text, null);
		Xunit.Assert.Contains("<rect x=\"130\" y=\"10\" width=\"10\" height=\"10\"", text.ToString());
	}

	// A smoothed chart line is a cubic curve through each data point, its control points a sixth
	// of the way to the neighbours at tension 0.5.
	[Fact]
	public void SmoothedLinePassesThroughItsPoints()
	{
		GraphicsPath path = new GraphicsPath();
		path.AddEntry(GraphicsPath.EntryType.Move, new Point(0, 0));
		IRenderingContext context = null;
		List<ChartRenderer.PlainPoint> knots = new List<ChartRenderer.PlainPoint> { new ChartRenderer.PlainPoint(3, 3), new ChartRenderer.PlainPoint(6, 0) };
		ChartRenderer.DrawSmoothCurve(ref context, path, new ChartRenderer.PlainPoint(0, 0), knots, 0, 2, 0.5);
		Xunit.Assert.Equal(new Point(0.5, 0.5), path.Entries[1].Points[0]);
		Xunit.Assert.Equal(new Point(3, 3), path.Entries[1].Points[2]);
		Xunit.Assert.Equal(new Point(6, 0), path.Entries[2].Points[2]);

		// A series of three points is drawn as a curve too.
		SvgRenderingContext svg = new SvgRenderingContext(new Size(100, 100), SvgRenderingContext.ImageHandling.None, 1.0);
		ChartRenderer.DrawSpline(svg, new List<Point> { new Point(0, 0), new Point(10, 10), new Point(20, 0) }, new Pen(Color.Red, 1));
		StringBuilder text = new StringBuilder();
		svg.Save(text, null);
		Xunit.Assert.Contains("<path d=", text.ToString());
	}

	// For the WPF and GDI+ drawing a rectangle of negative size covers the same area as its
	// normalized form, and a Move starts a new figure without closing the open one.
	[Fact]
	public void NegativeRectsAndMovesKeepTheirShapeForWpfAndGdi()
	{
		System.Windows.Rect rect = ColorConversion.ToWpfRect(new Rect(30, 30, -6, -3));
		Xunit.Assert.Equal(32d, rect.X, 6);
		Xunit.Assert.Equal(36d, rect.Y, 6);
		Xunit.Assert.Equal(8d, rect.Width, 6);
		GraphicsPath path = new GraphicsPath();
		path.AddEntry(GraphicsPath.EntryType.Move, new Point(0, 0));
		path.AddEntry(GraphicsPath.EntryType.Line, new Point(10, 0));
		path.AddEntry(GraphicsPath.EntryType.Move, new Point(0, 10));
		path.AddEntry(GraphicsPath.EntryType.Line, new Point(10, 10));
		using (System.Drawing.Drawing2D.GraphicsPath gdi = ColorConversion.ToGdiPath(path))
		{
			// The first figure's last point carries no close flag (0x80).
			Xunit.Assert.Equal(0, gdi.PathTypes[1] & 0x80);
		}
	}

	private static bool IsDark(System.Drawing.Color c)
	{
		return c.R < 100 && c.G < 100 && c.B < 100;
	}

	// A line, a filled rectangle, a filled path and two characters set at the run's own advances.
	// The text needs an installed font: DejaVu Sans (Debian's fonts-dejavu-core, which libgdiplus
	// brings in through fontconfig).
	[Fact]
	public void GdiDrawsInPixelsOntoTheBitmap()
	{
		using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(160, 160))
		{
			using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(bitmap))
			{
				graphics.Clear(System.Drawing.Color.White);
				GdiRenderingContext context = new GdiRenderingContext(graphics);
				context.DrawLine(new Pen(Color.Black, 3), new Point(0, 15), new Point(90, 15));
				context.DrawRectangle(new Brush(Color.Red), null, new Rect(30, 30, 15, 15));
				GraphicsPath triangle = new GraphicsPath();
				triangle.AddEntry(GraphicsPath.EntryType.Move, new Point(0, 60));
				triangle.AddEntry(GraphicsPath.EntryType.Line, new Point(30, 60));
				triangle.AddEntry(GraphicsPath.EntryType.Line, new Point(0, 90));
				triangle.AddEntry(GraphicsPath.EntryType.CloseSubpath);
				context.DrawPath(new Brush(Color.Blue), null, triangle);
				context.DrawText(new TextRun("\u2588\u2588", new double[] { 30, 30 }, new Brush(Color.Black), new Font("DejaVu Sans", 12), 0, 1), new Point(60, 60));
			}

			// The 3 pt line at y 15 pt lies on pixel row 20, 4 pixels thick, out to x 120.
			Xunit.Assert.True(IsDark(bitmap.GetPixel(110, 20)));
			Xunit.Assert.Equal(System.Drawing.Color.White.ToArgb(), bitmap.GetPixel(110, 25).ToArgb());
			// The rectangle covers pixels 40 to 60, with no outline.
			Xunit.Assert.Equal(System.Drawing.Color.Red.ToArgb(), bitmap.GetPixel(50, 50).ToArgb());
			Xunit.Assert.Equal(System.Drawing.Color.White.ToArgb(), bitmap.GetPixel(62, 50).ToArgb());
			// The triangle (0, 80), (40, 80), (0, 120) is filled; beyond its long side stays white.
			Xunit.Assert.Equal(System.Drawing.Color.Blue.ToArgb(), bitmap.GetPixel(5, 85).ToArgb());
			Xunit.Assert.Equal(System.Drawing.Color.White.ToArgb(), bitmap.GetPixel(35, 115).ToArgb());
			// The blocks start at x 80 and 120 pixels (60 and 90 pt), with white between them.
			Xunit.Assert.True(IsDark(bitmap.GetPixel(84, 88)));
			Xunit.Assert.Equal(System.Drawing.Color.White.ToArgb(), bitmap.GetPixel(110, 88).ToArgb());
			Xunit.Assert.True(IsDark(bitmap.GetPixel(124, 88)));
		}
	}

	// A colour name gives its own colour in any casing, and rgba text gives red, green, blue and
	// alpha in that order, or a name inside its parentheses; a component past 255 fails the parse.
	[Fact]
	public void ColourTextGivesItsOwnColour()
	{
		Xunit.Assert.Equal(System.Drawing.Color.FromArgb(255, 0, 0).ToArgb(), ColorConversion.ParseColor("red").ToArgb());
		Xunit.Assert.Equal(System.Drawing.Color.FromArgb(30, 144, 255).ToArgb(), ColorConversion.ParseColor("DodgerBlue").ToArgb());
		Xunit.Assert.Equal(System.Drawing.Color.FromArgb(240, 248, 255).ToArgb(), ColorConversion.ParseColor("AliceBlue").ToArgb());
		System.Drawing.Color color;
		Xunit.Assert.True(GraphicsUtil.TryParseColor("rgba(255, 0, 0, 128)", out color));
		Xunit.Assert.Equal(System.Drawing.Color.FromArgb(128, 255, 0, 0).ToArgb(), color.ToArgb());
		Xunit.Assert.True(GraphicsUtil.TryParseColor("rgba(red)", out color));
		Xunit.Assert.Equal(System.Drawing.Color.Red.ToArgb(), color.ToArgb());
		Xunit.Assert.False(GraphicsUtil.TryParseColor("rgba(300, 0, 0, 128)", out color));
	}

	// An image is fitted into its box by the side that limits it, keeping its aspect ratio.
	[Fact]
	public void ImageFitsItsBoxByTheLimitingSide()
	{
		Size wide = GeometryUtil.FitSize(new Size(200, 100), new Size(100, 100));
		Xunit.Assert.Equal(100d, wide.Width);
		Xunit.Assert.Equal(50d, wide.Height);
		Size tall = GeometryUtil.FitSize(new Size(100, 200), new Size(100, 100));
		Xunit.Assert.Equal(50d, tall.Width);
		Xunit.Assert.Equal(100d, tall.Height);
	}
}
