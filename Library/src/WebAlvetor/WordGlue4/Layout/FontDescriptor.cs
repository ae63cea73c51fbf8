namespace WebAlvetor.WordGlue4.Layout
{
	/// <summary>
	/// The current font of a layout context (LayoutContext.GetFont/SetFont).
	/// </summary>
	internal sealed class FontDescriptor
	{
	}
}
