/// <summary>
/// Applies a separable Gaussian kernel to a bitmap and does nothing when the image yields no
/// bitmap. Apply builds one row kernel for sigma equal to half the absolute radius and hands its
/// ProcessPixels to pq.dxp. It then reuses the kernel as a column, moving Width into Height and
/// setting Width to 1, and hands it over again. The size is round(4 sigma), made odd and at least
/// 3, so radius 6 gives sigma 3 and 13 taps, and the divisor, int.MaxValue over 13 times 255, is
/// 647808. Weights are Gaussian values times the divisor, rescaled to sum near it. Convolve clamps
/// taps to the image edges and divides the weighted sum by the divisor.
/// </summary>
internal sealed class GaussianBlurEffect : GraphicEffect
{
    private double radius;

    private GaussianBlurEffect()
    {
    }

    public GaussianBlurEffect(double radius)
    {
        this.radius = System.Math.Abs(radius);
    }

    public void Apply(ImageHolder image)
    {
        System.Drawing.Bitmap bitmap = image.azy().cuu();
        if (bitmap == null)
        {
            return;
        }

        var filterForPass1 = CreateKernel(this.radius / 2.0);
        pq.dxp(bitmap, filterForPass1.ProcessPixels);
        filterForPass1.Height = filterForPass1.Width;
        filterForPass1.Width = 1;
        pq.dxp(bitmap, filterForPass1.ProcessPixels);
    }

    private static GaussianBlurEffect.ConvolutionKernel CreateKernel(double sigma)
    {
        int num1 = ComputeKernelSize(sigma);
        int num2 = num1 / 2;
        GaussianBlurEffect.ConvolutionKernel wjPass = new GaussianBlurEffect.ConvolutionKernel(num1, 1);
        wjPass.Divisor = ComputeDivisor(num1, 1);
        int index = 0;
        int num3 = 0;
        for (index = -num2; index <= num2; ++index)
        {
            double num4 = System.Math.Exp(-((double)index * index / (2.0 * sigma * sigma))) /
            (System.Math.Sqrt(6.2831853071795862) * sigma) * wjPass.Divisor;
            int num5 = (int)System.Math.Round(num4);
            wjPass.Weights[index + num2] = num5;
            num3 += num5;
        }

        double num6 = wjPass.Divisor / (double)num3;
        for (index = 0; index < num1; ++index)
        {
            wjPass.Weights[index] = (int)System.Math.Round(wjPass.Weights[index] * num6);
        }

        return wjPass;
    }

    private static int ComputeDivisor(int width, int height)
    {
        return (int)(2147483647L / ((long)width * height * 255L));
    }

    private static int ComputeKernelSize(double sigma)
    {
        int num1 = (int)System.Math.Round(sigma * 2.0 * 2.0);
        if (num1 % 2 == 0)
        {
            ++num1;
        }

        if (num1 < 3)
        {
            num1 = 3;
        }

        return num1;
    }

    private sealed class ConvolutionKernel
    {
        public int Width;
        public int Height;
        public int[] Weights;
        public int Divisor;

        public ConvolutionKernel(int width, int height)
        {
            this.Width = width;
            this.Height = height;
            this.Weights = new int[this.Width * this.Height];
            this.Divisor = 1;
        }

        public void ProcessPixels(System.Drawing.Imaging.BitmapData data, byte[] source, byte[] target)
        {
            int pixelFormatSize = System.Drawing.Image.GetPixelFormatSize(data.PixelFormat) / 8;
            pq.dxq(data, source, WebAlvetor.WordGlue4.Rendering.Color.White);
            for (int index1 = 0; index1 < data.Height; ++index1)
            {
                for (int index2 = 0; index2 < data.Width; ++index2)
                {
                    for (int index3 = 0; index3 < pixelFormatSize; ++index3)
                    {
                        target[data.Stride * index1 + index2 * pixelFormatSize + index3] =
                        (byte)this.Convolve(source, index2, index1, data.Width, data.Height, data.Stride,
                        pixelFormatSize, index3);
                    }
                }
            }
        }

        private int Convolve(byte[] pixels, int x, int y, int width, int height, int stride, int bytesPerPixel, int channel)
        {
            long num1 = 0L;
            for (int index1 = 0; index1 < this.Height; ++index1)
            {
                for (int index2 = 0; index2 < this.Width; ++index2)
                {
                    int index3 = x + index2 - this.Width / 2;
                    int index4 = y + index1 - this.Height / 2;
                    int num2 = index3 < 0 ? 0 : index3 >= width ? width - 1 : index3;
                    int num3 = index4 < 0 ? 0 : index4 >= height ? height - 1 : index4;
                    int index5 = pixels[num3 * stride + num2 * bytesPerPixel + channel];
                    int num4 = this.Weights[this.Width * index1 + index2];
                    num1 += num4 * index5;
                }
            }

            return (int)(num1 / this.Divisor);
        }
    }
}
