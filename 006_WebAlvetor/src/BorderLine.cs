using System;
using WebAlvetor.WordGlue4;
using WebAlvetor.WordGlue4.Rendering;

internal sealed class BorderLine : IEquatable<BorderLine>
{
    public gm Type = gm.Single;

    public double WidthFactor = 0.25;

    public double Spacing = 0;

    public System.Drawing.Color Color = System.Drawing.Color.Black;

    public bool HasStyle()
    {
        return Type != gm.None;
    }

    public bool MatchesAppearance(BorderLine other)
    {
        return (other != null && Type == other.Type && WidthFactor == other.WidthFactor && Color == other.Color);
    }

    public override string ToString()
    {
        return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} {1}pt {2}pt {3}", this.Type, this.WidthFactor, this.Spacing, ColorNames.ToHexString(this.Color));
    }

    public static BorderLine Parse(string str)
    {
        BorderLine p = new BorderLine();

        string[] parts = str.Split(' ');
        p.Type = (gm)Convert.ToInt32(parts[0]);
        p.WidthFactor = Convert.ToDouble(parts[1].Substring(0, parts[1].Length - 2), System.Globalization.CultureInfo.InvariantCulture);
        p.Spacing = Convert.ToDouble(parts[2].Substring(0, parts[2].Length - 2), System.Globalization.CultureInfo.InvariantCulture);
        p.Color = ColorNames.ParseColor(parts[3]);

        return p;
    }

    public bool Equals(BorderLine other)
    {
        return (other != null && Type == other.Type && WidthFactor == other.WidthFactor && Spacing == other.Spacing && Color == other.Color);
    }

    public static double TotalWidth(BorderLine val)
    {
        if (val == null) return 0;
        return val.TotalWidth();
    }

    public double TotalWidth()
    {
        double sum = 0;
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
        double numerator = 1;

        switch (Type)
        {
            case gm.Single:
                widths = new double[] { 1 };
                break;

            case gm.Thick:
                widths = new double[] { 1 };
                break;

            case gm.Thin:
                widths = new double[] { 1 };
                break;

            case gm.Hair:
                widths = new double[] { 1 };
                break;

            case gm.Double:
                widths = new double[] { 1, 1, 1 };
                numerator = 3;
                break;

            case gm.Dotted:
                gaps = new double[] { 1, 1 };
                widths = new double[] { 1 };
                break;

            case gm.Dashed:
                gaps = new double[] { 3, 1 };
                widths = new double[] { 1 };
                break;

            case gm.DotDash:
                gaps = new double[] { 2, 4, 2, 2 };
                one_gap_width = 2;
                widths = new double[] { 1 };
                break;

            case gm.DotDotDash:
                dash_cap = DashCap.Round;
                gaps = new[] { 1, 1, 1, 1, 2.5, 1 };
                widths = new double[] { 1 };
                break;

            case gm.Triple:
                widths = new double[] { 1, 1, 1, 1, 1 };
                numerator = 5;
                break;

            case gm.ThinThickSmallGap:
                widths = new double[] { 2, 1, 1 };
                break;

            case gm.ThickThinSmallGap:
                widths = new double[] { 1, 1, 2 };
                break;

            case gm.ThinThickThinSmallGap:
                widths = new double[] { 1, 1, 2, 1, 1 };
                break;

            case gm.ThinThickMediumGap:
                widths = new[] { 2, 1.5, 1 };
                break;

            case gm.ThickThinMediumGap:
                widths = new[] { 1, 1.5, 2 };
                break;

            case gm.ThinThickThinMediumGap:
                widths = new[] { 1, 1.5, 2, 1.5, 1 };
                break;

            case gm.ThinThickLargeGap:
                widths = new double[] { 1, 2, 1 };
                break;

            case gm.ThickThinLargeGap:
                widths = new double[] { 1, 2, 2 };
                break;

            case gm.ThinThickThinLargeGap:
                widths = new double[] { 1, 2, 2, 2, 1 };
                break;

            case gm.Outset:
                widths = new double[] { 1 };
                break;

            case gm.Inset:
                widths = new double[] { 1 };
                break;

            case gm.None:
                break;

            default:
                if (Logs.Warning != null) Logs.Warning.Write("Unhandled border type (" + Type + "), guessing at rendering.");
                break;
        }

        if (widths != null && widths.Length > 0)
        {
            double ss = 0;
            for (int i = 0; i < widths.Length; i++) ss += widths[i];
            ss = ss / numerator;
            if (ss != 0)
            {
                for (int i = 0; i < widths.Length; i++) widths[i] = widths[i] / ss;
            }
        }

        return new LineStyleSettings(widths, dash_cap, gaps, one_gap_width);
    }

    public int LineCount()
    {
        switch (Type)
        {
            case gm.None:
                return 0;

            case gm.Double:
            case gm.ThinThickSmallGap:
            case gm.ThickThinSmallGap:
            case gm.ThinThickMediumGap:
            case gm.ThickThinMediumGap:
            case gm.ThinThickLargeGap:
            case gm.ThickThinLargeGap:
            case gm.DoubleWave:
                return 2;

            case gm.Triple:
            case gm.ThinThickThinSmallGap:
            case gm.ThinThickThinMediumGap:
            case gm.ThinThickThinLargeGap:
                return 3;

            default:
                return 1;
        }
    }
}
