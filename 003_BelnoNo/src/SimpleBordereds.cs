/*
 * Declares shape types 182 and 89, both without concentric fill and with mitered joins, each
 * geometry string taken from StringTable by key. Unlike the other shape types in these files, each
 * also sets connector angles and two handles. The two types use the same handle position keys,
 * with the first handle limited only in x and the second in both x and y. Their ranges, formulas,
 * paths and other strings differ.
 */
using BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes;
using BelnoNo.b2xtranslator.OfficeDrawing;

[OfficeShapeType(182)]
internal sealed class OutlinedConcentricShapeType
 : ShapeType {
 public OutlinedConcentricShapeType()
  : base() {
  ShapeConcentricFill = false;
  Joins = ShapeType.JoinStyle.miter;
  Path = StringTable.ajq(1755551334);

  // Eighteen formulas replace any earlier list, and several of these keys also appear in
  // ArrowShapeType's list.
  Formulas = new System.Collections.Generic.List<string>();
  Formulas.Add(StringTable.ajq(1755571160));
  Formulas.Add(StringTable.ajq(1755571146));
  Formulas.Add(StringTable.ajq(1755568445));
  Formulas.Add(StringTable.ajq(1755564928));
  Formulas.Add(StringTable.ajq(1755565645));
  Formulas.Add(StringTable.ajq(1755551429));
  Formulas.Add(StringTable.ajq(1755551485));
  Formulas.Add(StringTable.ajq(1755551381));
  Formulas.Add(StringTable.ajq(1755551373));
  Formulas.Add(StringTable.ajq(1755551394));
  Formulas.Add(StringTable.ajq(1755551066));
  Formulas.Add(StringTable.ajq(1755551092));
  Formulas.Add(StringTable.ajq(1755551073));
  Formulas.Add(StringTable.ajq(1755551006));
  Formulas.Add(StringTable.ajq(1755564355));
  Formulas.Add(StringTable.ajq(1755551031));
  Formulas.Add(StringTable.ajq(1755551009));
  Formulas.Add(StringTable.ajq(1755551195));

  AdjustmentValues = StringTable.ajq(1755551221);
  ConnectorLocations = StringTable.ajq(1755551200);
  ConnectorAngles = StringTable.ajq(1755573555);
  TextboxRectangle = StringTable.ajq(1755551115);

  Handles = new System.Collections.Generic.List<BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes.ShapeType.Handle>();
  Handle h0 = new Handle();
  h0.position = StringTable.ajq(1755570320);
  h0.xrange = StringTable.ajq(1755551146);
  Handles.Add(h0);
  // Within this type, only this second handle is given a y range as well as an x range.
  Handle h1 = new Handle();
  h1.position = StringTable.ajq(1755570355);
  h1.xrange = StringTable.ajq(1755550814);
  h1.yrange = StringTable.ajq(1755550799);
  Handles.Add(h1);
 }
}

[OfficeShapeType(89)]
internal sealed class HandledConcentricShapeType
 : ShapeType {
 public HandledConcentricShapeType()
  : base() {
  ShapeConcentricFill = false;
  Joins = ShapeType.JoinStyle.miter;
  Path = StringTable.ajq(1755550836);

  Formulas = new System.Collections.Generic.List<string>();
  // Thirteen formulas; this type shares no formula key with type 182.
  Formulas.Add(StringTable.ajq(1755578118));
  Formulas.Add(StringTable.ajq(1755578121));
  Formulas.Add(StringTable.ajq(1755578172));
  Formulas.Add(StringTable.ajq(1755570501));
  Formulas.Add(StringTable.ajq(1755570547));
  Formulas.Add(StringTable.ajq(1755570542));
  Formulas.Add(StringTable.ajq(1755570456));
  Formulas.Add(StringTable.ajq(1755570486));
  Formulas.Add(StringTable.ajq(1755570468));
  Formulas.Add(StringTable.ajq(1755570642));
  Formulas.Add(StringTable.ajq(1755570271));
  Formulas.Add(StringTable.ajq(1755551528));
  Formulas.Add(StringTable.ajq(1755550770));

  AdjustmentValues = StringTable.ajq(1755550764);
  ConnectorLocations = StringTable.ajq(1755550918);
  ConnectorAngles = StringTable.ajq(1755550876);
  TextboxRectangle = StringTable.ajq(1755550908);

  Handles = new System.Collections.Generic.List<BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes.ShapeType.Handle>();
  // The two handle positions are the same as in type 182, but each range key differs.
  Handle h0 = new Handle();
  h0.position = StringTable.ajq(1755570320);
  h0.xrange = StringTable.ajq(1755570319);
  Handles.Add(h0);
  Handle h1 = new Handle();
  h1.position = StringTable.ajq(1755570355);
  h1.xrange = StringTable.ajq(1755570343);
  h1.yrange = StringTable.ajq(1755570344);
  Handles.Add(h1);
 }
}
