/*
 * Reads the style of one Frame on demand, taking each value from the frame's CascadingStyleStore.
 * Each getter fills its nullable field on the first call and returns the cached value afterwards
 * without reading the store again. The font-style getters test single FontStyle flags. The font
 * size falls back to 10.0 when the store has no value. IsTextOnly instead combines the wrap layer
 * with whether the text is an inline position.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.WordGlue4.Layout;
using WebAlvetor.WordGlue4.Rendering;

internal sealed partial class StyleReader
{
	/// <summary>
	/// Null only after the private constructor; then GetStyleStore returns null and the first call
	/// to a flag or size getter throws NullReferenceException.
	/// </summary>
	private Frame frame;

	private WrapLayer? wrapLayer;

	private ShapePositioning? positioning;

	private bool? textOnly;

	private bool? hidden;

	private bool? italic;

	private bool? bold;

	private bool? caps;

	private bool? smallCaps;

	private double? fontSize;

	private ScriptPosition? scriptPosition;

	private string cachedText1;

	private string cachedText2;

	private string cachedText3;

	private string cachedText4;

	private bool listLoaded1;

	private List<string> cachedList1;

	private bool listLoaded2;

	private List<string> cachedList2;

	private bool listLoaded3;

	private List<string> cachedList3;

	private bool listLoaded4;

	private List<string> cachedList4;

	private StyleReader()
	{
	}

	/// <summary>
	/// A null frame is rejected at once, so readers made here always have a style store source.
	/// </summary>
	public StyleReader(Frame frame)
	{
		if (frame == null)
		{
			throw new NullReferenceException();
		}
		this.frame = frame;
	}

	public CascadingStyleStore GetStyleStore()
	{
		if (this.frame == null)
		{
			return null;
		}
		return this.frame.StyleStore;
	}

	/// <summary>
	/// True only for the Text wrap layer combined with an inline-position text; the first result is
	/// cached.
	/// </summary>
	public bool IsTextOnly()
	{
		if (this.textOnly == null)
		{
			this.textOnly = new bool?(this.GetWrapLayer() == WrapLayer.Text && FrameTreeHelpers.IsInlinePosition(this.GetText()));
		}
		return this.textOnly.Value;
	}

	public bool IsHidden()
	{
		if (this.hidden == null)
		{
			this.hidden = new bool?(this.GetStyleStore().IsFlagSet<FontStyle>(PropertyKey.FontStyle, FontStyle.Hidden));
		}
		return this.hidden.Value;
	}

	public bool IsItalic()
	{
		if (this.italic == null)
		{
			this.italic = new bool?(this.GetStyleStore().IsFlagSet<FontStyle>(PropertyKey.FontStyle, FontStyle.Italic));
		}
		return this.italic.Value;
	}

	public bool IsBold()
	{
		if (this.bold == null)
		{
			this.bold = new bool?(this.GetStyleStore().IsFlagSet<FontStyle>(PropertyKey.FontStyle, FontStyle.Bold));
		}
		return this.bold.Value;
	}

	public bool IsCaps()
	{
		if (this.caps == null)
		{
			this.caps = new bool?(this.GetStyleStore().IsFlagSet<FontStyle>(PropertyKey.FontStyle, FontStyle.Caps));
		}
		return this.caps.Value;
	}

	public bool IsSmallCaps()
	{
		if (this.smallCaps == null)
		{
			this.smallCaps = new bool?(this.GetStyleStore().IsFlagSet<FontStyle>(PropertyKey.FontStyle, FontStyle.SmallCaps));
		}
		return this.smallCaps.Value;
	}

	/// <summary>
	/// Cached after the first read, so later changes in the store are not seen; 10.0 is passed as
	/// the fallback size.
	/// </summary>
	public double GetFontSize()
	{
		if (this.fontSize == null)
		{
			this.fontSize = new double?(this.GetStyleStore().GetDoubleValue(PropertyKey.FontSize, 10.0));
		}
		return this.fontSize.Value;
	}
}
