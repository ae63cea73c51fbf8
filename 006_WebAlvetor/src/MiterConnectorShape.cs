/*
 * Registers drawing shape type 132 with concentric fill and mitered joins, reading its path,
 * connector sites, connector angles and text box from the resource string table; it sets no
 * formulas or handles.
 */
using BelnoNo.b2xtranslator.OfficeDrawing;
using BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes;

[OfficeShapeType(132)]
internal sealed class MiterConnectorShape : ShapeType
{
  public MiterConnectorShape()
  {
    this.ShapeConcentricFill = true;
    this.Joins = ShapeType.JoinStyle.miter;
    this.Path = ResourceStrings.GetString(-1833315794);
    this.ConnectorLocations = ResourceStrings.GetString(-1833315656);
    this.ConnectorAngles = ResourceStrings.GetString(-1833335811);
    this.TextboxRectangle = ResourceStrings.GetString(-1833315469);
  }
}
