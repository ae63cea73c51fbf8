/// <summary>
/// Shape type registered through OfficeShapeType; its constructor sets concentric fill, mitered
/// joins, and path, connector and text box geometry from StringTable.
/// </summary>
[BelnoNo.b2xtranslator.OfficeDrawing.OfficeShapeType(127u)]
internal sealed class TextBoxShapeType : BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes.ShapeType {
    public TextBoxShapeType() {
        ShapeConcentricFill = true;
        Joins = BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes.ShapeType.JoinStyle.miter;
        Path = StringTable.Get(301832664);
        ConnectorLocations = StringTable.Get(301832629);
        TextboxRectangle = StringTable.Get(301832580);
    }
}
