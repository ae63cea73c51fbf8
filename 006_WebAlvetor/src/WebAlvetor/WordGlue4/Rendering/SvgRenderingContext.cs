/*
 * Builds an SVG document in memory from IRenderingContext drawing calls and keeps it in three
 * buffers: the opening svg tag, the drawn content inside a scaling group, and the closing tags.
 * Each public Draw method wraps a private writer in an optional transform group. The private
 * writers check the current clip and append elements to the content buffer; PushClip and PopClip
 * keep that clip as a stack of ever-narrowing rectangles. Bitmaps are collected by Uri while
 * drawing and written only when Save runs. Save emits them as a defs block between header and
 * content, so the content can reference them by id.
 */
namespace WebAlvetor.WordGlue4.Rendering
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Text;
	using WebAlvetor.WordGlue4.Layout;

	public class SvgRenderingContext : IRenderingContext
	{
		/// <summary>
		/// Chooses what DrawImage writes: None writes no image, Placeholder draws a cyan box with a
		/// red cross, RelativeFiles writes each bitmap to a folder beside the saved file, and
		/// Embedded inlines it as base64.
		/// </summary>
		public enum ImageHandling
		{
			None,
			Placeholder,
			RelativeFiles,
			Embedded,
		}

		/// <summary>
		/// The top is the effective clip, because PushClip intersects each new rectangle with the
		/// previous top; an empty stack means nothing is clipped.
		/// </summary>
		private readonly Stack<Rect> _clipStack = new Stack<Rect>();
		/// <summary>
		/// Counter that gives each clipPath written by MakeRect a distinct id (tmp1_c, tmp2_c,
		/// ...).
		/// </summary>
		private int _makeRectTmp = 1;
		private StringBuilder _header = new StringBuilder();
		private StringBuilder _content = new StringBuilder();
		private StringBuilder _footer = new StringBuilder();
		/// <summary>
		/// Bitmap bytes and pixel size keyed by source Uri, so a bitmap drawn many times is stored
		/// once and referenced by use elements.
		/// </summary>
		private Dictionary<Uri, Tuple<byte[], Size>> _images = new Dictionary<Uri, Tuple<byte[], Size>>();
		/// <summary>
		/// GlyphMetrics per Font, reused by GetSize across text runs.
		/// </summary>
		private Dictionary<Font, GlyphMetrics> _fontCache = new Dictionary<Font, GlyphMetrics>();

		private SvgRenderingContext()
		{
		}

		public SvgRenderingContext(Size size, ImageHandling imageHandling, double scale)
		{
			// Scale is applied twice: here to the svg size, and below by the content group to
			// every drawing. For example, a 100x50 page at scale 2 gives a 200x100 svg with
			// matrix(2,0,0,2,0,0). The footer closes the group opened here.
			_header.AppendLine(string.Format("<svg width=\"{0}\" height=\"{1}\" version=\"1.1\" xmlns=\"http://www.w3.org/2000/svg\" xmlns:xlink=\"http://www.w3.org/1999/xlink\">", size.Width * scale, size.Height * scale));
			_content.AppendLine(string.Format("<g transform=\"matrix({0},0,0,{0},0,0)\">", scale));
			_footer.Append("</g>\r\n</svg>");
			_imageHandling = imageHandling;
		}

		private ImageHandling _imageHandling;

		private Transform _currentTransform;
		private bool _addFrameIDs = false;
		public bool AddFrameIDs { get { return _addFrameIDs; } set { _addFrameIDs = value; } }

		/// <summary>
		/// Appends the document to a caller's builder instead of a file; path is needed only for
		/// RelativeFiles, where image files are written relative to it.
		/// </summary>
		public void Save(StringBuilder svg, string path)
		{
			svg.Append(_header);
			// Image definitions go between the opening svg tag and the content group that
			// references them by id.
			SavePatch(path, svg);
			svg.Append(_content);
			svg.Append(_footer);
		}

		public void Save(string path)
		{
			var content = new StringBuilder();
			content.Append(_header);
			SavePatch(path, content);
			content.Append(_content);
			content.Append(_footer);
			File.WriteAllText(path, content.ToString());
		}

		/// <summary>
		/// Writes the defs block for collected images, and for RelativeFiles also writes each image
		/// file. Nothing is written when there are no images or handling is None or Placeholder.
		/// Each call rewrites the files, so saving twice writes them twice.
		/// </summary>
		private void SavePatch(string path, StringBuilder content)
		{
			if (_images.Count > 0 && _imageHandling != ImageHandling.None && _imageHandling != ImageHandling.Placeholder)
			{
				if (_imageHandling == ImageHandling.RelativeFiles && string.IsNullOrWhiteSpace(path)) throw new ArgumentException("Cannot use ImageHandling.RelativeFiles without a specified path.");

				string imageFolder = null;
				string imagePath = null;
				if (_imageHandling == ImageHandling.RelativeFiles)
				{
					// For a path such as out/report.svg, the images go to out/report_files and the
					// hrefs use the relative form report_files/name.
					imageFolder = Path.GetFileNameWithoutExtension(path) + "_files";
					imagePath = Path.Combine(Path.GetDirectoryName(path), imageFolder);
					if (!Directory.Exists(imagePath)) Directory.CreateDirectory(imagePath);
				}

				content.AppendLine("<defs> ");

				foreach (var hit in _images)
				{
					var name = MakeImageName(hit.Key);
					var bytes = hit.Value.Item1;
					var size = hit.Value.Item2;

					content.AppendLine(string.Format("\t<image id=\"{0}\" width=\"{1}\" height=\"{2}\"", name, size.Width, size.Height));

					if (_imageHandling == ImageHandling.RelativeFiles)
					{
						// A forward slash keeps the href a URL path whatever the platform's
						// directory separator.
						var href = imageFolder + '/' + name;
						File.WriteAllBytes(Path.Combine(imagePath, name), bytes);
						content.AppendLine(string.Format("\t\txlink:href=\"{0}\" />", href));
					}
					else if (_imageHandling == ImageHandling.Embedded)
					{
						// The MIME type comes from the extension inside the image name, which
						// MakeImageName keeps from the Uri; unknown extensions fall back to
						// application/octet-stream.
						var mimeType = GetMimeType(name);
						content.Append(string.Format("\txlink:href=\"data:{0};charset=binary;base64,", mimeType != null ? mimeType : "application/octet-stream"));
						content.Append(Convert.ToBase64String(bytes));
						content.AppendLine("\" />");
					}
				}

				content.AppendLine("</defs> ");
			}
		}

		public void DrawLine(Pen pen, Point p0, Point p1)
		{
			// GetTransform gives an opening and closing group pair, or null when no transform
			// applies; every Draw method uses this same wrapping.
			var t = GetTransform();
			if (t != null) _content.AppendLine(t.Item1);
			PrivateDrawLine(pen, p0, p1);
			if (t != null) _content.AppendLine(t.Item2);
		}

		public void DrawRectangle(Brush brush, Pen pen, Rect r)
		{
			var t = GetTransform();
			if (t != null) _content.AppendLine(t.Item1);
			PrivateDrawRectangle(brush, pen, r);
			if (t != null) _content.AppendLine(t.Item2);
		}

		public void DrawEllipse(Brush brush, Pen pen, Rect r)
		{
			var t = GetTransform();
			if (t != null) _content.AppendLine(t.Item1);
			PrivateDrawEllipse(brush, pen, r);
			if (t != null) _content.AppendLine(t.Item2);
		}

		public void DrawPath(Brush brush, Pen pen, GraphicsPath path)
		{
			var t = GetTransform();
			if (t != null) _content.AppendLine(t.Item1);
			PrivateDrawPath(brush, pen, path);
			if (t != null) _content.AppendLine(t.Item2);
		}

		public void DrawText(TextRun textRun, Point p)
		{
			var t = GetTransform();
			if (t != null) _content.AppendLine(t.Item1);
			PrivateDrawText(textRun, p);
			if (t != null) _content.AppendLine(t.Item2);
		}

		public void DrawImage(Bitmap bmp, Rect bounds)
		{
			// Skips the image when its bounds lie outside the current clip; otherwise clip holds
			// an empty string or a clip-path attribute.
			var clip = MakeRect(bounds);
			if (clip == null) return;

			if (_imageHandling == ImageHandling.Placeholder)
			{
				var t = GetTransform();
				if (t != null) _content.AppendLine(t.Item1);

				var pen = new Pen(Color.Red, 1);
				PrivateDrawRectangle(new Brush(Color.Cyan), pen, bounds);
				PrivateDrawLine(pen, bounds.TopLeft, bounds.BottomRight);
				PrivateDrawLine(pen, bounds.TopRight, bounds.BottomLeft);

				if (t != null) _content.AppendLine(t.Item2);
			}
			else if (_imageHandling == ImageHandling.RelativeFiles || _imageHandling == ImageHandling.Embedded)
			{
				// Only the first draw of a Uri encodes bytes; later draws reuse the entry and just
				// add a use element.
				if (!_images.ContainsKey(bmp.Uri))
				{
					byte[] bytes = null;

					// compressed formats can bypass image compression
					var format = GetMimeType(bmp.Uri.ToString());
					// An unmodified bitmap whose Uri has a listed extension keeps its source
					// stream bytes, rewound first in case the stream was already read. Anything
					// else is re-encoded to PNG from the drawing bitmap.
					if (!bmp.Modified && format != null)
					{
						bmp.Stream.Seek(0, System.IO.SeekOrigin.Begin);
						bytes = StreamHelper.ToByteArray(bmp.Stream);
					}
					else
					{
						var memory = new MemoryStream();
						bmp.DrawingBitmap.Save(memory, System.Drawing.Imaging.ImageFormat.Png);
						bytes = memory.ToArray();
					}
					_images[bmp.Uri] = new Tuple<byte[], Size>(bytes, new Size(bmp.Width, bmp.Height));
				}
				// The defs image has the bitmap's pixel size, so these factors stretch it to the
				// bounds, e.g. 200x100 bounds over a 100x50 bitmap give 2 and 2.
				var sx = bounds.Width / bmp.Width;
				var sy = bounds.Height / bmp.Height;

				// The clip group wraps the placement group, so the clip rectangle applies in page
				// coordinates, before the image's own translate and scale.
				if (!string.IsNullOrWhiteSpace(clip)) _content.Append($"<g {clip}>");

				// Scale applies first and translate second, so the image's top-left lands on
				// bounds.Left, bounds.Top.
				_content.Append(string.Format("<g transform=\"translate({0},{1}) scale({2},{3})\">", new object[]
				{
					bounds.Left,
					bounds.Top,
					sx,
					sy,
				}));
				_content.Append(string.Format("<use xlink:href=\"#{0}\" />", MakeImageName(bmp.Uri)));

				if (!string.IsNullOrWhiteSpace(clip)) _content.Append($"</g>");
				_content.AppendLine("</g>");
			}
		}

		/// <summary>
		/// Storing the intersection means nested clips can only shrink, and popping restores the
		/// outer clip exactly.
		/// </summary>
		public void PushClip(Rect r)
		{
			if (_clipStack.Count > 0) r = Rect.Intersect(r, _clipStack.Peek());
			_clipStack.Push(r);
		}

		/// <summary>
		/// Must balance each PushClip; popping an empty stack throws InvalidOperationException.
		/// </summary>
		public void PopClip()
		{
			_clipStack.Pop();
		}

		public void FrameStart(Frame frame)
		{
			// With AddFrameIDs on, each frame becomes a group named by its ID, so FrameStart and
			// FrameEnd must come in matching pairs to keep the markup well formed.
			if (AddFrameIDs) _content.AppendLine(string.Format($"<g id=\"{frame.ID}\">"));
		}

		public void FrameEnd(Frame frame)
		{
			if (AddFrameIDs) _content.AppendLine(string.Format($"</g> <!-- {frame.ID} -->"));
		}

		// -------------------------------------------------------------------------------------------------------------

		private void PrivateDrawLine(Pen a, Point b, Point c)
		{
			// A null pen or a pen with non-positive width draws nothing.
			if (a == null || a.Width <= 0) return;

			// skip items that are outside the clip rect
			if (_clipStack.Count > 0 && !GeometryUtil.ClipSegmentToRect(_clipStack.Peek(), ref b, ref c)) return;

			// draw the shape
			_content.Append($"<path d=\"M {b.X} {b.Y} L {c.X} {c.Y}\" stroke=\"{System.Drawing.ColorTranslator.ToHtml(RenderingConverter.ToDrawingColor(a.Color))}\" stroke-width=\"{a.Width}\"");
			// Dash lengths are scaled by the pen width, as in GetDashString.
			if (a.Dashed) _content.Append($" stroke-dasharray=\"{GetDashString(a.DashPattern, a.Width)}\"");
			_content.AppendLine(" />");
		}

		private void PrivateDrawRectangle(Brush brush, Pen pen, Rect r)
		{
			// Returns when there is neither a fill nor a visible stroke.
			if (brush == null && (pen == null || pen.Width <= 0)) return;

			// skip items that are outside the clip rect
			var cut = MakeRect(r);
			if (cut == null) return;

			// fill
			var backColor = SvgColorCache(brush, null);
			// Fill and stroke are separate rect elements, with the fill first so the stroke paints
			// on top. SvgColorCache with a null default returns null only for a null brush.
			if (backColor != null) _content.AppendLine($"<rect x=\"{r.Left}\" y=\"{r.Top}\" width=\"{r.Width}\" height=\"{r.Height}\" fill=\"{backColor}\" {cut}/>");

			// stroke
			if (pen != null && pen.Width > 0)
			{
				_content.Append($"<rect x=\"{r.Left}\" y=\"{r.Top}\" width=\"{r.Width}\" height=\"{r.Height}\" stroke=\"{System.Drawing.ColorTranslator.ToHtml(RenderingConverter.ToDrawingColor(pen.Color))}\" stroke-width=\"{pen.Width}\" fill=\"none\"");
				if (pen.Dashed) _content.Append($" stroke-dasharray=\"{GetDashString(pen.DashPattern, pen.Width)}\"");
				_content.AppendLine(" />");
			}
		}

		private void PrivateDrawEllipse(Brush brush, Pen pen, Rect r)
		{
			if (brush == null && (pen == null || pen.Width <= 0)) return;

			// skip items that are outside the clip rect
			var cut = MakeRect(r);
			if (cut == null) return;

			var backColor = SvgColorCache(brush, null);
			// Center and radii come from the bounding rect, e.g. left 10, top 20, width 40, height
			// 10 give cx 30, cy 25, rx 20, ry 5.
			var rw = r.Width / 2;
			var rh = r.Height / 2;
			var x = r.Left + rw;
			var y = r.Top + rh;

			// fill
			if (backColor != null) _content.AppendLine($"<ellipse cx=\"{x}\" cy=\"{y}\" rx=\"{rw}\" ry=\"{rh}\" fill=\"{backColor}\" {cut}/>");

			// stroke
			if (pen != null && pen.Width > 0) 
			{
				_content.Append($"<ellipse cx=\"{x}\" cy=\"{y}\" rx=\"{rw}\" ry=\"{rh}\" stroke=\"{System.Drawing.ColorTranslator.ToHtml(RenderingConverter.ToDrawingColor(pen.Color))}\" stroke-width=\"{pen.Width}\" fill=\"none\"");
				if (pen.Dashed) _content.Append($" stroke-dasharray=\"{GetDashString(pen.DashPattern, pen.Width)}\"");
				_content.AppendLine(" />");
			}
		}

		private void PrivateDrawPath(Brush brush, Pen pen, GraphicsPath path)
		{
			if (brush == null && (pen == null || pen.Width <= 0)) return;
			// A path with fewer than two entries is skipped.
			if (path.Entries.Count < 2) return;

			// build the path data
			var pathstring = new StringBuilder();
			foreach (var entry in path.Entries)
			{
				if (pathstring.Length > 0) pathstring.Append(" ");
				// Move and Line use one point; Curve uses three points, two control points then
				// the end point, as the SVG C command expects; CloseSubpath adds z.
				switch (entry.Type)
				{
					case GraphicsPath.EntryType.Move:
						pathstring.Append("M ");
						pathstring.Append(GetSvgPoint(entry.Points[0]));
						_ = entry.Points[0];
						break;
					case GraphicsPath.EntryType.Line:
						pathstring.Append("L ");
						pathstring.Append(GetSvgPoint(entry.Points[0]));
						_ = entry.Points[0];
						break;
					case GraphicsPath.EntryType.Curve:
						pathstring.Append("C ");
						pathstring.Append(GetSvgPoint(entry.Points[0]));
						pathstring.Append(" ");
						pathstring.Append(GetSvgPoint(entry.Points[1]));
						pathstring.Append(" ");
						pathstring.Append(GetSvgPoint(entry.Points[2]));
						_ = entry.Points[2];
						break;
					case GraphicsPath.EntryType.CloseSubpath:
						pathstring.Append("z");
						break;
				}
			}

			// skip items that are outside the clip rect
			if (MakeRect(path.GetBounds(pen != null ? pen.Width : 0)) == null) return;

			// draw the shape
			_content.Append($"<path d=\"{pathstring.ToString()}\" ");

			var backColor = brush != null ? SvgColorCache(brush, null) : null;
			if (backColor != null) _content.Append($" fill=\"{SvgColorCache(brush, null)}\" ");

			if (pen != null && pen.Width > 0) _content.Append($" stroke=\"{System.Drawing.ColorTranslator.ToHtml(RenderingConverter.ToDrawingColor(pen.Color))}\" stroke-width=\"{GetString(pen.Width)}\"");
			_content.Append("");

			// SVG fills shapes black by default, so fill="none" is needed when there is no brush.
			if (backColor == null) _content.Append(" fill=\"none\" ");

			if (pen != null && pen.Width > 0 && pen.Dashed) _content.Append($" stroke-dasharray=\"{GetDashString(pen.DashPattern, pen.Width)}\"");
			_content.AppendLine(" />");
		}

		private void PrivateDrawText(TextRun textRun, Point p)
		{
			// skip items that have no text
			if (string.IsNullOrWhiteSpace(textRun.Text)) return;

			// shift down to account for baseline
			FontMetrics2 foundation = null;
			var size = GetSize(textRun, _fontCache, out foundation);
			// Example: p (10,20) with an ascent of 8 puts the baseline at y 28; the ascent comes
			// from the metrics GetSize returns.
			var p1 = p + new Point(0, foundation.GetAscent());

			// skip items that are outside the clip rect
			var r = new Rect(p, size);
			// The clip test uses the measured box from p: width from the character widths, height
			// as ascent plus descent.
			var cut = MakeRect(r);
			if (cut == null) return;

			// write the text
			var font = textRun.Font;
			var italic = font.Italic ? "font-style:italic;" : string.Empty;
			var bold = font.Bold ? "font-weight:bold;" : string.Empty;
			var fontDef = string.Format("font-size:{0}px;font-family:{1};fill:{2};{3}{4}", font.Size, font.FontFamily.Name, SvgColorCache(textRun.Brush), italic, bold);
			// Letter spacing is divided by CharScale because the scale transform below multiplies
			// it back, e.g. spacing 1 at scale 0.5 is written as 2px.
			var charSpacing = textRun.CharSpacing != 0 ? string.Format("letter-spacing:{0}px;", textRun.CharSpacing / textRun.CharScale) : string.Empty;
			// The translate, scale, translate sequence scales horizontally about the text start so
			// x stays fixed, e.g. at x 100 with scale 0.5 the start point maps to 0, stays 0 under
			// scaling, and returns to 100.
			var charScale = textRun.CharScale != 1 ? string.Format(" transform=\"translate({1},0) scale({0},1) translate({2},0)\"", textRun.CharScale, p1.X, -p1.X) : string.Empty;

			if (!string.IsNullOrWhiteSpace(cut)) _content.Append($"<g {cut}>");

			// Text is HTML-encoded so markup characters stay text, and xml:space preserve keeps
			// runs of spaces.
			_content.Append(string.Format("<text x=\"{0}\" y=\"{1}\" style=\"{2}{4}\"{3} xml:space=\"preserve\">{5}</text>", new object[]
			{
				p1.X,
				p1.Y,
				charSpacing,
				charScale,
				fontDef,
				System.Net.WebUtility.HtmlEncode(textRun.Text),
			}));

			if (!string.IsNullOrWhiteSpace(cut)) _content.Append($"</g>");

			_content.AppendLine();
		}

		// -------------------------------------------------------------------------------------------------------------

		private Tuple<string, string> GetTransform()
		{
			// No transform, or an identity transform, needs no group, so callers write nothing
			// extra.
			if (_currentTransform == null || _currentTransform.IsIdentity) return null;

			// SVG matrix(a,b,c,d,e,f) takes M11, M12, M21, M22 and the two offsets in that order.
			var start = string.Format(
@"<g transform=""matrix({0},{1},{2},{3},{4},{5})"">", 
				_currentTransform.M11, 
				_currentTransform.M12,
				_currentTransform.M21, 
				_currentTransform.M22, 
				_currentTransform.OffsetX, 
				_currentTransform.OffsetY);

			var end = "</g>";

			return new Tuple<string, string>(start, end);
		}

		/// <summary>
		/// Returns an empty string when there is no clip or r lies wholly inside it, and null when
		/// r misses the clip so the caller skips drawing. Otherwise it returns a clip-path
		/// attribute and first appends a new clipPath of the current clip rect to the content, so
		/// the definition precedes the element that uses it.
		/// </summary>
		private string MakeRect(Rect r)
		{
			if (_clipStack.Count == 0) return string.Empty;
			var a = _clipStack.Peek();

			// skip items that are outside the clip rect
			if (_clipStack.Count > 0)
			{
				var rect = Rect.Intersect(r, a);
				if (rect.IsEmpty) return null;
			}

			// reduce clip rect inside rectangles
			var result = string.Empty;
			if (!Rect.Contains(a, r))
			{
				var clipname = "tmp" + _makeRectTmp++;
				_content.Append($"<clipPath id=\"{clipname}_c\">");
				_content.Append($"<rect x=\"{a.Left}\" y=\"{a.Top}\" width=\"{a.Width}\" height=\"{a.Height}\"/>");
				_content.AppendLine($"</clipPath>");

				result = $" clip-path=\"url(#{clipname}_c)\"";
			}
			return result;
		}

		// -------------------------------------------------------------------------------------------------------------

		private static string SvgColorCache(Brush a)
		{
			return SvgColorCache(a, "none");
		}

		/// <summary>
		/// Returns defVal only for a null brush. Otherwise it returns the color as a lowercase name
		/// when ColorNames knows the ToHtml form, or else that ToHtml string itself.
		/// </summary>
		private static string SvgColorCache(Brush a, string defVal)
		{
			// backgroundColor
			if (a == null) return defVal;
			var c = System.Drawing.ColorTranslator.ToHtml(RenderingConverter.ToDrawingColor(a.Color));

			string res = null;
			if (ColorNames.TryGetName(c, out res)) res = res.ToLowerInvariant();
			if (res == null) return c;
			return res;
		}

		/// <summary>
		/// Height is ascent plus descent from a fresh FontMetrics2, which is handed back through c.
		/// Width sums each character's GlyphMetrics width times CharScale, e.g. three characters of
		/// width 6 at scale 0.5 give 9; the dictionary caches GlyphMetrics per Font.
		/// </summary>
		private static Size GetSize(TextRun a, Dictionary<Font, GlyphMetrics> b, out FontMetrics2 c)
		{
			c = new FontMetrics2(a.Font);
			var totalHeight = c.GetAscent() + c.GetDescent();
			GlyphMetrics fontMetrics = null;
			b.TryGetValue(a.Font, out fontMetrics);
			if (fontMetrics == null) 
			{
				fontMetrics = new GlyphMetrics(a.Font);
				b[a.Font] = fontMetrics;
			}

			// run through text
			var totalWidth = (double)0;
			var s = a.Text;
			for (var i = 0; i < s.Length; i++)
			{
				var ch = s[i];
				totalWidth += fontMetrics.CharWidthWl(ch) * a.CharScale;
			}

			return new Size(totalWidth, totalHeight);
		}

		/// <summary>
		/// Slashes and colons become underscores so the Uri can serve as an id and a file name,
		/// e.g. a/b:c.png becomes a_b_c.png, and the extension survives for GetMimeType.
		/// </summary>
		private static string MakeImageName(Uri a)
		{
			return a.ToString().Replace('/', '_').Replace(':', '_');
		}

		/// <summary>
		/// The match ignores case. Null means an unlisted extension: DrawImage re-encodes such
		/// images to PNG, and SavePatch uses application/octet-stream for them.
		/// </summary>
		private static string GetMimeType(string path)
		{
			var ext = System.IO.Path.GetExtension(path).ToLowerInvariant();
			switch (ext)
			{
				case ".emf": return "application/octet-stream";
				case ".gif": return "application/octet-stream";
				case ".jpg": return "application/octet-stream";
				case ".jpeg": return "application/octet-stream";
				case ".png": return "image/png";
				case ".svg": return "image/svg+xml";
			}
			return null;
		}

		private static string GetSvgPoint(Point a)
		{
			// Keeps at most three decimals without trailing zeros, e.g. (1.23456, 2) becomes
			// 1.235,2.
			return string.Format("{0:0.###},{1:0.###}", a.X, a.Y);
		}

		private static string GetString(double a)
		{
			return string.Format("{0:0.###}", a);
		}

		/// <summary>
		/// Each dash entry is multiplied by the pen width, e.g. pattern 3,1 at width 2 gives 6,2.
		/// </summary>
		private static string GetDashString(float[] a, float b)
		{
			var result = new StringBuilder();
			for (var i = 0; i < a.Length; i++) 
			{
				double x = a[i];
				if (result.Length > 0) result.Append(",");
				result.Append(string.Format("{0:0.###}", x * b));
			}
			return result.ToString();
		}

		private static string GetDashString(double[] a, double b)
		{
			var result = new StringBuilder();
			for (var i = 0; i < a.Length; i++) 
			{
				var x = a[i];
				if (result.Length > 0) result.Append(",");
				result.Append(string.Format("{0:0.###}", x * b));
			}
			return result.ToString();
		}
	}
}
