/*
 * Defines the preset geometry registered under shape type 83 by filling in the ShapeType
 * properties in the constructor: a path, a formula list, a default adjustment value, connector
 * points, a text box rectangle and three drag handles.
 */
using System.Collections.Generic;
using System.IO;
using BelnoNo.b2xtranslator.OfficeDrawing;
using BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes;

[OfficeShapeType(83)]
internal sealed class MiterJoinShape : ShapeType
{
    public MiterJoinShape()
        : base()
    {

        this.ShapeConcentricFill = false;
        this.Joins = JoinStyle.miter;
        this.Path = "M@0,0L@1,0nfqx@2@3l@2@4qy@1@5l@0@5qx0@4l0@3qy@0,0x";
        // The path, connector locations and text box refer to formula results by position with @n,
        // so the order of these Add calls matters; inserting or removing one shifts every later
        // reference.
        this.Formulas = new List<string>();
        this.Formulas.Add("val #0");
        this.Formulas.Add("sum width 0 #0");
        this.Formulas.Add("sum #0 0 #0");
        this.Formulas.Add("prod #0 2929 10000");
        this.Formulas.Add("sum width 0 @3");
        this.Formulas.Add("sum height 0 @3");
        this.Formulas.Add("if @0 @3 0");
        this.Formulas.Add("if @1 @3 0");
        this.Formulas.Add("if @1 @4 width");
        this.Formulas.Add("if @0 @4 width");
        this.AdjustmentValues = "4466";
        this.ConnectorLocations = "@9,0;0,@8;@9,@5;@1,@8";
        this.TextboxRectangle = "870,870,@7,@6";
        // h1 sets only a vertical range, h2 only a horizontal one, and h3 both.
        this.Handles = new List<Handle>();
        Handle h1 = new Handle();
        h1.position = "topLeft,#0";
        h1.yrange = "0,5000";
        this.Handles.Add(h1);
        Handle h2 = new Handle();
        h2.position = "#1,center";
        h2.xrange = "7000,21600";
        
        this.Handles.Add(h2);
        Handle h3 = new Handle();
        h3.position = "#1,topLeft";
        h3.xrange = "10800,21600";
        h3.yrange = "0,10800";
        this.Handles.Add(h3);
    }
}
