/// <summary>
/// Defines shape type 182 with mitered joins and no concentric fill. Its constructor fills the
/// inherited properties from resource strings: a path, eighteen formulas, adjustment values,
/// connector locations and angles, a text box rectangle and two drag handles.
/// </summary>
[BelnoNo.b2xtranslator.OfficeDrawing.OfficeShapeType(182u)]
internal sealed class ConnectorShapeType182 : BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes.ShapeType
{
    public ConnectorShapeType182()
    {
        ShapeConcentricFill = false;
        Joins = JoinStyle.miter;
        Path = ResourceStrings.GetString(-1833305248);
        // Formulas are kept by list position in the order they are added, so inserting or
        // reordering an entry shifts the index of every later one.
        Formulas = new global::System.Collections.Generic.List<string>();
        Formulas.Add(ResourceStrings.GetString(-1833333026));
        Formulas.Add(ResourceStrings.GetString(-1833333044));
        Formulas.Add(ResourceStrings.GetString(-1833323461));
        Formulas.Add(ResourceStrings.GetString(-1833326970));
        Formulas.Add(ResourceStrings.GetString(-1833327797));
        Formulas.Add(ResourceStrings.GetString(-1833305149));
        Formulas.Add(ResourceStrings.GetString(-1833305093));
        Formulas.Add(ResourceStrings.GetString(-1833305197));
        Formulas.Add(ResourceStrings.GetString(-1833305205));
        Formulas.Add(ResourceStrings.GetString(-1833305180));
        Formulas.Add(ResourceStrings.GetString(-1833306020));
        Formulas.Add(ResourceStrings.GetString(-1833305998));
        Formulas.Add(ResourceStrings.GetString(-1833306009));
        Formulas.Add(ResourceStrings.GetString(-1833306088));
        Formulas.Add(ResourceStrings.GetString(-1833327547));
        Formulas.Add(ResourceStrings.GetString(-1833306063));
        Formulas.Add(ResourceStrings.GetString(-1833306073));
        Formulas.Add(ResourceStrings.GetString(-1833305891));
        AdjustmentValues = ResourceStrings.GetString(-1833305869);
        ConnectorLocations = ResourceStrings.GetString(-1833305882);
        ConnectorAngles = ResourceStrings.GetString(-1833336779);
        TextboxRectangle = ResourceStrings.GetString(-1833305971);
        // The first handle sets only position and xrange, and the second also sets yrange. Both
        // positions and both xranges use the same resource ids as HandledShapeType76; only the
        // second handle's yrange differs.
        Handles = new global::System.Collections.Generic.List<Handle>();
        Handle a = new Handle();
        a.position = ResourceStrings.GetString(-1833333354);
        a.xrange = ResourceStrings.GetString(-1833305940);
        Handles.Add(a);
        Handle b = new Handle();
        b.position = ResourceStrings.GetString(-1833333323);
        b.xrange = ResourceStrings.GetString(-1833305768);
        b.yrange = ResourceStrings.GetString(-1833305783);
        Handles.Add(b);
    }
}
