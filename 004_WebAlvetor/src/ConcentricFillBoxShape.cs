/*
 * Registers shape type 177 with concentric fill and mitered joins, and takes its path, connector
 * locations and text box rectangle from StringTable entries.
 */
using BelnoNo.b2xtranslator.OfficeDrawing;
using BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes;

[OfficeShapeType(177)]
internal sealed class ConcentricFillBoxShape : ShapeType {
    public ConcentricFillBoxShape() {
        ShapeConcentricFill = true;
        Joins = JoinStyle.miter;
        Path = StringTable.Get(-1932993313);
        ConnectorLocations = StringTable.Get(-1933002159);
        TextboxRectangle = StringTable.Get(-1932993309);
    }
}
