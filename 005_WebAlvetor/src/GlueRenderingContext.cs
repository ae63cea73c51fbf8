/*
 * Renders layout output onto the current page of a SourceDocument by turning lines, rectangles,
 * paths, text runs and images into calls on that page's VectorPathWriter. Each drawing call flips
 * coordinates against the page height and opens a bracket with BeginDrawing, which applies the
 * clip and the transform. It then sets pen and brush state, emits the geometry, and closes the
 * bracket in EndDrawing from a finally block. The clip stack lives on this context, while font
 * subsetters and per-URI image object ids live on the document, so they are reused across pages.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using WebAlvetor.WordGlue4;
using WebAlvetor.WordGlue4.Rendering;
using WebAlvetor.WordGlue4.Layout;
internal sealed partial class GlueRenderingContext : IRenderingContext
{
    private readonly SourceDocument document;
    /// <summary>
    /// Holds clips already converted to page space. Each pushed rect is intersected with the one
    /// below it, so the top entry is the effective clip.
    /// </summary>
    private readonly Stack<Rect> clipStack = new Stack<Rect>();
    /// <summary>
    /// When true, BeginDrawing also outlines the active clip rectangle in blue.
    /// </summary>
    private bool showClipBounds;
    /// <summary>
    /// Applied as a matrix at the start of every drawing call unless it is null or identity.
    /// </summary>
    private Transform transform;
    /// <summary>
    /// Cap on image resolution, measured as pixels per 72 units of target bounds; DrawImage
    /// downsamples re-encoded images above it.
    /// </summary>
    private double maxImageDimension = 150.0;
    private bool skipClipping;
    internal GlueRenderingContext(SourceDocument document)
    {
        this.document = document;
    }
    public double GetMaxImageDimension()
    {
        return this.maxImageDimension;
    }
    public void SetMaxImageDimension(double value)
    {
        this.maxImageDimension = value;
    }
    public bool GetSkipClipping()
    {
        return this.skipClipping;
    }
    public void SetSkipClipping(bool value)
    {
        this.skipClipping = value;
    }
    /// <summary>
    /// Only the pen is applied, and a null pen leaves whatever stroke state the writer already has.
    /// </summary>
    public void DrawLine(Pen pen, Point start, Point end)
    {
        try
        {
            start = this.ToPageSpace(start);
            end = this.ToPageSpace(end);
            this.BeginDrawing();
            this.ApplyPen(pen);
            this.document.GetCurrentPage().GetBitWriter().MoveTo(start.X, start.Y);
            this.document.GetCurrentPage().GetBitWriter().LineTo(end.X, end.Y);
            this.document.GetCurrentPage().GetBitWriter().Stroke();
        }
        finally
        {
            this.EndDrawing();
        }
    }
    public void DrawRectangle(Brush brush, Pen pen, Rect rect)
    {
        // With neither brush nor pen nothing would be painted, so the method returns before
        // opening a drawing bracket.
        if (brush == null && pen == null)
        {
            return;
        }
        try
        {
            rect = this.ToPageSpace(rect);
            this.BeginDrawing();
            this.ApplyPen(pen);
            this.ApplyBrush(brush);
            this.document.GetCurrentPage().GetBitWriter().QuadTo(rect.Left, rect.Top, rect.Width, rect.Height);
            // The finishing call depends on which of pen and brush were given: both gives
            // EndGroup, pen only gives Stroke, and brush only gives RestoreState. DrawPath picks
            // its finisher the same way.
            if (pen != null && brush != null)
            {
                this.document.GetCurrentPage().GetBitWriter().EndGroup();
            }
            else
            {
                if (pen != null)
                {
                    this.document.GetCurrentPage().GetBitWriter().Stroke();
                }
                else
                {
                    if (brush != null)
                    {
                        this.document.GetCurrentPage().GetBitWriter().RestoreState();
                    }
                }
            }
        }
        finally
        {
            this.EndDrawing();
        }
    }
    public void DrawEllipse(Brush brush, Pen pen, Rect rect)
    {
        // An ellipse is drawn as an oval path, so it shares DrawPath's coordinate conversion and
        // its fill and stroke choice.
        GraphicsPath graphicsPath = new GraphicsPath();
        graphicsPath.AddOval(rect);
        this.DrawPath(brush, pen, graphicsPath);
    }
    public void DrawPath(Brush brush, Pen pen, GraphicsPath path)
    {
        // The writer is taken once before the loop, so every path entry goes to the page that is
        // current when the call starts.
        VectorPathWriter writer = this.document.GetCurrentPage().GetBitWriter();
        try
        {
            this.BeginDrawing();
            this.ApplyPen(pen);
            this.ApplyBrush(brush);
            // Each entry's points are flipped to page space one by one. Curves carry two control
            // points and an end point, and entry types other than the four handled are skipped.
            foreach (GraphicsPath.Entry current in path.Entries)
            {
                if (current.Type == GraphicsPath.EntryType.Move)
                {
                    Point point = this.ToPageSpace(new Point(current.Points[0].X, current.Points[0].Y));
                    writer.MoveTo(point.X, point.Y);
                }
                else
                {
                    if (current.Type == GraphicsPath.EntryType.Line)
                    {
                        Point lineEnd = this.ToPageSpace(new Point(current.Points[0].X, current.Points[0].Y));
                        writer.LineTo(lineEnd.X, lineEnd.Y);
                    }
                    else
                    {
                        if (current.Type == GraphicsPath.EntryType.Curve)
                        {
                            Point control1 = this.ToPageSpace(new Point(current.Points[0].X, current.Points[0].Y));
                            Point control2 = this.ToPageSpace(new Point(current.Points[1].X, current.Points[1].Y));
                            Point endPoint = this.ToPageSpace(new Point(current.Points[2].X, current.Points[2].Y));
                            writer.CubicTo(control1.X, control1.Y, control2.X, control2.Y, endPoint.X, endPoint.Y);
                        }
                        else
                        {
                            if (current.Type == GraphicsPath.EntryType.CloseSubpath)
                            {
                                writer.ClosePath();
                            }
                        }
                    }
                }
            }
            if (pen != null && brush != null)
            {
                writer.EndGroup();
            }
            else
            {
                if (pen != null)
                {
                    writer.Stroke();
                }
                else
                {
                    if (brush != null)
                    {
                        writer.RestoreState();
                    }
                }
            }
        }
        finally
        {
            this.EndDrawing();
        }
    }
    public void DrawText(TextRun run, Point origin)
    {
        VectorPathWriter writer = this.document.GetCurrentPage().GetBitWriter();
        try
        {
            FontMetrics metrics = new FontMetrics(run.Font);
            origin = this.ToPageSpace(origin);
            this.BeginDrawing();
            writer.BeginText();
            // A CharScale of 1.0 means no scaling, so a scale is written only otherwise, as a
            // percentage (0.9 becomes 90). Spacing is likewise written only when nonzero.
            if (run.CharScale != 1.0)
            {
                writer.SetHorizontalScale(run.CharScale * 100.0);
            }
            if (run.CharSpacing != 0.0)
            {
                writer.SetCharSpacing(run.CharSpacing);
            }
            this.ApplyBrush(run.Brush);
            FontSubsetter subsetter = this.GetSubsetter(run.Font);
            // The origin marks the top of the run: subtracting the font ascent moves the text
            // matrix down to the baseline, so origin y 700 with ascent 10 gives 690.
            writer.SetTextMatrix(1.0, 0.0, 0.0, 1.0, origin.X, origin.Y - (double)metrics.Ascent());
            writer.SetFont(subsetter.GetIndex(), run.Font.Size);
            writer.Output().Append(StringTable.Get(301759815));
            for (int i = 0; i < run.Text.Length; i++)
            {
                char c = run.Text[i];
                ushort glyph = subsetter.GetGlyphIndex(c);
                // Glyph index 0 marks a character the subset font lacks. Whitespace without its
                // own glyph is drawn with the space glyph.
                if (glyph == 0 && char.IsWhiteSpace(c))
                {
                    glyph = subsetter.GetGlyphIndex(' ');
                }
                if (glyph != 0)
                {
                    writer.Output().Append(glyph.ToString(StringTable.Get(301759806)));
                }
                else
                {
                    // A missing character is resolved in order. First comes a fallback subsetter
                    // already registered for it on the main subsetter. Next is a system font found
                    // for it, whose subsetter comes through GetSubsetter, is filled by CopyFrom
                    // and is registered so later occurrences skip the search. Last is Options'
                    // replacement character, drawn with the main subsetter.
                    FontSubsetter fallback = subsetter.GetFallback(c);
                    if (fallback == null)
                    {
                        var systemFallback = subsetter.FindSystemFallback(c);
                        if (systemFallback == null)
                        {
                            if (!Options.GetReplacementCharacter().HasValue)
                            {
                                // Without a configured replacement character, the whole run fails
                                // with an exception that includes the character code in the same
                                // format used for glyphs.
                                throw new Exception(StringTable.Get(301759793) + ((int)c).ToString(StringTable.Get(301759806)) + StringTable.Get(301847773));
                            }
                            c = Options.GetReplacementCharacter().Value;
                            fallback = subsetter;
                        }
                        else
                        {
                            fallback = this.GetSubsetter(systemFallback.GetFont());
                            fallback.CopyFrom(systemFallback);
                            subsetter.SetFallback(fallback, c);
                        }
                    }
                    glyph = fallback.GetGlyphIndex(c);
                    // The fallback glyph is emitted between the table strings also used at the end
                    // and start of the run. The font is switched to the fallback for that glyph
                    // and then back to the main subsetter, so later characters continue in the
                    // main font.
                    writer.Output().Append(StringTable.Get(301753076));
                    writer.SetFont(fallback.GetIndex(), run.Font.Size);
                    writer.Output().Append(StringTable.Get(301786527) + glyph.ToString(StringTable.Get(301759806)) + StringTable.Get(301753076));
                    writer.SetFont(subsetter.GetIndex(), run.Font.Size);
                    writer.Output().Append(StringTable.Get(301759815));
                }
            }
            writer.Output().Append(StringTable.Get(301753076));
        }
        finally
        {
            // Runs even when a missing glyph throws, so the text and drawing brackets opened
            // earlier are still closed.
            writer.EndText();
            this.EndDrawing();
        }
    }
    /// <summary>
    /// Subsetters are cached per Font in the document's font resources, so every page and every
    /// fallback lookup for one font share a subsetter. A missing or null entry gets a new subsetter
    /// with a freshly reserved object id.
    /// </summary>
    private FontSubsetter GetSubsetter(Font font)
    {
        IDictionary<Font, FontSubsetter> fonts = this.document.GetFontResources();
        FontSubsetter subsetter;
        if (!fonts.TryGetValue(font, out subsetter) || subsetter == null)
        {
            subsetter = new FontSubsetter(this.document.ReserveObject(), font);
            this.document.GetFontResources()[font] = subsetter;
        }
        return subsetter;
    }
    public void DrawImage(Bitmap image, Rect bounds)
    {
        try
        {
            bounds = this.ToPageSpace(bounds);
            this.BeginDrawing();
            // Original bytes can pass through only when the URI's extension is one of three
            // accepted ones and the bitmap needs no rasterizing. If no id is cached yet, the image
            // must also be unmodified and its data must start with 255, 216, the JPEG
            // start-of-image marker.
            bool passThrough = GlueRenderingContext.HasDirectImageExtension(image.Uri) && !GlueRenderingContext.NeedsRasterizing(image.DrawingBitmap);
            int id;
            // Each image URI is written once per document and later draws reuse its object id. A
            // cached id of 0 counts as absent, so the image is written again.
            if (!this.document.GetUriIds().TryGetValue(image.Uri, out id) || id == 0)
            {
                byte[] data = null;
                byte[] mask = null;
                int width = image.Width;
                int height = image.Height;
                passThrough = (passThrough && !image.Modified);
                if (passThrough)
                {
                    image.Stream.Seek(0L, SeekOrigin.Begin);
                    data = new byte[image.Stream.Length];
                    image.Stream.Read(data, 0, data.Length);
                    passThrough = (data.Length > 2 && data[0] == 255 && data[1] == 216);
                    if (passThrough)
                    {
                        // Passed-through images take their size from the decoded bitmap rather
                        // than from image.Width and image.Height.
                        width = image.DrawingBitmap.Width;
                        height = image.DrawingBitmap.Height;
                    }
                }
                if (!passThrough)
                {
                    string uri = image.Uri.ToString();
                    // Raw extraction is chosen when the URI contains either of two table strings.
                    bool useRawExtraction = uri.Contains(StringTable.Get(301753067)) || uri.Contains(StringTable.Get(301753055));
                    // Resolution is pixels per 72 units of target size, and each axis is capped on
                    // its own. For example, 600 pixels into bounds 144 wide gives 300, above the
                    // default 150, so the width becomes round(600 × 150 / 300) = 300.
                    double horizontalResolution = (double)width / (bounds.Width / 72.0);
                    double verticalResolution = (double)height / (bounds.Height / 72.0);
                    if (horizontalResolution > this.GetMaxImageDimension())
                    {
                        width = (int)Math.Round((double)width * (this.GetMaxImageDimension() / horizontalResolution));
                    }
                    if (verticalResolution > this.GetMaxImageDimension())
                    {
                        height = (int)Math.Round((double)height * (this.GetMaxImageDimension() / verticalResolution));
                    }
                    GlueRenderingContext.ExtractBytes(image.DrawingBitmap, out data, out mask, useRawExtraction, new System.Drawing.Size(width, height));
                }
                int maskId = 0;
                string dictionary = string.Format(StringTable.Get(301753043), width, height);
                if (mask != null)
                {
                    string maskEntries = StringTable.Get(301752982);
                    // The mask is written as its own stream first, so its object id can be
                    // referenced from the image dictionary built next.
                    maskId = this.document.WriteCompressedStream(dictionary + maskEntries, mask, (int)image.Stream.Length / 3);
                }
                dictionary += StringTable.Get(301752931);
                dictionary += ((maskId != 0) ? string.Format(StringTable.Get(301752877), maskId) : string.Empty);
                if (passThrough)
                {
                    id = this.document.WriteStreamObject(dictionary + StringTable.Get(301752859), data);
                }
                else
                {
                    id = this.document.WriteCompressedStream(dictionary, data, (int)image.Stream.Length);
                }
                this.document.GetUriIds()[image.Uri] = id;
            }
            VectorPathWriter writer = this.document.GetCurrentPage().GetBitWriter();
            // The matrix stretches the image over bounds, and the image object is then referenced
            // by its id.
            writer.SetMatrix(bounds.Width, 0.0, 0.0, bounds.Height, bounds.Left, bounds.Top);
            writer.AppendIndexed(id);
        }
        finally
        {
            this.EndDrawing();
        }
    }
    public void PushClip(Rect clip)
    {
        // Clips are stored in page space and intersected with the current top, so a nested clip
        // never widens the region set by an outer one.
        clip = this.ToPageSpace(clip);
        if (this.clipStack.Count > 0)
        {
            clip = Rect.Intersect(clip, this.clipStack.Peek());
        }
        this.clipStack.Push(clip);
    }
    public void PopClip()
    {
        // Must pair with PushClip; Stack.Pop throws InvalidOperationException when the stack is
        // empty.
        this.clipStack.Pop();
    }
    /// <summary>
    /// Frame boundaries produce no output.
    /// </summary>
    public void FrameStart(Frame frame)
    {
    }
    public void FrameEnd(Frame frame)
    {
    }
    /// <summary>
    /// Opens the bracket that EndDrawing closes with EndClip. Every draw method calls both, so each
    /// call's clip and transform settings stay inside that call.
    /// </summary>
    private void BeginDrawing()
    {
        this.document.GetCurrentPage().GetBitWriter().BeginClip();
        if (this.clipStack.Count > 0)
        {
            Rect rect = this.clipStack.Peek();
            // Debug outline: the clip rectangle is stroked in blue inside its own nested BeginClip
            // and EndClip, before the clip itself is set.
            if (this.showClipBounds)
            {
                this.document.GetCurrentPage().GetBitWriter().BeginClip();
                this.document.GetCurrentPage().GetBitWriter().SetStrokeRgb(0.0, 0.0, 1.0);
                this.document.GetCurrentPage().GetBitWriter().AppendCommandNumber(0.05);
                this.document.GetCurrentPage().GetBitWriter().QuadTo(rect.Left, rect.Top, rect.Width, rect.Height);
                this.document.GetCurrentPage().GetBitWriter().RestoreState();
                this.document.GetCurrentPage().GetBitWriter().EndClip();
            }
            // The top clip is emitted as a rectangle and applied with EndLayer, and the transform
            // matrix follows after it.
            this.document.GetCurrentPage().GetBitWriter().QuadTo(rect.Left, rect.Top, rect.Width, rect.Height);
            this.document.GetCurrentPage().GetBitWriter().EndLayer();
        }
        if (this.transform != null && !this.transform.IsIdentity)
        {
            this.document.GetCurrentPage().GetBitWriter().SetMatrix(this.transform.M11, this.transform.M12, this.transform.M21, this.transform.M22, this.transform.OffsetX, this.transform.OffsetY);
        }
    }
    private void EndDrawing()
    {
        this.document.GetCurrentPage().GetBitWriter().EndClip();
    }
    /// <summary>
    /// Flips y against the page height: on a 792-high page, a rect at y 100 with height 50 gets y
    /// 792 − 100 − 50 = 642, covering the same area measured from the other edge.
    /// </summary>
    private Rect ToPageSpace(Rect rect)
    {
        return new Rect(rect.X, this.document.GetCurrentPage().GetPageSize().Height - rect.Y - rect.Height, rect.Width, rect.Height);
    }
    private Point ToPageSpace(Point point)
    {
        return new Point(point.X, this.document.GetCurrentPage().GetPageSize().Height - point.Y);
    }
    private void ApplyPen(Pen pen)
    {
        if (pen == null)
        {
            return;
        }
        // Dashed pens also get a dash pattern with phase 0 and a line cap of 0 for Flat or 1 for
        // Round. Other DashCap values leave the cap unchanged.
        this.document.GetCurrentPage().GetBitWriter().SetLineWidth(pen.Width);
        this.ApplyColor(pen.Color, true, false);
        if (pen.Dashed)
        {
            this.document.GetCurrentPage().GetBitWriter().SetDashPattern(pen.DashPattern, 0f);
            switch (pen.DashCap)
            {
                case DashCap.Flat:
                    this.document.GetCurrentPage().GetBitWriter().SetLineCap(0);
                    return;
                case DashCap.Round:
                    this.document.GetCurrentPage().GetBitWriter().SetLineCap(1);
                    return;
            }
        }
    }
    private void ApplyBrush(Brush brush)
    {
        if (brush == null)
        {
            return;
        }
        this.ApplyColor(brush.Color, false, true);
    }
    /// <summary>
    /// Channels are scaled from 0–255 to 0–1, so 128 becomes about 0.502. Alpha is written only
    /// when the color is not fully opaque, once for each requested role.
    /// </summary>
    private void ApplyColor(Color color, bool stroke, bool fill)
    {
        if (stroke)
        {
            this.document.GetCurrentPage().GetBitWriter().SetFillRgb((double)color.R / 255.0, (double)color.G / 255.0, (double)color.B / 255.0);
        }
        if (fill)
        {
            this.document.GetCurrentPage().GetBitWriter().SetStrokeRgb((double)color.R / 255.0, (double)color.G / 255.0, (double)color.B / 255.0);
        }
        if (stroke && color.A != 255)
        {
            this.document.GetCurrentPage().GetBitWriter().AppendNumber((double)color.A / 255.0);
        }
        if (fill && color.A != 255)
        {
            this.document.GetCurrentPage().GetBitWriter().AppendCommandNumber((double)color.A / 255.0);
        }
    }
    private static bool HasDirectImageExtension(Uri uri)
    {
        // The extension is lower-cased, so matching against the three table strings ignores case.
        string text = Path.GetExtension(uri.ToString()).ToLowerInvariant();
        if (text == StringTable.Get(301824814))
        {
            return true;
        }
        if (text == StringTable.Get(301758962))
        {
            return true;
        }
        if (text == StringTable.Get(301753238))
        {
            return true;
        }
        return false;
    }
    public static bool NeedsRasterizing(System.Drawing.Bitmap bitmap)
    {
        if (bitmap.PixelFormat == (System.Drawing.Imaging.PixelFormat)8207) // 32bpp CMYK, which .NET Framework's enum does not name
        {
            return true;
        }
        // Besides the CMYK pixel format, images flagged with a CMYK or YCCK color space also need
        // rasterizing.
        System.Drawing.Imaging.ImageFlags flags = (System.Drawing.Imaging.ImageFlags)bitmap.Flags;
        return flags.HasFlag(System.Drawing.Imaging.ImageFlags.ColorSpaceCmyk) || flags.HasFlag(System.Drawing.Imaging.ImageFlags.ColorSpaceYcck);
    }
    public static void ExtractBytes(System.Drawing.Bitmap source, out byte[] data, out byte[] mask, bool useRawExtraction, System.Drawing.Size size)
    {
        data = null;
        mask = null;
        System.Drawing.Bitmap resized = null;
        try
        {
            // Resizing draws onto a new 24-bit RGB bitmap painted white first, so transparent
            // areas end up white. The resized copy is disposed in finally, while the caller's
            // source bitmap is left alone.
            if (size.Width != source.Width || size.Height != source.Height)
            {
                resized = new System.Drawing.Bitmap(size.Width, size.Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(resized))
                {
                    graphics.FillRectangle(System.Drawing.Brushes.White, 0, 0, size.Width, size.Height);
                    graphics.DrawImage(source, 0, 0, size.Width, size.Height);
                }
                source = resized;
            }
            if (useRawExtraction)
            {
                // Raw extraction fills data only, so mask stays null.
                GlueRenderingContext.ExtractRawBytes(source, out data);
            }
            else
            {
                GlueRenderingContext.ExtractBytes(source, out data, out mask);
            }
        }
        finally
        {
            if (resized != null)
            {
                resized.Dispose();
            }
        }
    }
    /// <summary>
    /// Thin Marshal wrappers. ReadByteAt reads one byte at address plus offset, and CopyBytesFrom
    /// copies length bytes into destination from startIndex; neither checks the unmanaged range.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    public static byte ReadByteAt(IntPtr address, int offset)
    {
        return Marshal.ReadByte(address, offset);
    }
    [System.Security.SecuritySafeCritical]
    public static void CopyBytesFrom(IntPtr source, byte[] destination, int startIndex, int length)
    {
        Marshal.Copy(source, destination, startIndex, length);
    }
}
