/// <summary>
/// Defines shape type 81 with mitered joins and no concentric fill. Its constructor fills a path,
/// ten ordered formulas, adjustment values, connector locations and angles, a text box rectangle
/// and three handles from resource strings.
/// </summary>
[BelnoNo.b2xtranslator.OfficeDrawing.OfficeShapeType(81u)]
internal sealed class HandledShapeType81 : BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes.ShapeType
{
    public HandledShapeType81()
    {
        ShapeConcentricFill = false;
        Joins = JoinStyle.miter;
        Path = ResourceStrings.GetString(-1833304815);
        // The formulas are stored by list position, so the order of the additions below is
        // significant.
        Formulas = new global::System.Collections.Generic.List<string>();
        Formulas.Add(ResourceStrings.GetString(-1833332224));
        Formulas.Add(ResourceStrings.GetString(-1833332209));
        Formulas.Add(ResourceStrings.GetString(-1833332166));
        Formulas.Add(ResourceStrings.GetString(-1833332183));
        Formulas.Add(ResourceStrings.GetString(-1833327797));
        Formulas.Add(ResourceStrings.GetString(-1833327746));
        Formulas.Add(ResourceStrings.GetString(-1833304238));
        Formulas.Add(ResourceStrings.GetString(-1833333712));
        Formulas.Add(ResourceStrings.GetString(-1833326970));
        Formulas.Add(ResourceStrings.GetString(-1833304587));
        AdjustmentValues = ResourceStrings.GetString(-1833304600);
        ConnectorLocations = ResourceStrings.GetString(-1833304702);
        // Uses the same connector-angle resource id as ConnectorShapeType182.
        ConnectorAngles = ResourceStrings.GetString(-1833336779);
        TextboxRectangle = ResourceStrings.GetString(-1833305520);
        // Each handle sets only the ranges it uses: the first has an xrange only, the second a
        // yrange only, and the third has both.
        Handles = new global::System.Collections.Generic.List<Handle>();
        Handle a = new Handle();
        a.position = ResourceStrings.GetString(-1833333354);
        a.xrange = ResourceStrings.GetString(-1833305532);
        Handles.Add(a);
        Handle b = new Handle();
        b.position = ResourceStrings.GetString(-1833325492);
        b.yrange = ResourceStrings.GetString(-1833327625);
        Handles.Add(b);
        Handle c = new Handle();
        c.position = ResourceStrings.GetString(-1833332045);
        c.xrange = ResourceStrings.GetString(-1833333330);
        c.yrange = ResourceStrings.GetString(-1833327636);
        Handles.Add(c);
    }
}
