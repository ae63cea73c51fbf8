/*
 * Holds a shape's rotation, bounds and flip flags and builds a transform from them for a given
 * rectangle.
 */
using WebAlvetor.WordGlue4;
using WebAlvetor.WordGlue4.Rendering;

#nullable disable

internal sealed class ShapeTransformSettings
{
	public double Rotation;

	public Rect Bounds;

	public bool FlipHorizontal;

	public bool FlipVertical;

	/// <summary>
	/// Uses the rect argument, not Bounds. A flip maps x to Width - x. Example: with Width 100, x
	/// 30 maps to 70. A non-zero rotation turns about the rect's center, and zero skips the
	/// rotation.
	/// </summary>
	public Transform CreateTransform(Rect rect)
	{
		Transform result = Transform.NewIdentity();
		if (FlipHorizontal)
		{
			result.M11 = -1.0;
			result.OffsetX = rect.Width;
		}
		if (FlipVertical)
		{
			result.M22 = -1.0;
			result.OffsetY = rect.Height;
		}
		if (Rotation != 0.0)
		{
			double centerX = (rect.Left + rect.Right) / 2.0;
			double centerY = (rect.Top + rect.Bottom) / 2.0;
			result.RotateAbout(Rotation, new Point(centerX, centerY));
		}
		return result;
	}
}
