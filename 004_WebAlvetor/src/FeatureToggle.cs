/*
 * Holds a single public on/off flag that starts out true.
 */
using BelnoNo.b2xtranslator.CommonTranslatorLib;
using BelnoNo.b2xtranslator.OfficeDrawing;
using BelnoNo.b2xtranslator.OpenXmlLib;

sealed class FeatureToggle
{
	public bool Enabled = true;
}
