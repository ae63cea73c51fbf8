using System;
using System.Data;
using System.Text;
using WebAlvetor.WordGlue4;
using WebAlvetor.WordGlue4.Layout;
using WebAlvetor.WordGlue4.Rendering;


internal static partial class StyleDefaults
{
	public static readonly CascadingStyleStore DefaultStyle;

	/// <summary>
	/// Builds the root style that holds the fallback for every property. Sizes are in points, so
	/// the page of 595 by 842 has 72 pt margins, and column gap and tab width are 36 pt.
	/// </summary>
	public static CascadingStyleStore CreateDefaultStyle() {
		CascadingStyleStore a = new CascadingStyleStore(null, null, false) {valueType = typeof(CascadingStyleStore)};
		a.SetTypedValue(StyleProperty.SpaceBefore, 0d);
		a.SetTypedValue(StyleProperty.SpaceAfter, 0d);
		a.SetTypedValue<LineSpacingRule>(StyleProperty.LineSpacingRule, LineSpacingRule.Multiply);
		a.SetTypedValue(StyleProperty.LineSpacing, 1d);
		a.SetTypedValue<Justification>(StyleProperty.ParagraphJustification, Justification.Left);
		// All four script font families get the same default face.
		a.SetTypedValue<string>(StyleProperty.FontFamilyAscii, ResourceStrings.GetString(-1833384699));
		a.SetTypedValue<string>(StyleProperty.FontFamilyHighAnsi, ResourceStrings.GetString(-1833384699));
		a.SetTypedValue<string>(StyleProperty.FontFamilyComplexScript, ResourceStrings.GetString(-1833384699));
		a.SetTypedValue<string>(StyleProperty.FontFamilyEastAsia, ResourceStrings.GetString(-1833384699));
		a.SetTypedValue(StyleProperty.FontSize, 10d);
		a.SetTypedValue(StyleProperty.ColumnCount, 1);
		a.SetTypedValue(StyleProperty.ColumnSpace, 36d);
		// An empty colour leaves the text colour to be worked out elsewhere rather than fixed
		// here.
		a.SetTypedValue<System.Drawing.Color>(StyleProperty.FontColor, System.Drawing.Color.Empty);
		a.SetTypedValue<System.Drawing.Color>(StyleProperty.PageBackgroundColor, System.Drawing.Color.White);
		a.SetTypedValue<VerticalPosition>(StyleProperty.TextVerticalPosition, VerticalPosition.Normal);
		a.SetTypedValue(StyleProperty.ParagraphIndentationLeft, 0d);
		a.SetTypedValue(StyleProperty.ParagraphIndentationRight, 0d);
		a.SetTypedValue(StyleProperty.CharacterSpacing, 0d);
		a.SetTypedValue(StyleProperty.CharacterScale, 1d);
		a.SetTypedValue(StyleProperty.ZOrder, 0);
		a.SetTypedValue<TabStopList>(StyleProperty.Tabs, new TabStopList());
		a.SetTypedValue(StyleProperty.DefaultTabWidth, 36d);
		a.SetFlag<PaginationFlags>(StyleProperty.ParagraphPagination, PaginationFlags.WidowControl);
		a.SetTypedValue<FrameFlow>(StyleProperty.Flow, FrameFlow.Inline);
		a.SetTypedValue<FrameLayer>(StyleProperty.Layer, FrameLayer.Text);
		a.SetTypedValue<WebAlvetor.WordGlue4.Size>(StyleProperty.PageSize, new WebAlvetor.WordGlue4.Size(595.0, 842.0));
		a.SetTypedValue<WebAlvetor.WordGlue4.Inset>(StyleProperty.PageMargin, new WebAlvetor.WordGlue4.Inset(72.0, 72.0, 72.0, 72.0));
		a.SetTypedValue(StyleProperty.MarginBottom, 0d);
		a.SetTypedValue(StyleProperty.MarginTop, 0d);
		a.SetTypedValue(StyleProperty.MarginLeft, 0d);
		a.SetTypedValue(StyleProperty.MarginRight, 0d);
		a.SetTypedValue(StyleProperty.HeaderSpacing, 36d);
		a.SetTypedValue(StyleProperty.FooterSpacing, 36d);
		a.SetTypedValue<SectionBreak>(StyleProperty.SectionType, SectionBreak.NextPage);
		a.SetTypedValue(StyleProperty.TableCellPaddingLeft, 0d);
		a.SetTypedValue(StyleProperty.TableCellPaddingTop, 0d);
		a.SetTypedValue(StyleProperty.TableCellPaddingRight, 0d);
		a.SetTypedValue(StyleProperty.TableCellPaddingBottom, 0d);
		a.SetTypedValue<CellMerge>(StyleProperty.TableCellVerticalMerge, CellMerge.None);
		a.SetTypedValue<RowHeightRule>(StyleProperty.TableRowHeightRule, RowHeightRule.AtLeast);
		a.SetTypedValue(StyleProperty.TableCellGridSpan, 1);
		// Outline level 9 is used as the default value.
		a.SetTypedValue(StyleProperty.OutlineLevel, 9);
		a.SetTypedValue<Frame>(StyleProperty.FootnoteSeparator, Frame.DummyContainer2);
		a.SetTypedValue<Frame>(StyleProperty.FootnoteContinuationSeparator, Frame.DummyContainer2);
		a.SetTypedValue<Frame>(StyleProperty.FootnoteContinuationNotice, Frame.DummyContainer2);
		a.SetTypedValue<SuffixKind>(StyleProperty.NumberingLevelSuffix, SuffixKind.Tab);
		a.SetTypedValue(StyleProperty.TextOffsetFromBaseline, 0d);
		a.SetTypedValue<NumberFormat>(StyleProperty.FootnoteNumberFormat, NumberFormat.Decimal);
		a.SetTypedValue<RestartStrategy>(StyleProperty.FootnoteRestartStrategy, RestartStrategy.Continuous);
		a.SetTypedValue<FrameStyle>(StyleProperty.DocumentGrid, FrameStyle.None);
		a.SetTypedValue(StyleProperty.LinePitch, 18d);
		a.SetTypedValue<NumberFormat>(StyleProperty.PageNumberFormat, NumberFormat.Decimal);
		return a;
	}

	public static double GetCharacterScale(CascadingStyleStore a) {
		double b = a.GetDoubleValue(StyleProperty.CharacterScale, 1d);
		// Scales outside 0.01 to 6.0 fall back to 1, so a value of 0 or 10 lays out at normal
		// width.
		if (b >= 0.01 && b <= 6.0) {
			return b;
		} else {
			return 1d;
		}
	}

	public static FontCache2.FontKey CreateFontSpec(TextStyleCache a, CascadingStyleStore b) {
		FontStyle c = FontStyle.Regular;
		if (a.IsItalic()) {
			c |= FontStyle.Italic;
		}
		if (a.IsBold()) {
			c |= FontStyle.Bold;
		}
		double e = a.GetFontSize();
		double f;
		// Superscript and subscript text uses 0.65 of the size, so a 10 pt run gets a scale factor
		// of 0.65 while the size stays 10 pt.
		switch (a.fdl()) {
		case VerticalPosition.Superscript:
			f = 0.65;
			break;
		case VerticalPosition.Subscript:
			f = 0.65;
			break;
		default:
			f = 1d;
			break;
		}
		return new FontCache2.FontKey(a.fdm(), a.fdn(), a.fdo(), a.fdp(), a.fdq(), a.fdr(), a.fds(), a.fdt(), (float)e, (float)f, c);
	}

	public static void ClearBasedOn(CascadingStyleStore a, string b) {
		// Walks the BasedOn chain and cuts it at the first ancestor whose effective name equals b;
		// the loop then ends because BasedOn was just set to null.
		while (a != null && a.BasedOn != null) {
			if (a.BasedOn.GetEffectiveStyleName() == b) {
				a.BasedOn = null;
			}
			a = a.BasedOn;
		}
	}

	public static Font GetFont(FontCache2 a, TextStyleCache b, CascadingStyleStore c) {
		return a.GetFontForKey(StyleDefaults.CreateFontSpec(b, c));
	}

	public static Font GetUnscaledFont(FontCache2 a, TextStyleCache b, CascadingStyleStore c) {
		FontCache2.FontKey e = StyleDefaults.CreateFontSpec(b, c);
		// Forcing scale to 1 gives the full-size font even for superscript or subscript text.
		e.scale = 1f;
		return a.GetFontForKey(e);
	}

	public static FontMetrics GetFontFace(FontCache2 a, TextStyleCache b, CascadingStyleStore c) {
		return a.GetTextMetricsForKey(StyleDefaults.CreateFontSpec(b, c));
	}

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

	public static TextRun CreateTextRun(Frame a, FontCache2 b, TextStyleCache c, CascadingStyleStore e, double f) {
		Brush l = new Brush(RenderingConverter.FromDrawingColor(StyleDefaults.cxo(a, c, e)));
		Font g = StyleDefaults.GetFont(b, c, e);
		// The extra spacing f is added to the style's own character spacing, which is 0 when
		// unset.
		double h = e.GetDoubleValue(StyleProperty.CharacterSpacing, 0d) + f;
		double i = StyleDefaults.GetCharacterScale(e);
		return new TextRun(l, g, h, i);
	}

	static StyleDefaults() {
		DefaultStyle = CreateDefaultStyle();
		foreach (StyleProperty a in Enum.GetValues(typeof(StyleProperty))) {
			switch (a) {
			case StyleProperty.None:
				break;
			case StyleProperty.Max:
				break;
			default:
				// Records on each property's descriptor whether the default style sets it locally;
				// None and Max are skipped because they have no descriptor entry to update.
				CascadingStyleStore.GetDescriptor(a).bcg(StyleDefaults.DefaultStyle.HasLocalValue(a));
				break;
			}
		}
	}

}
