/*
 * Declares an adjustable drawing shape entirely through data the base ShapeType holds: an outline
 * path, a positional list of formulas, default adjustment values, connector points, a text box and
 * two drag handles. The path, connectors, text box and handles all read their coordinates from
 * formula results, so the formula list is the shared state the other settings depend on.
 * Coordinates are in a 21600-unit square.
 */
using System.Collections.Generic;
using BelnoNo.b2xtranslator.OfficeDrawing;
using BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes;

/// <summary>
/// Tags the class with shape type code 99.
/// </summary>
[OfficeShapeType(99)]
sealed class AdjustableShapeType2 : ShapeType
{
    public AdjustableShapeType2()
    {
        this.ShapeConcentricFill = false;
        this.Joins = ShapeType.JoinStyle.miter;

        // Path coordinates written as @n take the result of formula n, so the outline follows the
        // formulas below and the adjustment values.
        this.Path = @"m@0,l@16@17qx@2@0l@2@19qy@16@1,l21600@1,21600,21600,,21600,,@1xe";
        // Formulas are referenced by position (@0 is the first), so inserting, removing or
        // reordering one shifts every later @n reference. "sum a b c" gives a+b-c and "prod a b c"
        // gives a*b/c; with #0 = 9000, @1 = 0+0-9000 = -9000, @2 = 6000, @3 = 3000 and @4 =
        // 3000-(-9000) = 12000.
        this.Formulas = new List<string>();
        Formulas.Add("val #0");
        Formulas.Add("sum 0 0 #0");
        Formulas.Add("prod #0 2 3");
        Formulas.Add("prod #0 1 3");
        Formulas.Add("sum @3 0 @1");
        Formulas.Add("sum @1 0 @3");
        Formulas.Add("sum @1 21600 0");
        Formulas.Add("prod @2 1 2");
        Formulas.Add("sum @0 0 @7");
        Formulas.Add("sum 21600 0 @7");
        Formulas.Add("sum @0 @7 0");
        Formulas.Add("sum @0 @9 0");
        Formulas.Add("sum @0 @10 0");
        Formulas.Add("sum 21600 0 @9");
        Formulas.Add("sum 21600 0 @10");
        Formulas.Add("sum 21600 0 @11");
        Formulas.Add("prod @21 1 2");
        Formulas.Add("sum @20 0 @23");
        Formulas.Add("prod @2 3 2");
        Formulas.Add("sum @22 0 @23");
        Formulas.Add("sum @21 @7 0");
        Formulas.Add("prod @26 1 2");
        Formulas.Add("sum @20 0 @27");
        Formulas.Add("sum @21 21600 @0");
        Formulas.Add("prod @29 1 3");
        Formulas.Add("sum @0 0 @30");
        Formulas.Add("sum @0 0 @16");
        Formulas.Add("val @0");
        Formulas.Add("prod @0 2 3");
        Formulas.Add("sum 21600 0 @34");
        Formulas.Add("val @2");
        Formulas.Add("sum @2 0 @23");
        Formulas.Add("sum @2 @27 0");
        Formulas.Add("val #1");
        Formulas.Add("prod #1 1 3");
        Formulas.Add("sum 21600 0 #1");
        Formulas.Add("sum @0 #2 0");
        Formulas.Add("sum @2 #2 0");
        Formulas.Add("sum @20 #1 0");
        Formulas.Add("sum @0 #3 0");
        Formulas.Add("sum @2 #3 0");
        // These table entries still occupy formula positions 41 to 49, which the connectors and
        // handles reference.
        Formulas.Add(StringTable.Get(301855500));
        Formulas.Add(StringTable.Get(301854971));
        Formulas.Add(StringTable.Get(301854949));
        Formulas.Add(StringTable.Get(301854935));
        Formulas.Add(StringTable.Get(301854909));
        Formulas.Add(StringTable.Get(301854890));
        Formulas.Add(StringTable.Get(301854867));
        Formulas.Add(StringTable.Get(301854840));
        Formulas.Add(StringTable.Get(301854817));

        this.AdjustmentValues = "9465 0 10800 0 5400 0 @40 0 9692 0 9760 0 12328 0 12500 0 2600 0 2700 0";
        // Four x,y connection points separated by semicolons.
        this.ConnectorLocations = "@25,0;0,@41;@25,@1;21600,@41";
        // Left, top, right and bottom edges of the text area, each taken from a formula result.
        this.TextboxRectangle = "@6,@5,@22,@17";

        this.Handles = new List<ShapeType.Handle>();
        ShapeType.Handle handle0 = new ShapeType.Handle();
        handle0.position = "topLeft,#0";
        handle0.polar = "@37,@38";

        ShapeType.Handle handle1 = new ShapeType.Handle();
        handle1.position = "topLeft,#1";
        handle1.polar = "@37,@38";
        // Only the second handle limits its polar radius, between formulas @39 and @42.
        handle1.radiusrange = "@39,@42";

        Handles.Add(handle0);
        Handles.Add(handle1);
    }
}
