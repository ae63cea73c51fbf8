/*
 * Builds a rendering transform for a frame from the flip flags and a rotation angle, starting from
 * the identity and applying each option that is set.
 */
using WebAlvetor.WordGlue4;

internal sealed class TransformBuilder
{
    public bool FlipHorizontal;
    public bool FlipVertical;
    public double Rotation;
    public Rect Bounds;
    public WebAlvetor.WordGlue4.Rendering.Transform Build(Rect frame)
    {
        WebAlvetor.WordGlue4.Rendering.Transform result = WebAlvetor.WordGlue4.Rendering.Transform.NewIdentity();
        if (FlipHorizontal)
        {
            result.M11 = -1;
            // Maps x to width minus x, so with a width of 100, x = 10 becomes 90 and the mirror
            // stays within 0 to width.
            result.OffsetX = frame.Width;
        }
        if (FlipVertical)
        {
            result.M22 = -1;
            result.OffsetY = frame.Height;
        }
        if (Rotation != 0)
        {
            // Rotation is about the frame's centre; for example, Left 0 and Right 200 give x =
            // 100.
            double x = (frame.Left + frame.Right) / 2;
            double y = (frame.Top + frame.Bottom) / 2;
            result.RotateAbout(Rotation, new WebAlvetor.WordGlue4.Point(x, y));
        }
        return result;
    }
}
