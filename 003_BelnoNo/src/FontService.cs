/*
 * Supplies the layout engine's base style values and turns resolved character properties into
 * fonts, font metrics and text runs. The static constructor builds DefaultStyles once, then tells
 * each style's shared definition whether that store holds its own value for it. BuildFontRequest
 * is the common step behind CreateFont, CreateUnscaledFont and CreateFontMetrics: a
 * FrameStyleResolver supplies italic, bold, size, vertical position and font families.
 * CreateTextRun pairs such a font with a brush, spacing and checked scale.
 */
using System;
using System.Drawing;
using Wg = WebAlvetor.WordGlue4;

internal static partial class FontService {
    // Common cascading style store instance, containing default property values for all styles.
    public static readonly Wg.Layout.CascadingStyleStore DefaultStyles;

    /// <summary>
    /// Runs once before the class is first used. DefaultStyles must be assigned before the loop,
    /// since the loop reads it for every style.
    /// </summary>
    static FontService() {
        DefaultStyles = CreateDefaultStyles();
        foreach (Wg.Layout.Styles style in Enum.GetValues(typeof(Wg.Layout.Styles))) {
            // None and Max are skipped, so only the other enum members have asg called on their
            // definition.
            if (style == Wg.Layout.Styles.None || style == Wg.Layout.Styles.Max) {
                continue;
            }
            Wg.Layout.CascadingStyleStore.GetDefinition(style).asg(DefaultStyles.HasOwnValue(style));
        }
    }

    // Default cascading style store factory method.
    public static Wg.Layout.CascadingStyleStore CreateDefaultStyles() {
        Wg.Layout.CascadingStyleStore context = new Wg.Layout.CascadingStyleStore(null, (Type)null, false);
        context.targetType = typeof(Wg.Layout.CascadingStyleStore);
        // Paragraph defaults: no extra space around paragraphs, and single spacing expressed as
        // the Multiply rule with factor 1.0.
        context.SetValue(Wg.Layout.Styles.SpaceBefore, 0.0);
        context.SetValue(Wg.Layout.Styles.SpaceAfter, 0.0);
        context.SetValue(Wg.Layout.Styles.LineSpacingRule, Wg.Layout.LineSpacingRule.Multiply);
        context.SetValue(Wg.Layout.Styles.LineSpacing, 1.0);
        context.SetValue(Wg.Layout.Styles.ParagraphJustification, Wg.Layout.ParagraphJustification.Left);

        // All four script families get the same StringTable entry, so text in any script starts
        // with one face until a style overrides it.
        context.SetValue(Wg.Layout.Styles.FontFamilyAscii, StringTable.ajq(1755490439));
        context.SetValue(Wg.Layout.Styles.FontFamilyHighAnsi, StringTable.ajq(1755490439));
        context.SetValue(Wg.Layout.Styles.FontFamilyComplexScript, StringTable.ajq(1755490439));
        context.SetValue(Wg.Layout.Styles.FontFamilyEastAsia, StringTable.ajq(1755490439));

        context.SetValue(Wg.Layout.Styles.FontSize, 10.0);
        context.SetValue(Wg.Layout.Styles.ColumnCount, 1);
        context.SetValue(Wg.Layout.Styles.ColumnSpace, 36d);
        context.SetValue(Wg.Layout.Styles.FontColor, Color.Empty);
        context.SetValue(Wg.Layout.Styles.PageBackgroundColor, Color.White);
        context.SetValue(Wg.Layout.Styles.TextVerticalPosition, Wg.Layout.TextVerticalPosition.Normal);
        context.SetValue(Wg.Layout.Styles.ParagraphIndentationLeft, 0.0);
        context.SetValue(Wg.Layout.Styles.ParagraphIndentationRight, 0.0);
        context.SetValue(Wg.Layout.Styles.CharacterSpacing, 0.0);
        context.SetValue(Wg.Layout.Styles.CharacterScale, 1.0);
        context.SetValue(Wg.Layout.Styles.ZOrder, 0);
        context.SetValue(Wg.Layout.Styles.Tabs, new TabStopList());
        context.SetValue(Wg.Layout.Styles.DefaultTabWidth, 36d);
        context.SetFlag(Wg.Layout.Styles.ParagraphPagination, Wg.Layout.ParagraphPagination.WidowControl); //widow control by default
        context.SetValue(Wg.Layout.Styles.Flow, Wg.Layout.Flow.Inline);
        context.SetValue(Wg.Layout.Styles.Layer, Wg.Layout.Layer.Text);
        context.SetValue(Wg.Layout.Styles.PageSize, new Wg.Size(595d, 842d));
        context.SetValue(Wg.Layout.Styles.PageMargin, new Wg.Inset(72d, 72d, 72d, 72d));
        context.SetValue(Wg.Layout.Styles.MarginBottom, 0.0);
        context.SetValue(Wg.Layout.Styles.MarginTop, 0.0);
        context.SetValue(Wg.Layout.Styles.MarginLeft, 0.0);
        context.SetValue(Wg.Layout.Styles.MarginRight, 0.0);
        context.SetValue(Wg.Layout.Styles.HeaderSpacing, 36.0);
        context.SetValue(Wg.Layout.Styles.FooterSpacing, 36.0);
        context.SetValue(Wg.Layout.Styles.SectionType, Wg.Layout.SectionType.NextPage);
        context.SetValue(Wg.Layout.Styles.TableCellPaddingLeft, 0.0);
        context.SetValue(Wg.Layout.Styles.TableCellPaddingTop, 0.0);
        context.SetValue(Wg.Layout.Styles.TableCellPaddingRight, 0.0);
        context.SetValue(Wg.Layout.Styles.TableCellPaddingBottom, 0.0);
        context.SetValue(Wg.Layout.Styles.TableCellVerticalMerge, Wg.Layout.MergeRole.None);
        context.SetValue(Wg.Layout.Styles.TableRowHeightRule, Wg.Layout.TableRowHeightRule.AtLeast);
        context.SetValue(Wg.Layout.Styles.TableCellGridSpan, 1);
        context.SetValue(Wg.Layout.Styles.OutlineLevel, 9);
        context.SetValue(Wg.Layout.Styles.FootnoteSeparator, Wg.Layout.Frame.glx);
        context.SetValue(Wg.Layout.Styles.FootnoteContinuationSeparator, Wg.Layout.Frame.glx);
        context.SetValue(Wg.Layout.Styles.FootnoteContinuationNotice, Wg.Layout.Frame.glx);
        context.SetValue(Wg.Layout.Styles.NumberingLevelSuffix, Wg.Layout.NumberingLevelSuffix.Tab);
        context.SetValue(Wg.Layout.Styles.TextOffsetFromBaseline, 0.0);
        context.SetValue(Wg.Layout.Styles.FootnoteNumberFormat, Wg.Layout.NumberFormat.Decimal);
        context.SetValue(Wg.Layout.Styles.FootnoteRestartStrategy, Wg.Layout.NumberRestartStrategy.Continuous);
        context.SetValue(Wg.Layout.Styles.DocumentGrid, Wg.Layout.DocumentGrid.None);
        context.SetValue(Wg.Layout.Styles.LinePitch, 18.0);
        context.SetValue(Wg.Layout.Styles.PageNumberFormat, Wg.Layout.NumberFormat.Decimal);
        return context;
    }

    // Returns a checked character scaling ratio value, in the accepted valid range 0.01-6.00.
    public static double GetCharacterScale(Wg.Layout.CascadingStyleStore context) {
        // Reads the stored value, using 1.0 when none is set, then rejects anything outside 0.01
        // to 6. A stored 2.5 is returned as is, and 7.0 or 0.005 becomes 1.0. NaN also becomes
        // 1.0, because both comparisons are false.
        var scale = context.GetDoubleValue(Wg.Layout.Styles.CharacterScale, 1.0);
        if (scale >= 0.01 && scale <= 6) {
            return scale;
        }
        return 1.0;
    }

    // Build a font request from the resolved character properties.
    public static FontRequest.FontRequest BuildFontRequest(FrameStyleResolver resolver, Wg.Layout.CascadingStyleStore context) {
        // Starts from Regular and ORs in Italic and Bold, so both flags can be set together.
        var style = Wg.Rendering.FontStyle.Regular;
        if (resolver.IsItalic()) {
            style |= Wg.Rendering.FontStyle.Italic;
        }
        if (resolver.IsBold()) {
            style |= Wg.Rendering.FontStyle.Bold;
        }
        var size = resolver.GetFontSize();
        double textVerticalAdjust;
        // Superscript and subscript both scale the request by 0.65, and every other position keeps
        // 1.0. For example, a superscript at size 10 carries size 10 and factor 0.65, both passed
        // as floats.
        switch (resolver.GetVertical()) {
            case Wg.Layout.TextVerticalPosition.Superscript:
                textVerticalAdjust = 0.65;
                break;
            case Wg.Layout.TextVerticalPosition.Subscript:
                textVerticalAdjust = 0.65;
                break;
            default:
                textVerticalAdjust = 1.0;
                break;
        }
        // The argument order is ASCII, high, complex and East Asian, first the single family names
        // and then the family lists. Size, vertical factor and style follow.
        return new FontRequest.FontRequest(resolver.GetAsciiFamily(), resolver.GetHighFamily(), resolver.GetComplexFamily(), resolver.GetEastAsiaFamily(), resolver.GetAsciiFamilies(), resolver.GetHighFamilies(), resolver.GetComplexFamilies(), resolver.GetEastAsiaFamilies(), (float)size, (float)textVerticalAdjust, style);
    }

    #region Link/inheritance tree maintenance.

    // Breaks any link between the current style in a cascading style store, and any style that shares its name with it.
    public static void ClearBasedOnName(Wg.Layout.CascadingStyleStore context, string name) {
        // Walks up the BasedOn links and cuts the first one whose target's ResolveStyleName equals
        // name, using an ordinal, case-sensitive comparison. After a cut, context becomes the
        // now-null BasedOn and the loop ends, so at most one link is removed. With A based on B
        // based on C and name matching C, B loses its link and A stays based on B.
        while (context != null && context.BasedOn != null) {
            if (context.BasedOn.ResolveStyleName() == name) {
                context.BasedOn = null;
            }
            context = context.BasedOn;
        }
    }
    #endregion

    #region Character property reading and styling.

    // Returns font that reflects the provided character range influence.
    public static Wg.Rendering.Font CreateFont(FontRequest fontSet, FrameStyleResolver resolver, Wg.Layout.CascadingStyleStore context) {
        // Builds a new request on every call, so nothing is cached here. Repeated calls with the
        // same resolver rely on the resolver's own cached values.
        return fontSet.chl(BuildFontRequest(resolver, context));
    }

    // Returns font built like CreateFont, but with the request's scale reset to 1.
    public static Wg.Rendering.Font CreateUnscaledFont(FontRequest fontSet, FrameStyleResolver resolver, Wg.Layout.CascadingStyleStore context) {
        // The request is freshly built for this call, so setting chx to 1 here does not affect any
        // other request.
        var spec = BuildFontRequest(resolver, context);
        spec.chx = 1.0f;
        return fontSet.chl(spec);
    }

    // Returns font metrics for the resolved character properties.
    public static FontMetrics2 CreateFontMetrics(FontRequest fontSet, FrameStyleResolver resolver, Wg.Layout.CascadingStyleStore context) {
        return fontSet.chm(BuildFontRequest(resolver, context));
    }

    // Returns a font style that reflects the caps/smallcaps state in @frame.
    public static Wg.Rendering.FontStyle GetFrameFontStyle(Wg.Layout.Frame frame) {
        var style = Wg.Rendering.FontStyle.Regular;
        // gnj() is called once for each check. Caps and small caps are tested independently, so
        // both flags can end up set.
        if (frame.gnj().IsCaps()) {
            style |= Wg.Rendering.FontStyle.Caps;
        }
        if (frame.gnj().IsSmallCaps()) {
            style |= Wg.Rendering.FontStyle.SmallCaps;
        }
        return style;
    }

    // Returns a text run that reflects the provided range influence.
    public static Wg.Rendering.TextRun CreateTextRun(Wg.Layout.Frame frame, FontRequest fontSet, FrameStyleResolver resolver, Wg.Layout.CascadingStyleStore context, double characterSpacingOffset) {
        var brush = new Wg.Rendering.Brush(ColorParser.bzw(GetTextColor(frame, resolver, context)));
        var font = CreateFont(fontSet, resolver, context);
        // Spacing adds the caller's offset to the stored value, which defaults to 0: a stored 1.5
        // plus an offset of 0.5 gives 2.0.
        var charSpacing = context.GetDoubleValue(Wg.Layout.Styles.CharacterSpacing, 0) + characterSpacingOffset;
        // Scale goes through the range check, so an out-of-range stored value yields a run at
        // scale 1.0.
        var charScale = GetCharacterScale(context);
        return new Wg.Rendering.TextRun(brush, font, charSpacing, charScale);
    }
    #endregion
}
