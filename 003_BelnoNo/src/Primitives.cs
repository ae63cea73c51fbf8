/*
 * Declares two shape types, 58 and 187, both with concentric fill and mitered joins; their path,
 * formula, adjustment, connector and text box strings come from StringTable by key. They share the
 * same connector locations key and an identical single handle. The four formula keys of type 187
 * are all among the ten of type 58.
 */
using BelnoNo.b2xtranslator.OfficeDrawing;
using BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes;

[OfficeShapeType(58)]
internal sealed class ConcentricFillShapeType
 : ShapeType {
 public ConcentricFillShapeType()
  : base() {
  ShapeConcentricFill = true;
  Joins = BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes.ShapeType.JoinStyle.miter;
  Path = StringTable.ajq(1755542029);

  Formulas = new System.Collections.Generic.List<string>();
  Formulas.Add(StringTable.ajq(1755547908));
  Formulas.Add(StringTable.ajq(1755549264));
  Formulas.Add(StringTable.ajq(1755549302));
  Formulas.Add(StringTable.ajq(1755557001));
  Formulas.Add(StringTable.ajq(1755567437));
  Formulas.Add(StringTable.ajq(1755548083));
  Formulas.Add(StringTable.ajq(1755548078));
  Formulas.Add(StringTable.ajq(1755547759));
  Formulas.Add(StringTable.ajq(1755542321));
  Formulas.Add(StringTable.ajq(1755542471));

  AdjustmentValues = StringTable.ajq(1755542144);
  ConnectorLocations = StringTable.ajq(1755563089);
  // This text box key is the same one ArrowShapeType uses; type 187 uses a different one.
  TextboxRectangle = StringTable.ajq(1755542197);

  Handles = new System.Collections.Generic.List<BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes.ShapeType.Handle>();
  Handle h = new Handle();
  h.position = StringTable.ajq(1755563193);
  h.xrange = StringTable.ajq(1755571773);
  Handles.Add(h);
 }
}

[OfficeShapeType(187)]
internal sealed class FourFormulaConcentricShapeType
 : ShapeType {
 public FourFormulaConcentricShapeType()
  : base() {
  ShapeConcentricFill = true;
  Joins = BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes.ShapeType.JoinStyle.miter;
  Path = StringTable.ajq(1755542443);

  // Only four formulas, added in a different order than the same keys appear in type 58.
  Formulas = new System.Collections.Generic.List<string>();
  Formulas.Add(StringTable.ajq(1755547908));
  Formulas.Add(StringTable.ajq(1755547759));
  Formulas.Add(StringTable.ajq(1755557001));
  Formulas.Add(StringTable.ajq(1755548083));

  AdjustmentValues = StringTable.ajq(1755542122);
  ConnectorLocations = StringTable.ajq(1755563089);
  TextboxRectangle = StringTable.ajq(1755542047);

  Handles = new System.Collections.Generic.List<BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes.ShapeType.Handle>();
  // As in type 58, there is one handle with a position and an x range but no y range.
  Handle h = new Handle();
  h.position = StringTable.ajq(1755563193);
  h.xrange = StringTable.ajq(1755571773);
  Handles.Add(h);
 }
}
