/*
 * Holds a case-insensitive map of frame property strings and turns it into layout data. ReadBounds
 * builds a rectangle from the position and size entries, and ApplyTo writes the map into a frame's
 * bounds and its CascadingStyleStore. The CopyFrom overloads merge one property set into another,
 * and SetIfNotNull and GetValueOr are the plain accessors. GetLayoutMode maps one entry to a
 * LayoutMode and throws on any value it does not recognise.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.WordGlue4;
using WebAlvetor.WordGlue4.Layout;
using WebAlvetor.WordGlue4.Rendering;

internal sealed partial class FrameProperties
{
	/// <summary>
	/// Affects only ReadBounds: when set, values are read as plain numbers defaulting to 0;
	/// otherwise they go through ParseDimension.
	/// </summary>
	public bool UseAlternateUnits;
	public System.Collections.Generic.IDictionary<string, string> Values;
	public FrameProperties()
	{
		// Keys compare with InvariantCultureIgnoreCase, so keys that differ only in case share one
		// entry.
		Values = new System.Collections.Generic.Dictionary<string, string>((System.Collections.Generic.IEqualityComparer<string>)System.StringComparer.InvariantCultureIgnoreCase);
	}
	public Rect ReadBounds()
	{
		// Starts as default(Rect), so any missing key leaves that coordinate or size at zero.
		Rect bounds;
		bounds = default(Rect);
		string value;
		if (Values.TryGetValue(StringTable.GetString(301801718), out value))
		{
			bounds.X = UseAlternateUnits ? CssValueParser.ParseDouble(value, 0d) : CssValueParser.ParseDimension(value);
		}
		if (Values.TryGetValue(StringTable.GetString(301801478), out value))
		{
			bounds.Y = UseAlternateUnits ? CssValueParser.ParseDouble(value, 0d) : CssValueParser.ParseDimension(value);
		}
		// These two offset keys are added after the base X and Y are read, so the order matters;
		// with no base key the offset alone becomes the coordinate, e.g. base missing and offset 5
		// gives X = 5.
		if (Values.TryGetValue(StringTable.GetString(301785051), out value))
		{
			bounds.X = bounds.X + (UseAlternateUnits ? CssValueParser.ParseDouble(value, 0d) : CssValueParser.ParseDimension(value));
		}
		if (Values.TryGetValue(StringTable.GetString(301785029), out value))
		{
			bounds.Y = bounds.Y + (UseAlternateUnits ? CssValueParser.ParseDouble(value, 0d) : CssValueParser.ParseDimension(value));
		}
		if (Values.TryGetValue(StringTable.GetString(301782420), out value))
		{
			bounds.Width = UseAlternateUnits ? CssValueParser.ParseDouble(value, 0d) : CssValueParser.ParseDimension(value);
		}
		if (Values.TryGetValue(StringTable.GetString(301785012), out value))
		{
			bounds.Height = UseAlternateUnits ? CssValueParser.ParseDouble(value, 0d) : CssValueParser.ParseDimension(value);
		}
		return bounds;
	}
	/// <summary>
	/// Merges rather than replaces: keys from other overwrite matching entries, and entries that
	/// other lacks are kept.
	/// </summary>
	public void CopyFrom(FrameProperties other)
	{
		foreach (System.Collections.Generic.KeyValuePair<string, string> pair in other.Values)
		{
			Values[pair.Key] = pair.Value;
		}
	}
	/// <summary>
	/// Same merge, but only keys for which include returns true are copied.
	/// </summary>
	public void CopyFrom(FrameProperties other, Predicate<string> include)
	{
		foreach (System.Collections.Generic.KeyValuePair<string, string> pair in other.Values)
		{
			if (include.Invoke(pair.Key))
			{
				Values[pair.Key] = pair.Value;
			}
		}
	}
	/// <summary>
	/// Parses an optional minus sign followed by digits at the start of text and ignores the rest:
	/// "12abc" gives 12, "-5x" gives -5, and "", "abc" or "-" give null; a run too large for int
	/// fails TryParse and also gives null.
	/// </summary>
	private static int? ParseLeadingInteger(string text)
	{
		int length = 0;
		if (text.Length > 0 && text[0] == '-')
		{
			length = 1;
		}
		while (length < text.Length && char.IsDigit(text[length]))
		{
			length++;
		}
		if (length == 0)
		{
			return null;
		}
		int number;
		if (int.TryParse(text.Substring(0, length), out number))
		{
			return number;
		}
		return null;
	}
	public void ApplyTo(Frame frame)
	{
		// Bounds come from ReadBounds, which honours UseAlternateUnits and the offset keys; the
		// style store below does neither.
		frame.Bounds = ReadBounds();
		ApplyTo(frame.StyleStore);
	}
	public void ApplyTo(CascadingStyleStore store)
	{
		// Defaults written at the end when no entry overrides them.
		WrapLayer layer = WrapLayer.Text;
		ShapePositioning flow = ShapePositioning.Inline;
		string value;
		if (Values.TryGetValue(StringTable.GetString(301801718), out value))
		{
			store.SetValue(PropertyKey.FrameX, CssValueParser.ParseDimension(value));
		}
		if (Values.TryGetValue(StringTable.GetString(301801478), out value))
		{
			store.SetValue(PropertyKey.FrameY, CssValueParser.ParseDimension(value));
		}
		if (Values.TryGetValue(StringTable.GetString(301782420), out value))
		{
			store.SetValue(PropertyKey.FrameWidth, CssValueParser.ParseDimension(value));
		}
		if (Values.TryGetValue(StringTable.GetString(301785012), out value))
		{
			store.SetValue(PropertyKey.FrameHeight, CssValueParser.ParseDimension(value));
		}
		if (Values.TryGetValue(StringTable.GetString(301783474), out value))
		{
			// A positive z-order puts the frame above text and a negative one below it; zero or
			// unparsable input leaves the Text layer, because lifted comparisons with null are
			// false. ZOrder itself is stored only when a number was parsed.
			int? zOrder = ParseLeadingInteger(value);
			if (zOrder > 0)
			{
				layer = WrapLayer.AboveText;
			}
			else if (zOrder < 0)
			{
				layer = WrapLayer.BelowText;
			}
			if (zOrder.HasValue)
			{
				store.SetValue(PropertyKey.ZOrder, zOrder.Value);
			}
		}
		// Exact, case-sensitive string match. The Paragraph anchor set here can be overwritten by
		// the explicit vertical anchor entry read a few steps later, so that entry wins when both
		// are present.
		if (Values.TryGetValue(StringTable.GetString(301785077), out value) && value == StringTable.GetString(301785066))
		{
			flow = ShapePositioning.Relative;
			store.SetTypedValue<PositionReference>(PropertyKey.RelativePositionAnchorV, PositionReference.Paragraph);
		}
		if (Values.TryGetValue(StringTable.GetString(301784969), out value))
		{
			store.SetTypedValue<PositionReference>(PropertyKey.RelativePositionAnchorH, CssValueParser.ParseColumnUnit(value));
		}
		if (Values.TryGetValue(StringTable.GetString(301784906), out value))
		{
			store.SetTypedValue<PositionReference>(PropertyKey.RelativePositionAnchorV, CssValueParser.ParseParagraphUnit(value));
		}
		if (Values.TryGetValue(StringTable.GetString(301785003), out value))
		{
			HorizontalAlign? horizontal = CssValueParser.ParseAnchorHorizontalAlign(value);
			if (horizontal.HasValue)
			{
				store.SetTypedValue<HorizontalAlign>(PropertyKey.AnchorAlignmentH, horizontal.Value);
			}
		}
		if (Values.TryGetValue(StringTable.GetString(301784934), out value))
		{
			VerticalAlignment? vertical = CssValueParser.ParseAnchorVerticalAlign(value);
			if (vertical.HasValue)
			{
				store.SetTypedValue<VerticalAlignment>(PropertyKey.AnchorAlignmentV, vertical.Value);
			}
		}
		if (Values.TryGetValue(StringTable.GetString(301745747), out value) && CssValueParser.ParseBool(value, false))
		{
			// A true flag turns on both sizing flags together; false or a missing entry leaves
			// BoxAttrs untouched.
			store.SetFlag<SizingFlags>(PropertyKey.BoxAttrs, SizingFlags.FlexibleHeight);
			store.SetFlag<SizingFlags>(PropertyKey.BoxAttrs, SizingFlags.FitToText);
		}
		if (Values.TryGetValue(StringTable.GetString(301784309), out value))
		{
			store.SetValue(PropertyKey.MarginLeft, CssValueParser.ParseDimension(value));
		}
		if (Values.TryGetValue(StringTable.GetString(301784280), out value))
		{
			store.SetValue(PropertyKey.MarginRight, CssValueParser.ParseDimension(value));
		}
		if (Values.TryGetValue(StringTable.GetString(301784223), out value))
		{
			store.SetValue(PropertyKey.MarginTop, CssValueParser.ParseDimension(value));
		}
		if (Values.TryGetValue(StringTable.GetString(301784254), out value))
		{
			store.SetValue(PropertyKey.MarginBottom, CssValueParser.ParseDimension(value));
		}
		if (Values.TryGetValue(StringTable.GetString(301784841), out value))
		{
			store.SetTypedValue<VerticalAlignment>(PropertyKey.TextBoxAlignmentV, CssValueParser.ParseVerticalAlign(value));
		}
		// Layer and Flow are always written, even when the map holds none of the related keys.
		store.SetTypedValue<WrapLayer>(PropertyKey.Layer, layer);
		store.SetTypedValue<ShapePositioning>(PropertyKey.Flow, flow);
		if (Values.TryGetValue(StringTable.GetString(301783883), out value) && value != null)
		{
			store.SetTypedValue<string>(PropertyKey.FontFamilyAscii, value);
		}
		if (Values.TryGetValue(StringTable.GetString(301745719), out value) && value != null)
		{
			double fontSize = CssValueParser.ParseDimension(value);
			store.SetValue(PropertyKey.FontSize, fontSize);
		}
		if (Values.TryGetValue(StringTable.GetString(301783286), out value) && value != null)
		{
			WebAlvetor.WordGlue4.Rendering.FontStyle fontStyle = CssValueParser.ParseFontStyle(value);
			// Style and variant both add flags into the same FontStyle property rather than
			// replacing it.
			store.SetFlag<WebAlvetor.WordGlue4.Rendering.FontStyle>(PropertyKey.FontStyle, fontStyle);
		}
		if (Values.TryGetValue(StringTable.GetString(301745703), out value) && value != null)
		{
			WebAlvetor.WordGlue4.Rendering.FontStyle fontVariant = CssValueParser.ParseFontVariant(value);
			store.SetFlag<WebAlvetor.WordGlue4.Rendering.FontStyle>(PropertyKey.FontStyle, fontVariant);
		}
		if (Values.TryGetValue(StringTable.GetString(301783252), out value) && value != null)
		{
			// A weight of 700 or more sets Bold, and any lower weight clears it; the return is the
			// method's last action, so nothing is skipped.
			if (CssValueParser.ParseFontWeight(value) >= 700)
			{
				store.SetFlag<WebAlvetor.WordGlue4.Rendering.FontStyle>(PropertyKey.FontStyle, WebAlvetor.WordGlue4.Rendering.FontStyle.Bold);
				return;
			}
			store.SetFlag<WebAlvetor.WordGlue4.Rendering.FontStyle>(PropertyKey.FontStyle, WebAlvetor.WordGlue4.Rendering.FontStyle.Bold, false);
		}
	}
	/// <summary>
	/// A null value leaves any existing entry unchanged instead of storing null.
	/// </summary>
	public void SetIfNotNull(string key, string value)
	{
		if (value != null)
		{
			Values[key] = value;
		}
	}
	/// <summary>
	/// Both a missing key and a stored null return fallback.
	/// </summary>
	public string GetValueOr(string key, string fallback)
	{
		string value = null;
		Values.TryGetValue(key, out value);
		if (value == null)
		{
			return fallback;
		}
		return value;
	}
	public LayoutMode GetLayoutMode()
	{
		// A missing entry falls back to the same string that the first branch maps to Flow, and
		// the text is lowercased before it is compared.
		string mode = GetValueOr(StringTable.GetString(301745680), StringTable.GetString(301745667)).ToLowerInvariant();
		if (mode == StringTable.GetString(301745667))
		{
			return LayoutMode.Flow;
		}
		if (mode == StringTable.GetString(301781527))
		{
			return LayoutMode.Absolute;
		}
		if (mode == StringTable.GetString(301746161))
		{
			return LayoutMode.Relative;
		}
		// A second accepted value that also maps to Flow.
		if (mode == StringTable.GetString(301746151))
		{
			return LayoutMode.Flow;
		}
		// Any other value throws, with the lowercased mode placed in the message.
		throw new Exception(StringTable.GetString(301746132) + mode + StringTable.GetString(301751979));
	}
}
