/*
 * Shape type 128 definition: the constructor enables concentric fill, sets miter joins, and loads
 * the path, connector locations and text box rectangle from resource strings.
 */
using BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes;

[BelnoNo.b2xtranslator.OfficeDrawing.OfficeShapeType(128u)]
internal sealed class ConcentricMiterShape128 : ShapeType {
    public ConcentricMiterShape128() {
        this.ShapeConcentricFill = true;
        this.Joins = JoinStyle.miter;
        this.Path = ResourceStrings.GetString(-1833316020);
        this.ConnectorLocations = ResourceStrings.GetString(-1833315047);
        this.TextboxRectangle = ResourceStrings.GetString(-1833315990);
    }
}
