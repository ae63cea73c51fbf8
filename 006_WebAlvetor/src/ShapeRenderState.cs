/*
 * Mutable holder added to PlaceholderShape for a shape's geometry, offsets, extents, four insets,
 * flip flag, shadow offsets and blur, opacity and tint.
 */
using WebAlvetor.WordGlue4.Rendering;

internal sealed class ShapeRenderState : PlaceholderShape {
    public AnchorPosition geometry;
    public double offsetX;
    public double offsetY;
    public double extentX;
    public double extentY;
    public double insetLeft;
    public double insetTop;
    public double insetRight;
    public double insetBottom;
    public bool isFlipped;
    public double shadowOffsetX;
    public double shadowOffsetY;
    public double shadowBlur;
    public double opacity;
    public Color tint;
}
