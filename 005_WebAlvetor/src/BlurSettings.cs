/// <summary>
/// Options holder carrying a single blur radius value as a public field.
/// </summary>
internal sealed class BlurSettings : OptionsBase
{
	public double blurRadius;
}
