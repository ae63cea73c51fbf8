/*
 * Sets up one ShapeType entirely in its constructor. It turns on concentric fill and miter joins,
 * then assigns a path, sixteen formulas, adjustment values, connector locations, a text box
 * rectangle and one handle. Every string comes from StringTable, and the class keeps no state
 * beyond what ShapeType exposes.
 */
using BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes;
using BelnoNo.b2xtranslator.OfficeDrawing;
using System.Collections.Generic;

[OfficeShapeType(59)]
sealed class ComplexMiterShape : ShapeType
{
	public ComplexMiterShape()
	{
		this.ShapeConcentricFill = true;
		this.Joins = JoinStyle.miter;

		this.Path = StringTable.dtg( -1932987360 );
		// Formulas are appended in a fixed sequence, so each entry's index in the list follows the
		// order of the Add calls below.
		this.Formulas = new List<string>();
		this.Formulas.Add( StringTable.dtg( -1932986620 ) );
		this.Formulas.Add( StringTable.dtg( -1932986561 ) );
		this.Formulas.Add( StringTable.dtg( -1932986411 ) );
		this.Formulas.Add( StringTable.dtg( -1932986420 ) );
		this.Formulas.Add( StringTable.dtg( -1932986398 ) );
		this.Formulas.Add( StringTable.dtg( -1932995959 ) );
		this.Formulas.Add( StringTable.dtg( -1933006003 ) );
		this.Formulas.Add( StringTable.dtg( -1933009037 ) );
		this.Formulas.Add( StringTable.dtg( -1932986472 ) );
		this.Formulas.Add( StringTable.dtg( -1932986445 ) );
		this.Formulas.Add( StringTable.dtg( -1932986450 ) );
		this.Formulas.Add( StringTable.dtg( -1932986791 ) );
		this.Formulas.Add( StringTable.dtg( -1932986764 ) );
		this.Formulas.Add( StringTable.dtg( -1932986769 ) );
		this.Formulas.Add( StringTable.dtg( -1932986875 ) );
		this.Formulas.Add( StringTable.dtg( -1932986817 ) );
		this.AdjustmentValues = StringTable.dtg( -1933010849 );
		// Connector locations use the same StringTable entry as ConcentricMiterShape.
		this.ConnectorLocations = StringTable.dtg( -1933002159 );
		this.TextboxRectangle = StringTable.dtg( -1932986839 );

		// The single handle sets a position and an xrange only, using the same two StringTable
		// entries as RoundJoinNoFillShape's handle.
		this.Handles = new List<ShapeType.Handle>();
		ShapeType.Handle handle = new ShapeType.Handle();
		handle.position = StringTable.dtg( -1933002055 );
		handle.xrange = StringTable.dtg( -1933010883 );
		this.Handles.Add( handle );
	}
}
