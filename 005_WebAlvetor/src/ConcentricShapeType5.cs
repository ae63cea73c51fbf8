/*
 * Registers shape type 74 through the OfficeShapeType attribute, with concentric fill and mitered
 * joins, and sets its path, connector locations, connector angles and text box rectangle.
 */
using BelnoNo.b2xtranslator.OfficeDrawing;
using BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes;
using BelnoNo.b2xtranslator.StructuredStorage.Common;

[OfficeShapeType(74)]
internal sealed class ConcentricShapeType5 : ShapeType {
	public ConcentricShapeType5() {
		ShapeConcentricFill = true;
		Joins = JoinStyle.miter;
		Path =  jr.cin(301829105);
		ConnectorLocations =  jr.cin(301828275);
		ConnectorAngles =  jr.cin(301845657);
		TextboxRectangle =  jr.cin(301828223);
	}
}
