/*
 * Defines the fixed geometry of the shape type tagged 184. Its constructor fills the inherited
 * ShapeType properties with a path, seventeen formulas, adjustment values, connector locations and
 * angles, a text box rectangle and one handle. Every value is read from ResourceStrings by number,
 * and each new instance gets fresh lists.
 */
using System.Collections.Generic;
using BelnoNo.b2xtranslator.OfficeDrawing;
using BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes;

[OfficeShapeType(184u)]
internal sealed class ArrowheadShapeType : ShapeType
{
    public ArrowheadShapeType()
    {
        // Concentric fill is off here, unlike ConcentricShapeType, and line joins are mitred.
        ShapeConcentricFill = false;
        Joins = JoinStyle.miter;
        Path = ResourceStrings.GetString(-1833306281);
        // A new list replaces any inherited one, and the seventeen formulas keep the order in
        // which they are added.
        Formulas = new List<string>();
        Formulas.Add(ResourceStrings.GetString(-1833333026));
        Formulas.Add(ResourceStrings.GetString(-1833332909));
        Formulas.Add(ResourceStrings.GetString(-1833306344));
        Formulas.Add(ResourceStrings.GetString(-1833306353));
        Formulas.Add(ResourceStrings.GetString(-1833306328));
        Formulas.Add(ResourceStrings.GetString(-1833306147));
        Formulas.Add(ResourceStrings.GetString(-1833323210));
        Formulas.Add(ResourceStrings.GetString(-1833325728));
        Formulas.Add(ResourceStrings.GetString(-1833306161));
        Formulas.Add(ResourceStrings.GetString(-1833306144));
        Formulas.Add(ResourceStrings.GetString(-1833306219));
        Formulas.Add(ResourceStrings.GetString(-1833306229));
        Formulas.Add(ResourceStrings.GetString(-1833306207));
        Formulas.Add(ResourceStrings.GetString(-1833307045));
        Formulas.Add(ResourceStrings.GetString(-1833307021));
        Formulas.Add(ResourceStrings.GetString(-1833307120));
        Formulas.Add(ResourceStrings.GetString(-1833307127));
        AdjustmentValues = ResourceStrings.GetString(-1833320030);
        ConnectorAngles = ResourceStrings.GetString(-1833336779);
        ConnectorLocations = ResourceStrings.GetString(-1833307073);
        TextboxRectangle = ResourceStrings.GetString(-1833306936);
        Handles = new List<Handle>();
        // This single handle sets a position and an x range only, so its y range is left unset.
        Handle handle = new Handle();
        handle.position = ResourceStrings.GetString(-1833326145);
        handle.xrange = ResourceStrings.GetString(-1833306881);
        Handles.Add(handle);
    }
}
