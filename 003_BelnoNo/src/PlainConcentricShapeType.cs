/*
 * Defines shape type 128 with concentric fill and mitered joins, with path, connector locations
 * and text box taken from StringTable; it sets no formulas, adjustments or handles.
 */
using BelnoNo.b2xtranslator.OfficeDrawing;
using BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes;

[OfficeShapeType(128)]
internal sealed class PlainConcentricShapeType
 : ShapeType {
 public PlainConcentricShapeType()
  : base() {
  ShapeConcentricFill = true;
  Joins = ShapeType.JoinStyle.miter;
  Path = StringTable.ajq(1755561034);
  ConnectorLocations = StringTable.ajq(1755559967);
  TextboxRectangle = StringTable.ajq(1755561068);
 }
}
