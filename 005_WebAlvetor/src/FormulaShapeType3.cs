/*
 * Registers shape type 89 through the OfficeShapeType attribute, with no concentric fill and
 * mitered joins. It sets the path, thirteen formulas in a fixed order, the adjustment values,
 * connector locations, connector angles and text box rectangle. It then adds two handles: the
 * first sets a position and an x range, and the second sets a position with both x and y ranges.
 * Appending the formulas one by one keeps their order in the list.
 */
using BelnoNo.b2xtranslator.OfficeDrawing;
using BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes;
using BelnoNo.b2xtranslator.StructuredStorage.Common;
using System.Collections.Generic;

[OfficeShapeType(89)]
internal sealed class FormulaShapeType3 : ShapeType {
	public FormulaShapeType3() {
		ShapeConcentricFill = false;
		Joins = JoinStyle.miter;
		Path =  jr.cin(301839838);
		Formulas = new List<string>();
		Formulas.Add( jr.cin(301850284));
		Formulas.Add( jr.cin(301850275));
		Formulas.Add( jr.cin(301850262));
		Formulas.Add( jr.cin(301842671));
		Formulas.Add( jr.cin(301842649));
		Formulas.Add( jr.cin(301842628));
		Formulas.Add( jr.cin(301842610));
		Formulas.Add( jr.cin(301842588));
		Formulas.Add( jr.cin(301842574));
		Formulas.Add( jr.cin(301842552));
		Formulas.Add( jr.cin(301842933));
		Formulas.Add( jr.cin(301840002));
		Formulas.Add( jr.cin(301839768));
		AdjustmentValues =  jr.cin(301839750);
		ConnectorLocations =  jr.cin(301839724);
		ConnectorAngles =  jr.cin(301839670);
		TextboxRectangle =  jr.cin(301839638);
		Handles = new List<Handle>();
		Handle handlePolar = new Handle();
		handlePolar.position =  jr.cin(301842746);
		handlePolar.xrange =  jr.cin(301842725);
		Handles.Add(handlePolar);
		Handle handleRadial = new Handle();
		handleRadial.position =  jr.cin(301842713);
		handleRadial.xrange =  jr.cin(301842701);
		handleRadial.yrange =  jr.cin(301842690);
		Handles.Add(handleRadial);
	}
}
