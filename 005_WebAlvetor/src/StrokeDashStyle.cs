/*
 * Describes a stroke dash pattern: dash lengths, an optional cap, gap lengths and an offset. The
 * public constructor assigns all four once, because every setter is private.
 */
using WebAlvetor.WordGlue4.Rendering;

internal sealed class StrokeDashStyle
{
  private double[] dashes;
  private DashCap? dashCap;
  private double[] gaps;
  private double offset;

  private StrokeDashStyle()
  {
  }

  /// <summary>
  /// The arrays are stored by reference, so the getters return the caller's own arrays, and changes
  /// to them alter this style.
  /// </summary>
  public StrokeDashStyle(double[] dashes, DashCap? dashCap, double[] gaps, double offset)
  {
    SetDashes(dashes);
    SetDashCap(dashCap);
    SetGaps(gaps);
    SetOffset(offset);
  }

  public double[] GetDashes() => dashes;

  private void SetDashes(double[] value) => dashes = value;

  public DashCap? GetDashCap() => dashCap;

  private void SetDashCap(DashCap? value) => dashCap = value;

  public double[] GetGaps() => gaps;

  private void SetGaps(double[] value) => gaps = value;

  public double GetOffset() => offset;

  private void SetOffset(double value) => offset = value;
}
