using System.Collections.Generic;
using BelnoNo.b2xtranslator.OfficeDrawing;
using BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes;

/// <summary>
/// Path, connector and textbox coordinates are on a 0..21600 grid, so 10800 is the midpoint of an
/// edge.
/// </summary>
[OfficeShapeType(131)]
internal sealed class ConcentricFillShape : ShapeType
{
    public ConcentricFillShape()
    {
        this.ShapeConcentricFill = true;
        this.Joins = JoinStyle.miter;

        this.Path = @"m@4@5l@4@11@9@11@9@5xe";

        // These are the midpoints of the top, left, bottom and right edges.
        this.ConnectorLocations = @"10800,0;0,10800;10800,21600;21600,10800";

        // Textbox rectangle
        this.TextboxRectangle = @"@16,@18,@17,@19";
    }
}

[OfficeShapeType(91)]
internal sealed class FormulaHandleShape : ShapeType
{
    public FormulaHandleShape()
    {

        this.ShapeConcentricFill = false;
        this.Joins = JoinStyle.miter;
        this.Path = @"m21600,qx0@0l0@8qy21600,21600em@0,nfqx@8@0l@9@0qy@0@8em@8@0nfl@9@0em@8@3nfl@9@3e";

        // Each formula is referenced as @n by its index and uses only earlier results. Inserting
        // or reordering a formula shifts every later @ reference in the path, connectors, textbox
        // and handle. "sum a b c" gives a+b-c and "prod a b c" gives a*b/c. For example, @6 =
        // (width - @3) - 8100 with the default #0.
        this.Formulas = new List<string>();
        this.Formulas.Add(@"if lineDrawn pixelLineWidth 0");
        this.Formulas.Add(@"sum @0 1 0");
        this.Formulas.Add(@"sum 0 0 @1");
        this.Formulas.Add(@"prod @2 2929 10000");
        this.Formulas.Add(@"sum width 0 @3");
        this.Formulas.Add(@"sum height 0 @3");
        this.Formulas.Add(@"sum @4 0 #0");
        this.Formulas.Add(@"sum @5 0 #1");
        this.Formulas.Add(@"prod @6 @7 @4");

        // Defaults for #0 and #1 in the formulas.
        this.AdjustmentValues = @"8100,5400";
        this.ConnectorLocations = @"10800,@8;@9,10800;10800,@3;@7,10800";

        // Angles pair in order with the four ConnectorLocations entries.
        this.ConnectorAngles = @"270,180,90,0";
        this.TextboxRectangle = @"0,@0,@9,@3";

        // Handles:
        this.Handles = new List<ShapeType.Handle>();
        // The handle's x stays between @4 and 10800 and its y between 0 and @5.
        this.Handles.Add(new ShapeType.Handle()
        {
            position = @"0,@3",
            xrange = @"@4,10800",
            yrange = @"0,@5",
        });
    }
}

#if WG_DUPLICATE // ConcentricPathShape: a copy of another part's class; the built copy stands elsewhere
[OfficeShapeType(126)]
internal sealed class ConcentricPathShape : ShapeType
{
    public ConcentricPathShape()
    {
        this.ShapeConcentricFill = true;
        this.Joins = JoinStyle.miter;
        this.Path = @"m0,l0,10800,21600,10800,21600,21600,10800,21600,,10800r10800,l10800,xe";
        this.ConnectorLocations = @"10800,0;0,10800;10800,21600;21600,10800";
        this.TextboxRectangle = @"5400,5400,16200,16200";
    }
}
#endif

#if WG_DUPLICATE // ConcentricConnectorShape: a copy of another part's class; the built copy stands elsewhere
[OfficeShapeType(125)]
internal sealed class ConcentricConnectorShape : ShapeType
{
    public ConcentricConnectorShape()
    {
        this.ShapeConcentricFill = true;
        this.Joins = JoinStyle.miter;
        this.Path = @"m10782,l,2147483647@17,2147483647@17,21600,21600,21600,21600,2147483647@18,2147483647@18,xe";
        this.ConnectorLocations = @"10800,0;0,2147483647;10800,21600;21600,2147483647";
        this.TextboxRectangle = @"5400,5400,16200,16200";
    }
}
#endif
