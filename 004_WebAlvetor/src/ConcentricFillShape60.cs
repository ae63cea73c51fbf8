/*
 * Defines Office drawing shape type 60 by filling in, from the constructor, the geometry the base
 * ShapeType carries: a concentric-fill flag, miter joins, a path, a positional formula list,
 * default adjustment values, connector points, a text box rectangle and one drag handle. All
 * geometry strings come from StringTable.
 */
using BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes;
using System.IO;
using System.Collections.Generic;
using BelnoNo.b2xtranslator.OfficeDrawing;

/// <summary>
/// The attribute number ties this class to shape type 60. ConcentricFillShape92 registers under 92
/// with the same adjustment values, connectors and handle, but with its own path, formulas and text
/// box.
/// </summary>
[OfficeShapeType(60)]
internal sealed class ConcentricFillShape60 : ShapeType
{
    public ConcentricFillShape60()
    {
        ShapeConcentricFill = true;
        Joins = ShapeType.JoinStyle.miter;
        Path = StringTable.dtg(-1932987566);
        // Twenty-eight formulas. Shape-type formulas are addressed by position, so inserting,
        // removing or reordering an entry shifts every reference to the entries after it.
        Formulas = new List<string>();
        Formulas.Add(StringTable.dtg(-1932986620));
        Formulas.Add(StringTable.dtg(-1932987697));
        Formulas.Add(StringTable.dtg(-1932987675));
        Formulas.Add(StringTable.dtg(-1932987748));
        Formulas.Add(StringTable.dtg(-1932987726));
        Formulas.Add(StringTable.dtg(-1932987735));
        Formulas.Add(StringTable.dtg(-1933046449));
        Formulas.Add(StringTable.dtg(-1933046427));
        Formulas.Add(StringTable.dtg(-1933046501));
        Formulas.Add(StringTable.dtg(-1932995959));
        Formulas.Add(StringTable.dtg(-1933006003));
        Formulas.Add(StringTable.dtg(-1933009037));
        Formulas.Add(StringTable.dtg(-1932986472));
        Formulas.Add(StringTable.dtg(-1932988360));
        Formulas.Add(StringTable.dtg(-1932988205));
        Formulas.Add(StringTable.dtg(-1933046479));
        Formulas.Add(StringTable.dtg(-1933046484));
        Formulas.Add(StringTable.dtg(-1932986445));
        Formulas.Add(StringTable.dtg(-1932986450));
        Formulas.Add(StringTable.dtg(-1932986791));
        Formulas.Add(StringTable.dtg(-1932986764));
        Formulas.Add(StringTable.dtg(-1932988210));
        Formulas.Add(StringTable.dtg(-1932988167));
        Formulas.Add(StringTable.dtg(-1933046329));
        Formulas.Add(StringTable.dtg(-1933046286));
        Formulas.Add(StringTable.dtg(-1932986769));
        Formulas.Add(StringTable.dtg(-1933046291));
        Formulas.Add(StringTable.dtg(-1933046393));
        // Adjustment values, connector locations and the handle strings are the same table entries
        // used by shape type 92.
        AdjustmentValues = StringTable.dtg(-1933010849);
        ConnectorLocations = StringTable.dtg(-1933002159);
        TextboxRectangle = StringTable.dtg(-1933046351);
        // A single handle, given only a position and a horizontal range; no vertical range is set.
        Handles = new List<Handle>();
        Handle handle = new Handle();
        handle.position = StringTable.dtg(-1933002055);
        handle.xrange = StringTable.dtg(-1933010883);
        Handles.Add(handle);
    }
}
