/// <summary>
/// Declares Office shape type 122 as a single closed fixed path with four connection points and a
/// text box; it has no formulas, handles or adjustments.
/// </summary>
[BelnoNo.b2xtranslator.OfficeDrawing.OfficeShapeType(122u)]
internal sealed class ShapeGeometry122 : BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes.ShapeType
{
	public ShapeGeometry122()
	{
		base.ShapeConcentricFill = false;
		base.Joins = BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes.ShapeType.JoinStyle.miter;
		base.Path = "m577 7055v-6925h6125l899-131v7181h-7024xe";
		base.ConnectorLocations = "549,0;0,3578;549,7181;7023,3578";
		base.TextboxRectangle = "0,0,6576,7056";
	}
}
