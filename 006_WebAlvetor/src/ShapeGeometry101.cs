/// <summary>
/// Declares the geometry of Office shape type 101: a fixed path in the 21600-unit coordinate space,
/// four connector angles, and a text box inset 3600 units from each edge.
/// </summary>
[BelnoNo.b2xtranslator.OfficeDrawing.OfficeShapeType(101u)]
internal sealed class ShapeGeometry101 : BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes.ShapeType
{
	public ShapeGeometry101()
	{
		base.ShapeConcentricFill = false;
		base.Joins = BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes.ShapeType.JoinStyle.miter;
		base.Path = "m21600,at,,21600,21600,3600,21600,wa,,21600,21600,10800,,3600,,,,21600;at0,,21600,21600,3600,21600,,,,,wr,,21600,21600,10800,18000,3600,,;at,,21600,21600,,,3600,,wa,,21600,21600,18000,10800,,,,,e";
		base.ConnectorLocations = "10800,0;3600,8100,3600,13500;10800,21600,0,13500;18000,8100,21600,13500";
		base.ConnectorAngles = "270,180,90,0";
		base.TextboxRectangle = "3600,3600,18000,18000";
	}
}
