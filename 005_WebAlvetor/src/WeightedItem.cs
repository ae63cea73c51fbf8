/// <summary>
/// Option record that carries a single numeric factor field.
/// </summary>
internal sealed class WeightedItem : OptionsBase
{
	public double Factor;
}
