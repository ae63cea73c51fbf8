using System.Drawing;
using Xunit;
using System.Drawing.Imaging;
using WebAlvetor.WordGlue4;
using Rect = WebAlvetor.WordGlue4.Rect;

/// <summary>
/// The image filter chain a drawing frame runs over its bitmap (crop, merge, flip, blur).
/// </summary>
public class FilterTests
{
    private static readonly Color Red = Color.FromArgb(255, 255, 0, 0);
    private static readonly Color Blue = Color.FromArgb(255, 0, 0, 255);

    /// <summary>
    /// A bitmap whose left half is one colour and right half another.
    /// </summary>
    private static Bitmap Halves(int width, int height, Color left, Color right)
    {
        Bitmap image = new Bitmap(width, height, PixelFormat.Format32bppArgb);
        for (int x = 0; x < width; x++)
        {
            for (int y = 0; y < height; y++)
            {
                image.SetPixel(x, y, x < width / 2 ? left : right);
            }
        }
        return image;
    }

    private static RenderTarget TargetOf(Bitmap image)
    {
        RenderTarget target = new RenderTarget();
        target.Layers.Add(new ImageBounds(image, new Rect(0, 0, image.Width, image.Height)));
        return target;
    }

    [Fact]
    public void ChainCropsTheTopLayerByFractionsOfItsSize()
    {
        FilterChain chain = new FilterChain();
        chain.filters.Add(ImageCropper.Create(0.5, 0, 0, 0));
        RenderTarget target = chain.Apply(TargetOf(Halves(8, 4, Red, Blue)));
        Bitmap result = target.PeekLayer().GetImage();
        Xunit.Assert.Single(target.Layers);
        Xunit.Assert.Equal(4, result.Width);
        Xunit.Assert.Equal(4, result.Height);
        Xunit.Assert.Equal(Blue.ToArgb(), result.GetPixel(0, 0).ToArgb());
        // The crop keeps the layer's bounds.
        Xunit.Assert.True(target.PeekLayer().GetBounds() == new Rect(0, 0, 8, 4));
    }

    [Fact]
    public void MergerDrawsEachLayerAtItsOffsetInOneBitmap()
    {
        RenderTarget target = new RenderTarget();
        target.Layers.Add(new ImageBounds(Halves(2, 2, Red, Red), new Rect(10, 5, 2, 2)));
        target.Layers.Add(new ImageBounds(Halves(2, 2, Blue, Blue), new Rect(12, 5, 2, 2)));
        new ImageMerger().Apply(target);
        Xunit.Assert.Single(target.Layers);
        Xunit.Assert.True(target.PeekLayer().GetBounds() == new Rect(10, 5, 4, 2));
        Bitmap merged = target.PeekLayer().GetImage();
        Xunit.Assert.Equal(Red.ToArgb(), merged.GetPixel(0, 1).ToArgb());
        Xunit.Assert.Equal(Blue.ToArgb(), merged.GetPixel(3, 0).ToArgb());
    }

    [Fact]
    public void FlipMirrorsTheImageAndAnIdentityLeavesItAlone()
    {
        RenderTarget target = TargetOf(Halves(4, 2, Red, Blue));
        target.SetPath(new WebAlvetor.WordGlue4.Rendering.GraphicsPath());
        target.GetPath().AddRect(new Rect(0, 0, 4, 2));
        Bitmap before = target.PeekLayer().GetImage();
        new TransformFilter(new ShapeTransformSettings()).Apply(target);
        Xunit.Assert.Same(before, target.PeekLayer().GetImage());

        ShapeTransformSettings flip = new ShapeTransformSettings();
        flip.FlipHorizontal = true;
        new TransformFilter(flip).Apply(target);
        Bitmap after = target.PeekLayer().GetImage();
        Xunit.Assert.Equal(Blue.ToArgb(), after.GetPixel(0, 0).ToArgb());
        Xunit.Assert.Equal(Red.ToArgb(), after.GetPixel(3, 1).ToArgb());
        Xunit.Assert.True(target.PeekLayer().GetBounds() == new Rect(0, 0, 4, 2));
    }

    [Fact]
    public void SaturationAloneChangesTheImage()
    {
        RenderTarget target = TargetOf(Halves(2, 2, Red, Red));
        ShapeOffset offset = new ShapeOffset(1d, 1d);
        offset.Saturation = 0d;
        offset.Apply(target);
        Xunit.Assert.NotEqual(Red.ToArgb(), target.PeekLayer().GetImage().GetPixel(0, 0).ToArgb());
    }

    [Fact]
    public void BlurSpreadsABrightPixelToItsNeighbours()
    {
        Bitmap image = Halves(15, 7, Color.Black, Color.Black);
        image.SetPixel(3, 3, Color.White);
        new GaussianBlurFilter(4).Apply(TargetOf(image));
        Xunit.Assert.True(image.GetPixel(3, 3).R < 255);
        Xunit.Assert.True(image.GetPixel(4, 3).R > 0);
        Xunit.Assert.True(image.GetPixel(3, 2).R > 0);
        // Radius 4 gives sigma 2 and a kernel 9 wide, so the light reaches 4 pixels and no further.
        Xunit.Assert.True(image.GetPixel(7, 3).R > 0);
        Xunit.Assert.Equal(0, image.GetPixel(8, 3).R);
    }
}
