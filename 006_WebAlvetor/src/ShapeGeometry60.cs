/// <summary>
/// Declares Office shape type 60. It is built from 28 formulas, one adjustment value starting at 0,
/// and a handle whose x range is 0 to 3470. The path mixes fixed 21600-space coordinates with
/// formula references.
/// </summary>
[BelnoNo.b2xtranslator.OfficeDrawing.OfficeShapeType(60u)]
internal sealed class ShapeGeometry60 : BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes.ShapeType
{
	public ShapeGeometry60()
	{
		base.ShapeConcentricFill = true;
		base.Joins = BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes.ShapeType.JoinStyle.miter;
		// Besides the closed outline, the path contains nf segments, which are drawn without fill.
		base.Path = "m21597,qx10800@0l21597,21600qy10800@3l3,21600qx0@0l,qx10800,xem3470,10800nfqy10800@5,17930,10800@5,21190,10800nfqy15750@3,11880@2,21190,10800e";
		// Path, ConnectorLocations and TextboxRectangle refer to these entries by position as @n,
		// so their order must be kept.
		base.Formulas = new System.Collections.Generic.List<string>();
		base.Formulas.Add(ResourceStrings.GetString(-1833311230));
		base.Formulas.Add(ResourceStrings.GetString(-1833311799));
		base.Formulas.Add(ResourceStrings.GetString(-1833311773));
		base.Formulas.Add(ResourceStrings.GetString(-1833311846));
		base.Formulas.Add(ResourceStrings.GetString(-1833311820));
		base.Formulas.Add(ResourceStrings.GetString(-1833311825));
		base.Formulas.Add(ResourceStrings.GetString(-1833361847));
		base.Formulas.Add(ResourceStrings.GetString(-1833361821));
		base.Formulas.Add(ResourceStrings.GetString(-1833361891));
		base.Formulas.Add(ResourceStrings.GetString(-1833320049));
		base.Formulas.Add(ResourceStrings.GetString(-1833322421));
		base.Formulas.Add(ResourceStrings.GetString(-1833333643));
		base.Formulas.Add(ResourceStrings.GetString(-1833311074));
		base.Formulas.Add(ResourceStrings.GetString(-1833311426));
		base.Formulas.Add(ResourceStrings.GetString(-1833311275));
		base.Formulas.Add(ResourceStrings.GetString(-1833361865));
		base.Formulas.Add(ResourceStrings.GetString(-1833361878));
		base.Formulas.Add(ResourceStrings.GetString(-1833311051));
		base.Formulas.Add(ResourceStrings.GetString(-1833311064));
		base.Formulas.Add(ResourceStrings.GetString(-1833310881));
		base.Formulas.Add(ResourceStrings.GetString(-1833310862));
		base.Formulas.Add(ResourceStrings.GetString(-1833311288));
		base.Formulas.Add(ResourceStrings.GetString(-1833311233));
		base.Formulas.Add(ResourceStrings.GetString(-1833361727));
		base.Formulas.Add(ResourceStrings.GetString(-1833361676));
		base.Formulas.Add(ResourceStrings.GetString(-1833310871));
		base.Formulas.Add(ResourceStrings.GetString(-1833361685));
		base.Formulas.Add(ResourceStrings.GetString(-1833361791));
		base.AdjustmentValues = "0";
		// Six connection points; the first and fourth sit at x 10800, and the fourth lies on the
		// bottom edge at y 21600.
		base.ConnectorLocations = "10800,@6;@12,@11;@13,@3;@12,21600;@9,@3;@10,@11";
		// The text box is bounded entirely by formula results rather than fixed numbers.
		base.TextboxRectangle = "@18,@20,@19,@21";
		base.Handles = new System.Collections.Generic.List<BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes.ShapeType.Handle>();
		BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes.ShapeType.Handle item = default(BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes.ShapeType.Handle);
		item.position = "#0";
		// The upper x limit 3470 equals the x where the path's first nf segment starts.
		item.xrange = "0,3470";
		base.Handles.Add(item);
	}
}
