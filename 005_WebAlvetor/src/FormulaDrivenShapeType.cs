/*
 * Declares shape type 183 in VML formula syntax, where the path, text box and handle are placed by
 * a chain of formulas driven by one adjustment value.
 */
using System.Collections.Generic;
using BelnoNo.b2xtranslator.OfficeDrawing;

[OfficeShapeType(183)]
sealed class FormulaDrivenShapeType : BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes.ShapeType
{
	public FormulaDrivenShapeType()
	{
		this.ShapeConcentricFill = false;
		this.Joins = BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes.ShapeType.JoinStyle.miter;
		this.Path = "m21600,qx0@0l0@2qy,21600l21600,21600qx21600@2l21600,xem2625,2147nfqx3470,2295,3937,2657c4320,2950,4795,3437,5737,4330v420,395,938,900,1417,1360l9345,5270@3,10532,14007,21600@13,21600,21600,21600,21600e";
		// Entries are addressed by position as @0 to @20, with #0 as the adjustment; sum a b c
		// gives a + b - c and prod a b c gives a * b / c.
		this.Formulas = new List<string>();
		this.Formulas.Add("sum width 0 #0");
		this.Formulas.Add("prod #0 4 3");
		this.Formulas.Add("prod #0 2 3");
		this.Formulas.Add("sum @2 0 @1");
		this.Formulas.Add("prod height 2 3");
		this.Formulas.Add("prod width 1 2");
		this.Formulas.Add("sum @5 @1 0");
		this.Formulas.Add("prod #0 2 1");
		this.Formulas.Add("sum 21600 0 @0");
		this.Formulas.Add("prod @8 2 3");
		this.Formulas.Add("sum height 0 @1");
		this.Formulas.Add("sum width 0 @3");
		this.Formulas.Add("prod #0 1 3");
		this.Formulas.Add("prod @12 1 2");
		this.Formulas.Add("sum @13 @1 0");
		this.Formulas.Add("sum @3 0 width");
		this.Formulas.Add("sum @0 @5 0");
		this.Formulas.Add("prod width 1 3");
		this.Formulas.Add("prod width 2 3");
		this.Formulas.Add("sum 0 0 @1");
		this.Formulas.Add("prod width 5 6");
		// With the default -8280, @1 = -11040, @2 = -5520, and @3 = @2 - @1 = 5520.
		this.AdjustmentValues = "-8280";
		this.TextboxRectangle = "@1,@1,@9,@10";
		this.Handles = new List<BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes.ShapeType.Handle>();
		var handle = new BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes.ShapeType.Handle();
		// The handle sits horizontally at @1 and can move between @2 and 9600.
		handle.position = "@1,topLeft";
		handle.xrange = "@2,9600";
		this.Handles.Add(handle);
	}
}
