using BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes;
using BelnoNo.b2xtranslator.OfficeDrawing;

internal sealed class FrameBucket
{
    public WebAlvetor.WordGlue4.Rect Bounds;
    public System.Collections.Generic.List<WebAlvetor.WordGlue4.Layout.Frame> Frames = new System.Collections.Generic.List<WebAlvetor.WordGlue4.Layout.Frame>();
    public FrameBucket()
    {
    }
}

#if WG_DUPLICATE // ConcentricFillShapeType: a copy of another part's class; the built copy stands elsewhere
/// <summary>
/// Sets the preset geometry for shape type 21: path, formulas, adjustment value, connector sites,
/// text box and a single handle with its x range.
/// </summary>
[OfficeShapeType(21)]
internal sealed class ConcentricFillShapeType : BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes.ShapeType
{
    public ConcentricFillShapeType()
    {
        this.ShapeConcentricFill = true;
        this.Joins = ShapeType.JoinStyle.miter;
        this.Path = StringTable.Get(-1932985074);

        // Formulas are referenced by position, so their order must be kept.
        this.Formulas = new System.Collections.Generic.List<string>();
        this.Formulas.Add(StringTable.Get(-1933009448));
        this.Formulas.Add(StringTable.Get(-1933002695));
        this.Formulas.Add(StringTable.Get(-1932984881));
        this.Formulas.Add(StringTable.Get(-1932984840));
        this.Formulas.Add(StringTable.Get(-1932996103));
        this.Formulas.Add(StringTable.Get(-1932984930));
        this.Formulas.Add(StringTable.Get(-1933007222));
        this.Formulas.Add(StringTable.Get(-1933007175));
        this.Formulas.Add(StringTable.Get(-1933004049));
        this.Formulas.Add(StringTable.Get(-1933010453));

        this.AdjustmentValues = StringTable.Get(-1933012724);
        this.ConnectorLocations = StringTable.Get(-1933012687);
        this.TextboxRectangle = StringTable.Get(-1933012523);
        this.Handles = new System.Collections.Generic.List<ShapeType.Handle>();
        ShapeType.Handle handle = new ShapeType.Handle();
        handle.position = StringTable.Get(-1933009264);
        handle.switchHandle = StringTable.Get(-1933010936);
        handle.xrange = StringTable.Get(-1933010883);
        this.Handles.Add(handle);
        this.Limo = StringTable.Get(-1933010897);
    }
}
#endif
