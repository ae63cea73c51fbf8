using System.IO;
using WebAlvetor.WordGlue4;
using WebAlvetor.WordGlue4.Rendering;

/// <summary>
/// Draws the stand-in picture of a signature line whose own image could not be loaded (DrawingFrame
/// calls it with the line's VML part, the error picture, the default picture and the default VML
/// part). Nothing left shows how the VML was read, so the plainest picture is drawn: the default
/// picture, else the error picture, stretched over the bounds (scale enlarges it about its corner).
/// With neither there is nothing to draw.
/// </summary>
internal sealed class SignatureLineImage
{
	public SignatureLineImage(Stream vml, Stream errorImage, Stream defaultImage, Stream defaultVml, IRenderingContext context, Rect bounds, string name, double scale)
	{
		Stream picture = defaultImage ?? errorImage;
		if (picture == null)
		{
			return;
		}
		using (Bitmap bitmap = Bitmap.FromStream(picture, null))
		{
			context.DrawImage(bitmap, new Rect(bounds.X, bounds.Y, bounds.Width * scale, bounds.Height * scale));
		}
	}
}
