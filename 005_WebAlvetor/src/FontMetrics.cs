using System.Drawing;
using System.Drawing.Text;

/// <summary>
/// Wrapper methods for reading the metrics of a GDI+ font family. A decent fallback option.
/// </summary>
internal sealed class FontMetrics
{
	private Font useFont;

	public FontMetrics(WebAlvetor.WordGlue4.Rendering.Font font)
	{
		useFont = font.ToDrawingFont();
	}

	private float Height()
	{
		// Metrics are in font design units; dividing by the em height scales them to the font
		// size.
		return useFont.FontFamily.GetEmHeight(useFont.Style);
	}

	private double RatioForMetric(GetGDIMetric get)
	{
		// For example, an ascent of 1854 units in a 2048-unit em at size 12 gives about 10.86.
		return get(useFont.Style) / Height() * useFont.Size;
	}

	public double Ascent()
	{
		return RatioForMetric(useFont.FontFamily.GetCellAscent);
	}

	public double LineSpacing()
	{
		return RatioForMetric(useFont.FontFamily.GetLineSpacing);
	}

	public double Descent()
	{
		return RatioForMetric(useFont.FontFamily.GetCellDescent);
	}

	private delegate int GetGDIMetric(FontStyle style);
}
