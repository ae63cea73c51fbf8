/// <summary>
/// Options holding a scale ratio and an on/off flag, which default to 0 and false.
/// </summary>
internal sealed class ScaleOptions : OptionsBase
{
  public double Ratio;
  public bool IsEnabled;

  public ScaleOptions()
  {
  }
}
