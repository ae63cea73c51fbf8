using System;
using WebAlvetor.WordGlue4;
using WebAlvetor.WordGlue4.Layout;
using WebAlvetor.WordGlue4.Rendering;

/// <summary>
/// Maps a font underline style to the stroke settings used to draw it; one instance per style
/// value.
/// </summary>
internal sealed class UnderlineStyleConverter {
    public FontUnderlineStyle Style;

    public UnderlineStyleConverter() { }
    public UnderlineStyleConverter(FontUnderlineStyle a) { Style = a; }

    public StrokeDashSettings CreatePattern() {
        double[] a = null;
        DashCap? b = null;
        double[] c = null;
        double d = 0;
        bool e = false, f = false;

        switch (Style) {
            // The first array holds stroke widths in multiples of the base line width: 1 for
            // normal, 2 for heavy styles.
            case FontUnderlineStyle.Single: a = new double[] { 1 }; break;
            case FontUnderlineStyle.Thick: a = new double[] { 2 }; break;
            // Double underline uses a five-value width array instead of one width; the extra
            // values describe the second stroke.
            case FontUnderlineStyle.Double: a = new double[] { 0, -1, 1 / 2.0, 1, 1 / 2.0 }; break;
            case FontUnderlineStyle.Dotted:
            case FontUnderlineStyle.DottedHeavy:
                // The second array is the on/off dash pattern; {1, 1} gives equal dots and gaps.
                c = new double[] { 1, 1 }; a = new double[] { Style == FontUnderlineStyle.Dotted ? 1 : 2 }; break;
            case FontUnderlineStyle.Dash:
            case FontUnderlineStyle.DashedHeavy:
                c = new double[] { 3, 1 }; a = new double[] { Style == FontUnderlineStyle.Dash ? 1 : 2 }; break;
            case FontUnderlineStyle.DashLong:
            case FontUnderlineStyle.DashLongHeavy:
                c = new double[] { 5, 1 }; a = new double[] { Style == FontUnderlineStyle.DashLong ? 1 : 2 }; break;
            case FontUnderlineStyle.DotDash:
            case FontUnderlineStyle.DashDotHeavy:
                c = new double[] { 1, 2, 4, 2 }; a = new double[] { Style == FontUnderlineStyle.DotDash ? 1 : 2 }; break;
            case FontUnderlineStyle.DotDotDash:
            case FontUnderlineStyle.DashDotDotHeavy:
                c = new double[] { 1, 1, 1, 1, 5 / 2.0, 1 }; a = new double[] { Style == FontUnderlineStyle.DotDotDash ? 1 : 2 }; break;
            // Words keeps a single stroke but flags it so spaces between words are skipped.
            case FontUnderlineStyle.Words: a = new double[] { 1 }; e = true; break;
            case FontUnderlineStyle.Wave: a = new double[] { 1 }; f = true; break;
            case FontUnderlineStyle.WavyHeavy: a = new double[] { 2 }; f = true; break;
            case FontUnderlineStyle.WavyDouble: a = new double[] { 1, 1, 1 }; f = true; break;
            case FontUnderlineStyle.None: break;
            // Unknown styles fall through with null arrays, the same result as None, after an
            // optional warning.
            default: if (Logs.Warning != null) Logs.Warning.Write(string.Format("Unknown font style {0}; rendering as None", Style)); break;
        }

        return new StrokeDashSettings(a, b, c, d, e, f);
    }
}
