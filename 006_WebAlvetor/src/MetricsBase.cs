/// <summary>
/// Empty class with only a public parameterless constructor and no state.
/// </summary>
internal class MetricsBase
{
	public MetricsBase()
	{
	}
}
