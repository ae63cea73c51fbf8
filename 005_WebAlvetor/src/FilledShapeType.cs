/*
 * Describes a drawing shape geometry registered under shape type 124, with concentric fill, miter
 * joins, and its path, connector locations and text box from the string table.
 */
using BelnoNo.b2xtranslator.OfficeDrawing;
using BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes;

[OfficeShapeType(124u)]
internal sealed class FilledShapeType : ShapeType
{
  public FilledShapeType()
  {
    ShapeConcentricFill = true;
    Joins = ShapeType.JoinStyle.miter;
    Path = StringTable.cin(301826534);
    ConnectorLocations = StringTable.cin(301852009);
    TextboxRectangle = StringTable.cin(301854723);
  }
}
