/*
 * Marks this shape type with id 23 and sets its geometry in the constructor: round joins, no
 * concentric fill, a path, six formulas, adjustment values, connector locations, a text box
 * rectangle and one handle. Every string comes from StringTable.cin by numeric key.
 */
using System.Collections.Generic;
using BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes;
using BelnoNo.b2xtranslator.OfficeDrawing;

[OfficeShapeType(23)]
internal sealed class RoundRectShapeType : ShapeType
{
    public RoundRectShapeType()
    {
        ShapeConcentricFill = false;
        Joins = ShapeType.JoinStyle.round;
        Path = StringTable.cin(301852111);
        Formulas = new List<string>();
        Formulas.Add(StringTable.cin(301850284));
        Formulas.Add(StringTable.cin(301844097));
        Formulas.Add(StringTable.cin(301844076));
        Formulas.Add(StringTable.cin(301846250));
        Formulas.Add(StringTable.cin(301846221));
        Formulas.Add(StringTable.cin(301846200));
        AdjustmentValues = StringTable.cin(301846423);
        ConnectorLocations = StringTable.cin(301852009);
        TextboxRectangle = StringTable.cin(301854723);
        Handles = new List<ShapeType.Handle>();
        // The single handle sets only a position and an x range.
        ShapeType.Handle h = new ShapeType.Handle();
        h.position = StringTable.cin(301851923);
        h.xrange = StringTable.cin(301844375);
        Handles.Add(h);
    }
}
