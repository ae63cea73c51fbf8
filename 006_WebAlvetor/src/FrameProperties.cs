/*
 * Holds frame settings as string key/value pairs and turns them into typed layout data.
 * ParseBounds builds a Rect from position, offset and size entries. ApplyToStyle writes position,
 * size, z-order, anchoring, margins, alignment and font entries into a CascadingStyleStore, and
 * ApplyToFrame runs both on one Frame. MergeFrom and MergeWhere copy entries in from another
 * instance, so they must run before the apply calls for the merged values to reach a frame or
 * store. Every key is fetched from ResourceStrings, and the bounds and style paths read the same
 * position and size keys.
 */
using System;
using System.Collections.Generic;
using System.Data;
using WebAlvetor.WordGlue4;
using WebAlvetor.WordGlue4.Layout;
using WebAlvetor.WordGlue4.Rendering;


internal sealed partial class FrameProperties
{
	/// <summary>
	/// Chooses the parser for ParseBounds only: true uses ValueParser.bss with 0 as its second
	/// argument, false uses ValueParser.bsp. ApplyToStyle always uses bsp whatever this is set to.
	/// </summary>
	public bool UsePoints;
	/// <summary>
	/// The constructor creates this with an invariant-culture, case-insensitive comparer, so keys
	/// that differ only in case share one entry; if another dictionary is assigned here, its
	/// comparer applies instead.
	/// </summary>
	public IDictionary<string, string> Values;

	public FrameProperties() {
		Values = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
	}

	/// <summary>
	/// Starts from default(Rect), so any field whose entry is missing stays at zero.
	/// </summary>
	public Rect ParseBounds() {
		Rect a;
		a = default(Rect);
		string b;
		if (Values.TryGetValue(ResourceStrings.GetString(-1833341862), out b)) {
			a.X = UsePoints ? ValueParser.bss(b, 0d) : ValueParser.bsp(b);
		}
		if (Values.TryGetValue(ResourceStrings.GetString(-1833341782), out b)) {
			a.Y = UsePoints ? ValueParser.bss(b, 0d) : ValueParser.bsp(b);
		}
		// The offset entries are added after the base entries are read: a base of 10 and an offset
		// of 5 give X = 15, and an offset with no base gives X equal to the offset.
		if (Values.TryGetValue(ResourceStrings.GetString(-1833397385), out b)) {
			a.X += UsePoints ? ValueParser.bss(b, 0d) : ValueParser.bsp(b);
		}
		if (Values.TryGetValue(ResourceStrings.GetString(-1833397399), out b)) {
			a.Y += UsePoints ? ValueParser.bss(b, 0d) : ValueParser.bsp(b);
		}
		if (Values.TryGetValue(ResourceStrings.GetString(-1833395912), out b)) {
			a.Width = UsePoints ? ValueParser.bss(b, 0d) : ValueParser.bsp(b);
		}
		if (Values.TryGetValue(ResourceStrings.GetString(-1833397480), out b)) {
			a.Height = UsePoints ? ValueParser.bss(b, 0d) : ValueParser.bsp(b);
		}
		return a;
	}

	/// <summary>
	/// Every entry of a overwrites any entry here with an equal key; entries that exist only here
	/// are kept.
	/// </summary>
	public void MergeFrom(FrameProperties a) {
		foreach (KeyValuePair<string, string> c in a.Values) {
			Values[c.Key] = c.Value;
		}
	}

	/// <summary>
	/// Like MergeFrom, but copies only keys for which b returns true; b is called once for each
	/// entry of a.
	/// </summary>
	public void MergeWhere(FrameProperties a, Predicate<string> b) {
		foreach (KeyValuePair<string, string> e in a.Values) {
			if (b.Invoke(e.Key)) {
				Values[e.Key] = e.Value;
			}
		}
	}

	/// <summary>
	/// Reads an optional leading minus and the digits after it, then parses only that prefix:
	/// "12px" gives 12 and "-3" gives -3, while "", "-", "x1" or a prefix too large for int give
	/// null.
	/// </summary>
	private static int? ParseLeadingInteger(string a) {
		int b = 0;
		if (a.Length > 0 && a[0] == '-') {
			b = 1;
		}
		for (; b < a.Length && char.IsDigit(a[b]); b++) {}
		if (b == 0) {
			return null;
		}
		int c;
		if (int.TryParse(a.Substring(0, b), out c)) {
			return c;
		}
		return null;
	}

	/// <summary>
	/// Bounds go through ParseBounds, which honours UsePoints, while the style entries always go
	/// through bsp.
	/// </summary>
	public void ApplyToFrame(Frame a) {
		a.Bounds = ParseBounds();
		ApplyToStyle(a.StyleStore);
	}

	public void ApplyToStyle(CascadingStyleStore a) {
		// These defaults are written to the store after all entries are read, whether or not any
		// entry changed them.
		FrameLayer b = FrameLayer.Text;
		FrameFlow c = FrameFlow.Inline;
		string e;
		if (Values.TryGetValue(ResourceStrings.GetString(-1833341862), out e)) {
			a.SetTypedValue(StyleProperty.FrameX, ValueParser.bsp(e));
		}
		if (Values.TryGetValue(ResourceStrings.GetString(-1833341782), out e)) {
			a.SetTypedValue(StyleProperty.FrameY, ValueParser.bsp(e));
		}
		if (Values.TryGetValue(ResourceStrings.GetString(-1833395912), out e)) {
			a.SetTypedValue(StyleProperty.FrameWidth, ValueParser.bsp(e));
		}
		if (Values.TryGetValue(ResourceStrings.GetString(-1833397480), out e)) {
			a.SetTypedValue(StyleProperty.FrameHeight, ValueParser.bsp(e));
		}
		// For example, "5" gives AboveText with ZOrder 5, "-2" gives BelowText with ZOrder -2, and
		// "0" keeps Text but still sets ZOrder 0. A value without a leading integer changes
		// neither the layer nor ZOrder.
		if (Values.TryGetValue(ResourceStrings.GetString(-1833396962), out e)) {
			int? f = FrameProperties.ParseLeadingInteger(e);
			int? g = f;
			int h = 0;
			if (g.GetValueOrDefault() > h & g.HasValue) {
				b = FrameLayer.AboveText;
			} else {
				g = f;
				h = 0;
				if (g.GetValueOrDefault() < h & g.HasValue) {
					b = FrameLayer.BelowText;
				}
			}
			if (f.HasValue) {
				a.SetTypedValue(StyleProperty.ZOrder, f.Value);
			}
		}
		// A match switches the flow to Relative and sets the vertical anchor to Paragraph; the
		// vertical-anchor entry read further down is written afterwards, so it overrides this.
		if (Values.TryGetValue(ResourceStrings.GetString(-1833397415), out e) && e == ResourceStrings.GetString(-1833397434)) {
			c = FrameFlow.Relative;
			a.SetTypedValue<AnchorKind>(StyleProperty.RelativePositionAnchorV, AnchorKind.Paragraph);
		}
		if (Values.TryGetValue(ResourceStrings.GetString(-1833397467), out e)) {
			a.SetTypedValue<AnchorKind>(StyleProperty.RelativePositionAnchorH, ValueParser.bsh(e));
		}
		if (Values.TryGetValue(ResourceStrings.GetString(-1833397274), out e)) {
			a.SetTypedValue<AnchorKind>(StyleProperty.RelativePositionAnchorV, ValueParser.bsi(e));
		}
		// The alignment entries are stored only when the parser returns a value, so an unparsed
		// value leaves the store as it was.
		if (Values.TryGetValue(ResourceStrings.GetString(-1833397497), out e)) {
			HorizontalAnchorAlignment? i = ValueParser.bsf(e);
			if (i.HasValue) {
				a.SetTypedValue<HorizontalAnchorAlignment>(StyleProperty.AnchorAlignmentH, i.Value);
			}
		}
		if (Values.TryGetValue(ResourceStrings.GetString(-1833397302), out e)) {
			VerticalAlignment? j = ValueParser.bsg(e);
			if (j.HasValue) {
				a.SetTypedValue<VerticalAlignment>(StyleProperty.AnchorAlignmentV, j.Value);
			}
		}
		// ValueParser.bsr gets false as its second argument; when it returns true, both box flags
		// are set together.
		if (Values.TryGetValue(ResourceStrings.GetString(-1833432481), out e) && ValueParser.bsr(e, false)) {
			a.SetFlag<BoxAttribute>(StyleProperty.BoxAttrs, BoxAttribute.FlexibleHeight);
			a.SetFlag<BoxAttribute>(StyleProperty.BoxAttrs, BoxAttribute.FitToText);
		}
		if (Values.TryGetValue(ResourceStrings.GetString(-1833398183), out e)) {
			a.SetTypedValue(StyleProperty.MarginLeft, ValueParser.bsp(e));
		}
		if (Values.TryGetValue(ResourceStrings.GetString(-1833398156), out e)) {
			a.SetTypedValue(StyleProperty.MarginRight, ValueParser.bsp(e));
		}
		if (Values.TryGetValue(ResourceStrings.GetString(-1833398221), out e)) {
			a.SetTypedValue(StyleProperty.MarginTop, ValueParser.bsp(e));
		}
		if (Values.TryGetValue(ResourceStrings.GetString(-1833398254), out e)) {
			a.SetTypedValue(StyleProperty.MarginBottom, ValueParser.bsp(e));
		}
		if (Values.TryGetValue(ResourceStrings.GetString(-1833397339), out e)) {
			a.SetTypedValue<VerticalAlignment>(StyleProperty.TextBoxAlignmentV, ValueParser.bsk(e));
		}
		// These writes are unconditional, so a store gets Text and Inline when no entry chose
		// otherwise.
		a.SetTypedValue<FrameLayer>(StyleProperty.Layer, b);
		a.SetTypedValue<FrameFlow>(StyleProperty.Flow, c);
		if (Values.TryGetValue(ResourceStrings.GetString(-1833396249), out e) && e != null) {
			a.SetTypedValue<string>(StyleProperty.FontFamilyAscii, e);
		}
		if (Values.TryGetValue(ResourceStrings.GetString(-1833432453), out e) && e != null) {
			double p = ValueParser.bsp(e);
			a.SetTypedValue(StyleProperty.FontSize, p);
		}
		if (Values.TryGetValue(ResourceStrings.GetString(-1833397158), out e) && e != null) {
			FontStyle r = ValueParser.btc(e);
			a.SetFlag<FontStyle>(StyleProperty.FontStyle, r);
		}
		if (Values.TryGetValue(ResourceStrings.GetString(-1833432469), out e) && e != null) {
			FontStyle s = ValueParser.btd(e);
			a.SetFlag<FontStyle>(StyleProperty.FontStyle, s);
		}
		// A weight of 700 or more sets Bold and a lower weight clears it. Because this is the last
		// step, it overrides any Bold flag set by the two style entries above.
		if (Values.TryGetValue(ResourceStrings.GetString(-1833397128), out e) && e != null) {
			if (ValueParser.bte(e) >= 700) {
				a.SetFlag<FontStyle>(StyleProperty.FontStyle, FontStyle.Bold);
				return;
			} else {
				a.SetFlag<FontStyle>(StyleProperty.FontStyle, FontStyle.Bold, false);
			}
		}
	}

	/// <summary>
	/// A null value is ignored, so an existing entry under a is kept rather than cleared.
	/// </summary>
	public void SetValue(string a, string b) {
		if (b != null) {
			Values[a] = b;
		}
	}

	/// <summary>
	/// Returns b both when the key is missing and when it maps to null.
	/// </summary>
	public string GetValue(string a, string b) {
		string c = null;
		Values.TryGetValue(a, out c);
		if (c == null) {
			return b;
		}
		return c;
	}

	/// <summary>
	/// The value is lower-cased before the comparisons. A missing entry falls back to the same
	/// resource string that the first test compares against, and two different strings both map to
	/// Square. Any other value throws an Exception whose message contains the lower-cased value.
	/// </summary>
	public FrameProperties.WrapMode ParseWrapMode() {
		string a = GetValue(ResourceStrings.GetString(-1833432548), ResourceStrings.GetString(-1833432561)).ToLowerInvariant();
		if (a == ResourceStrings.GetString(-1833432561)) {
			return FrameProperties.WrapMode.Square;
		}
		if (a == ResourceStrings.GetString(-1833394501)) {
			return FrameProperties.WrapMode.Tight;
		}
		if (a == ResourceStrings.GetString(-1833432515)) {
			return FrameProperties.WrapMode.Through;
		}
		if (a == ResourceStrings.GetString(-1833432533)) {
			return FrameProperties.WrapMode.Square;
		}
		throw new Exception(ResourceStrings.GetString(-1833432360) + a + ResourceStrings.GetString(-1833429529));
	}

}
