/*
 * Declares shape type 128 with concentric fill on, mitered joins, a multi-part outline path, four
 * connector points and a text box, in 21600-unit coordinates.
 */
using BelnoNo.b2xtranslator.OfficeDrawing;
using BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes;

[OfficeShapeType(128)]
sealed class ConcentricFillShapeType : ShapeType
{
    public ConcentricFillShapeType()
    {
        this.ShapeConcentricFill = true;
        this.Joins = ShapeType.JoinStyle.miter;

        this.Path = @"m21600,0qx0,21600l0@1qy21600,xem21600@2nfl21600@0qy0@2l0,21600effemnsl21600,21600l0,21600,,21600l,xns";
        this.ConnectorLocations = "10800,@5;@18,@19;10800,21600;@21,@22";
        this.TextboxRectangle = "@12,@12,@24,@24";
    }
}
