/*
 * Shape type 133 definition: the constructor enables concentric fill, sets miter joins, and loads
 * the path, connector locations, connector angles and text box rectangle from resource strings.
 */
using BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes;

[BelnoNo.b2xtranslator.OfficeDrawing.OfficeShapeType(133u)]
internal sealed class ConcentricMiterShape133 : ShapeType {
    public ConcentricMiterShape133() {
        this.ShapeConcentricFill = true;
        this.Joins = JoinStyle.miter;
        this.Path = ResourceStrings.GetString(-1833315478);
        this.ConnectorLocations = ResourceStrings.GetString(-1833315332);
        this.ConnectorAngles = ResourceStrings.GetString(-1833315402);
        this.TextboxRectangle = ResourceStrings.GetString(-1833315411);
    }
}
