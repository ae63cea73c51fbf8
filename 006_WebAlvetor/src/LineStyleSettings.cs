/*
 * Holds a line's dash array, optional dash cap, pattern array and width. The public constructor
 * sets these once through private setters, so callers can only read them afterwards.
 */
using WebAlvetor.WordGlue4.Rendering;

#nullable disable

internal sealed class LineStyleSettings
{
	/// <summary>
	/// The array reference is stored as passed in. A caller that later changes its own array
	/// changes what GetDashes returns.
	/// </summary>
	private double[] dashes;

	/// <summary>
	/// Null means no cap was given.
	/// </summary>
	private DashCap? cap;

	private double[] pattern;

	private double width;

	public double[] GetDashes()
	{
		return dashes;
	}

	private void SetDashes(double[] value)
	{
		dashes = value;
	}

	public DashCap? GetCap()
	{
		return cap;
	}

	private void SetCap(DashCap? value)
	{
		cap = value;
	}

	public double[] GetPattern()
	{
		return pattern;
	}

	private void SetPattern(double[] value)
	{
		pattern = value;
	}

	public double GetWidth()
	{
		return width;
	}

	private void SetWidth(double value)
	{
		width = value;
	}

	public LineStyleSettings(double[] dashes, DashCap? cap, double[] pattern, double width)
	{
		SetDashes(dashes);
		SetCap(cap);
		SetPattern(pattern);
		SetWidth(width);
	}

	/// <summary>
	/// Leaves the arrays and the cap null and the width 0.
	/// </summary>
	private LineStyleSettings()
	{
	}
}
