/*
 * Provides raw byte access to 32-bit ARGB bitmaps and two per-pixel passes over such buffers.
 * ProcessLockedPixels locks the pixels, copies them out, hands the caller an input and an output
 * buffer, then writes the output buffer back; CompositeOverColor and Unpremultiply are shaped to
 * run inside that callback on one of those buffers.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using Color = WebAlvetor.WordGlue4.Rendering.Color;

sealed class PixelOps
{

	public PixelOps()
	{
	}

	/// <summary>
	/// Any byte the action leaves unwritten in outbytes is zero when copied back, so the action
	/// must fill the whole output buffer.
	/// </summary>
	public static void ProcessLockedPixels(Bitmap image, Action<BitmapData, byte[], byte[]> action)
	{
		var rect = new Rectangle(0, 0, image.Width, image.Height);
		if (image.PixelFormat != PixelFormat.Format32bppArgb)
		{
			throw new ArgumentException("Invalid Pixel Format");
		}

		// Locking on the bitmap serialises callers that go through this method for the same image.
		lock (image) // thread safe
		{
			var bitmapData = image.LockBits(rect, ImageLockMode.ReadWrite, image.PixelFormat);
			try {
				// Buffers are Stride times Height bytes because rows can be padded beyond Width
				// times four.
				var bytes = new byte[bitmapData.Stride * image.Height];
				Marshal.Copy(bitmapData.Scan0, bytes, 0, bytes.Length);
				var outbytes = new byte[bitmapData.Stride * image.Height];

				action(bitmapData, bytes, outbytes);
				Marshal.Copy(outbytes, 0, bitmapData.Scan0, outbytes.Length);

			}
			finally {
				// Unlocking in finally releases the pixels even when the action throws.
				image.UnlockBits(bitmapData);
			}
		}
	}

	/// <summary>
	/// Blends each pixel over an opaque background using its alpha, with bytes ordered blue, green,
	/// red, alpha; alpha itself is left unchanged. For alpha 128, blue 200 over background blue 0:
	/// (200*128 + 0*127)/255 = 100.
	/// </summary>
	public static void CompositeOverColor(BitmapData bitmapData, byte[] buffer, Color background)
	{
		var numBytesPerPixel = Bitmap.GetPixelFormatSize(bitmapData.PixelFormat) / 8;
		for (int row = 0; row < bitmapData.Height; row++)
		{
			for (int col = 0; col < bitmapData.Width; col++)
			{
				var i = bitmapData.Stride * row + col * numBytesPerPixel;
				var alpha = buffer[i + 3];
				var inverse = (byte)(255 - alpha);
				var blue = background.B;
				var green = background.G;
				var red = background.R;
				
				buffer[i] = (byte)((buffer[i] * alpha + blue * inverse) / 255);
				buffer[i + 1] = (byte)((buffer[i + 1] * alpha + green * inverse) / 255);
				buffer[i + 2] = (byte)((buffer[i + 2] * alpha + red * inverse) / 255);
			}
		}
	}

	/// <summary>
	/// Divides each colour channel by alpha to undo premultiplication; pixels with alpha 0 are
	/// skipped to avoid dividing by zero. Channel 64 with alpha 128 becomes 64*255/128 = 127;
	/// unchecked lets results above 255 wrap.
	/// </summary>
	public static void Unpremultiply(BitmapData bitmapData, byte[] outbytes)
	{
		var factorbits = Bitmap.GetPixelFormatSize(bitmapData.PixelFormat) / 8;
		for (int row = 0; row < bitmapData.Height; row++)
		{
			for (int col = 0; col < bitmapData.Width; col++)
			{
				var i = bitmapData.Stride * row + col * factorbits;
				if (outbytes[i + 3] != 0)
				{
					outbytes[i] = unchecked((byte)(outbytes[i] * 255 / outbytes[i + 3]));
					outbytes[i + 1] = unchecked((byte)(outbytes[i + 1] * 255 / outbytes[i + 3]));
					outbytes[i + 2] = unchecked((byte)(outbytes[i + 2] * 255 / outbytes[i + 3]));
				}
			}
		}
	}
}
