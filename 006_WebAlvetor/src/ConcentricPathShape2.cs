/*
 * Registers shape type 127 as a concentric-fill, miter-joined shape whose path, connector
 * locations and text box come from ResourceStrings, and sets no formulas, adjustments or handles.
 */
using System.Text;
using BelnoNo.b2xtranslator.OfficeDrawing;
using BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes;

  [OfficeShapeType(
    127)]
  internal sealed class ConcentricPathShape2 : ShapeType
    {
        public ConcentricPathShape2()
        {

            ShapeConcentricFill = true;

            Joins = JoinStyle.miter;

            Path = ResourceStrings.GetString(-1833314956);

            ConnectorLocations = ResourceStrings.GetString(-1833315047);

            TextboxRectangle = ResourceStrings.GetString(-1833315032);
        }
    }
