/// <summary>
/// Option record holding a numeric start–end range and a string tag.
/// </summary>
internal sealed class MeasuredItem : OptionsBase
{
	public double RangeStart;

	public double RangeEnd;

	public string Tag;
}
