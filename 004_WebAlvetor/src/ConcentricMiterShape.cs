/*
 * Sets up a ShapeType with concentric fill and miter joins, plus a path, connector locations and a
 * text box rectangle; it assigns no formulas, adjustment values or handles here.
 */
using BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes;
using BelnoNo.b2xtranslator.OfficeDrawing;

[OfficeShapeType(121)]
sealed class ConcentricMiterShape : ShapeType
{
	public ConcentricMiterShape()
	{
		this.ShapeConcentricFill = true;
		this.Joins = JoinStyle.miter;

		this.Path = StringTable.dtg( -1932994303 );
		this.ConnectorLocations = StringTable.dtg( -1933002159 );
		this.TextboxRectangle = StringTable.dtg( -1932994089 );
	}
}
