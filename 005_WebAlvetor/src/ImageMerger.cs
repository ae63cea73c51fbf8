/*
 * Flattens a render target's layers into one. The union of all layer bounds sizes a 32-bit ARGB
 * bitmap. Each layer image is drawn at its offset in that union and then disposed, and the merged
 * image replaces the list.
 */
using System;
using System.Drawing;
using WebAlvetor.WordGlue4;

internal sealed class ImageMerger : NodeVisitorBase
{
	public ImageMerger()
	{
	}

	public void Apply(RenderTarget target) // merge the images of all shapes into a single image
	{
		// Zero or one layer needs no merge, so the list is left unchanged.
		if (target.Layers.Count <= 1)
		{
			return;
		}

		// phase one - measure everything and count the images

		int imagecount = 0;
		Rect r;
		r = default(Rect);

		for (int i = 0; i < target.Layers.Count; i++)
		{
			var line = target.Layers[i];
			r = (i == 0 ? line.GetBounds() : Rect.Union(r, line.GetBounds()));

			if (ReferenceEquals(line.GetImage(), null) == false)
			{
				imagecount++;
			}
		}

		// phase two - allocate memory and draw image..

		Bitmap bitmap = null;

		// Layers without an image still widen the union. If no layer has an image, the single
		// layer gets a null bitmap with the union bounds.
		if (imagecount > 0)
		{
			bitmap = new Bitmap((int)Math.Round(r.Width), (int)Math.Round(r.Height), System.Drawing.Imaging.PixelFormat.Format32bppArgb);

			using (var g = Graphics.FromImage(bitmap))
			{
				for (int i = 0; i < target.Layers.Count; i++)
				{
					var line = target.Layers[i];

					if (line.GetImage() != null)
					{
						// Example: a union at (10, 20) and a layer at (30, 25) place that layer at
						// (20, 5) in the bitmap.
						Rect thisimage = line.GetBounds() - r.Position;
						thisimage.Round();
						g.DrawImage(line.GetImage(), new Rectangle((int)thisimage.X, (int)thisimage.Y, (int)thisimage.Width, (int)thisimage.Height));
						line.GetImage().Dispose();
					}
				}
			}
		}

		target.Layers.Clear();
		target.Layers.Add(new ImageBounds(bitmap, r));
	}
}
