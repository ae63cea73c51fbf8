/*
 * Defines drawing shape type 90 with miter joins and no concentric fill. Every geometry string
 * comes from StringTable: a path, eighteen formulas, adjustment values, connector locations and
 * angles, a textbox rectangle and two drag handles.
 */
using System.Collections.Generic;
using BelnoNo.b2xtranslator.OfficeDrawing;
using BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes;
using BelnoNo.b2xtranslator.OpenXmlLib;
[OfficeShapeType(90u)]
internal sealed class FormulaShapeType : ShapeType
{
    public FormulaShapeType()
    {
        this.ShapeConcentricFill = false;
        this.Joins = ShapeType.JoinStyle.miter;
        this.Path = StringTable.Get(301843242);
        // The formulas keep the order of these Add calls, so inserting or removing one shifts the
        // position of every formula after it.
        this.Formulas = new List<string>();
        this.Formulas.Add(StringTable.Get(301850284));
        this.Formulas.Add(StringTable.Get(301850275));
        this.Formulas.Add(StringTable.Get(301850262));
        this.Formulas.Add(StringTable.Get(301842671));
        this.Formulas.Add(StringTable.Get(301842649));
        this.Formulas.Add(StringTable.Get(301842628));
        this.Formulas.Add(StringTable.Get(301842610));
        this.Formulas.Add(StringTable.Get(301842588));
        this.Formulas.Add(StringTable.Get(301842574));
        this.Formulas.Add(StringTable.Get(301842552));
        this.Formulas.Add(StringTable.Get(301842535));
        this.Formulas.Add(StringTable.Get(301842508));
        this.Formulas.Add(StringTable.Get(301842485));
        this.Formulas.Add(StringTable.Get(301842466));
        this.Formulas.Add(StringTable.Get(301842443));
        this.Formulas.Add(StringTable.Get(301842933));
        this.Formulas.Add(StringTable.Get(301842919));
        this.Formulas.Add(StringTable.Get(301842897));
        // Adjustment values, connector data and the textbox rectangle are single strings rather
        // than lists like the formulas.
        this.AdjustmentValues = StringTable.Get(301842879);
        this.ConnectorLocations = StringTable.Get(301842853);
        this.ConnectorAngles = StringTable.Get(301842804);
        this.TextboxRectangle = StringTable.Get(301842783);
        this.Handles = new List<Handle>();
        // The first handle sets a position and an x range only, leaving its y range unset.
        Handle handle = new Handle();
        handle.position = StringTable.Get(301842746);
        handle.xrange = StringTable.Get(301842725);
        this.Handles.Add(handle);
        // The second handle sets both an x range and a y range.
        Handle handle2 = new Handle();
        handle2.position = StringTable.Get(301842713);
        handle2.xrange = StringTable.Get(301842701);
        handle2.yrange = StringTable.Get(301842690);
        this.Handles.Add(handle2);
    }
}
