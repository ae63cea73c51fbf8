/*
 * Builds pens and draws border strokes, outlines, line-end caps and small glyphs onto an
 * IRenderingContext. Border specs go through DrawBoxes, which splits out groups of links and
 * passes each to DrawDashedStroke and then DrawCompoundStroke. Frame rendering walks child frames
 * layer by layer, then draws the borders queued in the shared RenderContext for that frame. Cap
 * drawing turns a short path script into a GraphicsPath, then scales, rotates and moves it onto
 * the end of a line.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using WebAlvetor.WordGlue4;
using WebAlvetor.WordGlue4.Layout;
using WebAlvetor.WordGlue4.Rendering;

internal static partial class BorderRendering {
	/// <summary>
	/// Returns null for a null line, so callers must check the pen before using it.
	/// </summary>
	public static WebAlvetor.WordGlue4.Rendering.Pen CreatePen(BorderLine a) {
		if (a == null) {
			return null;
		}

		return new WebAlvetor.WordGlue4.Rendering.Pen(ColorConversion.FromGdiColor(a.Color), a.WidthFactor);
	}

	public static void DrawOutline(IRenderingContext a, Rect b, BorderInfo c) {
		if (c == null || !c.IsUsable()) {
			return;
		}

		ColoredElement d = c.Source as ColoredElement;
		if (d == null) {
			return;
		}

		// A negative inset grows the rect by half the weight on each side, so the centred stroke
		// falls just outside b. For example, weight 4 grows each side by 2, and the stroke covers
		// 0 to 4 units beyond b.
		Rect e = b + new Inset(-c.Weight / 2.0);
		var f = new Pen(d.color, c.Weight);
		a.DrawRectangle(null, f, e);
	}

	public static void DrawDashedStroke(IRenderingContext a, BorderSpec rect, BorderLine pen, bool b, bool c, bool d, bool e) {
		if (pen == null || pen.Type == BorderStyle.None) {
			return;
		}

		var rp = CreatePen(pen);
		var f = pen.GetPattern();

		// A pattern with no dash entries draws nothing at all.
		if (f.GetDashes() == null || f.GetDashes().Length == 0) {
			return;
		}

		// The dash cap falls back to Flat when the pattern gives none.
		rp.DashCap = f.GetCap().GetValueOrDefault(DashCap.Flat);
		if (f.GetPattern() != null) {
      rp.DashPattern = f.GetPattern();
      rp.DashOffset = f.GetWidth();
		}

		DrawCompoundStroke(a, rect, rp, f.GetDashes(), b, c, d, e);
	}

	/// <summary>
	/// Each entry of d is a multiple of the pen width giving one band's thickness. The bands take
	/// turns between drawn and skipped (i flips each pass), working inward from the bounds. For
	/// example, width 3 with [1,1,1] draws a 3-unit band, leaves a 3-unit gap, then draws another
	/// 3-unit band. The flags e, f, g and h choose the top, right, bottom and left sides.
	/// </summary>
	private static void DrawCompoundStroke(IRenderingContext a, BorderSpec b, Pen c, double[] d, bool e, bool f, bool g, bool h) {
		var i = true;

		var j = c.Width;
		var k = b.Bounds;

		Rect? l = null;
		Rect? m = null;

		// In WidthHeight mode the top and bottom lines are clipped to a rect inset by the left and
		// right link widths, less their spacing. In Height mode the side lines are clipped the
		// same way by the top and bottom links.
		if (b.Flags == BorderSpec.StrokeClipping.WidthHeight) {
			double n = b.TertiaryLink != null ? b.TertiaryLink.TotalWidth() - b.TertiaryLink.Spacing : 0;
			double o = b.FallbackLink != null ? b.FallbackLink.TotalWidth() - b.FallbackLink.Spacing : 0;
			l = b.Bounds + new Inset(n, o, 0, 0);
		} else if (b.Flags == BorderSpec.StrokeClipping.Height) {
			double p = b.PrimaryLink != null ? b.PrimaryLink.TotalWidth() - b.PrimaryLink.Spacing : 0;
			double q = b.SecondaryLink != null ? b.SecondaryLink.TotalWidth() - b.SecondaryLink.Spacing : 0;
			m = b.Bounds + new Inset(0, 0, p, q);
		}

		foreach (double r in d) {
			float s = (float)r;
			double t = j * s;
			if (i && t > 0) {
				c.Width = t;
				double u = t / 2;
				// The stroke is inset by half its own width, so the band lies wholly inside the
				// current rect.
				Rect v = k + new Inset(u);
				if (e & f & g & h) {
					a.DrawRectangle(null, c, v);
				} else {
					// Each line is lengthened by half the stroke so corners close; the GDI context
					// gets one unit less. For example, t=4 gives an extension of 2, or 1.5 under
					// GDI.
					double w = a is GdiRenderingContext ? 1 : 0;
					double x = (t - w) / 2;
					if (f) {
						DrawClippedLine(a, m, c, v.TopRight + new Point(0, -x), v.BottomRight + new Point(0, x));
					}

					if (h) {
						DrawClippedLine(a, m, c, v.TopLeft + new Point(0, -x), v.BottomLeft + new Point(0, x));
					}

					if (e) {
						DrawClippedLine(a, l, c, v.TopLeft + new Point(-x, 0), v.TopRight + new Point(x, 0));
					}

					if (g) {
						DrawClippedLine(a, l, c, v.BottomLeft + new Point(-x, 0), v.BottomRight + new Point(x, 0));
					}
				}
			}

			// Stops once the rect is no thicker than the band, so it never turns inside out.
			if (k.Width <= t || k.Height <= t) {
				break;
			}

			// Only the sides that are drawn are pulled in for the next band.
			if (!h && !f) {
				k += new Inset(0, 0, t, t);
			} else if (!e && !g) {
				k += new Inset(t, t, 0, 0);
			} else {
				k += new Inset(t);
			}

			i = !i;
		}

		// The pen's width was changed for each band, so it is put back for the caller.
		c.Width = j;
	}

	private static void DrawClippedLine(IRenderingContext a, Rect? b, Pen c, Point e, Point f) {
		if (!b.HasValue || GeometryUtil.ClipSegmentToRect(b.Value, ref e, ref f)) {
			a.DrawLine(c, e, f);
		}
	}

	/// <summary>
	/// Each pass takes one group of links, draws it with its primary link's pen, and clears it from
	/// c. The loop relies on ClearLinksFrom making progress. The bounds and clipping always come
	/// from the full spec b.
	/// </summary>
	public static void DrawBoxes(IRenderingContext a, BorderSpec b) {
		BorderSpec c = b;
		while (c.AnyLinkActive()) {
			BorderSpec d = c.WithoutOtherLinks();

			if (d.AnyLinkActive()) {
				DrawDashedStroke(a, b, d.GetPrimaryLink(), d.PrimaryLink != null, d.FallbackLink != null, d.SecondaryLink != null, d.TertiaryLink != null);
			}

			c.ClearLinksFrom(d);
		}
	}

	/// <summary>
	/// Changes a.Bounds in place. The bottom grows by the full bottom width, the left and right by
	/// half their widths, and the top stays as it is.
	/// </summary>
	public static BorderSpec ExpandBoundsForBorders(BorderSpec a) {
		if (a.SecondaryLink != null) {
			var b = a.SecondaryLink.TotalWidth();
			a.Bounds.Bottom += b;
		}

		if (a.TertiaryLink != null) {
			double c = a.TertiaryLink.TotalWidth();
			a.Bounds.Left -= c / 2;
		}

		if (a.FallbackLink != null) {
			double d = a.FallbackLink.TotalWidth();
			a.Bounds.Right += d / 2;
		}

		return a;
	}

	/// <summary>
	/// Top and bottom padding grow by the link's total width, only when that width is nonzero and a
	/// style store is given. The left and right links also widen the bounds by half their width.
	/// </summary>
	public static BorderSpec ApplyPaddingForBorders(BorderSpec a, CascadingStyleStore b) {
		if (a.PrimaryLink != null) {
			double c = a.PrimaryLink.TotalWidth();
			if (c != 0 && b != null) {
				double? d = b.GetNullableDouble(PropertyKey.PaddingTop);
				b.SetTypedValue(PropertyKey.PaddingTop, d.GetValueOrDefault() + c);
			}
		}

		if (a.SecondaryLink != null) {
			double e = a.SecondaryLink.TotalWidth();
			if (e != 0 && b != null) {
				double? f = b.GetNullableDouble(PropertyKey.PaddingBottom);
				b.SetTypedValue(PropertyKey.PaddingBottom, f.GetValueOrDefault() + e);
			}
		}

		if (a.TertiaryLink != null) {
			double g = a.TertiaryLink.TotalWidth();
			if (g != 0 && b != null) {
				double? h = b.GetNullableDouble(PropertyKey.PaddingLeft);
				b.SetTypedValue(PropertyKey.PaddingLeft, h.GetValueOrDefault() + 1);
			}

			a.Bounds.Left -= g / 2;
		}

		if (a.FallbackLink != null) {
			double i = a.FallbackLink.TotalWidth();
			if (i != 0 && b != null) {
				double? j = b.GetNullableDouble(PropertyKey.PaddingRight);
				b.SetTypedValue(PropertyKey.PaddingRight, j.GetValueOrDefault() + 1);
			}

			a.Bounds.Right += i / 2;
		}

		return a;
	}

	public static BorderSpec CreateFrameBox(Frame a) {
		return CreateFrameBox(a, a.Bounds.Top, a.Bounds.Bottom, a.Bounds.Left, a.Bounds.Right);
	}

	public static BorderSpec CreatePageBox(PageFrame a) {
		return CreatePageBox(a, a.Bounds.Top, a.Bounds.Bottom, a.Bounds.Left, a.Bounds.Right);
	}

	/// <summary>
	/// Draws the children of both frames in the order BelowDoc, BelowText, Text and AboveText,
	/// setting LayerMode before each pass. The Text pass visits every child with no filter. Queued
	/// borders come last, and the caller's LayerMode is put back at the end.
	/// </summary>
	public static void DrawFrameLayers(IRenderingContext a, Frame b, Frame c, RenderContext e) {
		WrapLayer f = e.LayerMode;
		e.LayerMode = WrapLayer.BelowDoc;
		if (b != null) {
			foreach (Frame d in FrameTreeHelpers.EnumerateChildrenOfKind(b, WrapLayer.BelowDoc)) {
				d.Render(a, e);
			}
		}

		if (c != null) {
			foreach (Frame d in FrameTreeHelpers.EnumerateChildrenOfKind(c, WrapLayer.BelowDoc)) {
				d.Render(a, e);
			}
		}

		e.LayerMode = WrapLayer.BelowText;
		if (b != null) {
			foreach (Frame d in FrameTreeHelpers.EnumerateChildrenOfKind(b, WrapLayer.BelowText)) {
				d.Render(a, e);
			}
		}

		if (c != null) {
			foreach (Frame d in FrameTreeHelpers.EnumerateChildrenOfKind(c, WrapLayer.BelowText)) {
				d.Render(a, e);
			}
		}

		e.LayerMode = WrapLayer.Text;
		if (b != null) {
			foreach (Frame d in b.Children) {
				d.Render(a, e);
			}
		}

		if (c != null) {
			foreach (Frame d in c.Children) {
				d.Render(a, e);
			}
		}

		e.LayerMode = WrapLayer.AboveText;
		if (b != null) {
			foreach (Frame d in FrameTreeHelpers.EnumerateChildrenOfKind(b, WrapLayer.AboveText)) {
				d.Render(a, e);
			}
		}

		if (c != null) {
			foreach (Frame d in FrameTreeHelpers.EnumerateChildrenOfKind(c, WrapLayer.AboveText)) {
				d.Render(a, e);
			}
		}

		if (b != null) {
			DrawFrameBoxes(a, b, e);
		}

		if (c != null) {
			DrawFrameBoxes(a, c, e);
		}

		e.LayerMode = f;
	}

	/// <summary>
	/// Draws each queued border that belongs to b and keeps the rest in a new list, which then
	/// replaces the queue.
	/// </summary>
	public static void DrawFrameBoxes(IRenderingContext a, Frame b, RenderContext c) {
		if (c.GetPendingFrames().Count > 0) {
			List<KeyValuePair<Frame, BorderSpec>> d = new List<KeyValuePair<Frame, BorderSpec>>();
			for (int e = 0; e < c.GetPendingFrames().Count; e++) {
				if (c.GetPendingFrames()[e].Key == b) {
					DrawBoxes(a, c.GetPendingFrames()[e].Value);
				} else {
					d.Add(c.GetPendingFrames()[e]);
				}
			}

			c.SetPendingFrames(d);
		}
	}

	/// <summary>
	/// f is the previous point and g the current one. The start cap is drawn after the first
	/// segment, pointing from the second point back to the first. The end cap uses the last segment
	/// and is drawn when a new subpath starts, when the subpath closes, or at the end. For a curve,
	/// point 2 is its end point.
	/// </summary>
	public static void DrawLineCaps(IRenderingContext a, Pen b, GraphicsPath c) {
		if (a == null || b == null || (b.LineStart.Style == LineCap.None && b.LineEnd.Style == LineCap.None)) {
			return;
		}

		bool d = false;
		bool e = false;
		Point? f = null;
		Point? g = null;

		for (int h = 0; h < c.Entries.Count; h++) {
			GraphicsPath.Entry i = c.Entries[h];

			switch (i.Type) {
				case GraphicsPath.EntryType.Move:
					if (d && f.HasValue && g.HasValue) {
						DrawLineCap(a, b, g.Value, f.Value, b.LineStart);
					}

					if (e && f.HasValue && g.HasValue) {
						DrawLineCap(a, b, f.Value, g.Value, b.LineEnd);
					}

					d = e = true;
					f = null;
					g = i.Points[0];
					break;
				case GraphicsPath.EntryType.Line:
				case GraphicsPath.EntryType.Curve:
					f = g;
					g = i.Points[i.Type == GraphicsPath.EntryType.Line ? 0 : 2];
					if (d && f.HasValue && g.HasValue) {
						DrawLineCap(a, b, g.Value, f.Value, b.LineStart);
						d = false;
					}
					break;
				case GraphicsPath.EntryType.CloseSubpath:
					if (d && f.HasValue && g.HasValue) {
						DrawLineCap(a, b, g.Value, f.Value, b.LineStart);
					}

					if (e && f.HasValue && g.HasValue) {
						DrawLineCap(a, b, f.Value, g.Value, b.LineEnd);
					}

					d = false;
					e = false;
					break;
			}
		}

		if (d && f.HasValue && g.HasValue) {
			DrawLineCap(a, b, g.Value, f.Value, b.LineStart);
		}

		if (e && f.HasValue && g.HasValue) {
			DrawLineCap(a, b, f.Value, g.Value, b.LineEnd);
		}
	}

	public static void DrawLineCaps(IRenderingContext a, Pen b, Point[] c) {
		if (a == null || b == null || (b.LineStart.Style == LineCap.None && b.LineEnd.Style == LineCap.None) || c.Length < 2) {
			return;
		}

		// Each cap takes its direction from the segment next to its end, and the cap is placed on
		// the outer point.
		if (b.LineStart.Style != LineCap.None) {
			DrawLineCap(a, b, c[1], c[0], b.LineStart);
		}

		if (b.LineEnd.Style != LineCap.None) {
			DrawLineCap(a, b, c[c.Length - 2], c[c.Length - 1], b.LineEnd);
		}
	}

	private static void DrawLineCap(IRenderingContext a, Pen b, Point c, Point e, LineCapStyle f) {
		DrawLineCap(a, b, c, e, f, true);
	}

	private static void DrawLineCap(IRenderingContext a, Pen b, Point c, Point e, LineCapStyle f, bool g) {
		if (f.Style == LineCap.None) {
			return;
		}

		double h = b.Width;
		// Pens of width 1 or less get caps twice the size, unless g is false.
		double i = (h <= 1 & g) ? 2 : 1;
		double j = Math.Atan2(e.Y - c.Y, e.X - c.X) / Math.PI * 180.0;
		var capData = GetCapPath(h, i, f.Style);
		if (capData == null) {
			return;
		}

		string k = capData.Item1;
		int l = 0;
		Stack<Transform> m = new Stack<Transform>();
		List<string> n = new List<string>();
		var o = new GraphicsPath();
		bool p = false;
		bool q = false;

		// Number tokens pile up in n until an operator uses them. The transform operator reads six
		// numbers, combines them with the transform on top of the stack and pushes the result, so
		// later points are mapped through every transform so far. f, S and B turn on fill, stroke
		// or both.
		while (true) {
			TextHelpers.SkipWhitespace(k, ref l);
			string r = TextHelpers.ReadToken(k, ref l);

			if (r == null) {
				break;
			}

			switch (r) {
				case "m":
					o.AddEntry(GraphicsPath.EntryType.Move, ParsePoint(n, 0, m));
					n.Clear();
					break;
				case "l":
					o.AddEntry(GraphicsPath.EntryType.Line, ParsePoint(n, 0, m));
					n.Clear();
					break;
				case "c":
					o.AddEntry(GraphicsPath.EntryType.Curve, ParsePoint(n, 0, m), ParsePoint(n, 2, m), ParsePoint(n, 4, m));
					n.Clear();
					break;
				case string z when z == ResourceStrings.GetString(-1833423127):
					double[] s = new double[6];
					for (int t = 0; t < s.Length; t++) {
						s[t] = double.Parse(n[t], CultureInfo.InvariantCulture);
					}

					Transform u = new Transform(s[0], s[1], s[2], s[3], s[4], s[5]);
					if (m.Count > 0) {
						u.Prepend(m.Peek());
					}

					m.Push(u);
					n.Clear();
					break;
				case "h":
					o.AddEntry(GraphicsPath.EntryType.CloseSubpath);
					break;
				case "f":
					p = true;
					break;
				case "S":
					q = true;
					break;
				case "B":
					p = q = true;
					break;
				default:
					n.Add(r);
					break;
			}
		}

		Transform v = new Transform();
		// The unit cap shape is scaled by the pen width, the size factor and the cap's length and
		// width. It is then rotated to the segment angle in degrees and moved onto the endpoint e.
		v.Scale(h * i * f.Length, h * i * f.Width);
		v.Rotate(j);
		v.Translate(e.X, e.Y);

		o.Transform(v);

		double[] w = null;

		try
		{
			if (b != null)
			{
				// The dash pattern is turned off while the cap is drawn so it comes out solid. The
				// finally block puts it back even if drawing throws.
				w = b.DashPattern;
				b.DashPattern = null;
			}

			a.DrawPath((p) ? new Brush(b.Color) : null, (q) ? b : null, o);
		}
		finally 
		{
			if (b != null)
			{
				b.DashPattern = w;
			}
		}
	}

	/// <summary>
	/// Reads two numbers from the pending tokens at index b, using the invariant culture, and maps
	/// them through the top transform if there is one.
	/// </summary>
	private static Point ParsePoint(List<string> a, int b, Stack<Transform> c) {
		Point d = new Point(double.Parse(a[b], CultureInfo.InvariantCulture), double.Parse(a[b + 1], CultureInfo.InvariantCulture));

		if (c != null && c.Count > 0) {
			d = c.Peek().TransformPoint(d);
		}

		return d;
	}

	private static Tuple<string, double> GetCapPath(double a, double b, LineCap c) {
		string d = null;
		double e = 0;

		switch (c) {
			case LineCap.None:
				return null;
			case LineCap.Square:
				d = ResourceStrings.GetString(-1833423216);
				break;
			case LineCap.Circle:
				d = ResourceStrings.GetString(-1833423174);
				e = 2;
				break;
			case LineCap.Diamond:
				d = ResourceStrings.GetString(-1833423796);
				e = 2;
				break;
			case LineCap.OpenArrow:
				d = ResourceStrings.GetString(-1833423850);
				e = 1;
				break;
			case LineCap.ClosedArrow:
				d = ResourceStrings.GetString(-1833423829);
				e = 2;
				break;
			case LineCap.Butt:
				d = ResourceStrings.GetString(-1833423667);
				break;
			case LineCap.BigButt:
				d = ResourceStrings.GetString(-1833423642);
				break;
			case LineCap.ReverseOpenArrow:
				// The offset depends on the arrow's half-angle atan2(1.5, 4) and the size factor
				// b. For example, b=1 gives about 0.091, and b=2 about 0.757. The offset is
				// written between the two fixed path pieces.
				double f = Math.Atan2(1.5, 4);
				double g = -(1.0 / b - 1.0 / Math.Cos(f)) / (2.0 * Math.Tan(f));
				d = ResourceStrings.GetString(-1833423741) + g.ToString(CultureInfo.InvariantCulture) + ResourceStrings.GetString(-1833423696);
				break;
			case LineCap.ReverseClosedArrow:
				double h = Math.Atan2(1.5, 3);
				double i = -(1.0 / b - 1.0 / Math.Cos(h)) / (2.0 * Math.Tan(h));
				d = ResourceStrings.GetString(-1833423741) + i.ToString(CultureInfo.InvariantCulture) + ResourceStrings.GetString(-1833423528);
				break;
			case LineCap.Slash:
				d = ResourceStrings.GetString(-1833423515);
				break;
			case LineCap.Arrowhead:
				d = ResourceStrings.GetString(-1833423590);
				e = 2;
				break;
			default:
				return null;
		}

		return new Tuple<string, double>(d, e);
	}

	public static void DrawImage(DeferredRenderingContext a, Rect b, FillSettings c, ImageSource d) {
		if (d == null) {
			return;
		}

		a.DrawImage(d, b);
	}

	public static Bitmap LoadBitmap(ImageSource a, RenderContext b) {
		Bitmap c = null;

		// When corrupt images are set to Ignore, any failure to open or decode the image returns
		// null instead of throwing.
		var throwCorruptImagesError = b.Options.CorruptImagesErrorAction != ErrorAction.Ignore;
		try {
			Stream d = a.OpenStream(b.Source, b.Options);

			if (d != null) {
				c = Bitmap.FromStream(d, a.Location());
			}
		} catch (Exception) {
			if (throwCorruptImagesError) {
				throw;
			}
		}

		return c;
	}

	public static void DrawDebugRect(IRenderingContext a, Rect b) {
		Pen c = new Pen(Color.Red, 1.0);

		a.DrawRectangle(null, c, b);
	}

	public static void DrawDot(IRenderingContext context, Brush brush, Rect rect) {
    // The dot's radius is 1/18 of the height, and it sits 1/6 of the height below the centre. For
    // example, height 18 gives a 2-unit dot moved down 3.
    double vr = rect.Height / 18;
		double fw = rect.Height / 6;
		var position = rect.Position + new Point(rect.Width / 2, rect.Height / 2);
		var dotRect = new Rect(position.X - vr, position.Y - vr, vr * 2, vr * 2);
		context.DrawEllipse(brush, null, dotRect + new Point(0, fw));
  }

	public static void DrawArrow(IRenderingContext a, Rect b) {
    double j = b.Height / 3;
		double k = b.Height / 20;
		double l = b.Height / 6;

		Pen m = new Pen(Color.Black, k);
		m.LineEnd = new LineCapStyle(LineCap.OpenArrow, 3, 1.8);
		var n = b.Position + new Point(b.Width / 2, b.Height / 2);
		var o = new Point(n.X - j, n.Y + l);
		var p = new Point(n.X + j, n.Y + l);

		a.DrawLine(m, o, p);
		DrawLineCap(a, m, o, p, m.LineEnd, false);
  }
}
