/// <summary>
/// Reads attribute dictionaries into style values on the frame from context.ech(). Most handlers
/// return without change when an attribute is missing or unmatched, but the DoNotShadeFormData flag
/// defaults to true. ApplyFontFamilies passes four attributes through ResolveThemeFont, whose two
/// prefixes choose eec to eee or eef to eeh from context.eby by suffix. Four other attributes then
/// set the same families and attach lists found in context.ebr. Others resolve a based-on store, a
/// footnote separator by id and a lowercased settings name. HasSameStyle treats a style absent from
/// both frames as equal, and ReadSpacing scales by 0.05, so 240 gives 12.
/// </summary>
internal static class FrameStyleReader
{
    private static string ResolveThemeFont(StyleDefinitions definitions, string name)
    {
        if (name.StartsWith(StringTable.ajq(1755481848)))
        {
            string suffix = name.Substring(StringTable.ajq(1755481848).Length);
            if (suffix == StringTable.ajq(1755481836))
            {
                return definitions.eec;
            }

            if (suffix == StringTable.ajq(1755481744))
            {
                return definitions.eed;
            }

            if (suffix == StringTable.ajq(1755481729))
            {
                return definitions.eee;
            }

            if (suffix == StringTable.ajq(1755481782))
            {
                return definitions.eec;
            }

            return null;
        }

        if (name.StartsWith(StringTable.ajq(1755481786)))
        {
            string suffix = name.Substring(StringTable.ajq(1755481786).Length);
            if (suffix == StringTable.ajq(1755481836))
            {
                return definitions.eef;
            }

            if (suffix == StringTable.ajq(1755481744))
            {
                return definitions.eeg;
            }

            if (suffix == StringTable.ajq(1755481729))
            {
                return definitions.eeh;
            }

            if (suffix == StringTable.ajq(1755481782))
            {
                return definitions.eef;
            }
        }

        return null;
    }

    public static void ApplyFontFamily(WebAlvetor.WordGlue4.Layout.Frame frame, WebAlvetor.WordGlue4.Layout.Styles style, ConversionContext context, string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            return;
        }

        string family = ResolveThemeFont(context.eby, value);
        if (string.IsNullOrEmpty(family))
        {
            return;
        }

        frame.StyleStore.SetValue<string>(style, family);
    }

    public static void ApplyFontFamilies(ConversionContext context, ParseContext2 parse, System.Collections.Generic.Dictionary<string, string> attributes)
    {
        WebAlvetor.WordGlue4.Layout.Frame frame = context.ech();
        ApplyFontFamily(frame, WebAlvetor.WordGlue4.Layout.Styles.FontFamilyAscii, context, DocumentElement.anz(attributes, StringTable.ajq(1755481392)));
        ApplyFontFamily(frame, WebAlvetor.WordGlue4.Layout.Styles.FontFamilyComplexScript, context, DocumentElement.anz(attributes, StringTable.ajq(1755481389)));
        ApplyFontFamily(frame, WebAlvetor.WordGlue4.Layout.Styles.FontFamilyEastAsia, context, DocumentElement.anz(attributes, StringTable.ajq(1755481565)));
        ApplyFontFamily(frame, WebAlvetor.WordGlue4.Layout.Styles.FontFamilyHighAnsi, context, DocumentElement.anz(attributes, StringTable.ajq(1755481591)));
        string ascii = DocumentElement.anz(attributes, StringTable.ajq(1755481572));
        string complexScript = DocumentElement.anz(attributes, StringTable.ajq(1755481494));
        string eastAsia = DocumentElement.anz(attributes, StringTable.ajq(1755481499));
        string highAnsi = DocumentElement.anz(attributes, StringTable.ajq(1755481482));
        System.Collections.Generic.List<string> alternates;
        if (!string.IsNullOrEmpty(ascii))
        {
            frame.StyleStore.SetValue<string>(WebAlvetor.WordGlue4.Layout.Styles.FontFamilyAscii, ascii);
            if (context.ebr.TryGetValue(ascii, out alternates))
            {
                frame.StyleStore.SetValue<System.Collections.Generic.List<string>>(WebAlvetor.WordGlue4.Layout.Styles.AltFontFamiliesAscii, alternates);
            }
        }

        if (!string.IsNullOrEmpty(complexScript))
        {
            frame.StyleStore.SetValue<string>(WebAlvetor.WordGlue4.Layout.Styles.FontFamilyComplexScript, complexScript);
            if (context.ebr.TryGetValue(complexScript, out alternates))
            {
                frame.StyleStore.SetValue<System.Collections.Generic.List<string>>(WebAlvetor.WordGlue4.Layout.Styles.AltFontFamiliesComplexScript, alternates);
            }
        }

        if (!string.IsNullOrEmpty(eastAsia))
        {
            frame.StyleStore.SetValue<string>(WebAlvetor.WordGlue4.Layout.Styles.FontFamilyEastAsia, eastAsia);
            if (context.ebr.TryGetValue(eastAsia, out alternates))
            {
                frame.StyleStore.SetValue<System.Collections.Generic.List<string>>(WebAlvetor.WordGlue4.Layout.Styles.AltFontFamiliesEastAsia, alternates);
            }
        }

        if (!string.IsNullOrEmpty(highAnsi))
        {
            frame.StyleStore.SetValue<string>(WebAlvetor.WordGlue4.Layout.Styles.FontFamilyHighAnsi, highAnsi);
            if (context.ebr.TryGetValue(highAnsi, out alternates))
            {
                frame.StyleStore.SetValue<System.Collections.Generic.List<string>>(WebAlvetor.WordGlue4.Layout.Styles.AltFontFamiliesHighAnsi, alternates);
            }
        }
    }

    private static bool HasSameStyle<T>(WebAlvetor.WordGlue4.Layout.Styles style, WebAlvetor.WordGlue4.Layout.Frame first, WebAlvetor.WordGlue4.Layout.Frame second) where T : struct
    {
        T firstValue = default(T);
        T secondValue = default(T);
        bool hasFirst = first.StyleStore.TryGetValue<T>(style, ref firstValue);
        bool hasSecond = second.StyleStore.TryGetValue<T>(style, ref secondValue);
        return hasFirst == hasSecond && (!hasFirst || firstValue.Equals(secondValue));
    }

    private static bool HaveSameAnchoring(WebAlvetor.WordGlue4.Layout.BoxFrame first, WebAlvetor.WordGlue4.Layout.BoxFrame second)
    {
        return first.Bounds == second.Bounds
        && HasSameStyle<WebAlvetor.WordGlue4.Layout.RelativePositionAnchor>(WebAlvetor.WordGlue4.Layout.Styles.RelativePositionAnchorH, first, second)
        && HasSameStyle<WebAlvetor.WordGlue4.Layout.RelativePositionAnchor>(WebAlvetor.WordGlue4.Layout.Styles.RelativePositionAnchorV, first, second)
        && HasSameStyle<WebAlvetor.WordGlue4.Layout.HorizontalAlignment>(WebAlvetor.WordGlue4.Layout.Styles.AnchorAlignmentH, first, second)
        && HasSameStyle<WebAlvetor.WordGlue4.Layout.VerticalAlignment>(WebAlvetor.WordGlue4.Layout.Styles.AnchorAlignmentV, first, second)
        && HasSameStyle<WebAlvetor.WordGlue4.Layout.Layer>(WebAlvetor.WordGlue4.Layout.Styles.Layer, first, second)
        && HasSameStyle<WebAlvetor.WordGlue4.Layout.Flow>(WebAlvetor.WordGlue4.Layout.Styles.Flow, first, second);
    }

    public static bool IsPageRelative(WebAlvetor.WordGlue4.Layout.RelativePositionAnchor anchor)
    {
        switch (anchor)
        {
            case WebAlvetor.WordGlue4.Layout.RelativePositionAnchor.Character:
            case WebAlvetor.WordGlue4.Layout.RelativePositionAnchor.Column:
            case WebAlvetor.WordGlue4.Layout.RelativePositionAnchor.Paragraph:
            case WebAlvetor.WordGlue4.Layout.RelativePositionAnchor.Line:
            case WebAlvetor.WordGlue4.Layout.RelativePositionAnchor.Margin:
            case WebAlvetor.WordGlue4.Layout.RelativePositionAnchor.ParentFrame:
                return false;
            default:
                return true;
        }
    }

    public static void ApplyBasedOnStyle(ConversionContext context, ParseContext2 parse, System.Collections.Generic.Dictionary<string, string> attributes)
    {
        string name = DocumentElement.anz(attributes, StringTable.ajq(1755481307));
        if (string.IsNullOrEmpty(name))
        {
            return;
        }

        WebAlvetor.WordGlue4.Layout.CascadingStyleStore store;
        if (!context.ebq.ddz.TryGetValue(name, out store))
        {
            return;
        }

        context.ech().StyleStore.BasedOn = store;
    }

    public static void ApplyFootnoteSeparator(ConversionContext context, ParseContext2 parse, System.Collections.Generic.Dictionary<string, string> attributes)
    {
        int? id = AttributeReader.aqz(DocumentElement.anz(attributes, StringTable.ajq(1755481295)));
        if (!id.HasValue)
        {
            return;
        }

        FootnoteEntry entry;
        if (!context.ebt.TryGetValue(id.Value, out entry))
        {
            return;
        }

        switch (entry.aeo)
        {
            case FootnoteKind.Separator:
                context.ech().StyleStore.SetValue<WebAlvetor.WordGlue4.Layout.BoxFrame>(WebAlvetor.WordGlue4.Layout.Styles.FootnoteSeparator, entry.aep);
                return;
            case FootnoteKind.ContinuationSeparator:
                context.ech().StyleStore.SetValue<WebAlvetor.WordGlue4.Layout.BoxFrame>(WebAlvetor.WordGlue4.Layout.Styles.FootnoteContinuationSeparator, entry.aep);
                return;
            case FootnoteKind.ContinuationNotice:
                context.ech().StyleStore.SetValue<WebAlvetor.WordGlue4.Layout.BoxFrame>(WebAlvetor.WordGlue4.Layout.Styles.FootnoteContinuationNotice, entry.aep);
                return;
        }
    }

    public static void ApplyDoNotShadeFormData(ConversionContext context, ParseContext2 parse, System.Collections.Generic.Dictionary<string, string> attributes)
    {
        bool value = AttributeReader.ard(DocumentElement.anz(attributes, StringTable.ajq(1755481307))).GetValueOrDefault(true);
        context.ech().StyleStore.SetValue(WebAlvetor.WordGlue4.Layout.Styles.DoNotShadeFormData, value);
    }

    public static void ApplySettingsOption(ConversionContext context, ParseContext2 parse, System.Collections.Generic.Dictionary<string, string> attributes)
    {
        string name = DocumentElement.anz(attributes, StringTable.ajq(1755481235));
        if (string.IsNullOrEmpty(name))
        {
            return;
        }

        string value = DocumentElement.anz(attributes, StringTable.ajq(1755481307));
        if (string.IsNullOrEmpty(value))
        {
            return;
        }

        int? number = AttributeReader.aqz(value);
        bool? flag = AttributeReader.ard(value);
        string key = name.ToLowerInvariant();
        if (key == StringTable.ajq(1755481222))
        {
            if (number.HasValue)
            {
                context.ech().StyleStore.SetValue(WebAlvetor.WordGlue4.Layout.Styles.CompatibilityMode, number.Value);
            }
        }
        else if (key == StringTable.ajq(1755481278))
        {
            if (flag.HasValue)
            {
                context.ech().StyleStore.SetValue(WebAlvetor.WordGlue4.Layout.Styles.DoNotFlipMirrorIndents, flag.Value);
            }
        }
    }

    private static SpacingInfo ReadSpacing(DocumentElement element)
    {
        SpacingInfo spacing = default(SpacingInfo);
        double? before = AttributeReader.aqy(element.anz(StringTable.ajq(1755481114))) * 0.05;
        spacing.akf = before.HasValue ? before.GetValueOrDefault() : spacing.akf;
        double? after = AttributeReader.aqy(element.anz(StringTable.ajq(1755483052))) * 0.05;
        spacing.akg = after.HasValue ? after.GetValueOrDefault() : spacing.akg;
        return spacing;
    }

    public static WebAlvetor.WordGlue4.Layout.Styles SelectHeaderOrFooter(string kind, string type)
    {
        if (kind == StringTable.ajq(1755482816))
        {
            if (type != null && type != StringTable.ajq(1755524771))
            {
                if (type == StringTable.ajq(1755515765))
                {
                    return WebAlvetor.WordGlue4.Layout.Styles.FooterEvenPage;
                }

                if (type == StringTable.ajq(1755515770))
                {
                    return WebAlvetor.WordGlue4.Layout.Styles.FooterFirstPage;
                }
            }

            return WebAlvetor.WordGlue4.Layout.Styles.FooterDefault;
        }

        if (kind == StringTable.ajq(1755482872))
        {
            if (type != null && type != StringTable.ajq(1755524771))
            {
                if (type == StringTable.ajq(1755515765))
                {
                    return WebAlvetor.WordGlue4.Layout.Styles.HeaderEvenPage;
                }

                if (type == StringTable.ajq(1755515770))
                {
                    return WebAlvetor.WordGlue4.Layout.Styles.HeaderFirstPage;
                }
            }

            return WebAlvetor.WordGlue4.Layout.Styles.HeaderDefault;
        }

        return WebAlvetor.WordGlue4.Layout.Styles.HeaderDefault;
    }

    private static WebAlvetor.WordGlue4.Layout.Frame ParseFrame(System.IO.Stream stream, ConversionContext context, ElementRegistry<string, DelegateHost<ConversionContext>.FactoryDelegate> handlers)
    {
        DelegateHost<ConversionContext> host = new DelegateHost<ConversionContext>(handlers);
        context.ebl.Push(new WebAlvetor.WordGlue4.Layout.NullFrame(WebAlvetor.WordGlue4.Layout.NullFrame.zw.DummyContainer));
        host.apa(stream, context);
        return context.eci().Children.First.Value;
    }

    private static class StyleEnumMaps
    {
        public static SeqHelpers.Projection<WebAlvetor.WordGlue4.Layout.LineSpacingRule, string> LineSpacingRuleNames;
        public static SeqHelpers.Projection<WebAlvetor.WordGlue4.Layout.RelativePositionAnchor, string> RelativeAnchorNames;
        public static SeqHelpers.Projection<WebAlvetor.WordGlue4.Layout.HorizontalAlignment, string> HorizontalAlignNames;
        public static SeqHelpers.Projection<WebAlvetor.WordGlue4.Layout.VerticalAlignment, string> VerticalAlignNames;
        public static SeqHelpers.Projection<WebAlvetor.WordGlue4.Layout.Wrap, string> WrapNames;
        public static SeqHelpers.Projection<SpacingInfo, DocumentElement> SpacingKeyMap;
    }
}
