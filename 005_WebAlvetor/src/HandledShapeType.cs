/*
 * Declares shape type 94 with a long closed path built from formula results, four connection
 * points with their angles, and one handle tied to the first adjustment value.
 */
using System.Collections.Generic;
using BelnoNo.b2xtranslator.OfficeDrawing;

[OfficeShapeType(94)]
sealed class HandledShapeType : BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes.ShapeType
{
	public HandledShapeType()
	{
		this.ShapeConcentricFill = false;
		this.Joins = BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes.ShapeType.JoinStyle.miter;
		this.Path = "m0@0l@1@2c@3@4@0@5@0@6l0@7c0@8@3@9@1@10l@2@11c@4@12@5@13@6@13l@7@13c@8@13@9@12@10@11l@11@10c@12@9@13@8@13@7l@13@6c@13@5@12@4@11@2l@10@1c@9@3@8@0@7@0l@6@0c@5@0@4@3@2@1l@1@2c@3@4@0@5@0@6l0@7c0@8@3@9@1@10l@2@11c@4@12@5@13@6@13l@7@13c@8@13@9@12@10@11l@11@10c@12@9@13@8@13@7l@13@6c@13@5@12@4@11@2l@10@1c@9@3@8@0@7@0l@6@0c@5@0@4@3@2@1xe";
		this.Formulas = new List<string>();
		this.Formulas.Add("val #0");
		// With the default adjustment 10800, @0 is 10800 and @1 = 10800 - 10800 = 0.
		this.Formulas.Add("sum 10800 0 #0");
		this.Formulas.Add("cos 10800 #0");
		this.Formulas.Add("sin 10800 #0");
		this.Formulas.Add("cos #1 45");
		this.Formulas.Add("sin #1 45");
		this.Formulas.Add("sum @2 10800 0");
		this.AdjustmentValues = "10800";
		this.ConnectorLocations = "@4,@5;@6,@7;@2,@3;@8,@9";
		// Each angle pairs, in order, with one of the four connector locations above.
		this.ConnectorAngles = "225,45,315,135";
		this.TextboxRectangle = "@1,@1,@11,@11";
		this.Handles = new List<BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes.ShapeType.Handle>();
		var handle = new BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes.ShapeType.Handle();
		// The handle's x stays at the left edge while its y follows #0, limited to 0 through 9461.
		handle.position = "topLeft,#0";
		handle.xrange = "0,2229";
		handle.yrange = "0,9461";
		this.Handles.Add(handle);
	}
}
