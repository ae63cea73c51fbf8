/*
 * Registers shape type 132 with concentric fill and mitered joins, and takes its path, connector
 * locations, connector angles and text box rectangle from StringTable entries.
 */
using BelnoNo.b2xtranslator.OfficeDrawing;
using BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes;

[OfficeShapeType(132)]
internal sealed class ConcentricFillShape : ShapeType {
    public ConcentricFillShape() {
        ShapeConcentricFill = true;
        Joins = JoinStyle.miter;
        Path = StringTable.Get(-1933000408);
        ConnectorLocations = StringTable.Get(-1933000258);
        ConnectorAngles = StringTable.Get(-1933012741);
        TextboxRectangle = StringTable.Get(-1933000587);
    }
}
