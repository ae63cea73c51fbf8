/*
 * Converts the font family's design-unit metrics into sizes in the font's own unit by scaling each
 * one by font size over em height. The GDI+ font is built once in the constructor and reused by
 * every query.
 */
using System.Drawing;

internal sealed class FontMetrics2
{
    private System.Drawing.Font font;

    public FontMetrics2(WebAlvetor.WordGlue4.Rendering.Font source)
    {
        font = source.ToGdiFont();
    }

    private float EmSize()
    {
        return font.FontFamily.GetEmHeight(font.Style);
    }

    private double Dimension(FontStyleMetricGetter f)
    {
        // Example: a metric of 1536 with an em height of 2048 at size 12 gives 1536 / 2048 * 12 =
        // 9.
        return f(font.Style) / EmSize() * font.Size;
    }

    public double GetAscent()
    {
        return Dimension(font.FontFamily.GetCellAscent);
    }

    public double LineSpacing()
    {
        return Dimension(font.FontFamily.GetLineSpacing);
    }

    public double GetDescent()
    {
        return Dimension(font.FontFamily.GetCellDescent);
    }

    private delegate int FontStyleMetricGetter(FontStyle style);
}
