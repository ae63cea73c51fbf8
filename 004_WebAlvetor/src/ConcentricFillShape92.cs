/*
 * Defines Office drawing shape type 92 with the same construction pattern as shape type 60:
 * concentric fill, miter joins, a path, a positional formula list, shared adjustment and connector
 * strings, a text box rectangle and one drag handle. Its path, formula list and text box differ
 * from those of type 60.
 */
using BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes;
using System.IO;
using System.Collections.Generic;
using BelnoNo.b2xtranslator.OfficeDrawing;

[OfficeShapeType(92)]
internal sealed class ConcentricFillShape92 : ShapeType
{
    public ConcentricFillShape92()
    {
        ShapeConcentricFill = true;
        Joins = ShapeType.JoinStyle.miter;
        Path = StringTable.dtg(-1932986685);
        // Twenty-two formulas. Many of them are also in shape type 60's list but sit at different
        // positions, so an index valid in one list does not carry over to the other.
        Formulas = new List<string>();
        Formulas.Add(StringTable.dtg(-1932986620));
        Formulas.Add(StringTable.dtg(-1932988029));
        Formulas.Add(StringTable.dtg(-1932987975));
        Formulas.Add(StringTable.dtg(-1932988336));
        Formulas.Add(StringTable.dtg(-1932988298));
        Formulas.Add(StringTable.dtg(-1932988308));
        Formulas.Add(StringTable.dtg(-1932988414));
        Formulas.Add(StringTable.dtg(-1932995959));
        Formulas.Add(StringTable.dtg(-1933006003));
        Formulas.Add(StringTable.dtg(-1933009037));
        Formulas.Add(StringTable.dtg(-1932986472));
        Formulas.Add(StringTable.dtg(-1932988360));
        Formulas.Add(StringTable.dtg(-1932988205));
        Formulas.Add(StringTable.dtg(-1932986445));
        Formulas.Add(StringTable.dtg(-1932986450));
        Formulas.Add(StringTable.dtg(-1932986791));
        Formulas.Add(StringTable.dtg(-1932986764));
        Formulas.Add(StringTable.dtg(-1932988210));
        Formulas.Add(StringTable.dtg(-1932988167));
        Formulas.Add(StringTable.dtg(-1932986769));
        Formulas.Add(StringTable.dtg(-1932988268));
        Formulas.Add(StringTable.dtg(-1932988274));
        AdjustmentValues = StringTable.dtg(-1933010849);
        ConnectorLocations = StringTable.dtg(-1933002159);
        // The text box rectangle differs from shape type 60, while the connector locations just
        // above are shared.
        TextboxRectangle = StringTable.dtg(-1932988232);
        // Same single handle as shape type 60: a position and a horizontal range only.
        Handles = new List<Handle>();
        Handle handle = new Handle();
        handle.position = StringTable.dtg(-1933002055);
        handle.xrange = StringTable.dtg(-1933010883);
        Handles.Add(handle);
    }
}
