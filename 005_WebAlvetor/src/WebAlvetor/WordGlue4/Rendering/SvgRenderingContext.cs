/*
 * Turns the drawing calls of a layout renderer into an SVG document that is held in memory and
 * written out by either Save overload. Drawing methods append elements to the body builder, each
 * wrapped in the current transform group when one is set, and test the shape against the top of
 * the clip stack first. Lines are cut to the clip rectangle. Other shapes are dropped when wholly
 * outside it, or get a clipPath definition written just before them when partly outside. Bitmaps
 * are only collected while drawing, keyed by their URI. Save then writes the header, an image defs
 * block built from that collection, the body and the footer in that order, so images drawn at any
 * time are defined before the elements that use them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using WebAlvetor.WordGlue4.Layout;

namespace WebAlvetor.WordGlue4.Rendering {

    public class SvgRenderingContext : IRenderingContext {

        /// <summary>
        /// Chooses what DrawImage and Save do with bitmaps.
        /// </summary>
        public enum ImageHandling {

            /// <summary>
            /// DrawImage writes nothing, and Save writes no image definitions.
            /// </summary>
            None,
            /// <summary>
            /// Each image is drawn as a cyan rectangle with a red line between each pair of
            /// opposite corners, and no bitmap data is kept.
            /// </summary>
            Placeholder,
            /// <summary>
            /// Bitmap bytes are written as files into a folder named after the saved SVG file plus
            /// _Images, and Save must be given a path.
            /// </summary>
            RelativeFiles,
            /// <summary>
            /// Bitmap bytes go inline as base64 data URIs inside the image definitions.
            /// </summary>
            Embedded,
            // Image elements link to the files the bitmaps were loaded from; nothing is copied.
            HrefToOriginal

        }

        /// <summary>
        /// The top entry is always the intersection of every rectangle pushed so far, because
        /// PushClip intersects each new one with the current top. An empty stack means no clipping.
        /// </summary>
        readonly Stack<Rect> clipStack = new Stack<Rect>();
        /// <summary>
        /// Numbers the clipPath ids cp1, cp2 and so on, so each definition written into the body
        /// gets a distinct id.
        /// </summary>
        int nextClipID = 1;

        /// <summary>
        /// Save joins header, image definitions, body and footer. The body starts with the scale
        /// group and gathers every drawing element, and the footer closes that group and the svg
        /// root.
        /// </summary>
        StringBuilder header = new StringBuilder();
        StringBuilder body = new StringBuilder();
        StringBuilder footer = new StringBuilder();

        ImageHandling imageMode;

        /// <summary>
        /// When this is null or the identity, no matrix group is written around shapes; see
        /// GetTransformWrapper.
        /// </summary>
        Transform transform;

        bool addFrameIDs;

        /// <summary>
        /// Holds one entry per distinct bitmap URI: the bytes to write or embed, and the bitmap's
        /// width and height, which become the size of the image definition.
        /// </summary>
        Dictionary<Uri, Tuple<byte[], Size>> images = new Dictionary<Uri, Tuple<byte[], Size>>();
        /// <summary>
        /// Caches FontMetrics2 instances so GetSize reuses them across text runs with the same
        /// Font.
        /// </summary>
        Dictionary<Font, FontMetrics2> metricsCache = new Dictionary<Font, FontMetrics2>();

        SvgRenderingContext() {

        }

        /// <summary>
        /// size is in unscaled units. The outer svg width, height and viewBox use size times scale,
        /// and all drawing goes inside a scale group so callers keep unscaled coordinates. For a
        /// size of 100 by 50 at scale 2, the svg is 200 by 100 and the group is scale(2, 2).
        /// </summary>
        public SvgRenderingContext(Size size, ImageHandling imageHandling, double scale) {

            header.AppendLine(String.Format("<svg xmlns = \"http://www.w3.org/2000/svg\" xmlns:xlink=\"http://www.w3.org/1999/xlink\" width=\"{0:0.##}\" height=\"{1:0.##}\" viewBox=\"0 0 {0:0.##} {1:0.##}\">", size.Width * scale, size.Height * scale));
            body.AppendLine(String.Format("<g transform=\"scale({0}, {0})\">", scale));
            footer.Append("</g></svg>");
            imageMode = imageHandling;

        }

        public bool AddFrameIDs { get => addFrameIDs; set => addFrameIDs = value; }

        /// <summary>
        /// With RelativeFiles the image files go beside the given path, and a null path throws
        /// ArgumentException once any image has been collected.
        /// </summary>
        public void Save(StringBuilder svg, string path) {
            svg.Append(header);
            WriteImageDefinitions(path, svg);
            svg.Append(body);
            svg.Append(footer);
        }

        /// <summary>
        /// Builds the same output as the StringBuilder overload and writes it to path with
        /// File.WriteAllText, which replaces any existing file. Nothing is cleared, so saving again
        /// writes the same content and, with RelativeFiles, writes the image files again.
        /// </summary>
        public void Save(string path) {

            StringBuilder xml = new StringBuilder();

            xml.Append(header);
            WriteImageDefinitions(path, xml);
            xml.Append(body);
            xml.Append(footer);

            File.WriteAllText(path, xml.ToString());

        }
        /// <summary>
        /// Writes one defs block with an image element for each collected bitmap. Each element gets
        /// the id GetImageID makes from its URI, which is the id the use elements from DrawImage
        /// point to.
        /// </summary>
        void WriteImageDefinitions(string path, StringBuilder xml) {

            // no images

            if (
                images.Count == 0
                || imageMode == ImageHandling.None
                || imageMode == ImageHandling.Placeholder
            ) {
                // None and Placeholder never need definitions, and an empty collection writes no
                // defs block at all.
                return;
            }

            // determine where image files should be saved, if requested

            if (
                imageMode == ImageHandling.RelativeFiles
                && string.IsNullOrWhiteSpace(path)
            ) {
                // The path is checked before any folder is created, so a missing path leaves the
                // file system untouched.
                throw new ArgumentException("The path argument is required when relative file references are chosen for image handling.");
            }

            string ImageFolder = null;
            string ImagePath = null;

            if (imageMode == ImageHandling.RelativeFiles) {
                // For a path of out/page.svg, the folder is page_Images inside out, and each image
                // file is named with its image id.
                ImageFolder = Path.GetFileNameWithoutExtension(path) + "_Images";
                ImagePath = Path.Combine(Path.GetDirectoryName(path), ImageFolder);
                if (!Directory.Exists(ImagePath)) {
                    Directory.CreateDirectory(ImagePath);
                }
            }

            // render images

            xml.AppendLine("<defs>");

            foreach (var pair in images) {

                var FileName = GetImageID(pair.Key);
                var bytes = pair.Value.Item1;
                var size = pair.Value.Item2;

                // The original URI is linked in full and the bytes are not used, so the definition
                // is complete on one line.
                if (imageMode == ImageHandling.HrefToOriginal) {
                    xml.AppendLine($"<image width=\"{size.Width}\" height=\"{size.Height}\" id=\"{FileName}\" preserveAspectRatio=\"xMinYMin meet\" xlink:href=\"{pair.Key.AbsoluteUri}\" />");
                    continue;
                }

                xml.AppendLine($"<image width=\"{size.Width}\" height=\"{size.Height}\" id=\"{FileName}\" preserveAspectRatio=\"xMinYMin meet\">");

                switch (imageMode) {

                    case ImageHandling.RelativeFiles:

                        // This folder-relative name goes into the title element, while the file
                        // itself is written under the absolute ImagePath.
                        string ImageName = ImageFolder + "/" + FileName;
                        File.WriteAllBytes(
                            Path.Combine(ImagePath, FileName),
                            bytes
                        );
                        xml.AppendLine($"<title>{ImageName}</title>");
                        break;

                    case ImageHandling.Embedded:

                        // The MIME type comes from the extension the id keeps from the URI. An
                        // unknown extension falls back to image/png, which matches the PNG bytes
                        // DrawImage produces in that case.
                        string MimeType = GetMimeType(FileName);
                        xml.Append($"<image width=\"{size.Width}\" height=\"{size.Height}\" xlink:href=\"data:{MimeType ?? "image/png"};base64,");
                        xml.Append(Convert.ToBase64String(bytes));
                        xml.AppendLine("\" />");
                        break;

                }

            }

            xml.AppendLine("</defs>");

        }

        /// <summary>
        /// Like the other Draw methods, this wraps the element in the opening and closing tags from
        /// GetTransformWrapper when it returns them. The group closes right after the element, so
        /// only that element is transformed.
        /// </summary>
        public void DrawLine(Pen pen, Point p0, Point p1) {

            var Transform = GetTransformWrapper();
            if (Transform != null) {
                body.AppendLine(Transform.Item1);
            }

            WriteLine(pen, p0, p1);

            if (Transform != null) {
                body.AppendLine(Transform.Item2);
            }

        }

        public void DrawRectangle(Brush brush, Pen pen, Rect r) {

            var Transform = GetTransformWrapper();
            if (Transform != null) {
                body.AppendLine(Transform.Item1);
            }

            WriteRectangle(brush, pen, r);

            if (Transform != null) {
                body.AppendLine(Transform.Item2);
            }

        }

        public void DrawEllipse(Brush brush, Pen pen, Rect r) {

            var Transform = GetTransformWrapper();
            if (Transform != null) {
                body.AppendLine(Transform.Item1);
            }

            WriteEllipse(brush, pen, r);

            if (Transform != null) {
                body.AppendLine(Transform.Item2);
            }

        }

        public void DrawPath(Brush brush, Pen pen, GraphicsPath path) {

            var Transform = GetTransformWrapper();
            if (Transform != null) {
                body.AppendLine(Transform.Item1);
            }

            WritePath(brush, pen, path);

            if (Transform != null) {
                body.AppendLine(Transform.Item2);
            }

        }

        public void DrawText(TextRun textRun, Point p) {

            var Transform = GetTransformWrapper();
            if (Transform != null) {
                body.AppendLine(Transform.Item1);
            }

            WriteText(textRun, p);

            if (Transform != null) {
                body.AppendLine(Transform.Item2);
            }

        }

        /// <summary>
        /// The clip is checked first, so an image wholly outside the current clip writes nothing
        /// and is not collected. Bytes are read once per URI, and later draws of the same URI only
        /// add another use element.
        /// </summary>
        public void DrawImage(Bitmap bmp, Rect bounds) {

            string Clip = GetClipReference(bounds);

            if (Clip == null) {
                return;
            }

            if (imageMode == ImageHandling.Placeholder) {

                var Transform = GetTransformWrapper();
                if (Transform != null) {
                    body.AppendLine(Transform.Item1);
                }

                var p = new Pen(Color.Red, 1);
                WriteRectangle(new Brush(Color.Cyan), p, bounds);
                WriteLine(p, bounds.TopLeft, bounds.BottomRight);
                WriteLine(p, bounds.TopRight, bounds.BottomLeft);

                if (Transform != null) {
                    body.AppendLine(Transform.Item2);
                }

            }
            else if (imageMode == ImageHandling.RelativeFiles || imageMode == ImageHandling.Embedded || imageMode == ImageHandling.HrefToOriginal) {

                // The original stream bytes are kept only when the bitmap is unmodified and its
                // URI has an extension GetMimeType knows. Otherwise the current bitmap is encoded
                // again as PNG.
                if (!images.ContainsKey(bmp.Uri)) {
                    byte[] b = null;
                    string imageType = GetMimeType(bmp.Uri.ToString());
                    if (!bmp.Modified && imageType != null) {
                        // Seeks back to the start so the whole stream is read wherever its
                        // position was left.
                        bmp.Stream.Seek(0, SeekOrigin.Begin);
                        b = StreamUtil.ReadAllBytes(bmp.Stream);
                    }
                    else {
                        MemoryStream m = new MemoryStream();
                        bmp.DrawingBitmap.Save(m, System.Drawing.Imaging.ImageFormat.Png);
                        b = m.GetBuffer();
                    }
                    images[bmp.Uri] = new Tuple<byte[], Size>(b, new Size(bmp.Width, bmp.Height));
                }

                // Maps the bitmap's pixel size onto bounds. A bitmap 100 pixels wide placed in
                // bounds 200 wide gets xscale 2, so the definition's width of 100 spans the full
                // bounds.
                double xscale = bounds.Width / bmp.Width;
                double yscale = bounds.Height / bmp.Height;

                // A non-empty Clip is a clip-path attribute. It is put on an outer group so the
                // clip rectangle stays in unscaled coordinates rather than being scaled with the
                // image.
                if (!string.IsNullOrWhiteSpace(Clip)) {
                    body.Append("<g" + Clip + ">");
                }

                body.Append($"<g transform=\"translate({bounds.Left}, {bounds.Top}) scale({xscale},{yscale})\">");
                body.Append($"<use xlink:href=\"#{GetImageID(bmp.Uri)}\"></use>");
                if (!string.IsNullOrWhiteSpace(Clip)) {
                    body.Append("</g>");
                }
                body.AppendLine("</g>");

            }

        }

        /// <summary>
        /// Each pushed rectangle is intersected with the current top, so clips only shrink as they
        /// nest, and PopClip brings back the previous one. Push and pop calls must be paired;
        /// popping an empty stack throws InvalidOperationException.
        /// </summary>
        public void PushClip(Rect r) {
            if (clipStack.Count > 0) {
                r = Rect.Intersect(r, clipStack.Peek());
            }
            clipStack.Push(r);
        }

        public void PopClip() {
            clipStack.Pop();
        }

        /// <summary>
        /// The group id is the word Frame followed by the frame's ID. FrameEnd must follow with the
        /// same AddFrameIDs setting, or the groups won't balance.
        /// </summary>
        public void FrameStart(Frame frame) {
            if (AddFrameIDs) {
                body.AppendLine(string.Format($"<g id=\"Frame {frame.ID}\">"));
            }
        }

        public void FrameEnd(Frame frame) {
            if (AddFrameIDs) {
                body.AppendLine(string.Format($"</g> <!-- Frame {frame.ID} -->"));
            }
        }

        /// <summary>
        /// Lines are clipped by cutting the segment to the top clip rectangle, not with a clipPath.
        /// A null pen, a zero-width pen, or a segment wholly outside the clip writes nothing.
        /// </summary>
        void WriteLine(Pen pen, Point start, Point end) {
            if (pen == null || pen.Width <= 0) {
                return;
            }
            if (clipStack.Count != 0 && !GeometryUtil.ClipSegmentToRect(clipStack.Peek(), ref start, ref end)) {
                return;
            }

            body.Append($"<line x1=\"{start.X}\" y1=\"{start.Y}\" x2=\"{end.X}\" y2=\"{end.Y}\" style=\"stroke:{System.Drawing.ColorTranslator.ToHtml(ColorConversion.ToGdiColor(pen.Color))};stroke-width:{pen.Width}");

            if (pen.Dashed) {
                // Dash lengths are scaled by the pen width, and round caps are added only for
                // lines.
                body.Append(";stroke-dasharray:" + FormatDashPattern(pen.DashPattern, pen.Width) + ";stroke-linecap:round");
            }

            body.AppendLine("\" />");

        }

        /// <summary>
        /// Fill and stroke are written as two separate rect elements, fill first, so the stroke is
        /// drawn on top. With no brush and no visible pen there is nothing to draw.
        /// </summary>
        void WriteRectangle(Brush brush, Pen pen, Rect rect) {
            if (brush == null) {
                if (pen == null || pen.Width <= 0) {
                    return;
                }
            }

            string Clip = GetClipReference(rect);

            if (Clip == null) {
                return;
            }

            // Passing null as the default means a null brush gives no fill element rather than a
            // black one.
            string FillColor = GetColor(brush, null);
            if (FillColor != null) {
                body.AppendLine($"<rect x=\"{rect.Left}\" y=\"{rect.Top}\" width=\"{rect.Width}\" height=\"{rect.Height}\" style=\"fill:{FillColor}\"{Clip} />");
            }

            if (pen != null && pen.Width > 0) {
                body.Append($"<rect x=\"{rect.Left}\" y=\"{rect.Top}\" width=\"{rect.Width}\" height=\"{rect.Height}\" style=\"fill:none;stroke:{System.Drawing.ColorTranslator.ToHtml(ColorConversion.ToGdiColor(pen.Color))};stroke-width:{pen.Width}");
                if (pen.Dashed) {
                    body.Append(";stroke-dasharray:" + FormatDashPattern(pen.DashPattern, pen.Width) + "");
                }
                body.AppendLine("\" />");
            }

        }

        void WriteEllipse(Brush brush, Pen pen, Rect rect) {
            if (brush == null) {
                if (pen == null || pen.Width <= 0) {
                    return;
                }
            }

            string Clip = GetClipReference(rect);

            if (Clip == null) {
                return;
            }

            string FillColor = GetColor(brush, null);
            // Converts the bounding rectangle to a centre and radii. For x 10, y 20, width 40 and
            // height 30, that gives cx 30, cy 35, rx 20 and ry 15.
            double w = rect.Width / 2;
            double h = rect.Height / 2;
            double left = rect.Left + w;
            double top = rect.Top + h;

            if (FillColor != null) {
                body.AppendLine($"<ellipse cx=\"{left}\" cy=\"{top}\" rx=\"{w}\" ry=\"{h}\" style=\"fill:{FillColor}\"{Clip} />");
            }

            if (pen != null && pen.Width > 0) {
                body.Append($"<ellipse cx=\"{left}\" cy=\"{top}\" rx=\"{w}\" ry=\"{h}\" style=\"fill:none;stroke:{System.Drawing.ColorTranslator.ToHtml(ColorConversion.ToGdiColor(pen.Color))};stroke-width:{pen.Width}");
                if (pen.Dashed) {
                    body.Append(";stroke-dasharray:" + FormatDashPattern(pen.DashPattern, pen.Width) + "");
                }
                body.AppendLine("\" />");
            }

        }
        /// <summary>
        /// Builds SVG path data from the entries. Move, Line and Curve become M, L and C followed
        /// by one or three points, CloseSubpath becomes Z, and entries are separated by spaces.
        /// Paths with fewer than two entries are skipped.
        /// </summary>
        void WritePath(Brush brush, Pen pen, GraphicsPath graphicsPath) {
            if (brush == null) {
                if (pen == null || pen.Width <= 0) {
                    return;
                }
            }
            if (graphicsPath.Entries.Count < 2) {
                return;
            }

            StringBuilder path = new StringBuilder();
            foreach (var e in graphicsPath.Entries) {
                if (path.Length > 0) {
                    path.Append(" ");
                }
                switch (e.Type) {
                    case GraphicsPath.EntryType.Move:
                        path.Append("M");
                        path.Append(FormatPoint(e.Points[0]));
                        break;
                    case GraphicsPath.EntryType.Line:
                        path.Append("L");
                        path.Append(FormatPoint(e.Points[0]));
                        break;
                    case GraphicsPath.EntryType.Curve:
                        path.Append("C");
                        path.Append(FormatPoint(e.Points[0]));
                        path.Append(" ");
                        path.Append(FormatPoint(e.Points[1]));
                        path.Append(" ");
                        path.Append(FormatPoint(e.Points[2]));
                        break;
                    case GraphicsPath.EntryType.CloseSubpath:
                        path.Append("Z");
                        break;
                }
            }

            // The clip test uses the path's bounds for the pen width, or 0 with no pen. A null
            // result means the path is wholly outside the clip, and nothing is written.
            string Clip = GetClipReference(graphicsPath.GetBounds(pen == null ? 0 : pen.Width));

            if (Clip == null) {
                return;
            }

            string FillColor = brush == null ? null : GetColor(brush, null);

            body.Append("<path d=\"" + path.ToString() + "\"");
            if (FillColor != null) {
                body.Append(" style=\"fill:" + GetColor(brush, null) + ";");
            }

            if (pen != null && pen.Width > 0) {
                body.Append("stroke:" + System.Drawing.ColorTranslator.ToHtml(ColorConversion.ToGdiColor(pen.Color)) + ";stroke-width:" + FormatNumber(pen.Width));
            }

            body.Append("\"");

            if (FillColor == null) {
                body.Append(" fill=\"none\"");
            }

            if (pen != null && pen.Width > 0 && pen.Dashed) {
                body.Append(";stroke-dasharray:" + FormatDashPattern(pen.DashPattern, pen.Width) + "\"");
            }

            body.AppendLine(" />");

        }

        /// <summary>
        /// Text is placed by its baseline, with y set to the location plus the font ascent. The
        /// clip test uses a box at the location with the measured run width and a height of ascent
        /// plus descent. Text that is empty or only whitespace writes nothing.
        /// </summary>
        void WriteText(TextRun textRun, Point location) {
            if (string.IsNullOrWhiteSpace(textRun.Text)) {
                return;
            }

            FontMetrics Metrics = null;
            Size Size = GetSize(textRun, metricsCache, out Metrics);
            Point point = location + new Point(0, Metrics.Ascent());
            Rect bounds = new Rect(location, Size);
            string Clip = GetClipReference(bounds);

            if (Clip == null) {
                return;
            }

            var font = textRun.Font;

            string fs = font.Italic ? ";font-style:italic" : string.Empty;
            string fw = font.Bold ? ";font-weight:bold" : string.Empty;
            string style = $"style=\"font-size:{font.Size}pt;font-family:{font.FontFamily.Name}{fs}{fw};fill:{GetColor(textRun.Brush)};\"";
            // Letter spacing is divided by CharScale because the horizontal scale transform
            // multiplies it again. The xs transform scales around point.X so the run still starts
            // where it was placed: with x 100 and scale 0.5, a glyph at 120 lands at 110 while 100
            // stays at 100.
            string cs = textRun.CharSpacing != 0 ? $" letter-spacing=\"{textRun.CharSpacing / textRun.CharScale}\"" : string.Empty;
            string xs = textRun.CharScale != 1 ? $" transform=\"translate({point.X}, 0) scale({textRun.CharScale}, 1) translate({-point.X}, 0)\"" : string.Empty;

            if (!string.IsNullOrWhiteSpace(Clip)) {
                body.Append("<g" + Clip + ">");
            }

            // The text is HTML-encoded so characters such as < and & don't break the SVG markup.
            body.Append($"<text x=\"{point.X}\" y=\"{point.Y}\"{cs}{xs} {style}>{WebUtility.HtmlEncode(textRun.Text)}</text>");

            if (!string.IsNullOrWhiteSpace(Clip)) {
                body.Append("</g>");
            }

            body.AppendLine();

        }

        /// <summary>
        /// Returns the opening and closing group tags for the current transform. SVG's
        /// matrix(a,b,c,d,e,f) order matches M11, M12, M21, M22, OffsetX and OffsetY. Returns null
        /// when there is no transform or it is the identity, so callers write nothing extra.
        /// </summary>
        Tuple<string, string> GetTransformWrapper() {

            if (transform == null || transform.IsIdentity) {
                return null;
            }

            var t = $"<g transform=\"matrix({transform.M11},{transform.M12},{transform.M21},{transform.M22},{transform.OffsetX},{transform.OffsetY})\">";
            var e = "</g>";
            return new Tuple<string, string>(t, e);

        }

        /// <summary>
        /// Returns clip path reference if a new clip path needs to be written.
        /// </summary>
        string GetClipReference(Rect rect) {

            // There are three kinds of result. Null means rect misses the clip entirely, so
            // callers skip drawing. An empty string means there is no clip or rect lies inside it.
            // Otherwise the result is a clip-path attribute, returned after its clipPath
            // definition is written into the body just ahead of the element that uses it.
            if (clipStack.Count == 0) {
                return string.Empty;
            }

            // check for intersection

            Rect bounds = clipStack.Peek();
            if (clipStack.Count != 0 && Rect.Intersect(rect, bounds).IsEmpty) {
                return null;
            }

            // add a clip path if needed

            string Ref = string.Empty;

            if (!Rect.Contains(bounds, rect)) {

                // Each partly clipped element gets its own clipPath definition, even when the clip
                // rectangle is the same as before.
                string ClipID = string.Format(CultureInfo.InvariantCulture, "cp{0}", nextClipID++);

                body.Append($"<defs><clipPath id=\"{ClipID}\"");
                body.Append($" clipPathUnits=\"userSpaceOnUse\"><rect x=\"{bounds.Left}\" y=\"{bounds.Top}\" width=\"{bounds.Width}\" height=\"{bounds.Height}\" /></clipPath></defs>");
                body.AppendLine();

                Ref = " clip-path=\"url(#" + ClipID + ")\"";

            }

            return Ref;

        }

        /// <summary>
        /// The one-argument overload falls back to black, which text uses when its brush is null.
        /// </summary>
        static string GetColor(Brush brush) {
            return GetColor(brush, "black");
        }

        /// <summary>
        /// Converts the brush colour to an HTML colour string. When ColorNames knows a name for
        /// that value, the lower-case name is returned instead. A null brush yields defaultColor.
        /// </summary>
        static string GetColor(Brush brush, string defaultColor) {
            if (brush == null) {
                return defaultColor;
            }
            string FillColor = System.Drawing.ColorTranslator.ToHtml(ColorConversion.ToGdiColor(brush.Color));
            string colorString = null;
            if (ColorNames.TryHexToName(FillColor, out colorString)) {
                colorString = colorString.ToLowerInvariant();
            }

            if (colorString == null) {
                return FillColor;
            }

            return colorString;
        }

        /// <summary>
        /// Width is the sum of each character's measured width times CharScale, without
        /// CharSpacing, and height is ascent plus descent. For example, three characters of width 5
        /// at scale 0.8 give a width of 12. A new FontMetrics is returned through metrics on every
        /// call, while the FontMetrics2 used for widths is cached per Font.
        /// </summary>
        static Size GetSize(TextRun textRun, Dictionary<Font, FontMetrics2> cache, out FontMetrics metrics) {

            metrics = new FontMetrics(textRun.Font);
            double ascent = metrics.Ascent() + metrics.Descent();
            FontMetrics2 tm = null;
            cache.TryGetValue(textRun.Font, out tm);
            if (tm == null) {
                tm = new FontMetrics2(textRun.Font);
                cache[textRun.Font] = tm;
            }

            // we need the char widths to get a size, so may as well run them through this loop, too
            double w = 0;
            string s = textRun.Text;
            for (int i = 0; i < s.Length; i++) {
                char c = s[i];
                w += tm.MeasureChar(c) * textRun.CharScale;
            }

            return new Size(w, ascent);

        }

        /// <summary>
        /// Replaces slashes and colons with underscores, so the id has neither; the text x:/y/z.png
        /// becomes x__y_z.png.
        /// </summary>
        static string GetImageID(Uri uri) {
            return uri.ToString().Replace('/', '_').Replace(':', '_');
        }

        /// <summary>
        /// Recognises a few extensions, ignoring case. Any other extension, or none, gives null,
        /// which callers treat as unknown.
        /// </summary>
        static string GetMimeType(string fileName) {
            string extension = Path.GetExtension(fileName).ToLowerInvariant();
            switch (extension) {
                case ".jpg":
                case ".jpeg":
                case ".jpe":
                    return "image/jpeg";
                case ".png":
                    return "image/png";
                case ".gif":
                    return "image/gif";
                case ".svg":
                    return "image/svg+xml";
            }
            return null;
        }

        static string FormatPoint(Point point) {
            return string.Format("{0},{1}", point.X, point.Y);
        }

        static string FormatNumber(double value) {
            return string.Format("{0}", value);
        }

        /// <summary>
        /// Multiplies each dash length by scale, which is the pen width, and joins the results with
        /// spaces: the pattern 3, 1 at width 2 gives 6 2.
        /// </summary>
        static string FormatDashPattern(double[] pattern, double scale) {
            StringBuilder text = new StringBuilder();
            foreach (double num in pattern) {
                if (text.Length > 0) {
                    text.Append(" ");
                }
                text.Append(string.Format("{0}", num * scale));
            }
            return text.ToString();
        }

    }

}
