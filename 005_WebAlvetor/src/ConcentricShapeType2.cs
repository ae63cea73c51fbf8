/*
 * Defines a drawing shape type with concentric fill and mitered joins, whose path, four connection
 * points and text box are placed by computed values referenced as @n.
 */
using BelnoNo.b2xtranslator.OfficeDrawing;
using BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes;

[OfficeShapeType(0x49)]
internal sealed class ConcentricShapeType2 : ShapeType
{
	public ConcentricShapeType2()
	{
		this.ShapeConcentricFill = true;
		this.Joins = JoinStyle.miter;
		this.Path = "m0@2qy0@7l0@3qx@2,0l@6,0qz@1,0l@3,0qy21600@3l21600@6qx@1,21600l@7,21600qy0@6e";
		this.ConnectorLocations = "@1,0;0,@10;@1,21600;21600,@11";
		this.ConnectorAngles = "270,180,90,0";
		this.TextboxRectangle = "@8,@8,@9,@9";
	}
}
