/*
 * Applies a ShapeTransformSettings transform to the last layer of a RenderTarget. It transforms
 * that layer's bounds, the target's path when there is one, and the layer's image when there is
 * one. Nothing changes when there are no settings, no layers, or when the transform built for the
 * layer's bounds is the identity.
 */
using System;
using System.Linq;
using WebAlvetor.WordGlue4;
using WebAlvetor.WordGlue4.Rendering;
using System.Drawing;
using System.Drawing.Imaging;
using PixelFormat = System.Drawing.Imaging.PixelFormat;
using Bitmap = System.Drawing.Bitmap;

internal sealed class TransformFilter : NodeVisitorBase
{
    private ShapeTransformSettings settings;
    private TransformFilter()
    {
    }

    public TransformFilter(ShapeTransformSettings container)
    {
        settings = container;
    }

    public void Apply(RenderTarget context)
    {
        if (settings == null)
        {
            return;
        }
        if (context.Layers.Count < 1)
        {
            return;
        }
        ImageBounds shape = context.Layers[context.Layers.Count - 1];
        // Each geometry gets a transform built from its own bounds: the path and the image below
        // build their own transforms instead of reusing shapeM.
        global::WebAlvetor.WordGlue4.Rendering.Transform shapeM = settings.CreateTransform(shape.GetBounds());
        if (shapeM.IsIdentity)
        {
            return;
        }
        global::WebAlvetor.WordGlue4.Rect r = shapeM.TransformBounds(shape.GetBounds());
        shape.SetBounds(r);
        if (context.GetPath() != null)
        {
            Rect r1 = context.GetPath().GetBounds(0d);
            Transform zm = settings.CreateTransform(r1);                
            context.SetPath(new GraphicsPath(context.GetPath()));
            context.GetPath().Transform(zm);
        }
        if (shape.GetImage() != null)
        {                
            // The image is transformed in its own pixel space, starting at 0,0.
            Rect baseimageb = new Rect(0d, 0d, shape.GetImage().Width, shape.GetImage().Height);
            Transform M2 = settings.CreateTransform(baseimageb);                
            Rect r2 = M2.TransformBounds(baseimageb);
            // Translating by the transformed corner moves the result to the new bitmap's origin.
            // For example, a rotation that maps the image to X = -20 shifts everything right by
            // 20.
            M2.Translate(-r2.X, -r2.Y);
            // The size rounds the transformed width and height to whole pixels. ARGB keeps any
            // area not covered by the drawn image transparent.
            Bitmap bi = new Bitmap((int)Math.Round(r2.Width), (int)Math.Round(r2.Height), PixelFormat.Format32bppArgb);
            using (Graphics g = Graphics.FromImage(bi))
            {
                g.Transform = ColorConversion.ToGdiMatrix(M2, 1D);
                g.DrawImage(shape.GetImage(), new RectangleF(0f, 0f, shape.GetImage().Width, shape.GetImage().Height));
                // The previous image is disposed here and replaced below, so no caller should keep
                // using the old reference.
                shape.GetImage().Dispose();
            }
            shape.SetImage(bi);
        }
    }
}
