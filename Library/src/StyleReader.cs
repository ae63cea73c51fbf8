using System;
using System.Collections.Generic;
using WebAlvetor.WordGlue4.Layout;

// The second half of StyleReader, missing from every copy (003 FrameStyleResolver, 005 FrameStyleReader,
// 006 TextStyleCache): the layer, flow, script position and font family getters. Like the first half,
// each reads the style store once and caches the answer; the defaults are those of the default style.
internal sealed partial class StyleReader
{
	public WrapLayer GetWrapLayer()
	{
		if (this.wrapLayer == null)
		{
			this.wrapLayer = new WrapLayer?(this.GetStyleStore().GetValue<WrapLayer>(PropertyKey.Layer, WrapLayer.Text));
		}
		return this.wrapLayer.Value;
	}

	/// <summary>
	/// The frame's flow (inline, relative, ...).
	/// </summary>
	public ShapePositioning GetText()
	{
		if (this.positioning == null)
		{
			this.positioning = new ShapePositioning?(this.GetStyleStore().GetValue<ShapePositioning>(PropertyKey.Flow, ShapePositioning.Inline));
		}
		return this.positioning.Value;
	}

	public ScriptPosition GetVertical()
	{
		if (this.scriptPosition == null)
		{
			this.scriptPosition = new ScriptPosition?(this.GetStyleStore().GetValue<ScriptPosition>(PropertyKey.TextVerticalPosition, ScriptPosition.Normal));
		}
		return this.scriptPosition.Value;
	}

	public string GetAsciiFamily()
	{
		if (this.cachedText1 == null)
		{
			this.cachedText1 = this.GetStyleStore().GetValue<string>(PropertyKey.FontFamilyAscii);
		}
		return this.cachedText1;
	}

	public string GetHighFamily()
	{
		if (this.cachedText2 == null)
		{
			this.cachedText2 = this.GetStyleStore().GetValue<string>(PropertyKey.FontFamilyHighAnsi);
		}
		return this.cachedText2;
	}

	public string GetComplexFamily()
	{
		if (this.cachedText3 == null)
		{
			this.cachedText3 = this.GetStyleStore().GetValue<string>(PropertyKey.FontFamilyComplexScript);
		}
		return this.cachedText3;
	}

	public string GetEastAsiaFamily()
	{
		if (this.cachedText4 == null)
		{
			this.cachedText4 = this.GetStyleStore().GetValue<string>(PropertyKey.FontFamilyEastAsia);
		}
		return this.cachedText4;
	}

	/// <summary>
	/// The fallback lists may be null, so a flag records that each was read.
	/// </summary>
	public List<string> GetAsciiFamilies()
	{
		if (!this.listLoaded1)
		{
			this.cachedList1 = this.GetStyleStore().GetValue<List<string>>(PropertyKey.AltFontFamiliesAscii);
			this.listLoaded1 = true;
		}
		return this.cachedList1;
	}

	public List<string> GetHighFamilies()
	{
		if (!this.listLoaded2)
		{
			this.cachedList2 = this.GetStyleStore().GetValue<List<string>>(PropertyKey.AltFontFamiliesHighAnsi);
			this.listLoaded2 = true;
		}
		return this.cachedList2;
	}

	public List<string> GetComplexFamilies()
	{
		if (!this.listLoaded3)
		{
			this.cachedList3 = this.GetStyleStore().GetValue<List<string>>(PropertyKey.AltFontFamiliesComplexScript);
			this.listLoaded3 = true;
		}
		return this.cachedList3;
	}

	public List<string> GetEastAsiaFamilies()
	{
		if (!this.listLoaded4)
		{
			this.cachedList4 = this.GetStyleStore().GetValue<List<string>>(PropertyKey.AltFontFamiliesEastAsia);
			this.listLoaded4 = true;
		}
		return this.cachedList4;
	}
}
