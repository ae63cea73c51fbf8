/*
 * Maps attribute spellings to values of the WordGlue4.Layout enums. The static constructor fills
 * one case-insensitive table per enum type, and each table maps a spelling to the value's integer.
 * Both parse methods look the string up in the table for the requested type through TryLookup. On
 * a miss, ParseEnum returns the value registered under the empty string. TryParseEnum instead
 * leaves the caller's value as it was, logs a warning and returns false.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using WebAlvetor.WordGlue4.Layout;

/// <summary>
/// Holds no state apart from eog. Every public method is generic over the enum type to convert to,
/// so callers need no instance.
/// </summary>
internal static class EnumValueTable
{
    #region enum conversion

    /// <summary>
    /// Runs once, before the first use of the class. Each Set call adds one spelling to the table
    /// of its value's enum type. A spelling repeated within one type, even in another letter case,
    /// makes Dictionary.Add throw here. The class then fails with TypeInitializationException on
    /// every later use.
    /// </summary>
    static EnumValueTable()
    {
        // Keys from StringTable.Get are resolved at this point, so they must keep the same
        // uniqueness rule as the literal keys of the same enum type.
        Set(StringTable.Get(1755523777), PositionReference.Column);
        Set(StringTable.Get(1755523804), PositionReference.Page);
        Set(StringTable.Get(1755488071), PositionReference.Line);

        // BorderSides registers no empty-string key, and neither do PositionReference and
        // ValueKind. A failed ParseEnum for these types therefore throws KeyNotFoundException at
        // the fallback instead of returning a default.
        Set("none", BorderSides.None);
        Set("left", BorderSides.Left);
        Set("right", BorderSides.Right);
        Set(StringTable.Get(1755488116), BorderSides.All);

        Set(StringTable.Get(1755488122), ValueKind.Blank);
        Set("char", ValueKind.Dot);
        Set(StringTable.Get(1755509057), ValueKind.MiddleDot);
        Set(StringTable.Get(1755526942), ValueKind.Underline);
        Set("2", ValueKind.Underline);

        // The empty-string key is the fallback that ParseEnum returns for unknown or null input.
        // For example, ParseEnum<TextVerticalPosition>(null, true) misses the lookup and yields
        // Normal.
        Set("", TextVerticalPosition.Normal);
        Set(StringTable.Get(1755488015), TextVerticalPosition.Normal);
        Set(StringTable.Get(1755488048), TextVerticalPosition.Subscript);
        Set(StringTable.Get(1755488032), TextVerticalPosition.Superscript);

        Set("", ParagraphJustification.Left);
        Set("left", ParagraphJustification.Left);
        Set("center", ParagraphJustification.Center);
        Set("right", ParagraphJustification.Right);
        Set(StringTable.Get(1755488222), ParagraphJustification.Justify);
        // Several spellings lead to one value. "start" gives Left and "both" gives Justify here, so a
        // change to one alignment may need the same change in its aliases.
        Set("start", ParagraphJustification.Left);
        Set("end", ParagraphJustification.Right);
        Set(StringTable.Get(1755488195), ParagraphJustification.Distribute);
        Set("both", ParagraphJustification.Justify);
        Set("distributed", ParagraphJustification.Distribute);

        Set("", TextDirection.Left);
        Set(StringTable.Get(1755488144), TextDirection.LeftRight);
        Set(StringTable.Get(1755488135), TextDirection.LeftRightVertical);
        Set(StringTable.Get(1755488141), TextDirection.RightLeft);
        Set(StringTable.Get(1755488180), TextDirection.RightLeftVertical);
        Set(StringTable.Get(1755488186), TextDirection.TopBottom);
        Set(StringTable.Get(1755488161), TextDirection.TopBottomVertical);
        Set("btLr", TextDirection.BottomTopLeftRight);
        Set("lrTb", TextDirection.LeftRightTopBottom);
        Set("lrTbV", TextDirection.LeftRightTopBottomVertical);
        Set("tbLrV", TextDirection.TopLeftLeftRightVertical);
        Set("tbRlV", TextDirection.TopBottomLeftRightVertical);
        Set("tb", TextDirection.TopBottomRightLeft);
        Set("tbV", TextDirection.TopBottomRightLeftVertical);


        // The fallback here differs from the spelled-out "none" entry: an unrecognised border
        // style becomes Single, while "none" gives None.
        Set("", BorderStyle.Single);
        Set(StringTable.Get(1755514743), BorderStyle.None);
        Set("none", BorderStyle.None);
        Set(StringTable.Get(1755514722), BorderStyle.Single);
        Set(StringTable.Get(1755514645), BorderStyle.Thick);
        Set(StringTable.Get(1755487750), BorderStyle.Thin);
        Set(StringTable.Get(1755487755), BorderStyle.Hair);
        Set(StringTable.Get(1755514636), BorderStyle.Hair);
        Set(StringTable.Get(1755514649), BorderStyle.Double);
        Set(StringTable.Get(1755514685), BorderStyle.Dotted);
        Set(StringTable.Get(1755514656), BorderStyle.Dashed);
        Set(StringTable.Get(1755514835), BorderStyle.DotDash);
        Set(StringTable.Get(1755514821), BorderStyle.DotDotDash);
        Set(StringTable.Get(1755514868), BorderStyle.Triple);
        Set(StringTable.Get(1755514855), BorderStyle.ThinThickSmallGap);
        Set(StringTable.Get(1755514783), BorderStyle.ThickThinSmallGap);
        Set(StringTable.Get(1755514807), BorderStyle.ThinThickThinSmallGap);
        Set(StringTable.Get(1755514795), BorderStyle.ThinThickMediumGap);
        Set(StringTable.Get(1755514434), BorderStyle.ThickThinMediumGap);
        Set(StringTable.Get(1755514489), BorderStyle.ThinThickThinMediumGap);
        Set(StringTable.Get(1755514396), BorderStyle.ThinThickLargeGap);
        Set(StringTable.Get(1755514420), BorderStyle.ThickThinLargeGap);
        Set(StringTable.Get(1755514412), BorderStyle.ThinThickThinLargeGap);
        Set(StringTable.Get(1755514560), BorderStyle.Wave);
        Set(StringTable.Get(1755514613), BorderStyle.DoubleWave);
        Set(StringTable.Get(1755514596), BorderStyle.DashSmallGap);
        Set(StringTable.Get(1755514513), BorderStyle.DashDotStroked);
        Set(StringTable.Get(1755514508), BorderStyle.ThreeDEmboss);
        Set(StringTable.Get(1755514553), BorderStyle.ThreeDEngrave);
        Set(StringTable.Get(1755487792), BorderStyle.Outset);
        Set(StringTable.Get(1755510030), BorderStyle.Inset);


        // As with borders, the fallback for an unknown underline is Single, not None.
        Set("", FontUnderlineStyle.Single);
        Set(StringTable.Get(1755514722), FontUnderlineStyle.Single);
        Set(StringTable.Get(1755487779), FontUnderlineStyle.Words);
        Set(StringTable.Get(1755514649), FontUnderlineStyle.Double);
        Set(StringTable.Get(1755514645), FontUnderlineStyle.Thick);
        Set(StringTable.Get(1755514685), FontUnderlineStyle.Dotted);
        Set(StringTable.Get(1755487959), FontUnderlineStyle.DottedHeavy);
        Set(StringTable.Get(1755505676), FontUnderlineStyle.Dash);
        Set(StringTable.Get(1755487941), FontUnderlineStyle.DashedHeavy);
        Set(StringTable.Get(1755487987), FontUnderlineStyle.DashLong);
        Set(StringTable.Get(1755487972), FontUnderlineStyle.DashLongHeavy);
        Set(StringTable.Get(1755514835), FontUnderlineStyle.DotDash);
        Set(StringTable.Get(1755487888), FontUnderlineStyle.DashDotHeavy);
        Set(StringTable.Get(1755514821), FontUnderlineStyle.DotDotDash);
        Set(StringTable.Get(1755487885), FontUnderlineStyle.DashDotDotHeavy);
        Set(StringTable.Get(1755514560), FontUnderlineStyle.Wave);
        Set(StringTable.Get(1755487911), FontUnderlineStyle.WavyHeavy);
        Set(StringTable.Get(1755487575), FontUnderlineStyle.WavyDouble);
        Set("none", FontUnderlineStyle.None);

        Set("", VerticalAlignment.Top);
        Set(StringTable.Get(1755512853), VerticalAlignment.Top);
        Set("center", VerticalAlignment.Center);
        Set(StringTable.Get(1755512859), VerticalAlignment.Bottom);


        // "char" also appears under ValueKind. It does not collide, because each enum type has its
        // own table. RelativePositionAnchor has no empty-string key, so a failed ParseEnum for an
        // anchor throws at the fallback.
        Set("paragraph", RelativePositionAnchor.Paragraph);
        Set("char", RelativePositionAnchor.Character);
        Set("column", RelativePositionAnchor.Column);
        Set("insideMargin", RelativePositionAnchor.InnerMarginArea);
        Set("leftMargin", RelativePositionAnchor.LeftMargin);
        Set("margin", RelativePositionAnchor.Margin);
        Set("outsideMargin", RelativePositionAnchor.OuterMarginArea);
        Set("page", RelativePositionAnchor.Page);
        Set("rightMargin", RelativePositionAnchor.RightMargin);


        Set("line", RelativePositionAnchor.Line);
        Set("bottomMargin", RelativePositionAnchor.BottomMarginArea);
        Set("topMargin", RelativePositionAnchor.TopMarginArea);

        Set(StringTable.Get(1755488122), RelativePositionAnchor.Paragraph);
        Set(StringTable.Get(1755487684), RelativePositionAnchor.TopMarginArea);
        Set(StringTable.Get(1755487732), RelativePositionAnchor.BottomMarginArea);
        Set(StringTable.Get(1755487713), RelativePositionAnchor.InnerMarginArea);
        Set(StringTable.Get(1755487646), RelativePositionAnchor.OuterMarginArea);

        Set("", HorizontalAlignment.Left);
        Set("left", HorizontalAlignment.Left);
        Set("center", HorizontalAlignment.Center);
        Set("right", HorizontalAlignment.Right);

        Set("continue", MergeRole.Continue);
        Set("restart", MergeRole.Restart);

        // "auto" gives Multiply for line spacing, but the entry for TableRowHeightRule below gives
        // AtLeast. The meaning of a spelling depends on the enum type asked for.
        Set("", LineSpacingRule.Multiply);
        Set("auto", LineSpacingRule.Multiply);
        Set("atLeast", LineSpacingRule.AtLeast);
        Set("exact", LineSpacingRule.Exact);
        Set("auto", TableRowHeightRule.AtLeast);
        Set("atLeast", TableRowHeightRule.AtLeast);
        Set("exact", TableRowHeightRule.Exact);

        Set("nothing", NumberingLevelSuffix.Nothing);
        Set("tab", NumberingLevelSuffix.Tab);
        Set("space", NumberingLevelSuffix.Space);

        Set("continuous", NumberRestartStrategy.Continuous);
        Set("eachPage", NumberRestartStrategy.RestartEachPage);
        Set("eachSect", NumberRestartStrategy.RestartEachSection);

        // "default" maps to None, but DocumentGrid has no empty-string entry, so an unknown grid
        // value cannot fall back in ParseEnum.
        Set("default", DocumentGrid.None);
        Set("lines", DocumentGrid.Lines);
        Set("linesAndChars", DocumentGrid.LinesAndCharacters);
        Set("snapToChars", DocumentGrid.Characters);

        Set("", SectionType.NextPage);
        Set("nextPage", SectionType.NextPage);
        Set("oddPage", SectionType.OddPage);
        Set("evenPage", SectionType.EvenPage);
        Set("continuous", SectionType.Continuous);
        Set("nextColumn", SectionType.NextColumn);

        Set(StringTable.Get(1755514689), ListKind.Automatic);

        // In this table "both" and "start" give Left, unlike ParagraphJustification, where "both"
        // gives Justify. Several other spellings also resolve to Left.
        Set("", TabAlignment.Left);
        Set("left", TabAlignment.Left);
        Set("center", TabAlignment.Center);
        Set("right", TabAlignment.Right);
        Set(StringTable.Get(1755506216), TabAlignment.Left);
        Set(StringTable.Get(1755512875), TabAlignment.Clear);
        Set("decimal", TabAlignment.Decimal);
        Set(StringTable.Get(1755519660), TabAlignment.Left);
        Set("both", TabAlignment.Left);
        Set("start", TabAlignment.Left);
        Set(StringTable.Get(1755512880), TabAlignment.Bar);
        Set("end", TabAlignment.Right);
        Set(StringTable.Get(1755490745), TabAlignment.Left);


        // An empty or unknown numbering format falls back to Decimal.
        Set("", NumberFormat.Decimal);
        Set("lowerRoman", NumberFormat.LowerRoman);
        Set(StringTable.Get(1755519271), NumberFormat.UpperRoman);
        Set(StringTable.Get(1755519429), NumberFormat.UpperLetter);
        Set(StringTable.Get(1755519475), NumberFormat.LowerLetter);
        Set("decimal", NumberFormat.Decimal);
        Set(StringTable.Get(1755520863), NumberFormat.DecimalZero);
        Set("bullet", NumberFormat.Bullet);
        Set("none", NumberFormat.None);
        Set(StringTable.Get(1755519062), NumberFormat.IdeographDigital);
        Set(StringTable.Get(1755521003), NumberFormat.IdeographTraditional);
        Set("ordinal", NumberFormat.Ordinal);
        Set(StringTable.Get(1755519360), NumberFormat.OrdinalText);
        Set(StringTable.Get(1755519379), NumberFormat.CardinalText);
        Set(StringTable.Get(1755519229), NumberFormat.DecimalEnclosedCircle);
        Set(StringTable.Get(1755519096), NumberFormat.AiueoHalfWidth);
        Set(StringTable.Get(1755519113), NumberFormat.AiueoFullWidth);

        Set(StringTable.Get(1755487276), SpanMode.None);
        Set(StringTable.Get(1755487448), SpanMode.Start);
        Set(StringTable.Get(1755487486), SpanMode.Continue);

        Set("", FootnoteKind.Normal);
        Set(StringTable.Get(1755487365), FootnoteKind.Separator);
        Set(StringTable.Get(1755487413), FootnoteKind.ContinuationSeparator);
        Set(StringTable.Get(1755487401), FootnoteKind.ContinuationNotice);

        Set("", Wrap.Around);
        Set("around", Wrap.Around);
        Set("auto", Wrap.Auto);
        Set("none", Wrap.None);
        Set("notBeside", Wrap.NotBeside);
        Set("through", Wrap.Through);
        Set("tight", Wrap.Tight);

        Set("", DocumentProtection.None);
        Set("comments", DocumentProtection.Comments);
        Set("forms", DocumentProtection.Forms);
        Set("none", DocumentProtection.None);
        Set("readOnly", DocumentProtection.ReadOnly);
        Set("trackedChanges", DocumentProtection.TrackedChanges);
    }

    /// <summary>
    /// Maps each enum's Type to its table of spellings. The inner tables hold the enum's Int32
    /// value, which TryLookup casts back to T.
    /// </summary>
    private static readonly Dictionary<Type, Dictionary<string, int>> eog = new Dictionary<Type, Dictionary<string, int>>();

    /// <summary>
    /// Registers the empty string for value's type, then each value from Enum.GetValues under its
    /// ToString name. It uses the same Add path as the two-argument Set. Combining it with explicit
    /// entries for "" or for a member name of the same type therefore throws on the duplicate key.
    /// </summary>
    private static void Set<T>(T value) where T : struct, IConvertible
    {
        Set<T>("", value);
        foreach (T item in Enum.GetValues(typeof(T)))
            Set<T>(item.ToString(), item);
    }

    private static void Set<T>(string key, T value) where T : struct, IConvertible
    {
        Dictionary<string, int> map;
        if (!eog.TryGetValue(typeof(T), out map))
        {
            // The comparer is ordinal and ignores case. "Center", "CENTER" and "center" all reach
            // one entry, and keys that differ only in case count as duplicates.
            map = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
            eog.Add(typeof(T), map);
        }

        // The enum is stored as Int32. TryLookup unboxes this int directly as T, so the cast back
        // needs T's underlying type to be int.
        map.Add(key, value.ToInt32(CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// Returns the matching value for the string. On a miss it returns the type's empty-string
    /// value, logging a warning only when strict is false. For example,
    /// ParseEnum&lt;ParagraphJustification&gt;("Both", false) matches "both" case-insensitively and
    /// gives Justify. ParseEnum&lt;Wrap&gt;("square", false) finds no entry, warns and returns
    /// Around.
    /// </summary>
    public static T ParseEnum<T>(string value, bool strict) where T : struct, IConvertible
    {
        Dictionary<string, int> s2i;
        T e;
        // e must be assigned before it can be passed by ref. TryLookup overwrites it only on a
        // match.
        e = default(T);
        if (TryLookup<T>(value, ref e, out s2i))
            return e;

        // strict affects only this warning. In both modes the fallback below is what gets
        // returned.
        if (!strict)
            Logger.Warn(String.Format("Cannot convert \"{0}\" to {1}", value, typeof(T)));

        // TryLookup sets s2i even on a miss, so the fallback reads the same table. A type without
        // an empty-string entry throws KeyNotFoundException here.
        return (T)(object)s2i[String.Empty];
    }

    /// <summary>
    /// On failure result keeps whatever the caller passed in, so that value serves as the default.
    /// A warning is logged on every miss, including a null value.
    /// </summary>
    public static bool TryParseEnum<T>(string value, ref T result) where T : struct, IConvertible
    {
        Dictionary<string, int> mm;
        if (TryLookup<T>(value, ref result, out mm))
            return true;

        Logger.Warn(String.Format("Cannot convert \"{0}\" to {1}", value, typeof(T)));
        return false;
    }

    private static bool TryLookup<T>(string value, ref T result, out Dictionary<string, int> s2i) where T : struct, IConvertible
    {
        // The indexer is used here rather than TryGetValue. Asking for an enum type the static
        // constructor never registered throws KeyNotFoundException, and this happens from both
        // public methods.
        s2i = eog[typeof(T)];
        int index;
        // The null check must come first, because Dictionary.TryGetValue throws
        // ArgumentNullException for a null key. With the check in place, null is treated as an
        // ordinary miss.
        if (value != null && s2i.TryGetValue(value, out index))
        {
            // result is written only here, so every miss returns with the caller's value
            // unchanged.
            result = (T)(object)index;
            return true;
        }

        return false;
    }

    #endregion

}
