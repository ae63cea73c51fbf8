/*
 * Registers shape type 0xb7 and defines its geometry in VML formula syntax: an outline path,
 * twenty-one formulas, default adjustments, a text box rectangle and one handle.
 */
using System.Collections.Generic;
using BelnoNo.b2xtranslator.OfficeDrawing;
using BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes;

[OfficeShapeType(0xb7)]
sealed class PresetShapeType : ShapeType {
	public PresetShapeType()
		: base() {
		ShapeConcentricFill = false;
		Joins = JoinStyle.miter;
		Path = "m0,0c@0,0 0,@1 0,@1m0,0l@1,0c@1 @1,@0 @1,@0m0,0l@1,e";
		// Formulas are referenced by position: @n means the nth formula added here and #n the nth
		// adjustment value, so reordering them changes the path and the text box.
		Formulas = new List<string>();
		Formulas.Add("abs #0");
		Formulas.Add("abs #1");
		Formulas.Add("abs #2");
		Formulas.Add("abs #3");
		Formulas.Add("abs #4");
		Formulas.Add("abs #5");
		Formulas.Add("abs #6");
		Formulas.Add("abs #7");
		Formulas.Add("abs @0");
		Formulas.Add("abs @1");
		Formulas.Add("val @0");
		Formulas.Add("abs @2");
		Formulas.Add("abs @3");
		Formulas.Add("val @2");
		Formulas.Add("val @3");
		Formulas.Add("abs @7");
		Formulas.Add("abs @8");
		Formulas.Add("abs @12");
		Formulas.Add("abs @13");
		Formulas.Add("abs @14");
		Formulas.Add("abs @15");
		AdjustmentValues = "0,7200,10800";
		TextboxRectangle = "@11,@4,@10,@9";
		Handles = new List<ShapeType.Handle>();
		ShapeType.Handle handle;
		handle = new ShapeType.Handle();
		handle.position = "@0,#0";
		handle.xrange = "0,21600";
		Handles.Add(handle);
	}
}
