/*
 * Builds a store of default style values and provides helpers that turn style settings into fonts
 * and text runs. The static constructor builds DefaultStyle once. It then walks every PropertyKey
 * except None and Max and passes the descriptor's bcg whether DefaultStyle holds a local value for
 * that key. CreateFontSpec is the shared step behind GetFont, GetUnscaledFont, GetFontFace and
 * CreateTextRun: it reads style flags, size, vertical position and font families from a
 * StyleReader into a FontCache2.FontKey. GetCharacterScale limits the scale to a range, and
 * ClearBasedOn cuts a BasedOn chain at a named style.
 */
using System;
using System.Data;
using System.Text;
using WebAlvetor.WordGlue4;
using WebAlvetor.WordGlue4.Layout;
using WebAlvetor.WordGlue4.Rendering;


internal static partial class StyleDefaults
{
	/// <summary>
	/// Assigned once in the static constructor, before the descriptor loop that reads it.
	/// </summary>
	public static readonly CascadingStyleStore DefaultStyle;

	/// <summary>
	/// Creates a store with null as its first two arguments and sets each value on it directly, so
	/// all of them count as local values; the static constructor relies on this when it calls
	/// HasLocalValue. All four font-family keys receive the same resource string, and the three
	/// footnote frame keys share the single Frame.DummyContainer2 instance.
	/// </summary>
	public static CascadingStyleStore CreateDefaultStyle() {
		CascadingStyleStore a = new CascadingStyleStore(null, null, false) {valueType = typeof(CascadingStyleStore)};
		a.SetTypedValue(PropertyKey.SpaceBefore, 0d);
		a.SetTypedValue(PropertyKey.SpaceAfter, 0d);
		a.SetTypedValue<LineSpacingRule>(PropertyKey.LineSpacingRule, LineSpacingRule.Multiply);
		a.SetTypedValue(PropertyKey.LineSpacing, 1d);
		a.SetTypedValue<ParagraphJustification>(PropertyKey.ParagraphJustification, ParagraphJustification.Left);
		a.SetTypedValue<string>(PropertyKey.FontFamilyAscii, ResourceStrings.GetString(-1833384699));
		a.SetTypedValue<string>(PropertyKey.FontFamilyHighAnsi, ResourceStrings.GetString(-1833384699));
		a.SetTypedValue<string>(PropertyKey.FontFamilyComplexScript, ResourceStrings.GetString(-1833384699));
		a.SetTypedValue<string>(PropertyKey.FontFamilyEastAsia, ResourceStrings.GetString(-1833384699));
		a.SetTypedValue(PropertyKey.FontSize, 10d);
		a.SetTypedValue(PropertyKey.ColumnCount, 1);
		a.SetTypedValue(PropertyKey.ColumnSpace, 36d);
		a.SetTypedValue<System.Drawing.Color>(PropertyKey.FontColor, System.Drawing.Color.Empty);
		a.SetTypedValue<System.Drawing.Color>(PropertyKey.PageBackgroundColor, System.Drawing.Color.White);
		a.SetTypedValue<ScriptPosition>(PropertyKey.TextVerticalPosition, ScriptPosition.Normal);
		a.SetTypedValue(PropertyKey.ParagraphIndentationLeft, 0d);
		a.SetTypedValue(PropertyKey.ParagraphIndentationRight, 0d);
		a.SetTypedValue(PropertyKey.CharacterSpacing, 0d);
		a.SetTypedValue(PropertyKey.CharacterScale, 1d);
		a.SetTypedValue(PropertyKey.ZOrder, 0);
		a.SetTypedValue<TabStopList>(PropertyKey.Tabs, new TabStopList());
		a.SetTypedValue(PropertyKey.DefaultTabWidth, 36d);
		a.SetFlag<ParagraphKeepFlags>(PropertyKey.ParagraphPagination, ParagraphKeepFlags.WidowControl);
		a.SetTypedValue<ShapePositioning>(PropertyKey.Flow, ShapePositioning.Inline);
		a.SetTypedValue<WrapLayer>(PropertyKey.Layer, WrapLayer.Text);
		a.SetTypedValue<WebAlvetor.WordGlue4.Size>(PropertyKey.PageSize, new WebAlvetor.WordGlue4.Size(595.0, 842.0));
		a.SetTypedValue<WebAlvetor.WordGlue4.Inset>(PropertyKey.PageMargin, new WebAlvetor.WordGlue4.Inset(72.0, 72.0, 72.0, 72.0));
		a.SetTypedValue(PropertyKey.MarginBottom, 0d);
		a.SetTypedValue(PropertyKey.MarginTop, 0d);
		a.SetTypedValue(PropertyKey.MarginLeft, 0d);
		a.SetTypedValue(PropertyKey.MarginRight, 0d);
		a.SetTypedValue(PropertyKey.HeaderSpacing, 36d);
		a.SetTypedValue(PropertyKey.FooterSpacing, 36d);
		a.SetTypedValue<SectionBreakType>(PropertyKey.SectionType, SectionBreakType.NextPage);
		a.SetTypedValue(PropertyKey.TableCellPaddingLeft, 0d);
		a.SetTypedValue(PropertyKey.TableCellPaddingTop, 0d);
		a.SetTypedValue(PropertyKey.TableCellPaddingRight, 0d);
		a.SetTypedValue(PropertyKey.TableCellPaddingBottom, 0d);
		a.SetTypedValue<NumberingContinuation>(PropertyKey.TableCellVerticalMerge, NumberingContinuation.None);
		a.SetTypedValue<LineHeightRule>(PropertyKey.TableRowHeightRule, LineHeightRule.AtLeast);
		a.SetTypedValue(PropertyKey.TableCellGridSpan, 1);
		a.SetTypedValue(PropertyKey.OutlineLevel, 9);
		a.SetTypedValue<Frame>(PropertyKey.FootnoteSeparator, Frame.DummyContainer2);
		a.SetTypedValue<Frame>(PropertyKey.FootnoteContinuationSeparator, Frame.DummyContainer2);
		a.SetTypedValue<Frame>(PropertyKey.FootnoteContinuationNotice, Frame.DummyContainer2);
		a.SetTypedValue<WhitespaceKind>(PropertyKey.NumberingLevelSuffix, WhitespaceKind.Tab);
		a.SetTypedValue(PropertyKey.TextOffsetFromBaseline, 0d);
		a.SetTypedValue<NumberFormat>(PropertyKey.FootnoteNumberFormat, NumberFormat.Decimal);
		a.SetTypedValue<PageNumberRestart>(PropertyKey.FootnoteRestartStrategy, PageNumberRestart.Continuous);
		a.SetTypedValue<DocumentGridType>(PropertyKey.DocumentGrid, DocumentGridType.None);
		a.SetTypedValue(PropertyKey.LinePitch, 18d);
		a.SetTypedValue<NumberFormat>(PropertyKey.PageNumberFormat, NumberFormat.Decimal);
		return a;
	}

	/// <summary>
	/// Passes 1 as the fallback and accepts only values from 0.01 to 6.0 inclusive: 0.5 stays 0.5,
	/// while 0 or 7 become 1.
	/// </summary>
	public static double GetCharacterScale(CascadingStyleStore a) {
		double b = a.GetDoubleValue(PropertyKey.CharacterScale, 1d);
		if (b >= 0.01 && b <= 6.0) {
			return b;
		} else {
			return 1d;
		}
	}

	/// <summary>
	/// Size and scale are kept separate in the key: 10-point superscript or subscript text gives
	/// size 10 with scale 0.65, and other text gets scale 1.
	/// </summary>
	public static FontCache2.FontKey CreateFontSpec(StyleReader a, CascadingStyleStore b) {
		FontStyle c = FontStyle.Regular;
		if (a.IsItalic()) {
			c |= FontStyle.Italic;
		}
		if (a.IsBold()) {
			c |= FontStyle.Bold;
		}
		double e = a.GetFontSize();
		double f;
		switch (a.GetVertical()) {
		case ScriptPosition.Superscript:
			f = 0.65;
			break;
		case ScriptPosition.Subscript:
			f = 0.65;
			break;
		default:
			f = 1d;
			break;
		}
		return new FontCache2.FontKey(a.GetAsciiFamily(), a.GetHighFamily(), a.GetComplexFamily(), a.GetEastAsiaFamily(), a.GetAsciiFamilies(), a.GetHighFamilies(), a.GetComplexFamilies(), a.GetEastAsiaFamilies(), (float)e, (float)f, c);
	}

	/// <summary>
	/// Walks up the BasedOn chain from a. At the first ancestor whose GetEffectiveStyleName equals
	/// b (ordinal comparison), the link to it is set to null; a then becomes null and the loop
	/// ends, detaching that ancestor and everything above it. A null a, or one with no BasedOn, is
	/// left unchanged.
	/// </summary>
	public static void ClearBasedOn(CascadingStyleStore a, string b) {
		while (a != null && a.BasedOn != null) {
			if (a.BasedOn.GetEffectiveStyleName() == b) {
				a.BasedOn = null;
			}
			a = a.BasedOn;
		}
	}

	public static Font GetFont(FontCache2 a, StyleReader b, CascadingStyleStore c) {
		return a.GetFontForKey(StyleDefaults.CreateFontSpec(b, c));
	}

	/// <summary>
	/// Uses the same key as GetFont but forces the scale to 1, so superscript and subscript text
	/// gets a full-size font.
	/// </summary>
	public static Font GetUnscaledFont(FontCache2 a, StyleReader b, CascadingStyleStore c) {
		FontCache2.FontKey e = StyleDefaults.CreateFontSpec(b, c);
		e.scale = 1f;
		return a.GetFontForKey(e);
	}

	public static IFontMetrics GetFontFace(FontCache2 a, StyleReader b, CascadingStyleStore c) {
		return a.GetTextMetricsForKey(StyleDefaults.CreateFontSpec(b, c));
	}

	/// <summary>
	/// Both Caps and SmallCaps can be set at once.
	/// </summary>
	public static FontStyle GetCapsFlags(Frame a) {
		FontStyle b = FontStyle.Regular;
		if (a.GetStyleLink().IsCaps()) {
			b |= FontStyle.Caps;
		}
		if (a.GetStyleLink().IsSmallCaps()) {
			b |= FontStyle.SmallCaps;
		}
		return b;
	}

	/// <summary>
	/// The extra spacing f is added to CharacterSpacing, and a missing CharacterSpacing counts as
	/// 0: for example, 1.5 with f = 0.5 gives 2. The scale passes through GetCharacterScale's range
	/// check.
	/// </summary>
	public static TextRun CreateTextRun(Frame a, FontCache2 b, StyleReader c, CascadingStyleStore e, double f) {
		Brush l = new Brush(ColorConversion.FromGdiColor(StyleDefaults.GetTextColor(a, c, e)));
		Font g = StyleDefaults.GetFont(b, c, e);
		double h = e.GetDoubleValue(PropertyKey.CharacterSpacing, 0d) + f;
		double i = StyleDefaults.GetCharacterScale(e);
		return new TextRun(l, g, h, i);
	}

	/// <summary>
	/// DefaultStyle must be built before the loop, because each descriptor is told whether it has a
	/// local value there; None and Max are skipped and get no descriptor call.
	/// </summary>
	static StyleDefaults() {
		DefaultStyle = CreateDefaultStyle();
		foreach (PropertyKey a in Enum.GetValues(typeof(PropertyKey))) {
			switch (a) {
			case PropertyKey.None:
				break;
			case PropertyKey.Max:
				break;
			default:
				CascadingStyleStore.GetDescriptor(a).bcg(StyleDefaults.DefaultStyle.HasLocalValue(a));
				break;
			}
		}
	}

}
