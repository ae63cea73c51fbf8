/*
 * Defines the fixed geometry of the shape type tagged 79. Its constructor sets the inherited
 * ShapeType properties from numbered ResourceStrings entries: a path, eight formulas, adjustment
 * values, connector locations and angles, a text box rectangle and three handles. Concentric fill
 * is off and joins are mitred.
 */
using System.Collections.Generic;
using BelnoNo.b2xtranslator.OfficeDrawing;
using BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes;

[OfficeShapeType(79u)]
internal sealed class CalloutShapeType : ShapeType
{
    public CalloutShapeType()
    {
        ShapeConcentricFill = false;
        Joins = JoinStyle.miter;
        Path = ResourceStrings.GetString(-1833367818);
        Formulas = new List<string>();
        Formulas.Add(ResourceStrings.GetString(-1833332224));
        Formulas.Add(ResourceStrings.GetString(-1833332209));
        Formulas.Add(ResourceStrings.GetString(-1833332166));
        Formulas.Add(ResourceStrings.GetString(-1833332183));
        Formulas.Add(ResourceStrings.GetString(-1833327797));
        Formulas.Add(ResourceStrings.GetString(-1833327746));
        Formulas.Add(ResourceStrings.GetString(-1833304238));
        Formulas.Add(ResourceStrings.GetString(-1833333712));
        AdjustmentValues = ResourceStrings.GetString(-1833304247);
        ConnectorLocations = ResourceStrings.GetString(-1833367903);
        // This uses the same resource entry as the connector angles of ArrowheadShapeType, so both
        // shapes share one angle list.
        ConnectorAngles = ResourceStrings.GetString(-1833336779);
        TextboxRectangle = ResourceStrings.GetString(-1833367735);
        // The three handles differ in the ranges they set: the first limits only y, the second
        // only x, and the third both.
        Handles = new List<Handle>();
        Handle first = new Handle();
        first.position = ResourceStrings.GetString(-1833335507);
        first.yrange = ResourceStrings.GetString(-1833304288);
        Handles.Add(first);
        Handle second = new Handle();
        second.position = ResourceStrings.GetString(-1833326441);
        second.xrange = ResourceStrings.GetString(-1833327625);
        Handles.Add(second);
        Handle third = new Handle();
        third.position = ResourceStrings.GetString(-1833327648);
        third.xrange = ResourceStrings.GetString(-1833327636);
        third.yrange = ResourceStrings.GetString(-1833333330);
        Handles.Add(third);
    }
}
