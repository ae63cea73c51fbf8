/// <summary>
/// Defines shape type 76 with mitered joins and no concentric fill. Its constructor sets a path,
/// ten ordered formulas, adjustment values, connector locations, a text box rectangle and two
/// handles from resource strings, and sets no connector angles.
/// </summary>
[BelnoNo.b2xtranslator.OfficeDrawing.OfficeShapeType(76u)]
internal sealed class HandledShapeType76 : BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes.ShapeType
{
    public HandledShapeType76()
    {
        ShapeConcentricFill = false;
        Joins = JoinStyle.miter;
        Path = ResourceStrings.GetString(-1833309162);
        // The ten formulas are held by list position, so the order of the additions below must be
        // kept.
        Formulas = new global::System.Collections.Generic.List<string>();
        Formulas.Add(ResourceStrings.GetString(-1833333026));
        Formulas.Add(ResourceStrings.GetString(-1833332209));
        Formulas.Add(ResourceStrings.GetString(-1833323461));
        Formulas.Add(ResourceStrings.GetString(-1833332909));
        Formulas.Add(ResourceStrings.GetString(-1833326721));
        Formulas.Add(ResourceStrings.GetString(-1833309034));
        Formulas.Add(ResourceStrings.GetString(-1833309044));
        Formulas.Add(ResourceStrings.GetString(-1833326775));
        Formulas.Add(ResourceStrings.GetString(-1833309022));
        Formulas.Add(ResourceStrings.GetString(-1833308839));
        AdjustmentValues = ResourceStrings.GetString(-1833308852);
        // Uses the same connector-location resource id as ConcentricFillShapeType135.
        ConnectorLocations = ResourceStrings.GetString(-1833326249);
        TextboxRectangle = ResourceStrings.GetString(-1833308829);
        Handles = new global::System.Collections.Generic.List<Handle>();
        Handle a = new Handle();
        a.position = ResourceStrings.GetString(-1833333354);
        a.xrange = ResourceStrings.GetString(-1833305940);
        Handles.Add(a);
        Handle b = new Handle();
        b.position = ResourceStrings.GetString(-1833333323);
        b.xrange = ResourceStrings.GetString(-1833305768);
        b.yrange = ResourceStrings.GetString(-1833333330);
        Handles.Add(b);
    }
}
