/*
 * Sets up a ShapeType with concentric fill off and round joins, then assigns a path, six formulas,
 * adjustment values, connector locations, a text box rectangle and one handle, all from
 * StringTable.
 */
using BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes;
using BelnoNo.b2xtranslator.OfficeDrawing;
using System.Collections.Generic;

[OfficeShapeType(23)]
sealed class RoundJoinNoFillShape : ShapeType
{
	public RoundJoinNoFillShape()
	{
		this.ShapeConcentricFill = false;
		this.Joins = JoinStyle.round;

		this.Path = StringTable.dtg( -1933002139 );

		this.Formulas = new List<string>();
		this.Formulas.Add( StringTable.dtg( -1933016826 ) );
		this.Formulas.Add( StringTable.dtg( -1933010645 ) );
		this.Formulas.Add( StringTable.dtg( -1933010490 ) );
		this.Formulas.Add( StringTable.dtg( -1933012672 ) );
		this.Formulas.Add( StringTable.dtg( -1933012633 ) );
		this.Formulas.Add( StringTable.dtg( -1933012718 ) );
		this.AdjustmentValues = StringTable.dtg( -1933012931 );
		this.ConnectorLocations = StringTable.dtg( -1933002045 );
		this.TextboxRectangle = StringTable.dtg( -1933004887 );

		// The handle's position and xrange use the same StringTable entries as ComplexMiterShape's
		// handle.
		this.Handles = new List<ShapeType.Handle>();
		ShapeType.Handle handle = new ShapeType.Handle();
		handle.position = StringTable.dtg( -1933002055 );
		handle.xrange = StringTable.dtg( -1933010883 );
		this.Handles.Add( handle );
	}
}
