using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Security;
using WebAlvetor.WordGlue4.Layout;
using WebAlvetor.WordGlue4.Rendering;
using Rect = WebAlvetor.WordGlue4.Rect;

using Point = WebAlvetor.WordGlue4.Point;
using Options = WebAlvetor.WordGlue4.Options;
using Size = System.Drawing.Size;

/// <summary>
/// Pdf implementation of the IRenderingContext interface, for performing rendering operations on a PDF document.
/// </summary>
internal sealed partial class PdfRenderingContext : IRenderingContext
{
    /// <summary>
    /// Create a new PdfRenderingContext, associated with a given PdfDocument.
    /// </summary>
    /// <param name="writer">The PdfDocument associated with this PdfRenderingContext.</param>
    internal PdfRenderingContext(PdfDocument writer) { _parent = writer; }

    /// <summary>
    /// Returns the maximum image resolution.
    /// </summary>
    public double GetMaxImageSize() { return _maxImageSize; }

    /// <summary>
    /// Sets the maximum image resolution to the passed in value.
    /// </summary>
    public void SetMaxImageSize(double value) { _maxImageSize = value; }

    /// <summary>
    /// Returns the recording flag.
    /// </summary>
    public bool IsRecording() { return _recording; }

    /// <summary>
    /// Sets the recording flag to the passed in value.
    /// </summary>
    public void SetRecording(bool value) { _recording = value; }

    #region IRenderingContext Members

    /// <summary>
    /// Draw a line.
    /// </summary>
    /// <param name="pen">Line color and thickness.</param>
    /// <param name="start">Start of the line to draw.</param>
    /// <param name="end">End of the line to draw.</param>
    public void DrawLine(Pen pen, Point start, Point end)
    {
        // The finally calls EndContent on every exit, so each drawing call leaves the graphics
        // state as it found it.
        try
        {
            // Layout space has y pointing down and PDF space has y pointing up. With a media box
            // 792 high, a layout y of 100 becomes 692.
            start = TransformPoint(start);
            end = TransformPoint(end);

            BeginContent();
            SetPen(pen);

            ContentStream cb = _parent.Writer().Content();
            cb.MoveTo(start.X, start.Y);
            cb.LineTo(end.X, end.Y);
            cb.Stroke();
        }
        finally
        {
            EndContent();
        }
    }

    /// <summary>
    /// Draws a rectangle, optionally filled and/or outlined.
    /// </summary>
    /// <param name="brush">Fill color. Can be null.</param>
    /// <param name="pen">Line color and thickness. Can be null.</param>
    /// <param name="rectangle">The rectangle.</param>
    public void DrawRectangle(Brush brush, Pen pen, Rect rectangle)
    {
        // if null brush and null pen, nothing to do...
        if (brush == null && pen == null) { return; }

        try
        {
            // transform the rectangle to PDF space
            rectangle = TransformRect(rectangle);

            BeginContent();

            SetPen(pen);
            SetBrush(brush);

            ContentStream cb = _parent.Writer().Content();
            cb.Rectangle(rectangle.Left, rectangle.Top, rectangle.Width, rectangle.Height);

            // Both paint operators are applied in one step, filling first and then stroking, so
            // the outline sits over the fill. Pen and brush both null has already returned, so the
            // last branch always has a brush.
            if (pen != null && brush != null) { cb.FillStroke(); }
            else if (pen != null) { cb.Stroke(); }
            else { cb.Fill(); }
        }
        finally
        {
            EndContent();
        }
    }

    /// <summary>
    /// Draws an ellipse (oval), optionally filled and/or outlined.
    /// </summary>
    /// <param name="brush">Fill color. Can be null.</param>
    /// <param name="pen">Line color and thickness. Can be null.</param>
    /// <param name="rectangle">The bounds of the ellipse.</param>
    public void DrawEllipse(Brush brush, Pen pen, Rect rectangle)
    {
        // The ellipse is built as a path so that it shares DrawPath's point transform and paint
        // logic.
        GraphicsPath path = new GraphicsPath();
        path.AddOval(rectangle);

        DrawPath(brush, pen, path);
    }

    /// <summary>
    /// Draw an arbitrary graphics path.
    /// </summary>
    /// <param name="brush">Fill color. Can be null.</param>
    /// <param name="pen">Line color and thickness. Can be null.</param>
    /// <param name="path">The path to draw.</param>
    public void DrawPath(Brush brush, Pen pen, GraphicsPath path)
    {
        ContentStream cb = _parent.Writer().Content();

        try
        {
            BeginContent();

            SetPen(pen);
            SetBrush(brush);

            // Each path point is in layout space and is flipped one at a time, because the content
            // stream takes page coordinates.
            Point p, b, c;

            foreach (var pe in path.Entries)
            {
                switch (pe.Type)
                {
                    case GraphicsPath.EntryType.Move:
                        p = TransformPoint(new Point(pe.Points[0].X, pe.Points[0].Y));
                        cb.MoveTo(p.X, p.Y);
                        break;
                    case GraphicsPath.EntryType.Line:
                        p = TransformPoint(new Point(pe.Points[0].X, pe.Points[0].Y));
                        cb.LineTo(p.X, p.Y);
                        break;
                    // A curve entry holds two control points followed by the end point, in that
                    // order, which matches the order of the arguments to CurveTo.
                    case GraphicsPath.EntryType.Curve:
                        p = TransformPoint(new Point(pe.Points[0].X, pe.Points[0].Y));
                        b = TransformPoint(new Point(pe.Points[1].X, pe.Points[1].Y));
                        c = TransformPoint(new Point(pe.Points[2].X, pe.Points[2].Y));
                        cb.CurveTo(p.X, p.Y, b.X, b.Y, c.X, c.Y);
                        break;
                    case GraphicsPath.EntryType.CloseSubpath:
                        cb.CloseSubpath();
                        break;
                }
            }

            // A path with neither pen nor brush is built but never painted.
            if (pen != null && brush != null) { cb.FillStroke(); }
            else if (pen != null) { cb.Stroke(); }
            else if (brush != null) { cb.Fill(); }
        }
        finally
        {
            EndContent();
        }
    }

    /// <summary>
    /// Draw text.
    /// </summary>
    /// <param name="text">The text run to draw. This contains text and styling information.</param>
    /// <param name="topLeft">Top-left corner of the text, relative to the page.</param>
    public void DrawText(TextRun text, Point topLeft)
    {
        ContentStream cb = _parent.Writer().Content();

        try
        {
            // The text matrix places the baseline. The top-left point is shifted by the font's
            // descent to reach it.
            FontMetrics fs = new FontMetrics(text.Font);
            topLeft = TransformPoint(topLeft);

            // graphics state
            BeginContent();
            cb.BeginText();

            // WordScale takes a percentage, so a CharScale of 1.5 is written as 150. The defaults
            // of 1.0 and 0.0 are skipped to keep the stream short.
            if (text.CharScale != 1.0) cb.WordScale(text.CharScale * 100.0);
            if (text.CharSpacing != 0.0) cb.CharSpacing(text.CharSpacing);

            SetBrush(text.Brush);

            // get and select font to use
            FontResource metrics = GetPdfFont(text.Font);

            // The matrix has no scaling or rotation and only moves the text origin. The size comes
            // from SetFontAndSize.
            cb.SetTextMatrix(1, 0, 0, 1, topLeft.X, topLeft.Y - fs.Descent());
            cb.SetFontAndSize(metrics.Name(), text.Font.Size);

            // output all of the text
            cb.Builder().Append(" <");

            // Characters build up in one open hex string. Each glyph code is written as four hex
            // digits, so 0x41 becomes "0041".
            for (int i = 0; i < text.Text.Length; i++)
            {
                char c = text.Text[i];
                ushort hexWidth = metrics.GetHexWidth(c);

                // Whitespace the font lacks is drawn with the space glyph, which keeps the spacing
                // without switching fonts.
                if (hexWidth == 0 && char.IsWhiteSpace(c))
                {
                    hexWidth = metrics.GetHexWidth(' ');
                }

                if (hexWidth != 0)
                {
                    cb.Builder().Append(hexWidth.ToString("x4"));
                }
                else
                {
                    // Not defined in this font. Locate a font 
                    // that includes a definition for this glyph
                    FontResource fm = metrics.GetPreferredFont(c);

                    // A fallback found once for a character is stored as that font's preferred
                    // font, so the slower search runs only once for each character.
                    if (fm == null)
                    {
                        FontResource pdfFont = metrics.FindFontWithGlyph(c);
                        if (pdfFont == null)
                        {
                            // The replacement character is drawn with the main font. Without a
                            // replacement configured, a missing glyph stops rendering with an
                            // exception.
                            if (Options.FontFallbackFailureReplaceChar().HasValue)
                            {
                                c = Options.FontFallbackFailureReplaceChar().Value;
                                fm = metrics;
                            }
                            else
                            {
                                var s = ((int)c).ToString("x2");
                                throw new Exception("Invalid Dalrora.Font Definition: Unable to locate any loaded dalrora.Font with glyph 0x" + s + ". Verify that all specified dalrora.Fonts are loaded correctly.");
                            }
                        }
                        else
                        {
                            fm = GetPdfFont(pdfFont.Font());
                            // The fallback resource takes the metrics of the resource that was
                            // found, so its glyph codes match that font.
                            fm.SetMetrics(pdfFont);
                            metrics.AddPreferredFont(fm, c);
                        }
                    }
                    hexWidth = fm.GetHexWidth(c);

                    // draw the character. Change fonts, write the char then change back.
                    cb.Builder().Append("> Tj");
                    cb.SetFontAndSize(fm.Name(), text.Font.Size);
                    cb.Builder().Append(" <" + hexWidth.ToString("x4") + "> Tj");
                    cb.SetFontAndSize(metrics.Name(), text.Font.Size);
                    cb.Builder().Append(" <");
                }
            }

            // This closes the last string. It may be empty if the text ended on a fallback glyph.
            cb.Builder().Append("> Tj");
        }
        finally
        {
            // EndText runs before EndContent, so the text block always nests inside the saved
            // graphics state.
            cb.EndText();

            EndContent();
        }
    }

    /// <summary>
    /// Returns the FontResource for a given font. Instantiates it if its brand-new.
    /// </summary>
    /// <param name="font">The resolved font.</param>
    /// <returns>The font resource.</returns>
    private FontResource GetPdfFont(Font font)
    {
        FontResource fm;
        // A null entry in the font table is treated as missing and replaced.
        if (!_parent.Fonts().TryGetValue(font, out fm) || null == fm)
        {
            fm = new FontResource(_parent.Registry(), font);
            _parent.Fonts()[font] = fm;
        }
        return fm;
    }

    /// <summary>
    /// Draw an image.
    /// </summary>
    /// <param name="bitmap">The image to draw.</param>
    /// <param name="bounds">Bounds of the image.</param>
    public void DrawImage(Bitmap bitmap, Rect bounds)
    {
        try
        {
            bounds = TransformRect(bounds);

            BeginContent();

            // CMYK and YCCK sources are never passed through as JPEG.
            bool jpeg = IsJpegExtension(bitmap.Uri) && !HasCmykColorSpace(bitmap.DrawingBitmap);

            int id = 0;

            // see if we have already added an XObject for this Uri
            if (!_parent.Images().TryGetValue(bitmap.Uri, out id) || id == 0)
            {
                // add a new image
                byte[] c = null;
                byte[] m = null;
                int w = bitmap.Width;
                int h = bitmap.Height;

                // modified images are never embedded as jpeg.
                jpeg = jpeg && !bitmap.Modified;
                if (jpeg)
                {
                    // check the stream for the jpeg start-of-image marker
                    bitmap.Stream.Seek(0, SeekOrigin.Begin);
                    c = new byte[bitmap.Stream.Length];
                    bitmap.Stream.Read(c, 0, c.Length);

                    // The data is embedded as JPEG only when it starts with the start-of-image
                    // marker 0xFF 0xD8. Otherwise it is re-encoded below, and c is overwritten.
                    jpeg = c.Length > (2) && (c[0] == 0xFF && c[1] == 0xD8);
                    if (jpeg)
                    {
                        // A JPEG is embedded at its full decoded pixel size, with no resolution
                        // cap.
                        w = bitmap.DrawingBitmap.Width;
                        h = bitmap.DrawingBitmap.Height;
                    }
                }

                if (!jpeg)
                {
                    // not a jpeg. need to flate.
                    string s = bitmap.Uri.ToString();
                    // For cached or temporary sources, scale selects RGB-only extraction, so no
                    // mask is produced.
                    bool scale = s.Contains(TempCachePathPattern) || s.Contains(TemporaryResponseFilenamePattern);
                    // Effective resolution is pixels per inch of the drawn bounds, at 72 points
                    // per inch. For example, 1200 px drawn over 288 pt (4 in) is 300 dpi. With a
                    // cap of 150, the width becomes 600.
                    double wp = w / (bounds.Width / 72d);
                    double hp = h / (bounds.Height / 72d);
                    if (wp > GetMaxImageSize())
                    {
                        w = (int)Math.Round(w * (GetMaxImageSize() / wp));
                    }
                    if (hp > GetMaxImageSize())
                    {
                        h = (int)Math.Round(h * (GetMaxImageSize() / hp));
                    }
                    ResizeAndEncodeBitmap(bitmap.DrawingBitmap, out c, out m, scale, new Size(w, h));
                }

                int maskId = 0;
                string opacity = string.Format(" /Type /XObject /Subtype /Image /Width {0} /Height {1}", w, h);

                // Transparency is written as a separate gray image, which the colour image
                // references through /SMask.
                if (m != null)
                {
                    string maskOpacity = " /Filter /FlateDecode /DecodeParms << /Predictor ";

                    maskId = _parent.AddFlateXObject(opacity + maskOpacity + " /ColorSpace /DeviceGray >>", m, (int)bitmap.Stream.Length / 3);
                }

                // The mask id is known only after the mask is added, which is why the mask goes in
                // first.
                opacity += " /Interpolate true" + (maskId == 0 ? string.Empty : string.Format(" /SMask {0} 0 R", maskId));
                if (jpeg)
                {
                    id = _parent.AddXObject(opacity + " /Filter /DCTDecode", c);
                }
                else
                {
                    id = _parent.AddFlateXObject(opacity, c, (int)bitmap.Stream.Length);
                }
                _parent.Images()[bitmap.Uri] = id;
            }

            ContentStream cb = _parent.Writer().Content();

            // draw it
            cb.ConcatMatrix(bounds.Width, 0, 0, bounds.Height, bounds.Left, bounds.Top);
            cb.AddXObject(id);
        }
        finally
        {
            EndContent();
        }
    }

    /// <summary>
    /// Push a clipping rectangle onto the clipping stack.
    /// </summary>
    /// <param name="clipRect">The clip rectangle.</param>
    public void PushClip(Rect clipRect)
    {
        clipRect = TransformRect(clipRect);

        // clip to containing rect if we're already in a clip.
        if (_clipStack.Count > 0) { clipRect = Rect.Intersect(clipRect, _clipStack.Peek()); }

        _clipStack.Push(clipRect);
    }

    /// <summary>
    /// Remove the last clipping rect from the clipping stack.
    /// </summary>
    public void PopClip()
    {
        // Every PushClip needs a matching PopClip. Popping an empty stack throws
        // InvalidOperationException.
        _clipStack.Pop();
    }

    /// <summary>
    /// Called at the end of a frame.
    /// </summary>
    /// <param name="frame">The parent frame.</param>
    public void FrameEnd(Frame frame)
    {
        // noop
    }

    #endregion

    #region Private Members...

    /// <summary>
    /// Starts a general graphics content block. Internally, this would be q.
    /// </summary>
    private void BeginContent()
    {
        ContentStream cb = _parent.Writer().Content();
        // The clip and transform are applied inside the saved state, so EndContent's restore
        // removes them again.
        cb.SaveState();

        if (_clipStack.Count > 0)
        {
            // clip...
            Rect r = _clipStack.Peek();
            // When the flag is set, the clip area is tinted blue at 5% opacity inside its own save
            // and restore, so the tint does not leak into later drawing.
            if (_clippingLimitHack)
            {
                // draw the clip boundary
                _parent.Writer().Content().SaveState();
                _parent.Writer().Content().SetRGBColorFill(0, 0, 1);
                _parent.Writer().Content().SetAlphaFill(0.05);
                _parent.Writer().Content().Rectangle(r.Left, r.Top, r.Width, r.Height);
                _parent.Writer().Content().Fill();
                _parent.Writer().Content().RestoreState();
            }

            _parent.Writer().Content().Rectangle(r.Left, r.Top, r.Width, r.Height);
            _parent.Writer().Content().Clip();
        }

        // The transform is concatenated after clipping, so the clip rectangle stays in
        // untransformed page space.
        if (_transform != null && !_transform.IsIdentity)
        {
            // transform
            _parent.Writer().Content().ConcatMatrix(_transform.M11, _transform.M12, _transform.M21, _transform.M22, _transform.OffsetX, _transform.OffsetY);
        }
    }

    /// <summary>
    /// Ends a general graphics content block. Internally, this would be Q.
    /// </summary>
    private void EndContent()
    {
        _parent.Writer().Content().RestoreState();
    }

    /// <summary>
    /// Transforms a Rect from layout space into PDF space.
    /// </summary>
    /// <param name="r">The Rect in layout space.</param>
    /// <returns>The Rect in PDF space.</returns>
    private Rect TransformRect(Rect r)
    {
        // The rectangle's bottom edge becomes its PDF origin. With a height of 792, a rect at y
        // 100 with height 50 maps to y 642.
        return new Rect(r.X, _parent.Writer().MediaBox().Height - r.Y - r.Height, r.Width, r.Height);
    }

    /// <summary>
    /// Transforms a single point from layout space into PDF space.
    /// </summary>
    /// <param name="p">The Point in layout space.</param>
    /// <returns>The point in PDF space.</returns>
    private Point TransformPoint(Point p)
    {
        return new Point(p.X, _parent.Writer().MediaBox().Height - p.Y);
    }

    /// <summary>
    /// Applies the pen to the graphics context.
    /// </summary>
    /// <param name="pen">The pen to use.</param>
    private void SetPen(Pen pen)
    {
        if (pen == null) { return; }
        ContentStream cb = _parent.Writer().Content();

        cb.SetLineWidth(pen.Width);
        SetColor(pen.Color, true, false);

        // The line cap is set only for dashed pens. Solid pens keep whatever cap the state already
        // has.
        if (pen.Dashed)
        {
            cb.SetLineDash(pen.DashPattern, 0f);
            switch (pen.DashCap)
            {
                case DashCap.Flat:
                    cb.SetLineCap(0);
                    break;
                case DashCap.Round:
                    cb.SetLineCap(1);
                    break;
            }
        }
    }

    /// <summary>
    /// Applies the brush to the graphics context.
    /// </summary>
    /// <param name="brush">The brush to use.</param>
    private void SetBrush(Brush brush)
    {
        if (brush == null) { return; }
        SetColor(brush.Color, false, true);
    }

    /// <summary>
    /// Sets the color for the current state.
    /// </summary>
    /// <param name="color">The color to set.</param>
    /// <param name="stroke">Use this color for stroking.</param>
    /// <param name="fill">Use this color for filling.</param>
    private void SetColor(Color color, bool stroke, bool fill)
    {
        // Channels are scaled from 0–255 to 0–1, so R 128 becomes about 0.502.
        if (stroke) { _parent.Writer().Content().SetRGBColorStroke(color.R / 255.0, color.G / 255.0, color.B / 255.0); }
        if (fill) { _parent.Writer().Content().SetRGBColorFill(color.R / 255.0, color.G / 255.0, color.B / 255.0); }
        // Alpha is set only when the colour is not opaque. An opaque colour relies on the state
        // saved by BeginContent not carrying an earlier alpha.
        if (stroke && color.A != 255) { _parent.Writer().Content().SetAlphaStroke(color.A / 255.0); }
        if (fill && color.A != 255) { _parent.Writer().Content().SetAlphaFill(color.A / 255.0); }
    }

    #region Image support...

    #region Fields...

    /// <summary>
    /// The PdfDocument associated with this PdfRenderingContext.
    /// </summary>
    readonly PdfDocument _parent;

    /// <summary>
    /// When set, the clip boundary is also drawn.
    /// </summary>
    bool _clippingLimitHack;

    /// <summary>
    /// The clipping rectangle stack. Chained clipping rectangles are supported.
    /// </summary>
    readonly Stack<Rect> _clipStack = new Stack<Rect>();

    /// <summary>
    /// The maximum resolution, in dots per inch, at which flated images are embedded.
    /// </summary>
    double _maxImageSize = 150d;

    /// <summary>
    /// The current transform.
    /// </summary>
    Transform _transform;

    /// <summary>
    /// The recording flag.
    /// </summary>
    bool _recording;

    #endregion
    #region Private and static ...

    /// <summary>
    /// Returns true for JPEG file extentions.
    /// </summary>
    /// <param name="u">The JPEG file path.</param>
    /// <returns>True or false.</returns>
    static bool IsJpegExtension(Uri u)
    {
        string ext = System.IO.Path.GetExtension(u.ToString()).ToLowerInvariant();
        switch (ext)
        {
            case ".jpg":
                return true;
            case ".jpe":
                return true;
            case ".jpeg":
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Determines if a GDI+ bitmap uses a CMYK or YCCK color space.
    /// </summary>
    /// <param name="bitmap">The GDI+ bitmap to check.</param>
    /// <returns>True if the bitmap is CMYK or YCCK.</returns>
    public static bool HasCmykColorSpace(System.Drawing.Bitmap bitmap)
    {
        // 32 bpp CMYK pixel format or any kind of CMYK color space.
        if (bitmap.PixelFormat == (System.Drawing.Imaging.PixelFormat)0x200F) return true;
        ImageFlags flags = (ImageFlags)bitmap.Flags;
        return flags.HasFlag(ImageFlags.ColorSpaceCmyk) || flags.HasFlag(ImageFlags.ColorSpaceYcck);
    }

    /// <summary>
    /// Resizes a GDI+ bitmap to the desired size if needed and returns its image data.
    /// </summary>
    /// <param name="bitmap">The GDI+ bitmap.</param>
    /// <param name="rgb">The output RGB image data.</param>
    /// <param name="gray">The output grayscale mask data. May be null.</param>
    /// <param name="scale">True if no mask data is required.</param>
    /// <param name="desired">The desired size.</param>
    public static void ResizeAndEncodeBitmap(System.Drawing.Bitmap bitmap,
                                             out byte[] rgb,
                                             out byte[] gray,
                                             bool scale,
                                             Size desired)
    {
        rgb = null; gray = null;
        System.Drawing.Bitmap resized = null;
        try
        {
            // The resized copy is 24bpp on a white background, so transparent areas turn white and
            // no mask survives the resize.
            if (desired.Width != bitmap.Width || desired.Height != bitmap.Height)
            {
                // resize the bitmap..
                resized = new System.Drawing.Bitmap(desired.Width, desired.Height, PixelFormat.Format24bppRgb);
                using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(resized))
                {
                    g.FillRectangle(System.Drawing.Brushes.White, 0, 0, desired.Width, desired.Height);
                    g.DrawImage(bitmap, 0, 0, desired.Width, desired.Height);
                }
                // From here on the local bitmap may be the temporary copy. The caller's bitmap is
                // not modified.
                bitmap = resized;
            }
            if (scale)
            {
                ExtractRgb(bitmap, out rgb);
                return;
            }
            ExtractRgbAndAlpha(bitmap, out rgb, out gray);
            return;
        }
        finally
        {
            // Only the temporary copy is disposed. The caller still owns the passed-in bitmap.
            if (resized != null)
            {
                resized.Dispose();
            }
        }
    }

    /// <summary>
    /// Given a GDI+ bitmap, return two separate images - one RGB image data and another
    /// optional grayscale mask image data.
    /// </summary>
    /// <param name="bitmap">The GDI+ bitmap.</param>
    /// <param name="rgb">The output RGB image data.</param>
    /// <param name="gray">The output grayscale mask data. May be null.</param>
    public static void ExtractRgbAndAlpha(System.Drawing.Bitmap bitmap, out byte[] rgb, out byte[] gray)
    {
        bool maskNeeded = false; rgb = new byte[bitmap.Width * bitmap.Height * 3]; gray = new byte[bitmap.Width * bitmap.Height];

        System.Drawing.Rectangle rect = new System.Drawing.Rectangle(0, 0, bitmap.Width, bitmap.Height);
        // LockBits fails if the same bitmap is already locked, so concurrent readers are
        // serialized on it.
        lock (bitmap)
        {
            BitmapData data = bitmap.LockBits(rect, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            try
            {
                IntPtr vp = data.Scan0;
                int dp = 0; int gp = 0;

                for (int y = 0; y < bitmap.Height; y++)
                {
                    for (int x = 0; x < bitmap.Width; x++)
                    {
                        // Format32bppArgb is stored in memory as blue, green, red, alpha, which is
                        // why the bytes are read in that order.
                        int p = x * 4; // 32bpp so 4 bytes per pixel.
                        byte b = ReadByteAt(vp, p++); byte g = ReadByteAt(vp, p++);
                        byte r = ReadByteAt(vp, p++); byte a = ReadByteAt(vp, p++);
                        if (a != 255)
                        {
                            maskNeeded = true;
                        }

                        gray[gp++] = a; // remeber the mask value is a gray image
                        rgb[dp++] = r; rgb[dp++] = g; rgb[dp++] = b;
                    }
                    // Rows can be padded, so the pointer advances by the stride rather than by
                    // width × 4.
                    vp += data.Stride;
                }
            }
            finally
            {
                bitmap.UnlockBits(data);
            }
        }

        // A fully opaque image gets no mask, so no SMask is written.
        if (!maskNeeded)
        {
            gray = null;
        }
    }

    /// <summary>
    /// Optimized version, alpha channel is not required no need to review maskNeeded nor gray.
    /// </summary>
    public static void ExtractRgb(System.Drawing.Bitmap bitmap, out byte[] rgb)
    {
        rgb = new byte[bitmap.Width * bitmap.Height * 3];

        System.Drawing.Rectangle rect = new System.Drawing.Rectangle(0, 0, bitmap.Width, bitmap.Height);
        lock (bitmap)
        {
            BitmapData data = bitmap.LockBits(rect, ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
            try
            {
                IntPtr vp = data.Scan0;
                for (int y = 0; y < bitmap.Height; y++)
                {
                    // Only width × 3 bytes are copied from each row, which skips the stride
                    // padding.
                    CopyScanLine(vp, rgb, y * bitmap.Width * 3, bitmap.Width * 3);
                    vp += data.Stride;
                }
                // 24bpp pixels lie in memory as B, G, R, so each triple is reordered into R, G, B.
                for (int i = 0; i < rgb.Length; i += 3)
                {
                    byte blue = rgb[i];
                    rgb[i] = rgb[i + 2];
                    rgb[i + 2] = blue;
                }
                return;
            }
            finally
            {
                bitmap.UnlockBits(data);
            }
        }
    }

    /// <summary>
    /// Reads a byte from a given virtual address.
    /// </summary>
    /// <param name="ptr">The virtual address.</param>
    /// <param name="offset">The offset.</param>
    /// <returns>The value of the byte read.</returns>
    [SecuritySafeCritical]
    public static byte ReadByteAt(IntPtr ptr, int offset)
    {
        return Marshal.ReadByte(ptr, offset);
    }

    /// <summary>
    /// Reads bytes from a given virtual address.
    /// </summary>
    /// <param name="ptr">The virtual address.</param>
    /// <param name="data">The output read buffer.</param>
    /// <param name="start">The data array offset.</param>
    /// <param name="len">The number of bytes to read.</param>
    [SecuritySafeCritical]
    public static void CopyScanLine(IntPtr ptr, byte[] data, int start, int len)
    {
        Marshal.Copy(ptr, data, start, len);
    }

    #endregion

    #endregion

    #endregion
}
