/*
 * Maps the UnderlineStyle held in BorderStyle to a DashStyle. BuildStyle fills a width array, an
 * optional pattern array and two flags per case, then passes them with a null cap and zero phase
 * to the DashStyle constructor. BorderStyle is a public field, so it can be set after the
 * parameterless constructor, and each BuildStyle call reads it anew.
 */
using WebAlvetor.WordGlue4;
using WebAlvetor.WordGlue4.Rendering;

internal sealed class DashPatternBuilder
{
    public UnderlineStyle BorderStyle;

    public DashPatternBuilder()
    {
    }

    public DashPatternBuilder(UnderlineStyle style)
    {
        BorderStyle = style;
    }

    /// <summary>
    /// Each heavy variant shares its light variant's pattern and differs only in a width of 2
    /// instead of 1. For example, DashedHeavy gives pattern {3, 1} with widths {2}.
    /// </summary>
    public DashStyle BuildStyle()
    {
        double[] widths = null;
        DashCap? cap = default(DashCap?);
        double[] pattern = null;
        double phase = 0d;
        bool wordsOnly = false;
        bool wavy = false;

        switch (BorderStyle)
        {
            case UnderlineStyle.Single:
                widths = new double[] { 1d };
                break;
            case UnderlineStyle.Thick:
                widths = new double[] { 2d };
                break;
            case UnderlineStyle.Double:
                // Double and WavyDouble are the cases with several widths. Double's array also
                // holds a zero and a negative value, which are passed to DashStyle as they stand.
                widths = new double[] { 0d, -1d, 0.5, 1d, 0.5 };
                break;
            case UnderlineStyle.Dotted:
            case UnderlineStyle.DottedHeavy:
                pattern = new double[] { 1d, 1d };
                widths = new double[] { BorderStyle == UnderlineStyle.Dotted ? 1d : 2d };
                break;
            case UnderlineStyle.Dash:
            case UnderlineStyle.DashedHeavy:
                pattern = new double[] { 3d, 1d };
                widths = new double[] { BorderStyle == UnderlineStyle.Dash ? 1d : 2d };
                break;
            case UnderlineStyle.DashLong:
            case UnderlineStyle.DashLongHeavy:
                pattern = new double[] { 5d, 1d };
                widths = new double[] { BorderStyle == UnderlineStyle.DashLong ? 1d : 2d };
                break;
            case UnderlineStyle.DotDash:
            case UnderlineStyle.DashDotHeavy:
                pattern = new double[] { 1d, 2d, 4d, 2d };
                widths = new double[] { BorderStyle == UnderlineStyle.DotDash ? 1d : 2d };
                break;
            case UnderlineStyle.DotDotDash:
            case UnderlineStyle.DashDotDotHeavy:
                pattern = new double[] { 1d, 1d, 1d, 1d, 2.5, 1d };
                widths = new double[] { BorderStyle == UnderlineStyle.DotDotDash ? 1d : 2d };
                break;
            case UnderlineStyle.Words:
                widths = new double[] { 1d };
                wordsOnly = true;
                break;
            case UnderlineStyle.Wave:
                widths = new double[] { 1d };
                wavy = true;
                break;
            case UnderlineStyle.WavyHeavy:
                widths = new double[] { 2d };
                wavy = true;
                break;
            case UnderlineStyle.WavyDouble:
                widths = new double[] { 1d, 1d, 1d };
                wavy = true;
                break;
            // None, and any value that reaches the default branch, leave both widths and pattern
            // null, so the DashStyle gets no widths at all.
            case UnderlineStyle.None:
                break;
            default:
                // The warning is written only when a warning log is set, and AppendIfChanged
                // receives the style's name between two string-table texts.
                if (Logs.Warning != null)
                {
                    WebAlvetor.WordGlue4.Utilities.Log warning = Logs.Warning;
                    warning.AppendIfChanged($"{StringTable.dtg(-1932925758)}{BorderStyle}{StringTable.dtg(-1933014153)}");
                }
                break;
        }
        return new DashStyle(widths, cap, pattern, phase, wordsOnly, wavy);
    }
}
