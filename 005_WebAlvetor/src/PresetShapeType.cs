/*
 * Defines the geometry of shape type 95 from the b2xtranslator OfficeDrawing library as a
 * ShapeType. The constructor fixes all of it: path, guide formulas, default adjustment values,
 * connection points, text box rectangle and one draggable handle. The OfficeShapeType attribute
 * tags the class with that type number.
 */
using System.Collections.Generic;
using BelnoNo.b2xtranslator.OfficeDrawing;
using BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes;

[OfficeShapeType(95)]
internal sealed class PresetShapeType : ShapeType
{

    public PresetShapeType()
    {
        this.ShapeConcentricFill = false;
        this.Joins = ShapeType.JoinStyle.miter;
        this.Path = "wr@24@26,@18@25,0@30@27@28@31l@29@30qfx@22@27@23@28@21@23@16@28@20@28@17@27@33@30@19@25xe";
        // In the VML formula syntax these strings use, @n is the result of the nth formula counted
        // from zero and #n is the nth adjustment value. The Add order is therefore part of the
        // data: inserting or removing a line renumbers every later @ reference in the formulas,
        // Path, ConnectorLocations and TextboxRectangle.
        this.Formulas = new List<string>();
        this.Formulas.Add("sum width 0 #1");
        this.Formulas.Add("sum 0 0 #0");
        this.Formulas.Add("sum @0 @2 0");
        this.Formulas.Add("cos @4 #0");
        this.Formulas.Add("sin @4 #0");
        this.Formulas.Add("sum #2 0 #0");
        this.Formulas.Add("cos #0 2700");
        this.Formulas.Add("sum @6 10800 0");
        this.Formulas.Add("prod @7 @4 32768");
        this.Formulas.Add("sum @8 @2 @5");
        this.Formulas.Add("cos @4 2700");
        this.Formulas.Add("sin @4 2700");
        this.Formulas.Add("sum #2 2700 #0");
        this.Formulas.Add("cos #0 1350");
        this.Formulas.Add("sum @13 @7 0");
        this.Formulas.Add("prod @14 @11 32768");
        this.Formulas.Add("sum @15 @9 @12");
        this.Formulas.Add("sum #2 16200 #0");
        this.Formulas.Add("cos #0 13500");
        this.Formulas.Add("sum @18 @14 0");
        this.Formulas.Add("prod @19 @11 32768");
        this.Formulas.Add("sum #0 @20 16200");
        this.Formulas.Add("cos #1 16200");
        this.Formulas.Add("sin #1 5400");
        this.Formulas.Add("sum @22 10800 @0");
        this.Formulas.Add("sin #0 #1");
        this.Formulas.Add("sum #0 #1 0");
        this.Formulas.Add("prod @25 2 1");
        this.Formulas.Add("sum @26 0 2700");
        this.Formulas.Add("cos @27 2700");
        this.Formulas.Add("sin @27 2700");
        this.Formulas.Add("cos @25 2700");
        this.Formulas.Add("sin @25 2700");
        this.Formulas.Add("cos #0 2700");
        this.Formulas.Add("cos #0 18900");
        this.Formulas.Add("sum @12 5400 0");
        this.Formulas.Add("sum @24 0 #1");
        this.Formulas.Add("prod @25 @32 @24");
        this.Formulas.Add("cos @25 900");
        this.Formulas.Add("sin @25 18900");
        this.Formulas.Add("sin #0 8100");
        this.Formulas.Add("sum @36 @37 2700");
        this.Formulas.Add("cos @38 8100");
        // Space-separated defaults for #0, #1, #2 and onward, read by the formulas and by the
        // handle.
        this.AdjustmentValues = "11796480 5400 5400 480 16200 2 0";
        this.ConnectorLocations = "@43,0;@47,@48;@41,@42;@46,@49;@29,@33;@50,@45;@31,@34;@40,@51";
        this.TextboxRectangle = "@33,@3,@26,@2";
        this.Handles = new List<ShapeType.Handle>();
        
        // Position "#1,#0" ties the handle to the second and first adjustment values. Polar with
        // radiusrange makes it move in polar coordinates about the centre "@16,10800" rather than
        // along plain x and y.
        ShapeType.Handle h0 = new ShapeType.Handle();
        h0.position = "#1,#0";
        h0.polar = "@16,10800";
        h0.radiusrange = "3600,7200";
        h0.switchHandle = "true";
        h0.xrange = "3600,7200";
        this.Handles.Add(h0);
    }
}
