/*
 * Registers shape type 126 as a closed outline with concentric fill, mitred joins and an inset
 * text box.
 */
using BelnoNo.b2xtranslator.OfficeDrawing;

[OfficeShapeType(126)]
sealed class FilledPathShapeType : BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes.ShapeType
{
	public FilledPathShapeType()
	{
		this.ShapeConcentricFill = true;
		this.Joins = BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes.ShapeType.JoinStyle.miter;
		// Traces the corners of the 21600-unit square, closes back to the start, and the text box
		// sits 2700 inside every edge.
		this.Path = "m21600,21600l,21600,,,21600,,21600,xe";
		this.ConnectorLocations = "1";
		this.TextboxRectangle = "2700,2700,18900,18900";
	}
}
