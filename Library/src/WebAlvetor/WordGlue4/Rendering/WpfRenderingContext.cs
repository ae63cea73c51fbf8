using System.Globalization;
using WebAlvetor.WordGlue4.Layout;

namespace WebAlvetor.WordGlue4.Rendering
{
    /// <summary>
    /// Draws into a WPF DrawingContext in device-independent pixels (96 per inch): ColorConversion
    /// turns points into pixels (x 4/3), so a page of 612 x 792 pt fills 816 x 1056 (Doc.SaveImage,
    /// Doc.WriteXps, the Inspector's page window). A null brush or pen leaves the fill or the
    /// outline out.
    /// </summary>
    public class WpfRenderingContext : IRenderingContext
    {
        private readonly System.Windows.Media.DrawingContext context;

        public WpfRenderingContext(System.Windows.Media.DrawingContext context)
        {
            this.context = context;
        }

        public void DrawLine(Pen pen, Point p0, Point p1)
        {
            if (pen == null)
            {
                return;
            }
            context.DrawLine(ColorConversion.ToWpfPen(pen), ColorConversion.ToWpfPoint(p0), ColorConversion.ToWpfPoint(p1));
        }

        public void DrawRectangle(Brush brush, Pen pen, Rect r)
        {
            context.DrawRectangle(ColorConversion.ToWpfBrush(brush), ColorConversion.ToWpfPen(pen), ColorConversion.ToWpfRect(r));
        }

        public void DrawEllipse(Brush brush, Pen pen, Rect r)
        {
            System.Windows.Point center = ColorConversion.ToWpfPoint(new Point(r.X + r.Width / 2.0, r.Y + r.Height / 2.0));
            context.DrawEllipse(ColorConversion.ToWpfBrush(brush), ColorConversion.ToWpfPen(pen), center, ColorConversion.ToWpfLength(r.Width / 2.0), ColorConversion.ToWpfLength(r.Height / 2.0));
        }

        public void DrawPath(Brush brush, Pen pen, GraphicsPath path)
        {
            context.DrawGeometry(ColorConversion.ToWpfBrush(brush), ColorConversion.ToWpfPen(pen), ColorConversion.ToWpfGeometry(path));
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
            Font font = run.Font;
            System.Windows.Media.Typeface typeface = new System.Windows.Media.Typeface(new System.Windows.Media.FontFamily(font.Name), font.Italic ? System.Windows.FontStyles.Italic : System.Windows.FontStyles.Normal, font.Bold ? System.Windows.FontWeights.Bold : System.Windows.FontWeights.Normal, System.Windows.FontStretches.Normal);
            System.Windows.Media.Brush brush = ColorConversion.ToWpfBrush(run.Brush);
            double x = p.X;
            for (int i = 0; i < run.Text.Length; i++)
            {
                System.Windows.Point at = ColorConversion.ToWpfPoint(new Point(x, p.Y));
                System.Windows.Media.FormattedText text = new System.Windows.Media.FormattedText(run.Text[i].ToString(), CultureInfo.InvariantCulture, System.Windows.FlowDirection.LeftToRight, typeface, ColorConversion.ToWpfLength(font.Size), brush);
                context.PushTransform(new System.Windows.Media.ScaleTransform(run.CharScale, 1.0, at.X, at.Y));
                context.DrawText(text, at);
                context.Pop();
                x += run.Widths[i];
            }
        }

        public void DrawImage(Bitmap bmp, Rect bounds)
        {
            context.DrawImage(bmp.BitmapSource, ColorConversion.ToWpfRect(bounds));
        }

        /// <summary>
        /// WPF intersects a pushed clip with the ones below it.
        /// </summary>
        public void PushClip(Rect r)
        {
            context.PushClip(new System.Windows.Media.RectangleGeometry(ColorConversion.ToWpfRect(r)));
        }

        public void PopClip()
        {
            context.Pop();
        }

        public void FrameStart(Frame frame)
        {
        }

        public void FrameEnd(Frame frame)
        {
        }
    }
}
