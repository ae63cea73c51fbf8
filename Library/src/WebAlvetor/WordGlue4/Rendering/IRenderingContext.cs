using WebAlvetor.WordGlue4.Layout;

namespace WebAlvetor.WordGlue4.Rendering
{
    /// <summary>
    /// What frames draw through. Coordinates are in points; a null brush or pen leaves the fill or
    /// the outline out. Clips nest: PushClip narrows to the intersection with the current clip and
    /// PopClip restores the one before. FrameStart and FrameEnd bracket each frame's own drawing.
    /// </summary>
    public interface IRenderingContext
    {
        void DrawLine(Pen pen, Point p0, Point p1);

        void DrawRectangle(Brush brush, Pen pen, Rect r);

        void DrawEllipse(Brush brush, Pen pen, Rect r);

        void DrawPath(Brush brush, Pen pen, GraphicsPath path);

        void DrawText(TextRun run, Point p);

        void DrawImage(Bitmap bmp, Rect bounds);

        void PushClip(Rect r);

        void PopClip();

        void FrameStart(Frame frame);

        void FrameEnd(Frame frame);
    }
}
