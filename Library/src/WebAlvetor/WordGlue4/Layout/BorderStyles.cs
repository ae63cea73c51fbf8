namespace WebAlvetor.WordGlue4.Layout
{
	/// <summary>
	/// The cache a LayoutContext carries; it holds no state of its own.
	/// </summary>
	internal sealed class BorderStyles
	{
	}
}
