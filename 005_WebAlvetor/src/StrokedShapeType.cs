/*
 * Defines the geometry of the office drawing shape type numbered 91 in the attribute. The
 * constructor sets miter joins and no concentric fill. It then fills in the path, nine formulas,
 * adjustment values, connector locations and angles, and the text box rectangle from string-table
 * entries, and adds a single handle with a position and x and y ranges.
 */
using BelnoNo.b2xtranslator.OfficeDrawing;
using Shapetypes = BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes;

[OfficeShapeType(91)]
internal sealed class StrokedShapeType : Shapetypes.ShapeType
{
  public StrokedShapeType()
  {
    this.ShapeConcentricFill = false;
    this.Joins = Shapetypes.ShapeType.JoinStyle.miter;
    this.Path = StringTable.cin(301843144);
    this.Formulas = new System.Collections.Generic.List<string>();
    this.Formulas.Add(StringTable.cin(301843058));
    this.Formulas.Add(StringTable.cin(301843040));
    this.Formulas.Add(StringTable.cin(301843030));
    this.Formulas.Add(StringTable.cin(301843004));
    this.Formulas.Add(StringTable.cin(301842985));
    this.Formulas.Add(StringTable.cin(301842962));
    this.Formulas.Add(StringTable.cin(301843455));
    this.Formulas.Add(StringTable.cin(301843429));
    this.Formulas.Add(StringTable.cin(301843410));
    this.AdjustmentValues = StringTable.cin(301843388);
    this.ConnectorLocations = StringTable.cin(301843365);
    this.ConnectorAngles = StringTable.cin(301843325);
    this.TextboxRectangle = StringTable.cin(301843311);
    this.Handles = new System.Collections.Generic.List<Shapetypes.ShapeType.Handle>();
    Shapetypes.ShapeType.Handle handle = new Shapetypes.ShapeType.Handle();
    handle.position = StringTable.cin(301850155);
    handle.xrange = StringTable.cin(301843269);
    handle.yrange = StringTable.cin(301843255);
    this.Handles.Add(handle);
  }
}
