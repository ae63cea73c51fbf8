/*
 * Defines a shape type, tagged OfficeShapeType(184), as a closed outline in the 21600-unit box. It
 * also sets VML-style formulas, one adjustment value, four connection points, a text box and one
 * handle.
 */
using System.CodeDom.Compiler;
using System.Collections.Generic;
using BelnoNo.b2xtranslator.OfficeDrawing;
using BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes;

[OfficeShapeType(184u)]
sealed class GenericPathShapeType : ShapeType
{
	public GenericPathShapeType()
	{
		base.ShapeConcentricFill = false;
		base.Joins = ShapeType.JoinStyle.miter;
		base.Path = "m 0,0 l 21600,0 0,21600 21600,0 0,@7xe";
		base.Formulas = new List<string>();
		// Formulas are referenced as @0, @1 and so on by position, so inserting or reordering one
		// shifts every later reference.
		base.Formulas.Add("val #0");
		base.Formulas.Add("sum width 0 #0");
		base.Formulas.Add("sum #0 0 21600");
		base.Formulas.Add("sum @2 1 0");
		base.Formulas.Add("sum 10800 0 #0");
		base.Formulas.Add("sum @4 10800 0");
		base.Formulas.Add("max @5 21600");
		base.Formulas.Add("sum @6 7200 0");
		base.Formulas.Add("sum @6 3600 0");
		base.Formulas.Add("sum @8 21600 0");
		base.Formulas.Add("sum 21600 0 @8");
		base.Formulas.Add("sum @10 @3 0");
		base.Formulas.Add("if @0 @11 0");
		base.Formulas.Add("if @0 21600 @1");
		base.Formulas.Add("if @0 0 @2");
		base.Formulas.Add("if @0 @4 0");
		base.Formulas.Add("if @0 @9 21600");
		// With the default 0, @2 is -21600, @6 is 21600 and @7 is 28800, so the path's last point
		// lies below the box.
		base.AdjustmentValues = "0";
		base.ConnectorAngles = "270,180,90,0";
		base.ConnectorLocations = "@13,10800;10800,@14;@12,10800;10800,0";
		base.TextboxRectangle = "0,@8,21600,21600";
		base.Handles = new List<ShapeType.Handle>();
		ShapeType.Handle handle = new ShapeType.Handle();
		handle.position = "10800,@2";
		handle.xrange = "0,10800";
		base.Handles.Add(handle);
	}
}
