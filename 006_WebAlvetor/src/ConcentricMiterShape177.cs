/*
 * Shape type 177 definition: the constructor enables concentric fill, sets miter joins, and loads
 * the path, connector locations and text box rectangle from resource strings.
 */
using BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes;

[BelnoNo.b2xtranslator.OfficeDrawing.OfficeShapeType(177u)]
internal sealed class ConcentricMiterShape177 : ShapeType {
    public ConcentricMiterShape177() {
        this.ShapeConcentricFill = true;
        this.Joins = JoinStyle.miter;
        this.Path = ResourceStrings.GetString(-1833316391);
        this.ConnectorLocations = ResourceStrings.GetString(-1833326249);
        this.TextboxRectangle = ResourceStrings.GetString(-1833316379);
    }
}
