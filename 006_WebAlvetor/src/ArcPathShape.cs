/*
 * Defines the Office drawing shape type registered under number 187 by setting inherited ShapeType
 * properties in its constructor: concentric fill on, miter joins, and a path, four formulas,
 * adjustment values, connector locations and text box rectangle, all looked up from
 * ResourceStrings by numeric key.
 */
using System.Collections.Generic;
using System.Text;
using BelnoNo.b2xtranslator.OfficeDrawing;
using BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes;

  [OfficeShapeType(
    187)]
  internal sealed class ArcPathShape : ShapeType
    {
        public ArcPathShape()
        {

            ShapeConcentricFill = true;
            Joins = JoinStyle.miter;
            Path = ResourceStrings.GetString(-1833361747);
            Formulas = new List<string>();
            Formulas.Add(ResourceStrings.GetString(-1833311230));
            Formulas.Add(ResourceStrings.GetString(-1833310871));
            Formulas.Add(ResourceStrings.GetString(-1833320049));
            Formulas.Add(ResourceStrings.GetString(-1833311051));

            AdjustmentValues = ResourceStrings.GetString(-1833361556);
            ConnectorLocations = ResourceStrings.GetString(-1833326249);
            TextboxRectangle = ResourceStrings.GetString(-1833361639);

            Handles = new List<BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes.ShapeType.Handle>();
            // Only one handle is created, with a position and an xrange but no yrange.
            ShapeType.Handle h = new ShapeType.Handle();
            h.position = ResourceStrings.GetString(-1833326145);
            h.xrange = ResourceStrings.GetString(-1833333957);
            Handles.Add(h);

        }
    }
