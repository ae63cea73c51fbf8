/*
 * Defines the shape type tagged 134 with a resource path, connector locations and a text box, and
 * turns concentric fill on. No formulas, adjustments or handles are set.
 */
using BelnoNo.b2xtranslator.OfficeDrawing;
using BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes;

[OfficeShapeType(134u)]
internal sealed class ConcentricShapeType : ShapeType
{
    public ConcentricShapeType()
    {
        ShapeConcentricFill = true;
        Joins = JoinStyle.miter;
        Path = ResourceStrings.GetString(-1833314688);
        ConnectorLocations = ResourceStrings.GetString(-1833326249);
        TextboxRectangle = ResourceStrings.GetString(-1833314522);
    }
}
