/*
 * Defines the built-in drawing shape type registered under the numeric shape id 105. Its
 * constructor fills the inherited ShapeType properties: it turns off concentric fill, uses mitered
 * joins, and sets a path, a list of 49 formulas, adjustment values, connector locations and
 * angles, a text box rectangle and three drag handles. Every geometry value is a string fetched
 * from StringTable by numeric key, so the shape is defined entirely by table entries.
 */
using System.Collections.Generic;
using System.Text;
using BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes;
using BelnoNo.b2xtranslator.DocFileFormat;
using BelnoNo.b2xtranslator.StructuredStorage.Common;
using BelnoNo.b2xtranslator.OfficeDrawing;
using BelnoNo.b2xtranslator.OpenXmlLib;
using BelnoNo.b2xtranslator.Tools;

/// <summary>
/// The attribute ties this class to shape id 105, the number by which this shape type is
/// identified.
/// </summary>
[BelnoNo.b2xtranslator.OfficeDrawing.OfficeShapeType(((uint)(105u)))] 
internal sealed class FormulaShapeType2 : BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes.ShapeType 
{ 
/// <summary>
/// All state is set here and nothing else is overridden. Each new instance builds its own formula
/// and handle lists rather than sharing them.
/// </summary>
public FormulaShapeType2() 
{ 
 this.ShapeConcentricFill = false;
this.Joins = BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes.ShapeType.JoinStyle.miter;
this.Path = StringTable.GetString(301857553);
// A fresh list replaces any inherited one. The Add calls below keep their order, so each formula
// string's position in the list follows the order of these 49 calls, and reordering them changes
// which index each string sits at.
this.Formulas = new List<string>();
 this.Formulas.Add(StringTable.GetString(301850284));
this.Formulas.Add(StringTable.GetString(301850275));
this.Formulas.Add(StringTable.GetString(301856919));
this.Formulas.Add(StringTable.GetString(301856901));
this.Formulas.Add(StringTable.GetString(301856882));
this.Formulas.Add(StringTable.GetString(301856863));
this.Formulas.Add(StringTable.GetString(301856837));
this.Formulas.Add(StringTable.GetString(301842588));
this.Formulas.Add(StringTable.GetString(301856817));
this.Formulas.Add(StringTable.GetString(301856797));
this.Formulas.Add(StringTable.GetString(301856778));
this.Formulas.Add(StringTable.GetString(301857263));
this.Formulas.Add(StringTable.GetString(301857240));
this.Formulas.Add(StringTable.GetString(301857217));
this.Formulas.Add(StringTable.GetString(301857202));
this.Formulas.Add(StringTable.GetString(301857178));
this.Formulas.Add(StringTable.GetString(301857159));
this.Formulas.Add(StringTable.GetString(301857136));
this.Formulas.Add(StringTable.GetString(301857123));
this.Formulas.Add(StringTable.GetString(301857097));
this.Formulas.Add(StringTable.GetString(301857077));
this.Formulas.Add(StringTable.GetString(301857056));
this.Formulas.Add(StringTable.GetString(301857043));
this.Formulas.Add(StringTable.GetString(301858557));
this.Formulas.Add(StringTable.GetString(301858539));
this.Formulas.Add(StringTable.GetString(301858519));
this.Formulas.Add(StringTable.GetString(301858491));
this.Formulas.Add(StringTable.GetString(301858464));
this.Formulas.Add(StringTable.GetString(301858445));
this.Formulas.Add(StringTable.GetString(301858431));
this.Formulas.Add(StringTable.GetString(301858408));
this.Formulas.Add(StringTable.GetString(301858391));
this.Formulas.Add(StringTable.GetString(301844097));
this.Formulas.Add(StringTable.GetString(301858363));
this.Formulas.Add(StringTable.GetString(301858340));
this.Formulas.Add(StringTable.GetString(301858313));
this.Formulas.Add(StringTable.GetString(301858810));
this.Formulas.Add(StringTable.GetString(301858790));
this.Formulas.Add(StringTable.GetString(301858775));
this.Formulas.Add(StringTable.GetString(301858748));
this.Formulas.Add(StringTable.GetString(301858720));
this.Formulas.Add(StringTable.GetString(301842671));
this.Formulas.Add(StringTable.GetString(301858701));
this.Formulas.Add(StringTable.GetString(301858672));
this.Formulas.Add(StringTable.GetString(301858649));
this.Formulas.Add(StringTable.GetString(301858634));
this.Formulas.Add(StringTable.GetString(301858612));
this.Formulas.Add(StringTable.GetString(301858593));
this.Formulas.Add(StringTable.GetString(301858564));
// Adjustment values, connector locations and angles, and the text box rectangle are each a single
// table string, not a list.
this.AdjustmentValues = StringTable.GetString(301858026);
this.ConnectorLocations = StringTable.GetString(301858002);
this.ConnectorAngles = StringTable.GetString(301857957);
this.TextboxRectangle = StringTable.GetString(301857936);
// Each of the three handles is a new Handle with a position and one range string. Other fields
// keep their defaults.
this.Handles = new List<BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes.ShapeType.Handle>();
BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes.ShapeType.Handle handle = new BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes.ShapeType.Handle();
handle.position = StringTable.GetString(301857918);
// The first two handles set only xrange, so yrange stays at its default for them.
handle.xrange = StringTable.GetString(301857893); 
this.Handles.Add(handle);
BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes.ShapeType.Handle secondHandle = new BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes.ShapeType.Handle();
secondHandle.position = StringTable.GetString(301857883);
secondHandle.xrange = StringTable.GetString(301857862);
this.Handles.Add(secondHandle);
BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes.ShapeType.Handle thirdHandle = new BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes.ShapeType.Handle();
thirdHandle.position = StringTable.GetString(301857844);
// This handle sets yrange instead of xrange, which leaves its xrange unset, the reverse of the
// first two.
thirdHandle.yrange = StringTable.GetString(301857827);
this.Handles.Add(thirdHandle);
}

} 
