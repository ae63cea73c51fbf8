/*
 * Scales a font family's design-unit ascent, descent and line spacing to the font's size, using
 * the System.Drawing font converted once in the constructor.
 */
using System.Drawing;

sealed class FontMetrics {
	System.Drawing.Font drawingFont;

	public FontMetrics(WebAlvetor.WordGlue4.Rendering.Font font) {
		drawingFont = font.hfr();
	}
	float GetEmHeight() {
		return drawingFont.FontFamily.GetEmHeight(drawingFont.Style);
	}
	double GetMetric(MetricGetter get) {
		// For example, an ascent of 1500 with an em height of 2000 at size 12 gives 9.
		return get(drawingFont.Style) / GetEmHeight() * drawingFont.Size;
	}

	public double CellAscent() {// cellascent
		return GetMetric(drawingFont.FontFamily.GetCellAscent);
	}
	public double LineSpacing() {//line spacing
		return GetMetric(drawingFont.FontFamily.GetLineSpacing);
	}
	public double CellDescent() {// celldescent
		return GetMetric(drawingFont.FontFamily.GetCellDescent);
	}

	delegate int MetricGetter(FontStyle style);
}
