/*
 * Runs per-pixel work on 32-bit ARGB bitmaps through copied byte buffers, with helpers that blend
 * pixels onto a background color or undo premultiplied alpha.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

internal sealed class BitmapPixels
{
  public static void ProcessBitmapPixels(Bitmap image, Action<BitmapData, byte[], byte[]> f)
  {
    Rectangle r = new(0, 0, image.Width, image.Height);
    if (image.PixelFormat != PixelFormat.Format32bppArgb) throw new ArgumentException(ResourceStrings.GetString(-1833384417));
    lock (image)
    {
      BitmapData iBits = image.LockBits(r, ImageLockMode.ReadWrite, image.PixelFormat);
      try
      {
        byte[] iSource = new byte[iBits.Stride * image.Height];
        Marshal.Copy(iBits.Scan0, iSource, 0, iSource.Length);
        // The callback gets the original bytes and a zeroed buffer; only the second is written
        // back, so any bytes it leaves unset become 0.
        byte[] iData = new byte[iBits.Stride * image.Height];
        f(iBits, iSource, iData);
        Marshal.Copy(iData, 0, iBits.Scan0, iData.Length);
      }
      finally { image.UnlockBits(iBits); }
    }
  }
  public static void BlendWithBackground(BitmapData iBits, byte[] iData, WebAlvetor.WordGlue4.Rendering.Color s)
  {
    int components = Image.GetPixelFormatSize(iBits.PixelFormat) / 8;
    for (int row = 0; row < iBits.Height; row++)
    {
      for (int col = 0; col < iBits.Width; col++)
      {
        // Each pixel is four bytes ordered B, G, R, A; the stride may include row padding.
        int i = (iBits.Stride * row) + (col * components);
        byte d = iData[i + 3];
        byte n = (byte)(255 - d);
        // Result is (c*a + s*(255-a))/255: c 200, a 128, s 0 gives 100.
        iData[i] = (byte)(((iData[i] * d) + (s.B * n)) / 255);
        iData[i + 1] = (byte)(((iData[i + 1] * d) + (s.G * n)) / 255);
        iData[i + 2] = (byte)(((iData[i + 2] * d) + (s.R * n)) / 255);
      }
    }
  }
  public static void UnpremultiplyAlpha(BitmapData iBits, byte[] iData)
  {
    int components = Image.GetPixelFormatSize(iBits.PixelFormat) / 8;
    for (int row = 0; row < iBits.Height; row++)
    {
      for (int col = 0; col < iBits.Width; col++)
      {
        int i = (iBits.Stride * row) + (col * components);
        // Zero-alpha pixels are skipped to avoid dividing by zero.
        if (iData[i + 3] != 0)
        {
          // Result is c*255/a: c 64, a 128 gives 127.
          iData[i] = (byte)((iData[i] * 255) / iData[i + 3]);
          iData[i + 1] = (byte)((iData[i + 1] * 255) / iData[i + 3]);
          iData[i + 2] = (byte)((iData[i + 2] * 255) / iData[i + 3]);
        }
      }
    }
  }
}
