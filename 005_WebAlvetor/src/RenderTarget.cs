/*
 * Holds drawing state for one render: the current path, transform and clip, each a single field
 * read and replaced through its getter and setter, plus a list of layer images. The layer list
 * works as a one-slot stack, because pushing first removes and disposes whatever layer is on top.
 */
using System.Collections.Generic;
using WebAlvetor.WordGlue4;
using WebAlvetor.WordGlue4.Rendering;

internal sealed class RenderTarget
    {
        private GraphicsPath _path;
        private WebAlvetor.WordGlue4.Rendering.Transform _transform;
        private ShapeTransformSettings _clip;
        /// <summary>
        /// Public so callers can read it directly, but PushLayer keeps it at no more than one entry
        /// when it starts empty.
        /// </summary>
        public List<ImageBounds> Layers = new List<ImageBounds>();

        public RenderTarget()
        {
        }

        public GraphicsPath GetPath()
        {
            return _path;
        }

        public void SetPath(GraphicsPath path)
        {
            _path = path;
        }

        public WebAlvetor.WordGlue4.Rendering.Transform GetTransform()
        {
            return _transform;
        }

        public void SetTransform(WebAlvetor.WordGlue4.Rendering.Transform transform)
        {
            _transform = transform;
        }

        public ImageBounds PeekLayer()
        {
            // An empty list gives null instead of throwing, and PushLayer relies on that to tell
            // whether there is a layer to replace.
            if (Layers.Count <= 0) return null;
            return Layers[Layers.Count - 1];
        }

        public ShapeTransformSettings GetClip()
        {
            return _clip;
        }

        public void SetClip(ShapeTransformSettings clip)
        {
            _clip = clip;
        }

        /// <summary>
        /// Replaces rather than stacks. Any top layer is disposed through GetImage() and removed before
        /// the new one is added.
        /// </summary>
        public void PushLayer(System.Drawing.Bitmap bitmap, Rect clip)
        {
            if (PeekLayer() != null)
            {
                // The old layer's image is disposed here, so a caller still holding that
                // ImageBounds must not use its image afterwards.
                PeekLayer().GetImage().Dispose();
                Layers.RemoveAt(Layers.Count - 1);
            }
            Layers.Add(new ImageBounds(bitmap, clip));
        }
    }
