/// <summary>
/// Registers shape type 135 as a concentric-fill shape with mitered joins, taking its path,
/// connector locations and text box rectangle from resource strings.
/// </summary>
[BelnoNo.b2xtranslator.OfficeDrawing.OfficeShapeType(135u)]
internal sealed class ConcentricFillShapeType135 : BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes.ShapeType
{
    public ConcentricFillShapeType135()
    {
        ShapeConcentricFill = true;
        Joins = JoinStyle.miter;
        Path = ResourceStrings.GetString(-1833314601);
        ConnectorLocations = ResourceStrings.GetString(-1833326249);
        TextboxRectangle = ResourceStrings.GetString(-1833314583);
    }
}
