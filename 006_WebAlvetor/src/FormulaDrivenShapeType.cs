/*
 * Defines an Office drawing shape type, registered through the OfficeShapeType attribute with 90,
 * by filling in the ShapeType base properties in its constructor. The path, formula list,
 * adjustment values, connector locations and angles, text box rectangle and handle definitions are
 * all read from ResourceStrings by numeric key. The shape's geometry therefore comes from those
 * resource strings, and this class only places them into the right properties.
 */
using System.Collections.Generic;
using System.Text;
using BelnoNo.b2xtranslator.OfficeDrawing;
using BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes;

[OfficeShapeType(90)]
internal sealed class FormulaDrivenShapeType : ShapeType
{
    public FormulaDrivenShapeType() 
    {             
        this.ShapeConcentricFill = false;             
        this.Joins = JoinStyle.miter; 
        this.Path = ResourceStrings.GetString(-1833332858); 
        // Eighteen formulas are listed. VML refers to formulas by their index, so the order of
        // these entries matters.
        this.Formulas = new List<string>() { ResourceStrings.GetString(-1833332224), ResourceStrings.GetString(-1833332209), ResourceStrings.GetString(-1833332166), 
                        ResourceStrings.GetString(-1833333693), ResourceStrings.GetString(-1833333643), 
                        ResourceStrings.GetString(-1833333656), ResourceStrings.GetString(-1833333730), ResourceStrings.GetString(-1833333712), 
                        ResourceStrings.GetString(-1833333726), ResourceStrings.GetString(-1833333548), ResourceStrings.GetString(-1833333557), 
                        ResourceStrings.GetString(-1833333536), ResourceStrings.GetString(-1833333607), ResourceStrings.GetString(-1833333618), 
                        ResourceStrings.GetString(-1833333593), ResourceStrings.GetString(-1833333415), ResourceStrings.GetString(-1833333429), 
                        ResourceStrings.GetString(-1833333379)}; 
        this.AdjustmentValues = ResourceStrings.GetString(-1833333485); 
        this.ConnectorLocations = ResourceStrings.GetString(-1833333495); 
        this.ConnectorAngles = ResourceStrings.GetString(-1833333288); 
        this.TextboxRectangle = ResourceStrings.GetString(-1833333261); 
        // There are two handles. The first gives a position and an x range only, while the second
        // also gives a y range.
        this.Handles = new List<ShapeType.Handle>() 
                    { new ShapeType.Handle() { position = ResourceStrings.GetString(-1833333354), xrange = ResourceStrings.GetString(-1833333367) }, 
                          new ShapeType.Handle() { position = ResourceStrings.GetString(-1833333323), xrange = ResourceStrings.GetString(-1833333343), yrange = ResourceStrings.GetString(-1833333330) }  }; 
    } 
}
