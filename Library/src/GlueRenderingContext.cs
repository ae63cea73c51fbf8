using System.Drawing;
using System.Drawing.Imaging;

/// <summary>
/// The pixel readers behind ExtractBytes, as the other parts' copies of this context have them:
/// rows are read by their stride, and pixel bytes through ReadByteAt and CopyBytesFrom.
/// </summary>
internal sealed partial class GlueRenderingContext
{
    /// <summary>
    /// RGB bytes and an alpha mask, one byte per pixel. A mask in which every byte is 255 adds
    /// nothing, so it is returned as null.
    /// </summary>
    public static void ExtractBytes(System.Drawing.Bitmap source, out byte[] data, out byte[] mask)
    {
        bool hasAlpha = false;
        data = new byte[source.Width * source.Height * 3];
        mask = new byte[source.Width * source.Height];
        Rectangle rectangle = new Rectangle(0, 0, source.Width, source.Height);
        lock (source)
        {
            // Locked as 32bpp ARGB, each pixel lies in memory as B, G, R, A.
            BitmapData bitmapData = source.LockBits(rectangle, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            try
            {
                System.IntPtr row = bitmapData.Scan0;
                int dataIndex = 0;
                int maskIndex = 0;
                for (int y = 0; y < source.Height; y++)
                {
                    for (int x = 0; x < source.Width; x++)
                    {
                        int offset = x * 4;
                        byte blue = GlueRenderingContext.ReadByteAt(row, offset++);
                        byte green = GlueRenderingContext.ReadByteAt(row, offset++);
                        byte red = GlueRenderingContext.ReadByteAt(row, offset++);
                        byte alpha = GlueRenderingContext.ReadByteAt(row, offset++);
                        if (alpha != byte.MaxValue)
                        {
                            hasAlpha = true;
                        }
                        mask[maskIndex++] = alpha;
                        data[dataIndex++] = red;
                        data[dataIndex++] = green;
                        data[dataIndex++] = blue;
                    }
                    row += bitmapData.Stride;
                }
            }
            finally
            {
                source.UnlockBits(bitmapData);
            }
        }
        if (!hasAlpha)
        {
            mask = null;
        }
    }

    /// <summary>
    /// RGB bytes only. Each row copies width × 3 bytes and skips the padding a 24bpp row may carry.
    /// </summary>
    public static void ExtractRawBytes(System.Drawing.Bitmap source, out byte[] data)
    {
        data = new byte[source.Width * source.Height * 3];
        Rectangle rectangle = new Rectangle(0, 0, source.Width, source.Height);
        lock (source)
        {
            BitmapData bitmapData = source.LockBits(rectangle, ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
            try
            {
                System.IntPtr row = bitmapData.Scan0;
                for (int y = 0; y < source.Height; y++)
                {
                    GlueRenderingContext.CopyBytesFrom(row, data, y * source.Width * 3, source.Width * 3);
                    row += bitmapData.Stride;
                }
            }
            finally
            {
                source.UnlockBits(bitmapData);
            }
        }
        // 24bpp pixels lie in memory as B, G, R, so each triple is reordered into R, G, B.
        for (int i = 0; i < data.Length; i += 3)
        {
            byte blue = data[i];
            data[i] = data[i + 2];
            data[i + 2] = blue;
        }
    }
}
