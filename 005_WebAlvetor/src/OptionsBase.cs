/// <summary>
/// Empty base class from which option types such as ScaleOptions derive.
/// </summary>
internal class OptionsBase
{
  public OptionsBase()
  {
  }
}
