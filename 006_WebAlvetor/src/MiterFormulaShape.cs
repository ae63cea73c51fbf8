/*
 * Registers drawing shape type 58 with concentric fill and mitered joins. It fills the path, ten
 * formulas, adjustment values, connector sites, text box and one handle from the resource string
 * table. Nothing is computed here: each property holds the fetched string as is.
 */
using System.Collections.Generic;
using BelnoNo.b2xtranslator.OfficeDrawing;
using BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes;

[OfficeShapeType(58)]
internal sealed class MiterFormulaShape : ShapeType
{
  public MiterFormulaShape()
  {
    this.ShapeConcentricFill = true;
    this.Joins = ShapeType.JoinStyle.miter;
    this.Path = ResourceStrings.GetString(-1833361653);
    // Formulas are added in a fixed order, so each one's place in the list is its index.
    this.Formulas = new List<string>();
    this.Formulas.Add(ResourceStrings.GetString(-1833311230));
    this.Formulas.Add(ResourceStrings.GetString(-1833311402));
    this.Formulas.Add(ResourceStrings.GetString(-1833311376));
    this.Formulas.Add(ResourceStrings.GetString(-1833320049));
    this.Formulas.Add(ResourceStrings.GetString(-1833322421));
    this.Formulas.Add(ResourceStrings.GetString(-1833311051));
    this.Formulas.Add(ResourceStrings.GetString(-1833311064));
    this.Formulas.Add(ResourceStrings.GetString(-1833310871));
    this.Formulas.Add(ResourceStrings.GetString(-1833361865));
    this.Formulas.Add(ResourceStrings.GetString(-1833361727));
    this.AdjustmentValues = ResourceStrings.GetString(-1833361530);
    this.ConnectorLocations = ResourceStrings.GetString(-1833326249);
    this.TextboxRectangle = ResourceStrings.GetString(-1833361485);
    this.Handles = new List<ShapeType.Handle>();
    // The single handle is bounded along x only.
    ShapeType.Handle handle = new ShapeType.Handle()
    {
      position = ResourceStrings.GetString(-1833326145),
      xrange = ResourceStrings.GetString(-1833333957)
    };
    this.Handles.Add(handle);
  }
}
