/*
 * Sets up drawing shape type 15: concentric fill, mitered joins, a path, two formulas, adjustment
 * values, connector sites and angles, a text box and one handle bounded along x, all read from the
 * resource string table.
 */
using System.Collections.Generic;
using BelnoNo.b2xtranslator.OfficeDrawing;
using BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes;

[OfficeShapeType(15)]
internal sealed class MiterRangeShape : ShapeType
{
  public MiterRangeShape()
  {
    this.ShapeConcentricFill = true;
    this.Joins = ShapeType.JoinStyle.miter;
    this.Path = ResourceStrings.GetString(-1833319096);
    this.Formulas = new List<string>();
    // Both formula keys here also appear in MiterYRangeShape's formula list, so the two shapes
    // share these formula strings.
    this.Formulas.Add(ResourceStrings.GetString(-1833332224));
    this.Formulas.Add(ResourceStrings.GetString(-1833333693));
    this.AdjustmentValues = ResourceStrings.GetString(-1833336706);
    this.ConnectorLocations = ResourceStrings.GetString(-1833319150);
    this.ConnectorAngles = ResourceStrings.GetString(-1833336779);
    this.TextboxRectangle = ResourceStrings.GetString(-1833336794);
    this.Handles = new List<ShapeType.Handle>();
    ShapeType.Handle handle = new ShapeType.Handle()
    {
      position = ResourceStrings.GetString(-1833333354),
      xrange = ResourceStrings.GetString(-1833336580)
    };
    this.Handles.Add(handle);
  }
}
