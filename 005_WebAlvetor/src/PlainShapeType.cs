/*
 * Defines drawing shape type 123 with no concentric fill and miter joins. Its path, connector
 * locations and textbox rectangle are read from StringTable.
 */
using BelnoNo.b2xtranslator.OfficeDrawing;
using BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes;
using BelnoNo.b2xtranslator.OpenXmlLib;
[OfficeShapeType(123u)]
internal sealed class PlainShapeType : ShapeType
{
    public PlainShapeType()
    {
        this.ShapeConcentricFill = false;
        this.Joins = ShapeType.JoinStyle.miter;
        this.Path = StringTable.Get(301827108);
        this.ConnectorLocations = StringTable.Get(301852009);
        this.TextboxRectangle = StringTable.Get(301854723);
    }
}
