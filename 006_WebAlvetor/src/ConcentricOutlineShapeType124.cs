/// <summary>
/// Registers shape type 124 as a concentric-fill shape with mitered joins, taking its path,
/// connector locations and text box rectangle from resource strings.
/// </summary>
[BelnoNo.b2xtranslator.OfficeDrawing.OfficeShapeType(124u)]
internal sealed class ConcentricOutlineShapeType124 : BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes.ShapeType
{
    public ConcentricOutlineShapeType124()
    {
        ShapeConcentricFill = true;
        Joins = JoinStyle.miter;
        Path = ResourceStrings.GetString(-1833317046);
        ConnectorLocations = ResourceStrings.GetString(-1833326139);
        TextboxRectangle = ResourceStrings.GetString(-1833321297);
    }
}
