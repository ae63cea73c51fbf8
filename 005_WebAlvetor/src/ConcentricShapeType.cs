using BelnoNo.b2xtranslator.OfficeDrawing;
using BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes;

/// <summary>
/// The Office drawing shape type 132, drawn with a concentric fill
/// </summary>
[OfficeShapeType(132u)]
internal sealed class ConcentricShapeType : ShapeType
{
	public ConcentricShapeType()
	{
		// A concentric fill shrinks the fill toward the shape's centre.
		ShapeConcentricFill = true;
		Joins = JoinStyle.miter;
		// The geometry strings come from the string table by numeric key.
		Path = StringTable.Get(301833858);
		ConnectorLocations = StringTable.Get(301833748);
		ConnectorAngles = StringTable.Get(301846353);
		TextboxRectangle = StringTable.Get(301834207);
	}
}
