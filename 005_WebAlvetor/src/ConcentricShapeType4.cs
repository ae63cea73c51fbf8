/*
 * Defines drawing shape type 125 with concentric fill on and miter joins. Its path, connector
 * locations and textbox rectangle are all read from StringTable entries.
 */
using BelnoNo.b2xtranslator.OfficeDrawing;
using BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes;
using BelnoNo.b2xtranslator.OpenXmlLib;
[OfficeShapeType(125u)]
internal sealed class ConcentricShapeType4 : ShapeType
{
    public ConcentricShapeType4()
    {
        this.ShapeConcentricFill = true;
        this.Joins = ShapeType.JoinStyle.miter;
        this.Path = StringTable.Get(301832953);
        this.ConnectorLocations = StringTable.Get(301832916);
        this.TextboxRectangle = StringTable.Get(301852139);
    }
}
