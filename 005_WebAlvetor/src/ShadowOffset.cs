/// <summary>
/// Options holder for a shadow's horizontal and vertical offset values.
/// </summary>
internal sealed class ShadowOffset : OptionsBase
{
	public double offsetX;
	public double offsetY;
}
