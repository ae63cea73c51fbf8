/*
 * Defines a shape type with miter joins and no concentric fill. Its path, seventeen formulas,
 * adjustment values, connection points, text box rectangle and one handle all come from the string
 * table.
 */
using BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes;
using System.Collections.Generic;

#nullable disable
/// <summary>
/// The attribute registers this class under shape type id 57.
/// </summary>
[BelnoNo.b2xtranslator.OfficeDrawing.OfficeShapeType(57)]
internal sealed class OvalShapeType : ShapeType
{
    public OvalShapeType()
    {
      ShapeConcentricFill = false;
      Joins = JoinStyle.miter;
      Path = StringTable.cin( 301840449);
      Formulas = new List<string>();
      Formulas.Add(StringTable.cin( 301850284));
      Formulas.Add(StringTable.cin( 301840856));
      Formulas.Add(StringTable.cin( 301840842));
      Formulas.Add(StringTable.cin( 301840817));
      Formulas.Add(StringTable.cin( 301840797));
      Formulas.Add(StringTable.cin( 301840782));
      Formulas.Add(StringTable.cin( 301840760));
      Formulas.Add(StringTable.cin( 301840741));
      Formulas.Add(StringTable.cin( 301840730));
      Formulas.Add(StringTable.cin( 301840711));
      Formulas.Add(StringTable.cin( 301858057));
      Formulas.Add(StringTable.cin( 301840692));
      Formulas.Add(StringTable.cin( 301840678));
      Formulas.Add(StringTable.cin( 301840652));
      Formulas.Add(StringTable.cin( 301842170));
      Formulas.Add(StringTable.cin( 301842147));
      Formulas.Add(StringTable.cin( 301845735));
      AdjustmentValues = StringTable.cin( 301844469);
      ConnectorLocations = StringTable.cin( 301852009);
      TextboxRectangle = StringTable.cin( 301854723);
      Handles = new List<ShapeType.Handle>();
      // The single handle sets a position and an x range but no polar value.
      ShapeType.Handle handle = new ShapeType.Handle();
      handle.position = StringTable.cin( 301851923);
      handle.xrange = StringTable.cin( 301842120);
      Handles.Add(handle);
    }
}
