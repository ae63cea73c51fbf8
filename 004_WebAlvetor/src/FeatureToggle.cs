using BelnoNo.b2xtranslator.CommonTranslatorLib;
using BelnoNo.b2xtranslator.OfficeDrawing;
using BelnoNo.b2xtranslator.OpenXmlLib;
using BelnoNo.b2xtranslator.OpenXmlLib.DrawingML;
using BelnoNo.b2xtranslator.PptFileFormat;
using BelnoNo.b2xtranslator.VmlShapes;

/// <summary>
/// A single mutable switch that is on by default.
/// </summary>
sealed class FeatureToggle
{
	public bool Enabled = true;
}
