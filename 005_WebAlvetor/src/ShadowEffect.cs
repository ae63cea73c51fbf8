using System;
using WebAlvetor.WordGlue4.Rendering;
using Point = WebAlvetor.WordGlue4.Point;
using Rect = WebAlvetor.WordGlue4.Rect;

/// <summary>
/// ApplyShadow.
/// </summary>
internal sealed class ShadowEffect : ImageFilter
{
	private AppendixBlock settings;

	private ShadowEffect() { }

	public ShadowEffect(AppendixBlock block) { this.settings = block; }

	public void Apply(RenderTarget target) {
		Transform transform = new Transform();
		transform.Scale(this.settings.bec, this.settings.bed);
		transform.Skew(this.settings.bdz, this.settings.bea);

		var angle = this.settings.beb && target.fbv() != null ? this.settings.bdx + target.fbv().evd : this.settings.bdx;

		// Converts degrees to radians; for example, 90 degrees gives an offset of (0, distance).
		double offsetX = Math.Cos(angle * 0.0174532925199432958) * this.settings.bdy;
		double offsetY = Math.Sin(angle * 0.0174532925199432958) * this.settings.bdy;
		transform.Translate(offsetX, offsetY);

		GraphicsPath path = new GraphicsPath(target.fbq());
		path.Transform(transform);
		// The bounds are widened by twice the blur value so that the blurred edge still fits
		// inside the bitmap.
		Rect bounds = path.GetBounds(this.settings.bdw * 2);

		var blur = this.settings.bdw;
		Rect area = new Rect(new Point(), bounds.Size);
		// Moves the path to the origin so that it fills the shadow bitmap from (0,0); the bounds
		// keep the placement.
		path.Transform(new Transform(1, 0, 0, 1, -bounds.Position.X, -bounds.Position.Y));
		if (target.fbs() != null) {
			path.Transform(target.fbs());
			area = target.fbs().TransformBounds(area);
			var vector = target.fbs().TransformVector(new Point(blur, blur));
			// The blur radius is scaled by the length of the transformed (blur, blur) vector, so
			// that it matches the device transform.
			blur = Math.Sqrt(vector.X * vector.X + vector.Y * vector.Y);
		}
		System.Drawing.Bitmap source, shadow;
		source = target.fbu().ehs();
		shadow = null;
		if (source != null)
		{
			System.Drawing.Color color = ColorConversion.ToGdiColor(this.settings.bee);
			System.Drawing.Size size = ColorConversion.ToGdiSize(area.Size);
			// A zero-sized area leaves the shadow null, and an image with a null bitmap is still
			// inserted below.
			if (size.Width > 0 && size.Height > 0)
			{
				shadow = new System.Drawing.Bitmap(size.Width, size.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
				shadow.SetResolution(source.HorizontalResolution, source.VerticalResolution);
				using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(shadow))
				{
					using (System.Drawing.Drawing2D.GraphicsPath gdiPath = ColorConversion.ToGdiPath(path))
					{
						graphics.FillPath(new System.Drawing.SolidBrush(color), gdiPath);
					}
				}
				if (!AngleMath.AreNearlyEqual(blur, 0)) {
					m blurFilter = new m(blur);
					RenderTarget blurTarget = new RenderTarget();
					blurTarget.fbo.Add(new ShapeImage(shadow, target.fbu().ehu()));
					blurFilter.__na19f4823d8d7fefb2b170772(blurTarget);
				}
			}
		}
		// The shadow is inserted before the last item so that it is drawn beneath the shape.
		target.fbo.Insert(target.fbo.Count - 1, new ShapeImage(shadow, bounds));
	}
}
