/*
 * Sets up drawing shape type 19 with concentric fill and round joins, taking the path, three
 * formulas, adjustment values, connector sites and two polar handles from the resource table;
 * unlike the miter shapes here it sets no text box rectangle and no connector angles.
 */
using System.Collections.Generic;
using BelnoNo.b2xtranslator.OfficeDrawing;
using BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes;

[OfficeShapeType(19)]
internal sealed class RoundJoinShape : ShapeType
{
  public RoundJoinShape()
  {
    this.ShapeConcentricFill = true;
    this.Joins = ShapeType.JoinStyle.round;
    this.Path = ResourceStrings.GetString(-1833332438);
    this.Formulas = new List<string>();
    this.Formulas.Add(ResourceStrings.GetString(-1833332166));
    this.Formulas.Add(ResourceStrings.GetString(-1833332183));
    this.Formulas.Add(ResourceStrings.GetString(-1833331842));
    this.AdjustmentValues = ResourceStrings.GetString(-1833332345);
    this.ConnectorLocations = ResourceStrings.GetString(-1833332318);
    this.Handles = new List<ShapeType.Handle>();
    // Both handles use the same polar string key but different position keys.
    ShapeType.Handle handle1 = new ShapeType.Handle()
    {
      position = ResourceStrings.GetString(-1833333184),
      polar = ResourceStrings.GetString(-1833333172)
    };
    this.Handles.Add(handle1);
    ShapeType.Handle handle2 = new ShapeType.Handle()
    {
      position = ResourceStrings.GetString(-1833333128),
      polar = ResourceStrings.GetString(-1833333172)
    };
    this.Handles.Add(handle2);
  }
}
