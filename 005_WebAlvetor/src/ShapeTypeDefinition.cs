/*
 * Defines the geometry of the shape type numbered 182 as strings from the string table. It sets a
 * path, eighteen formulas, adjustment values, connection points and angles, a text box rectangle
 * and two drag handles, with concentric fill off and mitered joins.
 */
using System.Collections.Generic;
using BelnoNo.b2xtranslator.OfficeDrawing;
using BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes;
using System.IO;


/// <summary>
/// The attribute ties this class to shape type number 182.
/// </summary>
[OfficeShapeType(182u)]
internal sealed class ShapeTypeDefinition : ShapeType
{
    public ShapeTypeDefinition()
    {
        this.ShapeConcentricFill = false;
        this.Joins = ShapeType.JoinStyle.miter;
        this.Path = StringTable.cin(301840332);
        // Formulas keep the order in which they are added, so inserting or removing one shifts the
        // position of every formula after it.
        this.Formulas = new List<string>();
        this.Formulas.Add(StringTable.cin(301843058));
        this.Formulas.Add(StringTable.cin(301843040));
        this.Formulas.Add(StringTable.cin(301856919));
        this.Formulas.Add(StringTable.cin(301853226));
        this.Formulas.Add(StringTable.cin(301854695));
        this.Formulas.Add(StringTable.cin(301840239));
        this.Formulas.Add(StringTable.cin(301840215));
        this.Formulas.Add(StringTable.cin(301840191));
        this.Formulas.Add(StringTable.cin(301840167));
        this.Formulas.Add(StringTable.cin(301840136));
        this.Formulas.Add(StringTable.cin(301839600));
        this.Formulas.Add(StringTable.cin(301839582));
        this.Formulas.Add(StringTable.cin(301839563));
        this.Formulas.Add(StringTable.cin(301839540));
        this.Formulas.Add(StringTable.cin(301852905));
        this.Formulas.Add(StringTable.cin(301839517));
        this.Formulas.Add(StringTable.cin(301839499));
        this.Formulas.Add(StringTable.cin(301839473));
        this.AdjustmentValues = StringTable.cin(301839455);
        this.ConnectorLocations = StringTable.cin(301839434);
        this.ConnectorAngles = StringTable.cin(301845657);
        this.TextboxRectangle = StringTable.cin(301839393);
        // The first handle gets only an x range; the second gets both an x and a y range.
        this.Handles = new List<ShapeType.Handle>();
        ShapeType.Handle handle1 = new ShapeType.Handle();
        handle1.position = StringTable.cin(301842746);
        handle1.xrange = StringTable.cin(301839360);
        this.Handles.Add(handle1);
        ShapeType.Handle handle2 = new ShapeType.Handle();
        handle2.position = StringTable.cin(301842713);
        handle2.xrange = StringTable.cin(301839860);
        handle2.yrange = StringTable.cin(301839845);
        this.Handles.Add(handle2);
    }
}
