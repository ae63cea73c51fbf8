/*
 * Shape type 130 definition: the constructor enables concentric fill, sets miter joins, and loads
 * the path, connector locations and text box rectangle from resource strings.
 */
using BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes;

[BelnoNo.b2xtranslator.OfficeDrawing.OfficeShapeType(130u)]
internal sealed class ConcentricMiterShape130 : ShapeType {
    public ConcentricMiterShape130() {
        this.ShapeConcentricFill = true;
        this.Joins = JoinStyle.miter;
        this.Path = ResourceStrings.GetString(-1833316453);
        this.ConnectorLocations = ResourceStrings.GetString(-1833317243);
        this.TextboxRectangle = ResourceStrings.GetString(-1833317037);
    }
}
