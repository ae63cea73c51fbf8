/*
 * Registers shape type 101 through the OfficeShapeType attribute, with no concentric fill and
 * mitered joins, and sets its path, connector locations, connector angles and text box rectangle.
 */
using BelnoNo.b2xtranslator.OfficeDrawing;
using BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes;
using BelnoNo.b2xtranslator.StructuredStorage.Common;

[OfficeShapeType(101)]
internal sealed class BasicShapeType : ShapeType {
	public BasicShapeType() {
		ShapeConcentricFill = false;
		Joins = JoinStyle.miter;
		Path =  jr.cin(301812209);
		ConnectorLocations =  jr.cin(301812095);
		ConnectorAngles =  jr.cin(301857957);
		TextboxRectangle =  jr.cin(301812038);
	}
}
