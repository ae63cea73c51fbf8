/*
 * Defines a shape type with concentric fill and round joins, taking its path, three formulas,
 * adjustment values, connection points and two handles from the string table.
 */
using BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes;
using System.Collections.Generic;

#nullable disable
/// <summary>
/// The attribute registers this class under shape type id 19.
/// </summary>
[BelnoNo.b2xtranslator.OfficeDrawing.OfficeShapeType(19)]
internal sealed class ConcentricFillShapeType4 : ShapeType
{
    public ConcentricFillShapeType4()
    {
      ShapeConcentricFill = true;
      Joins = JoinStyle.round;
      Path = StringTable.cin( 301849990);
      Formulas = new List<string>();
      Formulas.Add(StringTable.cin( 301850262));
      Formulas.Add(StringTable.cin( 301850245));
      Formulas.Add(StringTable.cin( 301850578));
      AdjustmentValues = StringTable.cin( 301849899);
      ConnectorLocations = StringTable.cin( 301849870);
      Handles = new List<ShapeType.Handle>();
      ShapeType.Handle handle1 = new ShapeType.Handle();
      handle1.position = StringTable.cin( 301843180);
      handle1.polar = StringTable.cin( 301843168);
      Handles.Add(handle1);
      // Both handles use the same polar string and differ only in position.
      ShapeType.Handle handle2 = new ShapeType.Handle();
      handle2.position = StringTable.cin( 301843156);
      handle2.polar = StringTable.cin( 301843168);
      Handles.Add(handle2);
    }
}
