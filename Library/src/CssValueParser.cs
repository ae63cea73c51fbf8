using System;

internal static partial class CssValueParser
{
    /// <summary>
    /// The anchor alignment keyword of a horizontal position, through the layout keyword table;
    /// null when the keyword names no alignment (an absolute position), so the caller sets none.
    /// </summary>
    public static HorizontalAlign? ParseAnchorHorizontalAlign(string text)
    {
        HorizontalAlign result = HorizontalAlign.Left;
        if (EnumNameMap.TryGetEnumValue<HorizontalAlign>(text, ref result))
        {
            return result;
        }
        return null;
    }

    /// <summary>
    /// As ParseAnchorHorizontalAlign, for the vertical position.
    /// </summary>
    public static VerticalAlignment? ParseAnchorVerticalAlign(string text)
    {
        VerticalAlignment result = VerticalAlignment.Top;
        if (EnumNameMap.TryGetEnumValue<VerticalAlignment>(text, ref result))
        {
            return result;
        }
        return null;
    }
}
