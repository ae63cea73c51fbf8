/*
 * Defines drawing shape type 103 with miter joins and no concentric fill. All geometry comes from
 * StringTable: a path, 45 formulas, adjustment values, connector locations and angles, a textbox
 * rectangle and three drag handles. The handles, adjustment values and formulas are configured
 * together, so a change to one list may need matching changes in the others.
 */
using System.Collections.Generic;
using BelnoNo.b2xtranslator.OfficeDrawing;
using BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes;
using BelnoNo.b2xtranslator.OpenXmlLib;
[OfficeShapeType(103u)]
internal sealed class HandledFormulaShapeType : ShapeType
{
    public HandledFormulaShapeType()
    {
        this.ShapeConcentricFill = false;
        this.Joins = ShapeType.JoinStyle.miter;
        this.Path = StringTable.Get(301857809);
        // The formula list starts with the same three table entries as FormulaShapeType's list,
        // and two later entries also reuse its ids. The order of the Add calls is the list order,
        // so inserting one shifts every later formula's position.
        this.Formulas = new List<string>();
        this.Formulas.Add(StringTable.Get(301850284));
        this.Formulas.Add(StringTable.Get(301850275));
        this.Formulas.Add(StringTable.Get(301850262));
        this.Formulas.Add(StringTable.Get(301858184));
        this.Formulas.Add(StringTable.Get(301858166));
        this.Formulas.Add(StringTable.Get(301856863));
        this.Formulas.Add(StringTable.Get(301858144));
        this.Formulas.Add(StringTable.Get(301842588));
        this.Formulas.Add(StringTable.Get(301857667));
        this.Formulas.Add(StringTable.Get(301858125));
        this.Formulas.Add(StringTable.Get(301858102));
        this.Formulas.Add(StringTable.Get(301858080));
        this.Formulas.Add(StringTable.Get(301858057));
        this.Formulas.Add(StringTable.Get(301851387));
        this.Formulas.Add(StringTable.Get(301851360));
        this.Formulas.Add(StringTable.Get(301851346));
        this.Formulas.Add(StringTable.Get(301851327));
        this.Formulas.Add(StringTable.Get(301857123));
        this.Formulas.Add(StringTable.Get(301851311));
        this.Formulas.Add(StringTable.Get(301851288));
        this.Formulas.Add(StringTable.Get(301844615));
        this.Formulas.Add(StringTable.Get(301844599));
        this.Formulas.Add(StringTable.Get(301851268));
        this.Formulas.Add(StringTable.Get(301851251));
        this.Formulas.Add(StringTable.Get(301851228));
        this.Formulas.Add(StringTable.Get(301858464));
        this.Formulas.Add(StringTable.Get(301858445));
        this.Formulas.Add(StringTable.Get(301858431));
        this.Formulas.Add(StringTable.Get(301851200));
        this.Formulas.Add(StringTable.Get(301844097));
        this.Formulas.Add(StringTable.Get(301851183));
        this.Formulas.Add(StringTable.Get(301858340));
        this.Formulas.Add(StringTable.Get(301851160));
        this.Formulas.Add(StringTable.Get(301851141));
        this.Formulas.Add(StringTable.Get(301851633));
        this.Formulas.Add(StringTable.Get(301851622));
        this.Formulas.Add(StringTable.Get(301851599));
        this.Formulas.Add(StringTable.Get(301851571));
        this.Formulas.Add(StringTable.Get(301842671));
        this.Formulas.Add(StringTable.Get(301851548));
        this.Formulas.Add(StringTable.Get(301851523));
        this.Formulas.Add(StringTable.Get(301858634));
        this.Formulas.Add(StringTable.Get(301851500));
        this.Formulas.Add(StringTable.Get(301858593));
        this.Formulas.Add(StringTable.Get(301858564));
        // Unlike the formulas, the adjustment values, connector locations, connector angles and
        // textbox rectangle are each a single string.
        this.AdjustmentValues = StringTable.Get(301851481);
        this.ConnectorLocations = StringTable.Get(301851462);
        this.ConnectorAngles = StringTable.Get(301851423);
        this.TextboxRectangle = StringTable.Get(301851396);
        this.Handles = new List<Handle>();
        // The first two handles carry a position and a y range but no x range.
        Handle handle = new Handle();
        handle.position = StringTable.Get(301844865);
        handle.yrange = StringTable.Get(301850866);
        this.Handles.Add(handle);
        Handle handle2 = new Handle();
        handle2.position = StringTable.Get(301850848);
        handle2.yrange = StringTable.Get(301850835);
        this.Handles.Add(handle2);
        // The third handle is the reverse, with an x range and no y range.
        Handle handle3 = new Handle();
        handle3.position = StringTable.Get(301850817);
        handle3.xrange = StringTable.Get(301850796);
        this.Handles.Add(handle3);
    }
}
