/*
 * Sets up a ShapeType with concentric fill on and round joins, then assigns a path, three
 * formulas, adjustment values, connector locations and two handles; it sets no text box rectangle.
 */
using BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes;
using BelnoNo.b2xtranslator.OfficeDrawing;
using System.Collections.Generic;

[OfficeShapeType(19)]
sealed class RoundJoinShape : ShapeType
{
	public RoundJoinShape()
	{
		this.ShapeConcentricFill = true;
		this.Joins = JoinStyle.round;

		this.Path = StringTable.dtg( -1933016532 );

		this.Formulas = new List<string>();
		this.Formulas.Add( StringTable.dtg( -1933016772 ) );
		this.Formulas.Add( StringTable.dtg( -1933016785 ) );
		this.Formulas.Add( StringTable.dtg( -1933016968 ) );
		this.AdjustmentValues = StringTable.dtg( -1933016447 );

		this.ConnectorLocations = StringTable.dtg( -1933016412 );

		// Both handles take a polar value instead of a range, share the same polar entry, and
		// differ only in position.
		this.Handles = new List<ShapeType.Handle>();
		ShapeType.Handle handle = new ShapeType.Handle();
		handle.position = StringTable.dtg( -1933009594 );
		handle.polar = StringTable.dtg( -1933009590 );
		this.Handles.Add( handle );
		handle = new ShapeType.Handle();
		handle.position = StringTable.dtg( -1933009538 );
		handle.polar = StringTable.dtg( -1933009590 );
		this.Handles.Add( handle );
	}
}
