/*
 * BorderLine holds one border's style, width factor, spacing and color, and converts it to and
 * from a space-separated text form through ToString and Parse. GetPattern turns the style into
 * normalized stroke widths plus optional dash gaps, cap and gap width, which TotalWidth sums and
 * scales into a border thickness. LineCount separately reports how many strokes a style draws.
 * Equals compares all four fields, while MatchesAppearance ignores Spacing.
 */
using System;
using WebAlvetor.WordGlue4;
using WebAlvetor.WordGlue4.Rendering;

internal sealed class BorderLine : IEquatable<BorderLine>
{
    public BorderStyle Type = BorderStyle.Single;

    /// <summary>
    /// Scales the normalized pattern widths in TotalWidth; ToString and Parse carry it with a "pt"
    /// suffix.
    /// </summary>
    public double WidthFactor = 0.25;

    public double Spacing = 0;

    public System.Drawing.Color Color = System.Drawing.Color.Black;

    public bool HasStyle()
    {
        return Type != BorderStyle.None;
    }

    /// <summary>
    /// Same as Equals but without Spacing, so two borders that differ only in spacing count as
    /// matching.
    /// </summary>
    public bool MatchesAppearance(BorderLine other)
    {
        return (other != null && Type == other.Type && WidthFactor == other.WidthFactor && Color == other.Color);
    }

    public override string ToString()
    {
        // Invariant culture keeps '.' as the decimal mark, so Parse, which also uses invariant
        // culture, can read the numbers back.
        return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} {1}pt {2}pt {3}", this.Type, this.WidthFactor, this.Spacing, ColorNames.ToHexString(this.Color));
    }

    public static BorderLine Parse(string str)
    {
        BorderLine p = new BorderLine();

        // Expects exactly the ToString layout: fewer than four parts throws
        // IndexOutOfRangeException, and an unknown style name makes Enum.Parse throw.
        string[] parts = str.Split(' ');
        p.Type = (BorderStyle)Enum.Parse(typeof(BorderStyle), parts[0]);
        // Drops the last two characters whatever they are, assuming the "pt" suffix, so "0.5pt"
        // becomes "0.5".
        p.WidthFactor = Convert.ToDouble(parts[1].Substring(0, parts[1].Length - 2), System.Globalization.CultureInfo.InvariantCulture);
        p.Spacing = Convert.ToDouble(parts[2].Substring(0, parts[2].Length - 2), System.Globalization.CultureInfo.InvariantCulture);
        p.Color = ColorNames.ParseColor(parts[3]);

        return p;
    }

    public bool Equals(BorderLine other)
    {
        // Doubles are compared exactly, so values that differ only by rounding are unequal.
        return (other != null && Type == other.Type && WidthFactor == other.WidthFactor && Spacing == other.Spacing && Color == other.Color);
    }

    public static double TotalWidth(BorderLine val)
    {
        // A missing border contributes zero width.
        if (val == null) return 0;
        return val.TotalWidth();
    }

    public double TotalWidth()
    {
        double sum = 0;
        // A null array leaves sum at 0, so the result is just Spacing.
        double[] width_pct = GetPattern().GetDashes();
        if (width_pct != null)
        {
            foreach (double pct in width_pct) sum += pct;
        }

        return WidthFactor * sum + Spacing;
    }

    public LineStyleSettings GetPattern()
    {
        double[] widths = null;
        DashCap? dash_cap = null;
        double[] gaps = null;
        double one_gap_width = 0;
        // Widths are divided by their sum over numerator, so after normalization they add up to
        // numerator: 1 for most styles, 3 for Double and 5 for Triple.
        double numerator = 1;

        switch (Type)
        {
            case BorderStyle.Single:
                widths = new double[] { 1 };
                break;

            case BorderStyle.Thick:
                widths = new double[] { 1 };
                break;

            case BorderStyle.Thin:
                widths = new double[] { 1 };
                break;

            case BorderStyle.Hair:
                widths = new double[] { 1 };
                break;

            case BorderStyle.Double:
                widths = new double[] { 1, 1, 1 };
                numerator = 3;
                break;

            case BorderStyle.Dotted:
                // Gaps and cap are only set for the dashed families; solid styles pass null for
                // both.
                gaps = new double[] { 1, 1 };
                widths = new double[] { 1 };
                break;

            case BorderStyle.Dashed:
                gaps = new double[] { 3, 1 };
                widths = new double[] { 1 };
                break;

            case BorderStyle.DotDash:
                gaps = new double[] { 2, 4, 2, 2 };
                // Only DotDash sets a nonzero one_gap_width; every other style passes 0.
                one_gap_width = 2;
                widths = new double[] { 1 };
                break;

            case BorderStyle.DotDotDash:
                dash_cap = DashCap.Round;
                gaps = new[] { 1, 1, 1, 1, 2.5, 1 };
                widths = new double[] { 1 };
                break;

            case BorderStyle.Triple:
                widths = new double[] { 1, 1, 1, 1, 1 };
                numerator = 5;
                break;

            case BorderStyle.ThinThickSmallGap:
                // Example: {2, 1, 1} sums to 4, numerator 1, so ss is 4 and widths become {0.5,
                // 0.25, 0.25}.
                widths = new double[] { 2, 1, 1 };
                break;

            case BorderStyle.ThickThinSmallGap:
                widths = new double[] { 1, 1, 2 };
                break;

            case BorderStyle.ThinThickThinSmallGap:
                widths = new double[] { 1, 1, 2, 1, 1 };
                break;

            case BorderStyle.ThinThickMediumGap:
                widths = new[] { 2, 1.5, 1 };
                break;

            case BorderStyle.ThickThinMediumGap:
                widths = new[] { 1, 1.5, 2 };
                break;

            case BorderStyle.ThinThickThinMediumGap:
                widths = new[] { 1, 1.5, 2, 1.5, 1 };
                break;

            case BorderStyle.ThinThickLargeGap:
                widths = new double[] { 1, 2, 1 };
                break;

            case BorderStyle.ThickThinLargeGap:
                widths = new double[] { 1, 2, 2 };
                break;

            case BorderStyle.ThinThickThinLargeGap:
                widths = new double[] { 1, 2, 2, 2, 1 };
                break;

            case BorderStyle.Outset:
                widths = new double[] { 1 };
                break;

            case BorderStyle.Inset:
                widths = new double[] { 1 };
                break;

            // None and any unhandled style leave widths null, which skips normalization and
            // reaches LineStyleSettings as null.
            case BorderStyle.None:
                break;

            default:
                // The warning is written only when a log sink exists; rendering continues with
                // null widths.
                if (Logs.Warning != null) Logs.Warning.AppendLine("Unhandled border type (" + Type + "), guessing at rendering.");
                break;
        }

        if (widths != null && widths.Length > 0)
        {
            double ss = 0;
            for (int i = 0; i < widths.Length; i++) ss += widths[i];
            ss = ss / numerator;
            // Guards the division; a width table summing to zero is left unscaled.
            if (ss != 0)
            {
                for (int i = 0; i < widths.Length; i++) widths[i] = widths[i] / ss;
            }
        }

        return new LineStyleSettings(widths, dash_cap, gaps, one_gap_width);
    }

    /// <summary>
    /// Counts strokes per style independently of GetPattern. DoubleWave returns 2 even though
    /// GetPattern has no case for it, and every style not listed, including dotted and dashed ones,
    /// counts as a single line.
    /// </summary>
    public int LineCount()
    {
        switch (Type)
        {
            case BorderStyle.None:
                return 0;

            case BorderStyle.Double:
            case BorderStyle.ThinThickSmallGap:
            case BorderStyle.ThickThinSmallGap:
            case BorderStyle.ThinThickMediumGap:
            case BorderStyle.ThickThinMediumGap:
            case BorderStyle.ThinThickLargeGap:
            case BorderStyle.ThickThinLargeGap:
            case BorderStyle.DoubleWave:
                return 2;

            case BorderStyle.Triple:
            case BorderStyle.ThinThickThinSmallGap:
            case BorderStyle.ThinThickThinMediumGap:
            case BorderStyle.ThinThickThinLargeGap:
                return 3;

            default:
                return 1;
        }
    }
}
