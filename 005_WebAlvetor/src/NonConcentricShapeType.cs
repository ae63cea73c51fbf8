/*
 * Defines a drawing shape type without concentric fill, built from a VML-style path, a formula
 * list, two adjustment values and three drag handles. The path and connection points refer to
 * formula results by index (@n), and the formulas read the adjustment values (#0, #1). Changing an
 * adjustment therefore recomputes the geometry that depends on it.
 */
using System.Collections.Generic;
using BelnoNo.b2xtranslator.OfficeDrawing;
using BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes;

[OfficeShapeType(0x66)]
internal sealed class NonConcentricShapeType : ShapeType
{
    public NonConcentricShapeType()
    {
        this.ShapeConcentricFill = false;
        this.Joins = JoinStyle.miter;
        this.Path = "m@0,0c@5,0@9@5@9@0@9@10@5@14@0@14c@10@14@14@10@14@0@14@5@10@0@0@0l@0,107548,107465r-5,-5l@0,107465r-5,5l@0,107548,1@0,1@0,107465nfeQ8,8,9379,9379,10800,1,9379,9379,701,10800,8,8,701,10800em@26@16c@23@16@21@14@21@10@21@9@23@7@26@7@29@7@31@9@32@10@32@14@32@14@30@16@26@16c@24@16@23@17@23@17@25@16@26@16m@27@15c@27@15@29@15@29@15@28@15@27@15t@27@15e";
        // Formulas are indexed from zero in list order, so inserting or removing one shifts every
        // later @n reference. In this syntax sum a b c is a+b-c and prod a b c is a*b/c. For
        // example, with @0 = 1000, the entry sum @0 10800 0 makes @3 = 11800.
        this.Formulas = new List<string>()
        {
            "f0 1 2"
            , "f1 3 1"
            , "f2 3 1"
            , "sum @0 10800 0"
            , "sum 0 @0 10800"
            , "prod @0 23170 32768"
            , "sum @5 10800 0"
            , "val #0"
            , "ellipse 2700 21600 19800"
            , "val #1"
            , "sum 21600 0 #1"
            , "ellipse @10 21600 @9"
            , "sum #0 #1 2700"
            , "prod @12 1 2"
            , "prod @13 1 3"
            , "sum @14 2700 @10"
            , "sum #1 #0 2700"
            , "ellipse 1350 21600 19800"
            , "sum @16 1350 0"
            , "prod 10800 @18 21600"
            , "prod @18 30274 32768"
            , "sum @20 10800 0"
            , "prod 10800 @17 21600"
            , "prod @17 30274 32768"
            , "sum @22 10800 0"
            , "prod 10800 @13 21600"
            , "prod @13 30274 32768"
            , "sum @24 10800 0"
            , "prod 10800 @12 21600"
            , "prod @12 30274 32768"
            , "sum @26 10800 0"
            , "prod 10800 @11 21600"
            , "prod @11 30274 32768"
            , "sum @28 10800 0"
            , "prod 10800 @10 21600"
            , "prod @10 30274 32768"
            , "sum @30 10800 0"
            , "prod 10800 @15 21600"
            , "prod @15 30274 32768"
            , "sum @32 10800 0"
            , "prod 10800 @14 21600"
            , "prod @14 30274 32768"
            , "sum @34 10800 0"
            , "prod 10800 @16 21600"
            , "prod @16 30274 32768"
            , "sum @36 10800 0"
            , "prod 10800 @21 21600"
            , "prod @21 30274 32768"
            , "sum @38 10800 0"
        };
        // Sets the starting values of #0 and #1 to 880 and 0.
        this.AdjustmentValues = "val 880,val 0";
        // @46 and @3 are formula results, so two of the connection points move with the
        // adjustments while the other two stay fixed.
        this.ConnectorLocations = "@46,21600;@3,10800;10800,0;21600,10800";
        this.ConnectorAngles = "270,180,90,0";
        this.TextboxRectangle = "3162,3162,107562,107562";

        // init the handles
        this.Handles = new List<Handle>();
        // Each handle binds a position to an adjustment value and limits it to the given range.
        // The first two handles both drive #0, and the third drives #1.
        Handle handle = new Handle();
        handle.position = "#0,bottomRight";
        handle.yrange = "0,8429";
        this.Handles.Add(handle);
        Handle handle2 = new Handle();
        handle2.position = "#0,topLeft";
        handle2.yrange = "2057,10800";
        this.Handles.Add(handle2);
        Handle handle3 = new Handle();
        handle3.position = "#1,bottomRight";
        handle3.xrange = "0,10668";
        this.Handles.Add(handle3);
    }
}
