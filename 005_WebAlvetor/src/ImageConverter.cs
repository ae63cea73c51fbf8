/*
 * Bridges System.Drawing images and text styles to WPF. A GDI+ bitmap is copied into a
 * BitmapSource with a matching pixel format, and a text run's font and brush become FormattedText.
 * ToBitmapSource relies on ToPixelFormat, which throws for any format it does not list. So only
 * indexed, 24- and 32-bit RGB, 32-bit ARGB and CMYK bitmaps convert.
 */
using System;
using WebAlvetor.WordGlue4.Layout;
using WebAlvetor.WordGlue4.Rendering;


internal static partial class ImageConverter
{
    public static System.Windows.Media.Imaging.BitmapSource ToBitmapSource(System.Drawing.Bitmap a)
    {
        // The bitmap object itself is the lock, so concurrent conversions of one bitmap do not
        // interleave their LockBits calls.
        lock (a)
        {
            byte[] buffer1;
            int num2;
            // The bits are locked read-only in the bitmap's own format, so the bytes keep the
            // layout that ToPixelFormat maps.
            System.Drawing.Imaging.BitmapData data1 = a.LockBits(new System.Drawing.Rectangle(0, 0, a.Width, a.Height), System.Drawing.Imaging.ImageLockMode.ReadOnly, a.PixelFormat);
            try
            {
                num2 = data1.Stride;
                // The buffer holds stride times height bytes, row padding included. For example, a
                // row of 10 pixels of 24-bit data has a stride of 32, not 30.
                int num1 = (num2 * data1.Height);
                buffer1 = new byte[num1];
                System.Runtime.InteropServices.Marshal.Copy(data1.Scan0, buffer1, 0, num1);
            }
            finally
            {
                // Unlocking in finally releases the bits even if the copy throws.
                a.UnlockBits(data1);
            }
            // The same stride is passed on so WPF reads the rows with their padding; the
            // resolution is fixed at 96 DPI.
            return System.Windows.Media.Imaging.BitmapSource.Create(a.Width, a.Height, 96d, 96d, ToPixelFormat(a.PixelFormat), cdu(a.Palette), buffer1, num2);
        }
    }
    public static System.Windows.Media.FormattedText CreateFormattedText(System.Globalization.CultureInfo a, string b, TextRun c)
    {
        // The font size is scaled by 4/3, turning points into WPF's 1/96-inch units, so a 12-point
        // font becomes 16.
        return new System.Windows.Media.FormattedText(b, a, System.Windows.FlowDirection.LeftToRight, new System.Windows.Media.Typeface(new System.Windows.Media.FontFamily(c.Font.FontFamily.Name), c.Font.Italic ? System.Windows.FontStyles.Italic : System.Windows.FontStyles.Normal, c.Font.Bold ? System.Windows.FontWeights.Bold : System.Windows.FontWeights.Normal, System.Windows.FontStretches.Normal), c.Font.Size * 1.3333333333333333, ColorConversion.ToWpfBrush(c.Brush));
    }
    public static System.Windows.Media.PixelFormat ToPixelFormat(System.Drawing.Imaging.PixelFormat a)
    {
        switch (a)
        {
            case System.Drawing.Imaging.PixelFormat.Format1bppIndexed:
                return System.Windows.Media.PixelFormats.Indexed1;
            case System.Drawing.Imaging.PixelFormat.Format4bppIndexed:
                return System.Windows.Media.PixelFormats.Indexed4;
            case System.Drawing.Imaging.PixelFormat.Format8bppIndexed:
                return System.Windows.Media.PixelFormats.Indexed8;
            case System.Drawing.Imaging.PixelFormat.Format24bppRgb:
                return System.Windows.Media.PixelFormats.Bgr24;
            case System.Drawing.Imaging.PixelFormat.Format32bppRgb:
                return System.Windows.Media.PixelFormats.Bgr32;
            case System.Drawing.Imaging.PixelFormat.Format32bppArgb:
                return System.Windows.Media.PixelFormats.Bgra32;
            // Format32bppCMYK (GDI+ value 8207) has no name in the .NET Framework enum.
            case (System.Drawing.Imaging.PixelFormat)8207:
                return System.Windows.Media.PixelFormats.Cmyk32;
        }
        throw new Exception();
    }
    private static class ColorCache
    {
        public static SeqHelpers.Projection<System.Windows.Media.Color, System.Drawing.Color> ColorMap;
    }
}
