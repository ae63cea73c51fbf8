using System;
using WebAlvetor.WordGlue4;
using WebAlvetor.WordGlue4.Layout;
using WebAlvetor.WordGlue4.Rendering;

/// <summary>
/// Maps a font underline style to the stroke settings used to draw it; one instance per style
/// value.
/// </summary>
internal sealed class UnderlineStyleConverter {
    public UnderlineStyle Style;

    public UnderlineStyleConverter() { }
    public UnderlineStyleConverter(UnderlineStyle a) { Style = a; }

    public DashStyleInfo CreatePattern() {
        double[] a = null;
        DashCap? b = null;
        double[] c = null;
        double d = 0;
        bool e = false, f = false;

        switch (Style) {
            // The first array holds stroke widths in multiples of the base line width: 1 for
            // normal, 2 for heavy styles.
            case UnderlineStyle.Single: a = new double[] { 1 }; break;
            case UnderlineStyle.Thick: a = new double[] { 2 }; break;
            // Double underline uses a five-value width array instead of one width; the extra
            // values describe the second stroke.
            case UnderlineStyle.Double: a = new double[] { 0, -1, 1 / 2.0, 1, 1 / 2.0 }; break;
            case UnderlineStyle.Dotted:
            case UnderlineStyle.DottedHeavy:
                // The second array is the on/off dash pattern; {1, 1} gives equal dots and gaps.
                c = new double[] { 1, 1 }; a = new double[] { Style == UnderlineStyle.Dotted ? 1 : 2 }; break;
            case UnderlineStyle.Dash:
            case UnderlineStyle.DashedHeavy:
                c = new double[] { 3, 1 }; a = new double[] { Style == UnderlineStyle.Dash ? 1 : 2 }; break;
            case UnderlineStyle.DashLong:
            case UnderlineStyle.DashLongHeavy:
                c = new double[] { 5, 1 }; a = new double[] { Style == UnderlineStyle.DashLong ? 1 : 2 }; break;
            case UnderlineStyle.DotDash:
            case UnderlineStyle.DashDotHeavy:
                c = new double[] { 1, 2, 4, 2 }; a = new double[] { Style == UnderlineStyle.DotDash ? 1 : 2 }; break;
            case UnderlineStyle.DotDotDash:
            case UnderlineStyle.DashDotDotHeavy:
                c = new double[] { 1, 1, 1, 1, 5 / 2.0, 1 }; a = new double[] { Style == UnderlineStyle.DotDotDash ? 1 : 2 }; break;
            // Words keeps a single stroke but flags it so spaces between words are skipped.
            case UnderlineStyle.Words: a = new double[] { 1 }; e = true; break;
            case UnderlineStyle.Wave: a = new double[] { 1 }; f = true; break;
            case UnderlineStyle.WavyHeavy: a = new double[] { 2 }; f = true; break;
            case UnderlineStyle.WavyDouble: a = new double[] { 1, 1, 1 }; f = true; break;
            case UnderlineStyle.None: break;
            // Unknown styles fall through with null arrays, the same result as None, after an
            // optional warning.
            default: if (Logs.Warning != null) Logs.Warning.AppendLine(string.Format("Unknown font style {0}; rendering as None", Style)); break;
        }

        return new DashStyleInfo(a, b, c, d, e, f);
    }
}
