/*
 * Picks two palette colors from a base font size and two supplied colors. The constructor stores
 * the size and colors only for sizes 1 to 48. BuildPalette then chooses one of four color pairs by
 * size band, and some of those colors are first mixed toward white with Lighten.
 */
using System.Collections.Generic;
using WebAlvetor.WordGlue4.Rendering;

internal sealed class ThemeColors
{
    private int baseFontSize;
    private Color darkColor = Color.Black;
    private Color lightColor = Color.White;
    private Color secondaryColor;
    private Color primaryColor;

    public ThemeColors(int fixedBaseFontSize, Color primaryColor, Color secondaryColor)
    {
        // Out-of-range sizes return early, leaving size 0 and default primary and secondary
        // colors, so BuildPalette takes its first branch.
        if (fixedBaseFontSize < 1 || fixedBaseFontSize > 48)
            return;

        SetBaseFontSize(fixedBaseFontSize);
        SetPrimaryColor(primaryColor);
        SetSecondaryColor(secondaryColor);
    }

    private int GetBaseFontSize()
    {
        return baseFontSize;
    }

    private void SetBaseFontSize(int fixedBaseFontSize)
    {
        baseFontSize = fixedBaseFontSize;
    }

    private Color GetSecondaryColor()
    {
        return secondaryColor;
    }

    private void SetSecondaryColor(Color value)
    {
        secondaryColor = value;
    }

    private Color GetPrimaryColor()
    {
        return primaryColor;
    }

    private void SetPrimaryColor(Color value)
    {
        primaryColor = value;
    }

    public Dictionary<string, Color> BuildPalette()
    {
        Dictionary<string, Color> dictionary = new();
        // The size bands are below 33, 33 to 34, 35 to 40, and 41 or more.
        if (GetBaseFontSize() < 33)
        {
            dictionary.Add(ResourceStrings.GetString(-1833399547), GetSecondaryColor());
            dictionary.Add(ResourceStrings.GetString(-1833399805), GetSecondaryColor());
            return dictionary;
        }

        if (GetBaseFontSize() < 35)
        {
            dictionary.Add(ResourceStrings.GetString(-1833399547), lightColor);
            dictionary.Add(ResourceStrings.GetString(-1833399805), Lighten(darkColor, 0.8));
            return dictionary;
        }

        if (GetBaseFontSize() < 41)
        {
            dictionary.Add(ResourceStrings.GetString(-1833399547), GetSecondaryColor());
            dictionary.Add(ResourceStrings.GetString(-1833399805), Lighten(GetPrimaryColor(), 0.9));
            return dictionary;
        }

        dictionary.Add(ResourceStrings.GetString(-1833399547), darkColor);
        dictionary.Add(ResourceStrings.GetString(-1833399805), Lighten(darkColor, 0.95));
        return dictionary;
    }

    private Color Lighten(Color color, double percent)
    {
        // Moves each RGB channel toward 255 by the given fraction and keeps alpha; the byte cast
        // truncates, so a red channel of 0 with 0.8 gives 204.
        return Color.FromArgb(color.A, (byte)(color.R + (255 - color.R) * percent), (byte)(color.G + (255 - color.G) * percent), (byte)(color.B + (255 - color.B) * percent));
    }
}
