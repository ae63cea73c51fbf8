/*
 * Defines a drawing shape type registered under type number 122, setting its outline path,
 * connection points and text box area with mitered joins.
 */
using BelnoNo.b2xtranslator.OfficeDrawing;
using BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes;

[OfficeShapeType(122U)]
internal sealed class MiterShapeType : ShapeType
{
	public MiterShapeType()
	{
		ShapeConcentricFill = false;
		Joins = ShapeType.JoinStyle.miter;

		Path = "m0@13l@3@0nfem@4qfl@9@19m@24@12qx@27@23nfem@26qxem@11r@21l@19xem@19r@25r@15@16l@12r@12nfe";
		ConnectorLocations = "@11,0;@0,@10;@11,@16;@1,@10";
		TextboxRectangle = "@32,@38,@31,@37";
	}
}
