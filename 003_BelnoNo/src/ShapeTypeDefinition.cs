/// <summary>
/// Marked with OfficeShapeType(23u), this shape type's constructor fills fixed drawing data. That
/// data is round joins, no concentric fill, a path, six formulas, adjustment values, connector
/// locations, a text box rectangle and one handle.
/// </summary>
[BelnoNo.b2xtranslator.OfficeDrawing.OfficeShapeType(23u)]
internal sealed class ShapeTypeDefinition : BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes.ShapeType
{
    public ShapeTypeDefinition()
    {
        this.ShapeConcentricFill = false;
        this.Joins = BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes.ShapeType.JoinStyle.round;
        this.Path = StringTable.ajq(1755563109);
        this.Formulas = new System.Collections.Generic.List<string>();
        this.Formulas.Add(StringTable.ajq(1755578118));
        this.Formulas.Add(StringTable.ajq(1755572011));
        this.Formulas.Add(StringTable.ajq(1755572166));
        this.Formulas.Add(StringTable.ajq(1755574080));
        this.Formulas.Add(StringTable.ajq(1755574119));
        this.Formulas.Add(StringTable.ajq(1755574034));
        this.AdjustmentValues = StringTable.ajq(1755573821);
        this.ConnectorLocations = StringTable.ajq(1755563203);
        this.TextboxRectangle = StringTable.ajq(1755566505);
        // The single handle gets only a position and an x range; its other fields keep their
        // defaults.
        this.Handles = new System.Collections.Generic.List<BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes.ShapeType.Handle>();
        var handle = new BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes.ShapeType.Handle();
        handle.position = StringTable.ajq(1755563193);
        handle.xrange = StringTable.ajq(1755571773);
        this.Handles.Add(handle);
    }
}
