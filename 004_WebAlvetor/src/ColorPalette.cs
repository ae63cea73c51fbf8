/*
 * Turns a style index, a text colour and a fill colour into a two-entry colour map. BuildColorMap
 * picks one of four colour pairs by index range, and Lighten blends a colour toward white. The
 * constructor stores the values only when the index lies in 1–48. Otherwise every field keeps its
 * default, index 0 included, so BuildColorMap then takes its lowest range with the default fill
 * colour.
 */
using System.Collections.Generic;
using WebAlvetor.WordGlue4.Rendering;

internal sealed class ColorPalette
{
    private int _styleIndex;
    private Color _fillColor;
    private Color _textColor;
    private Color _dark = Color.Black;
    private Color _darkAlternate = Color.Black;
    private Color _light = Color.White;

    public ColorPalette(int styleIndex, Color textColor, Color fillColor)
    {
        if (styleIndex < 1 || styleIndex > 48)
        {
            return;
        }
        StyleIndex = styleIndex;
        TextColor = textColor;
        FillColor = fillColor;
    }

    private int StyleIndex
    {
        get { return _styleIndex; }
        set { _styleIndex = value; }
    }

    private Color FillColor
    {
        get { return _fillColor; }
        set { _fillColor = value; }
    }

    private Color TextColor
    {
        get { return _textColor; }
        set { _textColor = value; }
    }

    /// <summary>
    /// Both keys come from the string table, and the ranges are tested in ascending order: 1–32,
    /// 33–34, 35–40, and 41 up.
    /// </summary>
    public Dictionary<string, Color> BuildColorMap()
    {
        Dictionary<string, Color> map = new Dictionary<string, Color>();
        if (StyleIndex < 33)
        {
            map.Add(StringTable.dtg(-1932945405), FillColor);
            map.Add(StringTable.dtg(-1932945147), FillColor);
            return map;
        }
        if (StyleIndex < 35)
        {
            map.Add(StringTable.dtg(-1932945405), _light);
            map.Add(StringTable.dtg(-1932945147), Lighten(_dark, 0.8));
            return map;
        }
        if (StyleIndex < 41)
        {
            map.Add(StringTable.dtg(-1932945405), FillColor);
            map.Add(StringTable.dtg(-1932945147), Lighten(TextColor, 0.9));
            return map;
        }
        map.Add(StringTable.dtg(-1932945405), _dark);
        map.Add(StringTable.dtg(-1932945147), Lighten(_dark, 0.95));
        return map;
    }

    /// <summary>
    /// Moves each RGB channel the given fraction of the way toward 255 and keeps alpha. The byte
    /// cast truncates, so black at 0.8 gives 204 per channel and at 0.95 gives 242.
    /// </summary>
    private Color Lighten(Color color, double amount)
    {
        return Color.FromArgb(color.A,
            (byte)(color.R + (255 - color.R) * amount),
            (byte)(color.G + (255 - color.G) * amount),
            (byte)(color.B + (255 - color.B) * amount));
    }

    private Color Scale(Color color, double factor)
    {
        return Color.FromArgb((byte)(color.A * factor), (byte)(color.R * factor), (byte)(color.G * factor), (byte)(color.B * factor));
    }
}
