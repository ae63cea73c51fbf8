/// <summary>
/// An element that carries a scaling ratio.
/// </summary>
internal sealed class ScaledElement : ElementBase
{
  /// <summary>
  /// The scaling ratio.
  /// </summary>
  public double Ratio;
}
