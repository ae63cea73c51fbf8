/// <summary>
/// Mutable holder for a box's edges, size, left and top margins, four paddings, visibility,
/// background color and parent anchor, with no logic of its own.
/// </summary>
sealed class BoxGeometry : OptionsBase
{
	public AnchorPosition Parent;
	public double Left;
	public double Top;
	public double Right;
	public double Bottom;
	public double Width;
	public double Height;
	public double MarginLeft;
	public double MarginTop;
	public bool IsVisible;
	public double PaddingLeft;
	public double PaddingTop;
	public double PaddingRight;
	public double PaddingBottom;
	public WebAlvetor.WordGlue4.Rendering.Color Background;
	public BoxGeometry()
	{
	}
}
