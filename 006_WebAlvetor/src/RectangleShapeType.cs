/*
 * Defines the Office drawing shape type registered with 121 as a mitered shape with concentric
 * fill, whose path, connector locations and text box rectangle come from ResourceStrings.
 */
using System.Text;
using BelnoNo.b2xtranslator.OfficeDrawing;
using BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes;

[OfficeShapeType(121)]
internal sealed class RectangleShapeType : ShapeType
{
    public RectangleShapeType() 
    {             
        this.ShapeConcentricFill = true;             
        this.Joins = JoinStyle.miter; 
        this.Path = ResourceStrings.GetString(-1833317881); 
        this.ConnectorLocations = ResourceStrings.GetString(-1833326249); 
        this.TextboxRectangle = ResourceStrings.GetString(-1833317679); 
    } 
}
