/// <summary>
/// An element that carries a scaling ratio.
/// </summary>
internal sealed class ScaledElement : OptionsBase
{
  /// <summary>
  /// The scaling ratio.
  /// </summary>
  public double Ratio;
}
