using System.Collections.Generic;

internal static partial class ImageConverter
{
    /// <summary>
    /// The bitmap's palette as a WPF palette, entry by entry; a bitmap without palette entries gives
    /// null, which BitmapSource.Create takes for formats that need none.
    /// </summary>
    private static System.Windows.Media.Imaging.BitmapPalette cdu(System.Drawing.Imaging.ColorPalette a)
    {
        if (a == null || a.Entries.Length == 0)
        {
            return null;
        }
        SeqHelpers.Projection<System.Windows.Media.Color, System.Drawing.Color> map = ColorCache.ColorMap ?? (ColorCache.ColorMap = new SeqHelpers.Projection<System.Windows.Media.Color, System.Drawing.Color>(ColorConversion.ToWpfColor));
        List<System.Windows.Media.Color> colors = new List<System.Windows.Media.Color>();
        foreach (System.Drawing.Color entry in a.Entries)
        {
            colors.Add(map(entry));
        }
        return new System.Windows.Media.Imaging.BitmapPalette(colors);
    }
}
