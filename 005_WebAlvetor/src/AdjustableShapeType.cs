/*
 * Describes a drawing shape geometry registered under shape type 55. The constructor turns off
 * concentric fill, uses miter joins, and fills in the path, three formulas, adjustment values,
 * connector locations and angles, the text box rectangle and one handle, all read from the string
 * table.
 */
using System.Collections.Generic;
using BelnoNo.b2xtranslator.OfficeDrawing;
using BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes;

[OfficeShapeType(55u)]
internal sealed class AdjustableShapeType : ShapeType
{
  public AdjustableShapeType()
  {
    ShapeConcentricFill = false;
    Joins = ShapeType.JoinStyle.miter;
    Path = StringTable.cin(301846298);
    Formulas = new List<string>();
    Formulas.Add(StringTable.cin(301850284));
    Formulas.Add(StringTable.cin(301845735));
    Formulas.Add(StringTable.cin(301842671));
    AdjustmentValues = StringTable.cin(301845714);
    ConnectorLocations = StringTable.cin(301845702);
    ConnectorAngles = StringTable.cin(301845657);
    TextboxRectangle = StringTable.cin(301845642);
    Handles = new List<ShapeType.Handle>();
    // Only position and xrange are set on this single handle; its other members keep their
    // defaults.
    ShapeType.Handle handle = new ShapeType.Handle();
    handle.position = StringTable.cin(301842746);
    handle.xrange = StringTable.cin(301845584);
    Handles.Add(handle);
  }
}
