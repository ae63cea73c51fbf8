/*
 * Sets up a ShapeType with concentric fill off and miter joins, then assigns a path, seven
 * formulas, adjustment values, connector locations, connector angles, a text box rectangle and
 * three handles, all from StringTable. It is the only shape type in these files that sets
 * ConnectorAngles.
 */
using BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes;
using BelnoNo.b2xtranslator.OfficeDrawing;
using System.Collections.Generic;

[OfficeShapeType(77)]
sealed class MiterJoinNoFillShape : ShapeType
{
	public MiterJoinNoFillShape()
	{
		this.ShapeConcentricFill = false;
		this.Joins = JoinStyle.miter;

		this.Path = StringTable.dtg( -1932988934 );

		this.Formulas = new List<string>();
		this.Formulas.Add( StringTable.dtg( -1933009448 ) );
		this.Formulas.Add( StringTable.dtg( -1933009462 ) );
		this.Formulas.Add( StringTable.dtg( -1933007043 ) );
		this.Formulas.Add( StringTable.dtg( -1932989022 ) );
		this.Formulas.Add( StringTable.dtg( -1933004723 ) );
		this.Formulas.Add( StringTable.dtg( -1933004680 ) );
		this.Formulas.Add( StringTable.dtg( -1932989356 ) );
		this.AdjustmentValues = StringTable.dtg( -1932989361 );
		this.ConnectorLocations = StringTable.dtg( -1932989339 );
		this.ConnectorAngles = StringTable.dtg( -1933012173 );
		this.TextboxRectangle = StringTable.dtg( -1932989427 );

		// The three handles differ in their ranges: the first sets only xrange, the second only
		// yrange and the third both. handle is pointed at a new Handle before each set of fields,
		// so every added entry keeps its own values.
		this.Handles = new List<ShapeType.Handle>();
		ShapeType.Handle handle = new ShapeType.Handle();
		handle.position = StringTable.dtg( -1933009264 );
		handle.xrange = StringTable.dtg( -1932989402 );
		this.Handles.Add( handle );
		handle = new ShapeType.Handle();
		handle.position = StringTable.dtg( -1933000886 );
		handle.yrange = StringTable.dtg( -1933004559 );
		this.Handles.Add( handle );
		handle = new ShapeType.Handle();
		handle.position = StringTable.dtg( -1933016651 );
		handle.xrange = StringTable.dtg( -1933009240 );
		handle.yrange = StringTable.dtg( -1933004566 );
		this.Handles.Add( handle );
	}
}
