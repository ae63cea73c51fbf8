/*
 * Registers shape type 15 with concentric fill and mitered joins, and fills its path, two
 * formulas, adjustment values, connector locations and angles, text box rectangle and one handle
 * from StringTable entries.
 */
using System;
using System.Collections.Generic;
using BelnoNo.b2xtranslator.OfficeDrawing;
using BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes;

[OfficeShapeType(15)]
internal sealed class HandleShape : ShapeType {
    public HandleShape() {
        ShapeConcentricFill = true;
        Joins = JoinStyle.miter;
        Path = StringTable.Get(-1932994994);
        Formulas = new List<String>();
        Formulas.Add(StringTable.Get(-1933016826));
        Formulas.Add(StringTable.Get(-1933009083));
        AdjustmentValues = StringTable.Get(-1933012104);
        ConnectorLocations = StringTable.Get(-1932995052);
        ConnectorAngles = StringTable.Get(-1933012173);
        TextboxRectangle = StringTable.Get(-1933012192);
        Handles = new List<Handle>();
        // The single handle gets a position and an x range, and no other handle fields are set.
        Handle handle = new Handle();
        handle.position = StringTable.Get(-1933009264);
        handle.xrange = StringTable.Get(-1933011974);
        Handles.Add(handle);
    }
} // class HandleShape
