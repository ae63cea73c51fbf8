[BelnoNo.b2xtranslator.OfficeDrawing.OfficeShapeType(57u)]
internal sealed class ShapeGeometry57 : BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes.ShapeType
{
	public ShapeGeometry57()
	{
		base.ShapeConcentricFill = false;
		base.Joins = BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes.ShapeType.JoinStyle.miter;
		base.Path = "m@4@5l@4@11@9@11@9@5xe";
		// Path, ConnectorLocations and TextboxRectangle refer to these formulas by position as @n,
		// so adding, removing or reordering entries changes the shape.
		base.Formulas = new System.Collections.Generic.List<string>();
		base.Formulas.Add(ResourceStrings.GetString(-1833332224));
		base.Formulas.Add(ResourceStrings.GetString(-1833306764));
		base.Formulas.Add(ResourceStrings.GetString(-1833306778));
		base.Formulas.Add(ResourceStrings.GetString(-1833306851));
		base.Formulas.Add(ResourceStrings.GetString(-1833306831));
		base.Formulas.Add(ResourceStrings.GetString(-1833306846));
		base.Formulas.Add(ResourceStrings.GetString(-1833306668));
		base.Formulas.Add(ResourceStrings.GetString(-1833306679));
		base.Formulas.Add(ResourceStrings.GetString(-1833306634));
		base.Formulas.Add(ResourceStrings.GetString(-1833306645));
		base.Formulas.Add(ResourceStrings.GetString(-1833324123));
		base.Formulas.Add(ResourceStrings.GetString(-1833306728));
		base.Formulas.Add(ResourceStrings.GetString(-1833306742));
		base.Formulas.Add(ResourceStrings.GetString(-1833306720));
		base.Formulas.Add(ResourceStrings.GetString(-1833307562));
		base.Formulas.Add(ResourceStrings.GetString(-1833307569));
		base.Formulas.Add(ResourceStrings.GetString(-1833336757));
		// The single adjustment value starts at 0; formulas reading it and the handle's #0
		// position both refer to this first value.
		base.AdjustmentValues = "0";
		base.ConnectorLocations = "@13,@0;@15,@16;@14,@17;@16,21600";
		base.TextboxRectangle = "@4,@5,@9,@11";
		base.Handles = new System.Collections.Generic.List<BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes.ShapeType.Handle>();
		BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes.ShapeType.Handle item = default(BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes.ShapeType.Handle);
		item.position = "#0";
		// The handle's position is the first adjustment value, and xrange bounds its horizontal
		// travel between bottomLeft and bottomRight.
		item.xrange = "bottomLeft,bottomRight";
		base.Handles.Add(item);
	}
}
