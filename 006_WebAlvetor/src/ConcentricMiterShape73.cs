/*
 * Shape type 73 definition: the constructor enables concentric fill, sets miter joins, and loads
 * the path, connector locations, connector angles and text box rectangle from resource strings.
 */
using BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes;

[BelnoNo.b2xtranslator.OfficeDrawing.OfficeShapeType(73u)]
internal sealed class ConcentricMiterShape73 : ShapeType {
    public ConcentricMiterShape73() {
        this.ShapeConcentricFill = true;
        this.Joins = JoinStyle.miter;
        this.Path = ResourceStrings.GetString(-1833306534);
        this.ConnectorLocations = ResourceStrings.GetString(-1833306415);
        this.ConnectorAngles = ResourceStrings.GetString(-1833306468);
        this.TextboxRectangle = ResourceStrings.GetString(-1833306437);
    }
}
