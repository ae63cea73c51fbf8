/*
 * Registers shape type 183 and fills in its geometry: no concentric fill, mitered joins, a path,
 * twenty-one formulas, adjustment defaults, a text box rectangle and one drag handle. Each
 * geometry string is fetched from StringTable by numeric key.
 */
using BelnoNo.b2xtranslator.OfficeDrawing;
using BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes;

[OfficeShapeType(183)]
internal sealed class ArrowShapeType
 : ShapeType {
 public ArrowShapeType()
  : base() {
  ShapeConcentricFill = false;
  Joins = BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes.ShapeType.JoinStyle.miter;
  Path = StringTable.ajq(1755543507);

  // A new list is assigned rather than appended to, so the entries added here, in this order, are
  // all the formulas this shape holds.
  Formulas = new System.Collections.Generic.List<string>();
  Formulas.Add(StringTable.ajq(1755543042));
  Formulas.Add(StringTable.ajq(1755543100));
  Formulas.Add(StringTable.ajq(1755543249));
  Formulas.Add(StringTable.ajq(1755543286));
  Formulas.Add(StringTable.ajq(1755543264));
  Formulas.Add(StringTable.ajq(1755543194));
  Formulas.Add(StringTable.ajq(1755543220));
  Formulas.Add(StringTable.ajq(1755543214));
  Formulas.Add(StringTable.ajq(1755542851));
  Formulas.Add(StringTable.ajq(1755542909));
  Formulas.Add(StringTable.ajq(1755542807));
  Formulas.Add(StringTable.ajq(1755542788));
  Formulas.Add(StringTable.ajq(1755542833));
  Formulas.Add(StringTable.ajq(1755542828));
  Formulas.Add(StringTable.ajq(1755542983));
  Formulas.Add(StringTable.ajq(1755564782));
  Formulas.Add(StringTable.ajq(1755564714));
  Formulas.Add(StringTable.ajq(1755564355));
  Formulas.Add(StringTable.ajq(1755543026));
  Formulas.Add(StringTable.ajq(1755571160));
  Formulas.Add(StringTable.ajq(1755564928));

  AdjustmentValues = StringTable.ajq(1755573821);
  TextboxRectangle = StringTable.ajq(1755542197);

  // The single handle gets a position and an x range but no y range.
  Handles = new System.Collections.Generic.List<BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes.ShapeType.Handle>();
  Handle h = new Handle();
  h.position = StringTable.ajq(1755563193);
  h.xrange = StringTable.ajq(1755543019);
  Handles.Add(h);
 }
}
