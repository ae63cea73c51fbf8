/*
 * Declares shape type 122 with miter joins and no concentric fill, giving its path, connection
 * points and text box as coordinates and @-prefixed formula references.
 */
using BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes;
using BelnoNo.b2xtranslator.OfficeDrawing;

[OfficeShapeType(122)]
internal sealed class MiterPathShapeType : ShapeType
{
    public MiterPathShapeType()
    {
        ShapeConcentricFill = false;
        Joins = JoinStyle.miter;
        Path = "m@9@7 l@5@8@10@8@10@7@5@7e";
        ConnectorLocations = "0,10800;@0,@1;@5,@7;@9,@7;10800,10800;@10,10800;@6,@1";
        TextboxRectangle = "@5,@8,@10,@7";
    }
}
