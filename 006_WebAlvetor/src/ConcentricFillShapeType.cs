/// <summary>
/// Describes shape type 74, the number the attribute ties to this class. The constructor sets
/// concentric fill, mitred joins, and path, connector and text-box geometry read from resource
/// strings.
/// </summary>
[BelnoNo.b2xtranslator.OfficeDrawing.OfficeShapeType(74u)]
internal sealed class ConcentricFillShapeType : BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes.ShapeType {
	//--- Constructors ---
	public ConcentricFillShapeType() {
		ShapeConcentricFill = true;
		Joins = JoinStyle.miter;
		Path = ResourceStrings.GetString(-1833318563);
		ConnectorLocations = ResourceStrings.GetString(-1833319393);
		ConnectorAngles = ResourceStrings.GetString(-1833336779);
		TextboxRectangle = ResourceStrings.GetString(-1833319213);
	}
}
