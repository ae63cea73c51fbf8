/*
 * Implements the layout engine's rendering-context interface by writing drawing calls into the
 * content stream from host.fio().cap(). Each draw method mirrors y against the page height with
 * Flip and wraps its output between BeginDraw and EndDraw, with EndDraw in a finally block. Stroke
 * and fill state are set through ApplyPen, ApplyBrush and ApplyColor. Before each shape, BeginDraw
 * re-emits the innermost clip rectangle and any non-identity transform. Fonts and embedded images
 * are cached in host dictionaries keyed by font and by URI, and static helpers turn System.Drawing
 * bitmaps into raw RGB and alpha byte arrays.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Security;
using Point = WebAlvetor.WordGlue4.Point;
using Rect = WebAlvetor.WordGlue4.Rect;
using Options = WebAlvetor.WordGlue4.Options;
using Rendering = WebAlvetor.WordGlue4.Rendering;
using Layout = WebAlvetor.WordGlue4.Layout;

sealed class PdfRenderingContext : Rendering.IRenderingContext
{
    private readonly RenderHost        host;
    /// <summary>
    /// Holds clip rectangles in flipped coordinates. PushClip stores each one already intersected
    /// with the previous top, so Peek alone gives the effective clip.
    /// </summary>
    private readonly Stack<Rect>     clipStack = new Stack<Rect>();
    private          bool            highlightClip;
    /// <summary>
    /// Upper limit on resolution for re-encoded images. DrawImage shrinks bitmaps that exceed it,
    /// while directly embedded streams keep their own size.
    /// </summary>
    private          double          maxImageDpi = 150;
    private          Rendering.Transform      transform;
    private          bool            suspended;
    
    internal PdfRenderingContext(RenderHost renderHost)   
    {
        host = renderHost;
    }

    public double GetMaxImageDpi()
    {
        return maxImageDpi;
    }

    public void SetMaxImageDpi(double value)
    {
        maxImageDpi = value;
    }

    public bool IsSuspended()
    {
        return suspended;
    }

    public void SetSuspended(bool value)
    {
        suspended = value;
    }

    public void DrawLine(Rendering.Pen pen, Point start, Point end)
    {
        try
        {
            start = Flip(start);
            end = Flip(end);
            // ApplyPen runs after BeginDraw so its calls land after the clip and transform that
            // BeginDraw writes.
            BeginDraw();
            ApplyPen(pen);
            ContentStream dc = host.fio().cap();
            dc.__n1ca948bbf4cc1b824938c9e8(start.X, start.Y);
            dc.__n5eee6cc7cc3af2fd24605a9c(end.X, end.Y);
            dc.__n869f144ed3f71ef045d274ef();
        }
        finally
        {
            EndDraw();
        }
    }

    public void DrawRectangle(Rendering.Brush brush, Rendering.Pen pen, Rect rect)
    {
        // With neither brush nor pen there is nothing to paint, so the method returns before
        // BeginDraw and emits nothing.
        if (brush == null && pen == null)
        {
            return;
        }
        try
        {
            rect = Flip(rect);
            BeginDraw();
            ApplyPen(pen);
            ApplyBrush(brush);
            ContentStream dc = host.fio().cap();
            dc.__nf1c8b6f182fe6c99909b3b42(rect.Left, rect.Top, rect.Width, rect.Height);
            // The closing call depends on which of pen and brush are set: both, pen only, or brush
            // only each use a different method. The early returns still reach EndDraw through the
            // finally block.
            if (pen != null && brush != null)
            {
                dc.__nc932f4ec78b7f5ce9252e105();
                return;
            }
            if (pen != null)
            {
                dc.__n869f144ed3f71ef045d274ef();
                return;
            }
            if (brush != null)
            {
                dc.__nbb9cb66b7ec6056f2c72818a();
            }
        }
        finally
        {
            EndDraw();
        }
    }

    public void DrawEllipse(Rendering.Brush brush, Rendering.Pen pen, Rect rect)
    {
        // Builds an oval path and hands it to DrawPath, so ellipses follow the same flip, clip and
        // paint rules as any other path.
        Rendering.GraphicsPath gp = new Rendering.GraphicsPath();
        gp.AddOval(rect);
        DrawPath(brush, pen, gp);
    }

    public void DrawPath(Rendering.Brush brush, Rendering.Pen pen, Rendering.GraphicsPath path)
    {
        ContentStream dc = host.fio().cap();
        try
        {
            BeginDraw();
            ApplyPen(pen);
            ApplyBrush(brush);
            // Each point is flipped on its own. A Curve entry supplies two control points and an
            // end point, and entry types without a case here add nothing.
            foreach (Rendering.GraphicsPath.Entry entry in path.Entries)
            {
                switch (entry.Type)
                {
                    case Rendering.GraphicsPath.EntryType.Move:
                        {
                            Point point = Flip(new Point(entry.Points[0].X, entry.Points[0].Y));
                            dc.__n1ca948bbf4cc1b824938c9e8(point.X, point.Y);
                            break;
                        }
                    case Rendering.GraphicsPath.EntryType.Line:
                        {
                            Point point = Flip(new Point(entry.Points[0].X, entry.Points[0].Y));
                            dc.__n5eee6cc7cc3af2fd24605a9c(point.X, point.Y);
                            break;
                        }
                    case Rendering.GraphicsPath.EntryType.Curve:
                        {
                            Point control1 = Flip(new Point(entry.Points[0].X, entry.Points[0].Y));
                            Point control2 = Flip(new Point(entry.Points[1].X, entry.Points[1].Y));
                            Point end = Flip(new Point(entry.Points[2].X, entry.Points[2].Y));
                            dc.__n9a8b5656d2f7762fa4bf6cc6(control1.X, control1.Y, control2.X, control2.Y, end.X, end.Y);
                            break;
                        }
                    case Rendering.GraphicsPath.EntryType.CloseSubpath:
                        dc.__n21ba11f420d8be0928abf502();
                        break;
                }
            }
            // Unlike DrawRectangle, there is no early return when both brush and pen are null: the
            // path calls are still written, but no closing paint call follows.
            if (pen != null && brush != null)
            {
                dc.__nc932f4ec78b7f5ce9252e105();
                return;
            }
            if (pen != null)
            {
                dc.__n869f144ed3f71ef045d274ef();
                return;
            }
            if (brush != null)
            {
                dc.__nbb9cb66b7ec6056f2c72818a();
            }
        }
        finally
        {
            EndDraw();
        }
    }

    public void DrawText(Rendering.TextRun run, Point origin)
    {
        ContentStream   content = host.fio().cap();
        try
        {
            // The metrics are used only to lower the text origin by metrics.cyp().
            FontMetrics metrics = new FontMetrics(run.Font);
            origin = Flip(origin);
            BeginDraw();
            content.__nb9642cf252a766a714f40457();
            // Scale is passed as a percentage, so a CharScale of 0.8 becomes 80. The defaults of 1
            // and 0 add no calls.
            if (run.CharScale != 1)
            {
                _ = content.__n424459165dfb22b7d60ed9c6(run.CharScale * 100.0);
            }
            if (run.CharSpacing != 0)
            {
                _ = content.__nd7bb04a065e1af070c39264e(run.CharSpacing);
            }
            ApplyBrush(run.Brush);
            FontWrapper font  = GetFont(run.Font);
            // The text matrix is a pure translation to the flipped origin, lowered by
            // metrics.cyp().
            content.__n8280366b6b9f3664666fc76a(1, 0, 0, 1, origin.X, origin.Y - metrics.cyp());
            content.__n1162aaf3899216478aeb0da1(font.ahd(), run.Font.Size);
            content.bao().Append(StringDecoder.bjh(-1906031663));
            // font.ahm maps each character to a glyph id, and an id of 0 counts as missing. A
            // whitespace character without a glyph retries as an ordinary space.
            for (int i = 0; i < run.Text.Length; i++)
            {
                char c = run.Text[i];
                ushort glyph = font.ahm(c);
                if (glyph == 0 && char.IsWhiteSpace(c))
                {
                    glyph = font.ahm(' ');
                }
                if (glyph != 0)
                {
                    content.bao().Append(glyph.ToString(StringDecoder.bjh(-1906031654)));
                }
                else
                {
                    // A missing glyph is looked up in up to three places: a font returned by ahi,
                    // then a substitute from ahk, then the replacement character from Options.hcd.
                    // That last step throws with the character code when it yields nothing.
                    FontWrapper fallback = font.ahi(c);
                    if (fallback == null)
                    {
                        FontWrapper substitute = font.ahk(c);
                        if (substitute == null)
                        {
                            c = Options.hcd() ?? throw new System.Exception(StringDecoder.bjh(-1906032093) + ((int)c).ToString(StringDecoder.bjh(-1906031654)) + StringDecoder.bjh(-1905923328));
                            fallback = font;
                        }
                        else
                        {
                            // The substitute goes through GetFont, so it is cached like any other
                            // font. It is then passed to ahl and registered on the main font with
                            // ahj for this character.
                            fallback = GetFont(substitute.ahf());
                            fallback.ahl(substitute);
                            font.ahj(fallback, c);
                        }
                    }
                    glyph = fallback.ahm(c);
                    // The fallback glyph gets its own segment. The constant appended after the
                    // loop is written first, then the font switches to the fallback and the glyph
                    // is written. Finally the main font is restored and the constant appended
                    // before the loop is written again, so later glyphs append as before.
                    content.bao().Append(StringDecoder.bjh(-1906032032));
                    content.__n1162aaf3899216478aeb0da1(fallback.ahd(), run.Font.Size);
                    _ = content.bao().Append(StringDecoder.bjh(-1905993108) + glyph.ToString(StringDecoder.bjh(-1906031654)) + StringDecoder.bjh(-1906032032));
                    content.__n1162aaf3899216478aeb0da1(font.ahd(), run.Font.Size);
                    content.bao().Append(StringDecoder.bjh(-1906031663));
                }
            }
            _ = content.bao().Append(StringDecoder.bjh(-1906032032));
        }
        finally
        {
            content.__n354d709c0be02d35ef9d504a();
            EndDraw();
        }
    }

    private FontWrapper GetFont(Rendering.Font font)
    {
        // A missing entry and a null entry both count as uncached. A new FontWrapper is built from
        // host.fja() and stored under the same Rendering.Font key.
        if (!host.fir().TryGetValue(font, out FontWrapper wrapper) || wrapper == null)
        {
            wrapper = new FontWrapper(host.fja(), font);
            host.fir()[font] = wrapper;
        }
        return wrapper;
    }

    public void DrawImage(Rendering.Bitmap image, Rect rect)
    {
        try
        {
            rect = Flip(rect);
            BeginDraw();
            // Direct embedding needs one of three file extensions and a bitmap that
            // HasUnsupportedFormat does not reject.
            bool direct = HasDirectExtension(image.Uri) && !HasUnsupportedFormat(image.DrawingBitmap);
            int imageId = 0;
            // Ids are cached per URI, and 0 counts as not registered. Each URI is therefore
            // encoded once, and later draws only emit the placement calls.
            if (!host.fiq().TryGetValue(image.Uri, out imageId) || imageId == 0)
            {
                byte[] data = null;
                byte[] alpha = null;
                int width = image.Width;
                int height = image.Height;
                // A modified bitmap no longer matches its stream bytes, so it always takes the
                // re-encoding path.
                direct = direct && !image.Modified;
                if (direct)
                {
                    image.Stream.Seek(0L, SeekOrigin.Begin);
                    data = new byte[image.Stream.Length];
                    image.Stream.Read(data, 0, data.Length);
                    // The stream bytes are kept only if there are more than two and they start
                    // with 255, 216. Otherwise they are dropped and the bitmap is re-encoded. When
                    // they are kept, width and height come from the decoded bitmap.
                    direct = data.Length > 2 && data[0] == 255 && data[1] == 216;
                    if (direct)
                    {
                        width = image.DrawingBitmap.Width;
                        height = image.DrawingBitmap.Height;
                    }
                }
                if (!direct)
                {
                    string uri = image.Uri.ToString();
                    // Either of two substrings in the URI selects RGB-only extraction, which
                    // produces no alpha mask.
                    bool rgbOnly = uri.Contains(StringDecoder.bjh(-1906032019)) || uri.Contains(StringDecoder.bjh(-1906032007));
                    // Resolution treats the target rect as 72 units per inch. A 600-pixel-wide
                    // image in a 144-unit rect is 300 dpi, so with the default limit of 150 its
                    // width becomes round(600 × 150 / 300) = 300. Each axis is capped separately.
                    double dpiX = width / (rect.Width / 72);
                    double dpiY = height / (rect.Height / 72);
                    if (dpiX > GetMaxImageDpi())
                    {
                        width = (int)Math.Round(width * (GetMaxImageDpi() / dpiX));
                    }
                    if (dpiY > GetMaxImageDpi())
                    {
                        height = (int)Math.Round(height * (GetMaxImageDpi() / dpiY));
                    }
                    ExtractImageBytes(image.DrawingBitmap, out data, out alpha, rgbOnly, new Size(width, height));
                }
                int maskId = 0;
                string header = StringDecoder.bjh(-1906032059) + width.ToString(StringDecoder.bjh(-1906031654)) + StringDecoder.bjh(-1906031950) + height.ToString(StringDecoder.bjh(-1906031654)) + StringDecoder.bjh(-1905988449);
                // The mask is registered first so that its id can be referenced in the image
                // header. Without a mask, that reference part stays empty.
                if (alpha != null)
                {
                    string maskSuffix = StringDecoder.bjh(-1906031998);
                    maskId = host.fjd(header + maskSuffix, alpha, (int)image.Stream.Length / 3);
                }
                string imageHeader = header + StringDecoder.bjh(-1906031883);
                header = imageHeader + (maskId == 0 ? string.Empty : StringDecoder.bjh(-1906025177) + maskId.ToString(StringDecoder.bjh(-1906031654)) + StringDecoder.bjh(-1906025163));
                // Direct images pass their stream bytes to host.fjb with an extra header suffix.
                // Re-encoded pixel data goes through host.fjd.
                imageId = direct ? host.fjb(header + StringDecoder.bjh(-1906025215), data) : host.fjd(header, data, (int)image.Stream.Length);
                host.fiq()[image.Uri] = imageId;
            }
            ContentStream dc = host.fio().cap();
            // The six values are width, 0, 0, height, left and top, where top is the lower edge
            // produced by Flip. The image is then referenced by its cached id.
            dc.__nd7ca8af50b883ffea3bd96f2(rect.Width, 0, 0, rect.Height, rect.Left, rect.Top);
            dc.__n3f95a2f177e83969f2ab6c17(imageId);
        }
        finally
        {
            EndDraw();
        }
    }

    public void PushClip(Rect rect)
    {
        rect = Flip(rect);
        // Intersecting with the current top keeps nested clips from widening. Pushing
        // (0,0,100,100) over (50,50,100,100) stores (50,50,50,50).
        if (clipStack.Count > 0)
        {
            rect = Rect.Intersect(rect, clipStack.Peek());
        }
        clipStack.Push(rect);
    }

    public void PopClip()
    {
        // Stack.Pop throws InvalidOperationException on an empty stack, so every PopClip needs an
        // earlier PushClip.
        _ = clipStack.Pop();
    }

    public void FrameEnd(Layout.Frame frame)
    {
    }

    private void BeginDraw()
    {
        // Every drawing block opens with this call and is closed by EndDraw's call. The clip and
        // transform calls below therefore come before any shape data in that block.
        host.fio().cap().__n2b3bfa70850b2978e16b8a29();
        if (clipStack.Count > 0)
        {
            Rect clip = clipStack.Peek();
            if (highlightClip)
            {
                ContentStream overlay = host.fio().cap();
                overlay.__n2b3bfa70850b2978e16b8a29();
                overlay.__n1b3024a2fc1880484a5c167a(0, 0, 1);
                overlay.__nfbffd45757cd528bccb25b49(0.05);
                overlay.__nf1c8b6f182fe6c99909b3b42(clip.Left, clip.Top, clip.Width, clip.Height);
                overlay.__nbb9cb66b7ec6056f2c72818a();
                overlay.__n8cf4eb77a5aa418ebb289173();
            }
            // Only the innermost entry is written. That is enough because PushClip already
            // intersected it with every outer clip.
            ContentStream clipContent = host.fio().cap();
            clipContent.__nf1c8b6f182fe6c99909b3b42(clip.Left, clip.Top, clip.Width, clip.Height);
            clipContent.__ncb227de253793020bf734675();
        }
        // A null or identity transform would change nothing, so no matrix call is written.
        if (transform != null && !transform.IsIdentity)
        {
            ContentStream matrixContent = host.fio().cap();
            matrixContent.__nd7ca8af50b883ffea3bd96f2(transform.M11, transform.M12, transform.M21, transform.M22, transform.OffsetX, transform.OffsetY);
        }
    }

    private void EndDraw()
    {
        host.fio().cap().__n8cf4eb77a5aa418ebb289173();
    }

    private Rect Flip(Rect rect)
    {
        // Mirrors y against the height from host.fio().cao(). With a height of 792, a rect at y
        // 100 with height 50 gets y 642, its lower edge in the flipped system.
        return new Rect(rect.X, host.fio().cao().Height - rect.Y - rect.Height, rect.Width, rect.Height);
    }

    private Point Flip(Point point)
    {
        // A point has no height to subtract, so y 100 becomes 692 on the same 792 height.
        return new Point(point.X, host.fio().cao().Height - point.Y);
    }

    private void ApplyPen(Rendering.Pen pen)
    {
        // A null pen leaves the stroke state untouched.
        if (pen == null)
        {
            return;
        }
        host.fio().cap().__n98ec5be538de98e117ba9b23(pen.Width);
        ApplyColor(pen.Color, true, false);
        if (!pen.Dashed)
        {
            return;
        }
        // Dash settings are written only for dashed pens, with phase 0. Flat maps to 0, Round to
        // 1, and any other DashCap writes no cap value.
        host.fio().cap().__nca76bd0d3d6a42436e31f05d(pen.DashPattern, 0f);
        switch (pen.DashCap)
        {
            case Rendering.DashCap.Flat:
                host.fio().cap().__n26bbb5a37d8826c82638f511(0);
                break;
            case Rendering.DashCap.Round:
                host.fio().cap().__n26bbb5a37d8826c82638f511(1);
                break;
            default:
                break;
        }
    }

    private void ApplyBrush(Rendering.Brush brush)
    {
        if (brush == null)
        {
            return;
        }
        ApplyColor(brush.Color, false, true);
    }

    private void ApplyColor(Rendering.Color color, bool stroke, bool fill)
    {
        // Channels are scaled from 0–255 to 0–1, so 255 becomes 1.0 and 128 about 0.502. Alpha is
        // written only when it is below 255, separately for stroke and fill.
        if (stroke)
        {
            host.fio().cap().__nbbef071d538696962968fa21(color.R / 255.0, color.G / 255.0, color.B / 255.0);
        }
        if (fill)
        {
            host.fio().cap().__n1b3024a2fc1880484a5c167a(color.R / 255.0, color.G / 255.0, color.B / 255.0);
        }
        if (stroke && color.A != 255)
        {
            host.fio().cap().__n74dcc062bbaef3ce67228d58(color.A / 255.0);
        }
        if (fill && color.A != 255)
        {
            host.fio().cap().__nfbffd45757cd528bccb25b49(color.A / 255.0);
        }
    }

    private static bool HasDirectExtension(Uri uri)
    {
        // The extension is lower-cased before the comparison, so letter case in the URI does not
        // matter.
        string extension = Path.GetExtension(uri.ToString()).ToLowerInvariant();
        return extension == StringDecoder.bjh(-1905965837)
            || extension == StringDecoder.bjh(-1906030771)
            || extension == StringDecoder.bjh(-1906025075);
    }

    public static bool HasUnsupportedFormat(System.Drawing.Bitmap bitmap)
    {
        // One specific pixel format value, or a CMYK or YCCK colour-space flag, rules out direct
        // embedding.
        if (bitmap.PixelFormat == (System.Drawing.Imaging.PixelFormat)8207)
        {
            return true;
        }
        ImageFlags flags = (ImageFlags)bitmap.Flags;
        return flags.HasFlag(ImageFlags.ColorSpaceCmyk) || flags.HasFlag(ImageFlags.ColorSpaceYcck);
    }

    public static void ExtractImageBytes(System.Drawing.Bitmap bitmap, out byte[] rgb, out byte[] mask, bool rgbOnly, Size size)
    {
        rgb = null;
        mask = null;
        System.Drawing.Bitmap scaled = null;
        try
        {
            // Resizing draws onto a new 24bpp bitmap pre-filled with white, so transparent areas
            // blend onto white. That copy carries no alpha, so SplitRgbAndAlpha later sees full
            // alpha everywhere and returns a null mask.
            if (size.Width != bitmap.Width || size.Height != bitmap.Height)
            {
                scaled = new System.Drawing.Bitmap(size.Width, size.Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                using (Graphics graphics = Graphics.FromImage(scaled))
                {
                    graphics.FillRectangle(Brushes.White, 0, 0, size.Width, size.Height);
                    graphics.DrawImage(bitmap, 0, 0, size.Width, size.Height);
                }
                bitmap = scaled;
            }
            if (rgbOnly)
            {
                ExtractRgbBytes(bitmap, out rgb);
                return;
            }
            SplitRgbAndAlpha(bitmap, out rgb, out mask);
        }
        finally
        {
            // Only the temporary scaled copy is disposed. The bitmap passed in stays with the
            // caller.
            scaled?.Dispose();
        }
    }

    public static void SplitRgbAndAlpha(System.Drawing.Bitmap bitmap, out byte[] rgb, out byte[] mask)
    {
        bool hasAlpha = false;
        // Three bytes per pixel go to rgb and one to mask, so a 4×2 bitmap gives 24 and 8 bytes.
        rgb = new byte[bitmap.Width * bitmap.Height * 3];
        mask = new byte[bitmap.Width * bitmap.Height];
        var rectangle = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
        // The lock serialises LockBits on this instance among callers that also lock on the
        // bitmap.
        lock (bitmap)
        {
            // Requesting 32bppArgb converts any source format, so each pixel is four bytes in B,
            // G, R, A order in memory.
            BitmapData bitmapData = bitmap.LockBits(rectangle, ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            try
            {
                nint scan0 = bitmapData.Scan0;
                int rgbIndex = 0;
                int maskIndex = 0;
                for (int y = 0; y < bitmap.Height; y++)
                {
                    for (int x = 0; x < bitmap.Width; x++)
                    {
                        // The offset restarts at x * 4 within the current row, while scan0 moves
                        // by Stride per row, which steps over any row padding.
                        int offset = x * 4;
                        byte blue = ReadPixelByte(scan0, offset++);
                        byte green = ReadPixelByte(scan0, offset++);
                        byte red = ReadPixelByte(scan0, offset++);
                        byte alpha = ReadPixelByte(scan0, offset++);
                        // A single non-opaque pixel is enough to keep the mask.
                        if (alpha != byte.MaxValue)
                        {
                            hasAlpha = true;
                        }
                        mask[maskIndex++] = alpha;
                        rgb[rgbIndex++] = red;
                        rgb[rgbIndex++] = green;
                        rgb[rgbIndex++] = blue;
                    }
                    scan0 += bitmapData.Stride;
                }
            }
            finally
            {
                bitmap.UnlockBits(bitmapData);
            }
        }
        // A fully opaque image returns a null mask, which DrawImage reads as needing no mask.
        if (!hasAlpha)
        {
            mask = null;
        }
    }

    public static void ExtractRgbBytes(System.Drawing.Bitmap bitmap, out byte[] rgb)
    {
        rgb = new byte[bitmap.Width * bitmap.Height * 3];
        var rectangle = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
        lock (bitmap)
        {
            BitmapData bitmapData = bitmap.LockBits(rectangle, ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            try
            {
                nint scan0 = bitmapData.Scan0;
                for (int i = 0; i < bitmap.Height; i++)
                {
                    // Each row copies width × 3 bytes and skips the padding up to Stride. A
                    // 5-pixel row copies 15 bytes while Stride is 16.
                    CopyPixelBytes(scan0, rgb, i * bitmap.Width * 3, bitmap.Width * 3);
                    scan0 += bitmapData.Stride;
                }
                // 24bpp pixels are stored as B, G, R in memory, so each triple is reordered into RGB.
                for (int j = 0; j < rgb.Length; j += 3)
                {
                    byte blue = rgb[j];
                    rgb[j] = rgb[j + 2];
                    rgb[j + 2] = blue;
                }
            }
            finally
            {
                bitmap.UnlockBits(bitmapData);
            }
        }
    }
    /// <summary>
    /// Reads one byte at address plus offset from unmanaged memory. SplitRgbAndAlpha calls it once
    /// per channel.
    /// </summary>
    [SecuritySafeCritical]
    public static byte ReadPixelByte(nint address, int offset)
    {
        return Marshal.ReadByte(address, offset);
    }
    /// <summary>
    /// Copies length bytes from unmanaged memory into destination, starting at index start.
    /// </summary>
    [SecuritySafeCritical]
    public static void CopyPixelBytes(nint source, byte[] destination, int start, int length)
    {
        Marshal.Copy(source, destination, start, length);
    }
}
