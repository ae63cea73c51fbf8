/*
 * Renders a drop shadow for a render target's path and inserts it as a layer directly beneath the
 * top layer. The path is scaled, skewed and moved by the settings, filled in a single color into a
 * bitmap sized to its padded bounds, and blurred when the blur is non-zero.
 */
using System;
using WebAlvetor.WordGlue4.Rendering;
using Point = WebAlvetor.WordGlue4.Point;
using Rect = WebAlvetor.WordGlue4.Rect;

/// <summary>
/// ApplyShadow.
/// </summary>
internal sealed class ShadowEffect : NodeVisitorBase
{
	private GradientFillStyle settings;

	private ShadowEffect() { }

	public ShadowEffect(GradientFillStyle block) { this.settings = block; }

	public void Apply(RenderTarget target) {
		Transform transform = new Transform();
		transform.Scale(this.settings.btp, this.settings.btq);
		transform.Skew(this.settings.btm, this.settings.btn);

		// With the flag set and a clip present, the clip's rotation is added, so the shadow
		// direction follows that rotation.
		var angle = this.settings.bto && target.GetClip() != null ? this.settings.btk + target.GetClip().Rotation : this.settings.btk;

		// The angle is converted from degrees to radians; an angle of 90 with distance 5 gives
		// offsets of about 0 and 5.
		double offsetX = Math.Cos(angle * 0.0174532925199432958) * this.settings.btl;
		double offsetY = Math.Sin(angle * 0.0174532925199432958) * this.settings.btl;
		transform.Translate(offsetX, offsetY);

		GraphicsPath path = new GraphicsPath(target.GetPath());
		path.Transform(transform);
		// Bounds are padded by twice the blur value.
		Rect bounds = path.GetBounds(this.settings.btj * 2);

		var blur = this.settings.btj;
		Rect area = new Rect(new Point(), bounds.Size);
		// Shifts the path so its bounds start at the shadow bitmap's origin.
		path.Transform(new Transform(1, 0, 0, 1, -bounds.Position.X, -bounds.Position.Y));
		if (target.GetTransform() != null) {
			path.Transform(target.GetTransform());
			area = target.GetTransform().TransformBounds(area);
			var vector = target.GetTransform().TransformVector(new Point(blur, blur));
			// Blur becomes the length of the transformed (blur, blur) vector; an identity
			// transform with blur 3 gives about 4.24.
			blur = Math.Sqrt(vector.X * vector.X + vector.Y * vector.Y);
		}
		System.Drawing.Bitmap source, shadow;
		source = target.PeekLayer().GetImage();
		shadow = null;
		if (source != null)
		{
			System.Drawing.Color color = ColorConversion.ToGdiColor(this.settings.btr);
			System.Drawing.Size size = ColorConversion.ToGdiSize(area.Size);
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
					GaussianBlurFilter blurFilter = new GaussianBlurFilter(blur);
					RenderTarget blurTarget = new RenderTarget();
					blurTarget.Layers.Add(new ImageBounds(shadow, target.PeekLayer().GetBounds()));
					blurFilter.Apply(blurTarget);
				}
			}
		}
		// The layer is inserted even when no bitmap was made, and its image is then null.
		target.Layers.Insert(target.Layers.Count - 1, new ImageBounds(shadow, bounds));
	}
}
