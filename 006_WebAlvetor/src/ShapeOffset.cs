using System.Drawing;
using System.Drawing.Imaging;

/// <summary>
/// Applies brightness, contrast, saturation and gamma adjustments to the bitmap of a node.
/// </summary>
internal sealed class ShapeOffset : NodeVisitorBase
{
    public double Brightness = 1d;
    public double Contrast = 1d;
    public double Saturation = 1d;
    public double Gamma = 1d;

    private ShapeOffset()
    {
    }

    public ShapeOffset(double brightness, double contrast)
    {
        this.Brightness = brightness;
        this.Contrast = contrast;
    }

    /// <summary>
    /// Applies the adjustments to the bitmap of the given node, unless all of them are neutral.
    /// </summary>
    /// <param name="node">The node whose bitmap is adjusted.</param>
    public void Apply(RenderTarget node)
    {
        Bitmap image = node.PeekLayer().GetImage();
        if (image == null)
        {
            return;
        }
        bool brightnessIsOne = AngleMath.AreNearlyEqual(Brightness, 1d);
        bool contrastIsOne = AngleMath.AreNearlyEqual(Contrast, 1d);
        bool gammaIsOne = AngleMath.AreNearlyEqual(Gamma, 1d);
        bool saturationIsOne = AngleMath.AreNearlyEqual(Saturation, 1d);
        // When all four are neutral the bitmap is left untouched and no redraw happens.
        if (brightnessIsOne && contrastIsOne && gammaIsOne && saturationIsOne)
        {
            return;
        }
        ApplyAdjustments(image);
    }

    /// <summary>
    /// Applies brightness, contrast, saturation and gamma correction to a bitmap in place.
    /// </summary>
    /// <param name="image">The bitmap to adjust.</param>
    public void ApplyAdjustments(Bitmap image)
    {
        float brightness_f = (float)Brightness;
        float contrast_f = (float)Contrast;
        // This offset keeps mid-gray fixed under contrast. With contrast 2, wmb = -0.5, so 0.5
        // maps to 0.5 and 0.75 maps to 1.0.
        float wmb = (float)((1d - Contrast) / 2d);
        float saturation_f = (float)Saturation;
        // The three weights sum to 1 (0.3086 + 0.6094 + 0.0820), so a gray pixel stays gray at any
        // saturation. At saturation 1 the cross terms are zero.
        float I = (1f - saturation_f) * 0.3086f;
        float mR = (1f - saturation_f) * 0.6094f;
        float mR2 = (1f - saturation_f) * 0.0820f;
        float gamma_f = (float)Gamma;

        // GDI+ reads each row as an input (R, G, B, A, constant) and each column as an output. The
        // last row therefore adds a fixed offset to R, G and B, and alpha passes through
        // unchanged.
        float[][] ptsArray ={
                    new float[] {contrast_f*(I+saturation_f), contrast_f*I, contrast_f*I, 0.0f, 0.0f},
                    new float[] {contrast_f*mR, contrast_f*(mR+saturation_f), contrast_f*mR, 0.0f, 0.0f},
                    new float[] {contrast_f*mR2, contrast_f*mR2, contrast_f*(mR2+saturation_f), 0.0f, 0.0f},
                    new float[] {0.0f, 0.0f, 0.0f, 1.0f, 0.0f},
                    new float[] {wmb+brightness_f, wmb+brightness_f, wmb+brightness_f, 0.0f, 1.0f}
                };

        ImageAttributes atrImage = new ImageAttributes();
        atrImage.SetColorMatrix(new ColorMatrix(ptsArray), ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
        if (!AngleMath.AreNearlyEqual(gamma_f, 1d))
            atrImage.SetGamma(gamma_f, ColorAdjustType.Bitmap);

        // Draw a copy of the image back onto the image with the adjustments applied.
        Rectangle rect = new Rectangle(0, 0, image.Width, image.Height);
        // The source is a separate copy because the target bitmap is overwritten while it is
        // drawn. Graphics.FromImage throws for indexed pixel formats.
        using (var clonedImage = new Bitmap(image, image.Width, image.Height))
        using (Graphics g = Graphics.FromImage(image))
            g.DrawImage(clonedImage, rect, 0, 0, rect.Width, rect.Height, GraphicsUnit.Pixel, atrImage);
    }
}
