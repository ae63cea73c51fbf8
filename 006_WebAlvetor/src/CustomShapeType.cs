/*
 * Defines the shape type that the attribute registers under 183. The constructor fills the
 * inherited properties: concentric fill off, mitered joins, a path, a list of 21 formulas,
 * adjustment values, a textbox rectangle and a single handle. Every string value comes from
 * ResourceStrings, so editing the shape means editing those resources or the ids passed here.
 */
using System.Collections.Generic;
using BelnoNo.b2xtranslator.OfficeDrawing;
using BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes;

[OfficeShapeType(183u)]
internal sealed class CustomShapeType : ShapeType
{
    public CustomShapeType()
        : base()
    {
        this.ShapeConcentricFill = false;
        this.Joins = JoinStyle.miter;
        this.Path = ResourceStrings.GetString(-1833362731);
        // Formulas gets a fresh list, so only the entries added below are present. The order of
        // the Add calls sets each formula's index.
        this.Formulas = new List<string>();
        this.Formulas.Add(ResourceStrings.GetString(-1833362684));
        this.Formulas.Add(ResourceStrings.GetString(-1833362630));
        this.Formulas.Add(ResourceStrings.GetString(-1833362473));
        this.Formulas.Add(ResourceStrings.GetString(-1833362448));
        this.Formulas.Add(ResourceStrings.GetString(-1833362458));
        this.Formulas.Add(ResourceStrings.GetString(-1833362532));
        this.Formulas.Add(ResourceStrings.GetString(-1833362510));
        this.Formulas.Add(ResourceStrings.GetString(-1833362520));
        this.Formulas.Add(ResourceStrings.GetString(-1833363387));
        this.Formulas.Add(ResourceStrings.GetString(-1833363333));
        this.Formulas.Add(ResourceStrings.GetString(-1833363439));
        this.Formulas.Add(ResourceStrings.GetString(-1833363454));
        this.Formulas.Add(ResourceStrings.GetString(-1833363401));
        this.Formulas.Add(ResourceStrings.GetString(-1833363414));
        this.Formulas.Add(ResourceStrings.GetString(-1833363263));
        this.Formulas.Add(ResourceStrings.GetString(-1833326616));
        this.Formulas.Add(ResourceStrings.GetString(-1833326676));
        this.Formulas.Add(ResourceStrings.GetString(-1833327547));
        this.Formulas.Add(ResourceStrings.GetString(-1833363212));
        this.Formulas.Add(ResourceStrings.GetString(-1833333026));
        this.Formulas.Add(ResourceStrings.GetString(-1833326970));
        this.AdjustmentValues = ResourceStrings.GetString(-1833336005);
        this.TextboxRectangle = ResourceStrings.GetString(-1833361485);
        // Handles is replaced with a new list that will hold exactly one handle.
        this.Handles = new List<ShapeType.Handle>();

        // Only position and xrange are set. Every other handle field keeps its default value.
        ShapeType.Handle handle1 = new ShapeType.Handle();
        handle1.position = ResourceStrings.GetString(-1833326145);
        handle1.xrange = ResourceStrings.GetString(-1833363219);
        this.Handles.Add(handle1);
    }
}
