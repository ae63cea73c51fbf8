/*
 * Adjusts a render target's image in place with brightness, contrast, saturation and gamma. Apply
 * fetches the bitmap, exits early when every setting is near 1, and otherwise calls
 * ApplyColorMatrix, which builds one GDI+ color matrix and an optional gamma correction and
 * redraws the bitmap through them.
 */
using System.Drawing;
using System.Drawing.Imaging;

sealed class ImageAdjustFilter : ImageFilter
{
	private ImageAdjustFilter()
	{
	}

	/// <summary>
	/// Saturation and Gamma keep their default of 1 unless set afterwards.
	/// </summary>
	public ImageAdjustFilter(double brightness, double contrast)
	{
		this.Brightness = brightness;
		this.Contrast = contrast;
	}

	/// <summary>
	/// Nothing is drawn when all four values are close to 1.
	/// </summary>
	public void Apply(RenderTarget target)
	{
		Bitmap bitmapObject = target.GetImage().ToBitmap();

		if (bitmapObject == null)
			return;

		if (AngleMath.AreNearlyEqual(Brightness, 1)
			&& AngleMath.AreNearlyEqual(Contrast, 1)
			&& AngleMath.AreNearlyEqual(Gamma, 1)
			&& AngleMath.AreNearlyEqual(Saturation, 1))
			return;

		ApplyColorMatrix(bitmapObject);
	}

	public double Brightness = 1;
	public double Contrast = 1;
	public double Saturation = 1;
	public double Gamma = 1;

	public void ApplyColorMatrix(Bitmap bitmapObject)
	{
		float col = (float)Brightness;
		float incol = (float)Contrast;
		// Offset that keeps mid-grey fixed as contrast scales the channels; Contrast 0.5 gives
		// 0.25, which is added to each channel together with Brightness in the matrix's fifth row.
		float inter = (float)((1.0 - Contrast) / 2);
		float adjcol = (float)Saturation;
		// With Saturation 1 these terms are 0 and the upper block reduces to the identity scaled
		// by contrast; at Saturation 0 every output channel gets the same weighted mix of red,
		// green and blue.
		float coladder = (1.0f - adjcol) * 0.3086f;
		float coladger = (1.0f - adjcol) * 0.6094f;
		float coladdeb = (1.0f - adjcol) * 0.0820f;
		float gammaval = (float)Gamma;
		float[][] matrixPoints = new float[][]
			{
						new float[] { incol * (coladder + adjcol), incol * coladder, incol * coladder, 0, 0 },
						new float[] { incol * coladger, incol * (coladger + adjcol), incol * coladger, 0, 0 },
						new float[] { incol * coladdeb, incol * coladdeb, incol * (coladdeb + adjcol), 0, 0},
						new float[] { 0,0,0,1,0 },
						new float[] { inter + col, inter + col, inter + col, 0, 1 },
			};
		ImageAttributes imageAttributes = new ImageAttributes();
		imageAttributes.SetColorMatrix(new ColorMatrix(matrixPoints), ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
		// Gamma is applied only when it differs noticeably from 1.
		if (!AngleMath.AreNearlyEqual(gammaval, 1))
		{
			imageAttributes.SetGamma((float)gammaval,
				ColorAdjustType.Bitmap);
		}
		Rectangle rect = new Rectangle(0, 0, bitmapObject.Width, bitmapObject.Height);
		// GDI+ cannot draw a bitmap onto itself, so a copy is drawn back over the original through
		// the attributes, changing bitmapObject in place.
		using (Bitmap bitmap = new Bitmap(bitmapObject, bitmapObject.Width, bitmapObject.Height))
		{
			using (Graphics gfx = Graphics.FromImage(bitmapObject))
			{
				gfx.DrawImage(bitmap, rect, 0, 0, rect.Width, rect.Height, GraphicsUnit.Pixel, imageAttributes);
			}
		}
	}

}
