using System.Collections.Generic;
using WebAlvetor.WordGlue4.Layout;

namespace WebAlvetor.WordGlue4.Rendering
{
    /// <summary>
    /// Draws onto a System.Drawing.Graphics in pixels at 96 per inch: ColorConversion turns points
    /// into pixels (x 4/3), so a page of 612 x 792 pt fills a bitmap of 816 x 1056 px
    /// (Doc.SaveGdiImage, the Inspector's page window). A null brush or pen leaves the fill or the
    /// outline out.
    /// </summary>
    public class GdiRenderingContext : IRenderingContext
    {
        private readonly System.Drawing.Graphics graphics;

        /// <summary>
        /// The clip before each PushClip, restored by PopClip.
        /// </summary>
        private readonly Stack<System.Drawing.Region> clipStack = new Stack<System.Drawing.Region>();

        public GdiRenderingContext(System.Drawing.Graphics graphics)
        {
            this.graphics = graphics;
        }

        /// <summary>
        /// The pen in pixels: its width is scaled like the coordinates.
        /// </summary>
        private static System.Drawing.Pen ToGdiPen(Pen pen)
        {
            System.Drawing.Pen p = ColorConversion.ToGdiPen(pen);
            p.Width = (float)ColorConversion.ToGdiLength(pen.Width);
            return p;
        }

        public void DrawLine(Pen pen, Point p0, Point p1)
        {
            if (pen == null)
            {
                return;
            }
            using (System.Drawing.Pen p = ToGdiPen(pen))
            {
                graphics.DrawLine(p, ColorConversion.ToGdiPointF(p0), ColorConversion.ToGdiPointF(p1));
            }
        }

        public void DrawRectangle(Brush brush, Pen pen, Rect r)
        {
            System.Drawing.RectangleF rect = ColorConversion.ToGdiRectangleF(r);
            if (brush != null)
            {
                using (System.Drawing.Brush b = ColorConversion.ToGdiBrush(brush))
                {
                    graphics.FillRectangle(b, rect);
                }
            }
            if (pen != null)
            {
                using (System.Drawing.Pen p = ToGdiPen(pen))
                {
                    graphics.DrawRectangle(p, rect.X, rect.Y, rect.Width, rect.Height);
                }
            }
        }

        public void DrawEllipse(Brush brush, Pen pen, Rect r)
        {
            System.Drawing.RectangleF rect = ColorConversion.ToGdiRectangleF(r);
            if (brush != null)
            {
                using (System.Drawing.Brush b = ColorConversion.ToGdiBrush(brush))
                {
                    graphics.FillEllipse(b, rect);
                }
            }
            if (pen != null)
            {
                using (System.Drawing.Pen p = ToGdiPen(pen))
                {
                    graphics.DrawEllipse(p, rect);
                }
            }
        }

        public void DrawPath(Brush brush, Pen pen, GraphicsPath path)
        {
            using (System.Drawing.Drawing2D.GraphicsPath gdiPath = ColorConversion.ToGdiPath(path))
            {
                if (brush != null)
                {
                    using (System.Drawing.Brush b = ColorConversion.ToGdiBrush(brush))
                    {
                        graphics.FillPath(b, gdiPath);
                    }
                }
                if (pen != null)
                {
                    using (System.Drawing.Pen p = ToGdiPen(pen))
                    {
                        graphics.DrawPath(p, gdiPath);
                    }
                }
            }
        }

        /// <summary>
        /// p is the top left of the text. Each character is drawn at the advance the run holds for
        /// it (Widths, which include CharSpacing) and stretched by CharScale.
        /// </summary>
        public void DrawText(TextRun run, Point p)
        {
            if (run.Brush == null || string.IsNullOrEmpty(run.Text))
            {
                return;
            }
            System.Drawing.Font font = run.Font.ToDrawingFont();
            using (System.Drawing.Brush b = ColorConversion.ToGdiBrush(run.Brush))
            {
                double x = p.X;
                for (int i = 0; i < run.Text.Length; i++)
                {
                    System.Drawing.PointF at = ColorConversion.ToGdiPointF(new Point(x, p.Y));
                    System.Drawing.Drawing2D.GraphicsState state = graphics.Save();
                    graphics.TranslateTransform(at.X, at.Y);
                    graphics.ScaleTransform((float)run.CharScale, 1f);
                    graphics.DrawString(run.Text[i].ToString(), font, b, 0f, 0f, System.Drawing.StringFormat.GenericTypographic);
                    graphics.Restore(state);
                    x += run.Widths[i];
                }
            }
        }

        public void DrawImage(Bitmap bmp, Rect bounds)
        {
            graphics.DrawImage(bmp.DrawingBitmap, ColorConversion.ToGdiRectangleF(bounds));
        }

        /// <summary>
        /// The new clip is the intersection with the current one.
        /// </summary>
        public void PushClip(Rect r)
        {
            clipStack.Push(graphics.Clip);
            graphics.IntersectClip(ColorConversion.ToGdiRectangleF(r));
        }

        public void PopClip()
        {
            System.Drawing.Region region = clipStack.Pop();
            graphics.Clip = region;
            region.Dispose();
        }

        public void FrameStart(Frame frame)
        {
        }

        public void FrameEnd(Frame frame)
        {
        }
    }
}
