/*
 * Sets up drawing shape type 103 by copying strings from the resource table into ShapeType
 * properties: a path, forty-five formulas, adjustment values, connector sites and angles, a text
 * box and three handles. It differs from the other miter shapes here in turning concentric fill
 * off and in its handle set, two bounded along y and one along x. The constructor only assigns; no
 * value is checked or derived.
 */
using System.Collections.Generic;
using BelnoNo.b2xtranslator.OfficeDrawing;
using BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes;

[OfficeShapeType(103)]
internal sealed class MiterYRangeShape : ShapeType
{
  public MiterYRangeShape()
  {
    // Concentric fill is false here, while MiterConnectorShape, MiterFormulaShape, MiterRangeShape
    // and RoundJoinShape set it to true.
    this.ShapeConcentricFill = false;
    this.Joins = ShapeType.JoinStyle.miter;
    this.Path = ResourceStrings.GetString(-1833324355);
    // Forty-five entries are added in a fixed order; each one's index is its position, so
    // inserting or removing an Add shifts every later index.
    this.Formulas = new List<string>();
    // Same resource key as MiterRangeShape's first formula, and the third entry below shares its
    // key with RoundJoinShape's first formula.
    this.Formulas.Add(ResourceStrings.GetString(-1833332224));
    this.Formulas.Add(ResourceStrings.GetString(-1833332209));
    this.Formulas.Add(ResourceStrings.GetString(-1833332166));
    this.Formulas.Add(ResourceStrings.GetString(-1833324252));
    this.Formulas.Add(ResourceStrings.GetString(-1833324070));
    this.Formulas.Add(ResourceStrings.GetString(-1833323277));
    this.Formulas.Add(ResourceStrings.GetString(-1833324084));
    this.Formulas.Add(ResourceStrings.GetString(-1833333712));
    this.Formulas.Add(ResourceStrings.GetString(-1833322705));
    this.Formulas.Add(ResourceStrings.GetString(-1833324063));
    this.Formulas.Add(ResourceStrings.GetString(-1833324134));
    this.Formulas.Add(ResourceStrings.GetString(-1833324148));
    this.Formulas.Add(ResourceStrings.GetString(-1833324123));
    this.Formulas.Add(ResourceStrings.GetString(-1833324969));
    this.Formulas.Add(ResourceStrings.GetString(-1833324980));
    this.Formulas.Add(ResourceStrings.GetString(-1833324930));
    this.Formulas.Add(ResourceStrings.GetString(-1833325037));
    this.Formulas.Add(ResourceStrings.GetString(-1833323057));
    this.Formulas.Add(ResourceStrings.GetString(-1833325053));
    this.Formulas.Add(ResourceStrings.GetString(-1833325004));
    this.Formulas.Add(ResourceStrings.GetString(-1833335765));
    this.Formulas.Add(ResourceStrings.GetString(-1833335589));
    this.Formulas.Add(ResourceStrings.GetString(-1833325016));
    this.Formulas.Add(ResourceStrings.GetString(-1833324833));
    this.Formulas.Add(ResourceStrings.GetString(-1833324816));
    this.Formulas.Add(ResourceStrings.GetString(-1833324020));
    this.Formulas.Add(ResourceStrings.GetString(-1833323999));
    this.Formulas.Add(ResourceStrings.GetString(-1833323821));
    this.Formulas.Add(ResourceStrings.GetString(-1833324820));
    this.Formulas.Add(ResourceStrings.GetString(-1833334227));
    this.Formulas.Add(ResourceStrings.GetString(-1833324925));
    this.Formulas.Add(ResourceStrings.GetString(-1833323896));
    this.Formulas.Add(ResourceStrings.GetString(-1833324876));
    this.Formulas.Add(ResourceStrings.GetString(-1833324887));
    this.Formulas.Add(ResourceStrings.GetString(-1833324707));
    this.Formulas.Add(ResourceStrings.GetString(-1833324726));
    this.Formulas.Add(ResourceStrings.GetString(-1833324701));
    this.Formulas.Add(ResourceStrings.GetString(-1833324769));
    // This key is MiterRangeShape's second formula as well; here it sits at index 38.
    this.Formulas.Add(ResourceStrings.GetString(-1833333693));
    this.Formulas.Add(ResourceStrings.GetString(-1833324752));
    this.Formulas.Add(ResourceStrings.GetString(-1833324753));
    this.Formulas.Add(ResourceStrings.GetString(-1833323546));
    this.Formulas.Add(ResourceStrings.GetString(-1833324608));
    this.Formulas.Add(ResourceStrings.GetString(-1833323635));
    this.Formulas.Add(ResourceStrings.GetString(-1833323608));
    // Adjustment values, connector locations, connector angles and the text box each take one
    // resource string, not a list.
    this.AdjustmentValues = ResourceStrings.GetString(-1833324555);
    this.ConnectorLocations = ResourceStrings.GetString(-1833324566);
    this.ConnectorAngles = ResourceStrings.GetString(-1833324621);
    this.TextboxRectangle = ResourceStrings.GetString(-1833324632);
    // Handles keep the order they are added in: two bounded along y, then one along x.
    this.Handles = new List<ShapeType.Handle>();
    ShapeType.Handle handle1 = new ShapeType.Handle()
    {
      position = ResourceStrings.GetString(-1833335507),
      yrange = ResourceStrings.GetString(-1833325474)
    };
    this.Handles.Add(handle1);
    ShapeType.Handle handle2 = new ShapeType.Handle()
    {
      position = ResourceStrings.GetString(-1833325492),
      yrange = ResourceStrings.GetString(-1833325441)
    };
    this.Handles.Add(handle2);
    ShapeType.Handle handle3 = new ShapeType.Handle()
    {
      position = ResourceStrings.GetString(-1833325459),
      xrange = ResourceStrings.GetString(-1833325568)
    };
    this.Handles.Add(handle3);
  }
}
