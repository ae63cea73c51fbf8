/*
 * Converts attribute text from WordprocessingML-style XML into typed values: booleans, nullable
 * numbers, point sizes, percentages, alignments, colours and enum members. Missing or unrecognized
 * text falls back to a caller-given default or to null. ValueConverter builds one shared namespace
 * manager in its static constructor; XPath lookups such as ReadColorChild depend on it, and the
 * class also loads XmlDocument instances from strings or streams. EnumValueRegistry fills a
 * per-enum-type table of case-insensitive names once, in its static constructor, which
 * GetEnumValue and TryGetEnumValue then read. The empty-string entry of a type serves as that
 * type's default.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using WebAlvetor.WordGlue4;
using WebAlvetor.WordGlue4.Rendering;


internal static class ValueConverter {
    /// <summary>
    /// Shared by every XPath query in this class; prefixes such as w resolve only through this
    /// manager.
    /// </summary>
    public readonly static XmlNamespaceManager XmlNamespaces;

    static ValueConverter() {
        XmlNamespaces = CreateNamespaceManager();
    }

    #region Parse
    
    /// <summary>
    /// Parses an optional on/off attribute. Empty and nulls give the default value.
    /// </summary>
    public static bool ParseBool(XmlNode input, bool defaultValue) {
        // Delegates to the string overload, so both overloads accept the same words.
        return ParseBool(XmlHelpers.ReadText(input), defaultValue);
    }

    /// <summary>
    /// Parses an optional on/off attribute. Empty and nulls give the default value.
    /// </summary>
    public static bool ParseBool(string input, bool defaultValue) {
        // Null or empty text means the attribute is absent, so the caller's default wins.
        if (string.IsNullOrEmpty(input)) {
            return defaultValue;
        }
        // Lower-casing with the invariant culture first makes matching case-insensitive, so
        // "FALSE" and "Off" both give false.
        switch (input.ToLowerInvariant()) {
            case "0":
            case "f":
            case "false":
            case "off":
                return false;
            case "1":
            case "on":
            case "t":
            case "true":
                return true;
        }
        // Any other non-empty text, for example "yes" or "2", gives true rather than the default.
        return true;
    }

    /// <summary>
    /// Parses a short, or returns null.
    /// </summary>
    public static short? ToNullableShort(string input) {
        return XmlHelpers.ParseShort(input);
    }

    /// <summary>
    /// Parses an int, or returns null.
    /// </summary>
    public static int? ToNullableInt(string input) {
        return XmlHelpers.ParseInt(input);
    }

    /// <summary>
    /// Parses a double, or returns null.
    /// </summary>
    public static double? ToNullableDouble(string input) {
        return XmlHelpers.ParseDouble(input);
    }

    /// <summary>
    /// These overloads widen an already numeric value into a nullable double, so callers can use
    /// ToNullableDouble with strings and numbers alike; they never return null.
    /// </summary>
    public static double? ToNullableDouble(short input) {
        return input;
    }

    public static double? ToNullableDouble(uint input) {
        return input;
    }

    public static double? ToNullableDouble(long input) {
        return input;
    }

    public static double? ToNullableDouble(int input) {
        return input;
    }
    
    /// <summary>
    /// Parses a value in twentieths of a point as points, or returns null.
    /// </summary>
    public static double? ParseTwips(string input) {
        // Binds to the string overload, so unparsable text stays null.
        var value = ToNullableDouble(input);
        // One twip is a twentieth of a point, so "1440" gives 72.0 and "-20" gives -1.0; a null
        // value passes through the lifted multiply as null.
        double rate = 0.05;
        return value == null ? null : rate * value;
    }

    /// <summary>
    /// Parses an align attribute.
    /// </summary>
    public static LengthUnit ParseLengthUnit(string input, LengthUnit defaultValue) {
        // Null or empty keeps the default silently; only non-empty text that matches none of the
        // five words is logged before falling back.
        if (string.IsNullOrEmpty(input)) {
            return defaultValue;
        }
        switch (input.ToLowerInvariant()) {
            case "inside": return LengthUnit.Inside;
            case "outside": return LengthUnit.Outside;
            case "center": return LengthUnit.Center;
            case "left": return LengthUnit.Left;
            case "right": return LengthUnit.Right;
        }
        Logs.Warning?.Write("Unknown alignment value \"" + input + "\".");
        return defaultValue;
    }

    /// <summary>
    /// Parses an anchor attribute.
    /// </summary>
    public static FrameAnchor2 ParseFrameAnchor(string input, FrameAnchor2 defaultValue) {
        if (string.IsNullOrEmpty(input)) {
            return defaultValue;
        }
        // Short codes pick one of nine positions: "tl" gives TopLeft, "ctr" gives Center and "br"
        // gives BottomRight, while text such as "middle" is logged and gives the default.
        switch (input.ToLowerInvariant()) {
            case "tl": return FrameAnchor2.TopLeft;
            case "t": return FrameAnchor2.Top;
            case "tr": return FrameAnchor2.TopRight;
            case "l": return FrameAnchor2.Left;
            case "ctr": return FrameAnchor2.Center;
            case "r": return FrameAnchor2.Right;
            case "bl": return FrameAnchor2.BottomLeft;
            case "b": return FrameAnchor2.Bottom;
            case "br": return FrameAnchor2.BottomRight;
        }
        Logs.Warning?.Write("Unknown anchor value \"" + input + "\".");
        return defaultValue;
    }
    public static HorizontalAlign ParseToggle(string input, HorizontalAlign defaultValue) {
        if (string.IsNullOrEmpty(input)) {
            return defaultValue;
        }
        // Only "ctr" and "just" are recognized; any other non-empty text, including "left", is
        // logged and gives the default.
        switch (input.ToLowerInvariant()) {
            case "ctr": return HorizontalAlign.Center;
            case "just": return HorizontalAlign.Justify;
        }
        Logs.Warning?.Write("Unknown yalign value \"" + input + "\".");
        return defaultValue;
    }

    public static double ClampToZero(double value) {
        // Negative values become 0; NaN passes through Math.Max unchanged.
        return Math.Max(0d, value);
    }

    /// <summary>
    /// Keeps the value within 0 to 21600000 inclusive: -5 gives 0 and 30000000 gives 21600000. NaN
    /// fails both comparisons and is returned as is.
    /// </summary>
    public static double ClampTwips(double value) {
        if (value < 0d) {
            return 0d;
        }
        if (value >= 21600000d) {
            return 21600000d;
        }
        return value;
    }

    /// <summary>
    /// Parses a percentage such as "50%", or returns null.
    /// </summary>
    public static double? ParsePercent(string input) {
        double value = 0d;
        // The trailing % is required: "50%" gives 50 while "50" gives null. Input must be
        // non-null, because EndsWith is called on it directly.
        if (input.EndsWith("%") && XmlHelpers.TryParseDouble(input.Substring(0, input.Length - 1), out value)) {
            return value;
        }
        return null;
    }

    /// <summary>
    /// Limits to 0..100 inclusive, for example 150 gives 100 and -3 gives 0.
    /// </summary>
    public static double ClampPercent(double value) {
        if (value < 0d) {
            return 0d;
        }
        if (value > 100d) {
            return 100d;
        }
        return value;
    }

    public static Color ReadColorChild(XmlNode node, Color defaultValue) {
        // Looks only at a direct w:color child of node, resolved through the shared namespace
        // manager; a missing child gives the default.
        XmlNode colorNode = node.SelectSingleNode("w:color", XmlNamespaces);
        if (colorNode != null) {
            return ParseColorNode(colorNode, defaultValue);
        }
        return defaultValue;
    }

    public static Color ParseColorNode(XmlNode node, Color defaultValue) {
        if (node == null) {
            return defaultValue;
        }
        // The colour comes from the w:val attribute; null text from ReadText yields the default.
        string text = XmlHelpers.ReadText(node.Attributes["w:val"]);
        if (text == null) {
            return defaultValue;
        }
        // Leading whitespace and punctuation are skipped, so in "#1F497D" parsing starts at the 1.
        int index = 0;
        for (; index < text.Length; index++) {
            if (!char.IsWhiteSpace(text[index]) && !char.IsPunctuation(text[index])) {
                break;
            }
        }
        int red = 0;
        int green = 0;
        int blue = 0;
        // At least six characters must remain after the skipped prefix; "auto" has four and gives
        // the default. Characters after the sixth are not examined.
        if (text.Length - index < 6) {
            return defaultValue;
        }
        // Each pair of characters feeds one channel through StringHelpers.TryAppendHexDigit: red
        // first, then green, then blue. The && chain stops at the first rejected character and the
        // default is returned. The order matters, because index advances with every call.
        if (!(StringHelpers.TryAppendHexDigit(text[index++], ref red)
            && StringHelpers.TryAppendHexDigit(text[index++], ref red)
            && StringHelpers.TryAppendHexDigit(text[index++], ref green)
            && StringHelpers.TryAppendHexDigit(text[index++], ref green)
            && StringHelpers.TryAppendHexDigit(text[index++], ref blue)
            && StringHelpers.TryAppendHexDigit(text[index++], ref blue))) {
            return defaultValue;
        }
        // Alpha is always 255, so every parsed colour is fully opaque.
        return Color.FromArgb(255, (byte)red, (byte)green, (byte)blue);
    }

    public static XmlNamespaceManager CreateNamespaceManager() {
        // Builds a new manager over a new NameTable on each call; ValueConverter keeps one in
        // XmlNamespaces, and other callers get their own.
        XmlNamespaceManager retVal = new XmlNamespaceManager(new NameTable());
        retVal.AddNamespace("mo", "http://schemas.microsoft.com/office/mac/office/2008/main");
        retVal.AddNamespace("a", "http://schemas.openxmlformats.org/drawingml/2006/main");
        retVal.AddNamespace("o", "urn:schemas-microsoft-com:office:office");
        retVal.AddNamespace("r", "http://schemas.openxmlformats.org/officeDocument/2006/relationships");
        retVal.AddNamespace("v", "urn:schemas-microsoft-com:vml");
        retVal.AddNamespace("w", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
        retVal.AddNamespace("w10", "urn:schemas-microsoft-com:office:word");
        retVal.AddNamespace("wne", "http://schemas.microsoft.com/office/word/2006/wordml");
        retVal.AddNamespace("wp", "http://schemas.openxmlformats.org/drawingml/2006/wordprocessingDrawing");
        retVal.AddNamespace("wpc", "http://schemas.microsoft.com/office/word/2010/wordprocessingCanvas");
        retVal.AddNamespace("wpg", "http://schemas.microsoft.com/office/word/2010/wordprocessingGroup");
        retVal.AddNamespace("wpi", "http://schemas.microsoft.com/office/word/2010/wordprocessingInk");
        retVal.AddNamespace("wps", "http://schemas.microsoft.com/office/word/2010/wordprocessingShape");
        retVal.AddNamespace("pr", "http://schemas.openxmlformats.org/package/2006/relationships");
        // v and vml name the same namespace, as do wps and wps_2010, so XPath written with either
        // prefix of a pair matches the same elements.
        retVal.AddNamespace("vml", "urn:schemas-microsoft-com:vml");
        retVal.AddNamespace("mc", "http://schemas.openxmlformats.org/markup-compatibility/2006");
        retVal.AddNamespace("w15", "http://schemas.microsoft.com/office/word/2012/wordml");
        retVal.AddNamespace("wps_2010", "http://schemas.microsoft.com/office/word/2010/wordprocessingShape");
        retVal.AddNamespace("w14", "http://schemas.microsoft.com/office/word/2010/wordml");
        return retVal;
    }
    #endregion


    public static XmlDocument LoadXmlDocument(string source) {
        XmlDocument xmlDocument = new XmlDocument();
        // Clearing XmlResolver stops the loader from fetching external DTDs or entity files;
        // LoadXml throws XmlException on malformed text.
        xmlDocument.XmlResolver = null;
        xmlDocument.LoadXml(source);
        return xmlDocument;
    }

    public static XmlDocument LoadXmlDocument(Stream stream) {
        XmlDocument xmlDocument = new XmlDocument();
        // Same resolver setup as the string overload, so both loading paths behave alike.
        xmlDocument.XmlResolver = null;
        xmlDocument.Load(stream);
        return xmlDocument;
    }
}

internal static class EnumValueRegistry {
    /// <summary>
    /// Maps each registered enum type to its own case-insensitive table from attribute text to the
    /// member's int value.
    /// </summary>
    static readonly Dictionary<Type, Dictionary<string, int>> Mappings;

    static EnumValueRegistry() {
        // Every entry is added here on first use of the class. A name may repeat across types but
        // not within one type: Add would throw, the static constructor would fail, and the class
        // would be unusable.
        Mappings = new Dictionary<Type, Dictionary<string, int>>();

        // Types given no "" entry, such as PositionRelativeTo, have no fallback for GetEnumValue.
        NamedConstant("column", PositionRelativeTo.Column);
        NamedConstant("page", PositionRelativeTo.Page);
        NamedConstant("line", PositionRelativeTo.Line);

        NamedConstant("none", BorderSides.None);
        NamedConstant("left", BorderSides.Left);
        NamedConstant("right", BorderSides.Right);
        NamedConstant("all", BorderSides.All);

        NamedConstant("paragraph", ColorIndex.Paragraph);
        NamedConstant("char", ColorIndex.Character);
        NamedConstant("table", ColorIndex.Table);
        NamedConstant("numbering", ColorIndex.Numbering);
        // "list" is an alias, so "list" and "numbering" both give ColorIndex.Numbering.
        NamedConstant("list", ColorIndex.Numbering);

        // The "" entry is what GetEnumValue returns on a miss, so unknown text for this type gives
        // VerticalPosition.Normal.
        NamedConstant("", VerticalPosition.Normal);
        NamedConstant("normal", VerticalPosition.Normal);
        NamedConstant("subscript", VerticalPosition.Subscript);
        NamedConstant("superscript", VerticalPosition.Superscript);

        NamedConstant("", ParagraphAlignment.Left);
        NamedConstant("left", ParagraphAlignment.Left);
        NamedConstant("center", ParagraphAlignment.Center);
        NamedConstant("right", ParagraphAlignment.Right);
        NamedConstant("justify", ParagraphAlignment.Justify);
        // "start" and "end" are mapped onto fixed Left and Right.
        NamedConstant("start", ParagraphAlignment.Left);
        NamedConstant("end", ParagraphAlignment.Right);

        NamedConstant("distribute", ParagraphAlignment.Distribute);
        NamedConstant("inside", ParagraphAlignment.Left);
        NamedConstant("outside", ParagraphAlignment.Distribute);

        NamedConstant("", TextDirection.Left);
        NamedConstant("l-r-t-b", TextDirection.LeftRight);
        NamedConstant("lr", TextDirection.LeftRightVertical);
        NamedConstant("r-l-t-b", TextDirection.RightLeft);
        NamedConstant("rl", TextDirection.RightLeftVertical);
        NamedConstant("t-b-r-l", TextDirection.TopBottom);
        NamedConstant("tb", TextDirection.TopBottomVertical);
        NamedConstant("b-t-l-r", TextDirection.BottomTopLeftRight);
        NamedConstant("l-r-t-b-2010", TextDirection.LeftRightTopBottom);
        NamedConstant("lr-tb", TextDirection.LeftRightTopBottomVertical);
        NamedConstant("tb-l-r-v", TextDirection.TopLeftLeftRightVertical);
        NamedConstant("tb-lr-v", TextDirection.TopBottomLeftRightVertical);
        NamedConstant("t-b-r-l-v", TextDirection.TopBottomRightLeft);
        NamedConstant("tb-rl-v", TextDirection.TopBottomRightLeftVertical);

        
        NamedConstant("", BorderStyle2.Single);
        NamedConstant("nil", BorderStyle2.None);
        NamedConstant("none", BorderStyle2.None);
        
        NamedConstant("single", BorderStyle2.Single);
        NamedConstant("thick", BorderStyle2.Thick);
        NamedConstant("thin", BorderStyle2.Thin);
        NamedConstant("hair", BorderStyle2.Hair);
        NamedConstant("hairline", BorderStyle2.Hair);
        NamedConstant("double", BorderStyle2.Double);
        NamedConstant("dotted", BorderStyle2.Dotted);
        NamedConstant("dashed", BorderStyle2.Dashed);
        NamedConstant("dotDash", BorderStyle2.DotDash);
        NamedConstant("dotDotDash", BorderStyle2.DotDotDash);
        NamedConstant("triple", BorderStyle2.Triple);
        NamedConstant("thinThickSmallGap", BorderStyle2.ThinThickSmallGap);
        NamedConstant("thickThinSmallGap", BorderStyle2.ThickThinSmallGap);
        NamedConstant("thinThickThinSmallGap", BorderStyle2.ThinThickThinSmallGap);
        NamedConstant("thinThickMediumGap", BorderStyle2.ThinThickMediumGap);
        NamedConstant("thickThinMediumGap", BorderStyle2.ThickThinMediumGap);
        NamedConstant("thinThickThinMediumGap", BorderStyle2.ThinThickThinMediumGap);
        NamedConstant("thinThickLargeGap", BorderStyle2.ThinThickLargeGap);
        NamedConstant("thickThinLargeGap", BorderStyle2.ThickThinLargeGap);
        NamedConstant("thinThickThinLargeGap", BorderStyle2.ThinThickThinLargeGap);
        NamedConstant("wave", BorderStyle2.Wave);
        NamedConstant("doubleWave", BorderStyle2.DoubleWave);
        NamedConstant("dashSmallGap", BorderStyle2.DashSmallGap);
        NamedConstant("dashDotStroked", BorderStyle2.DashDotStroked);
        NamedConstant("threeDEmboss", BorderStyle2.ThreeDEmboss);
        NamedConstant("threeDEngrave", BorderStyle2.ThreeDEngrave);
        NamedConstant("outset", BorderStyle2.Outset);
        NamedConstant("inset", BorderStyle2.Inset);
        
        NamedConstant("", UnderlineStyle.Single);
        NamedConstant("single", UnderlineStyle.Single);
        NamedConstant("words", UnderlineStyle.Words);
        NamedConstant("double", UnderlineStyle.Double);
        NamedConstant("thick", UnderlineStyle.Thick);
        NamedConstant("dotted", UnderlineStyle.Dotted);
        NamedConstant("dottedHeavy", UnderlineStyle.DottedHeavy);
        NamedConstant("dash", UnderlineStyle.Dash);
        NamedConstant("dashedHeavy", UnderlineStyle.DashedHeavy);
        NamedConstant("dashLong", UnderlineStyle.DashLong);
        NamedConstant("dashLongHeavy", UnderlineStyle.DashLongHeavy);
        NamedConstant("dotDash", UnderlineStyle.DotDash);
        NamedConstant("dashDotHeavy", UnderlineStyle.DashDotHeavy);
        NamedConstant("dotDotDash", UnderlineStyle.DotDotDash);
        NamedConstant("dashDotDotHeavy", UnderlineStyle.DashDotDotHeavy);
        NamedConstant("wave", UnderlineStyle.Wave);
        NamedConstant("wavyHeavy", UnderlineStyle.WavyHeavy);
        NamedConstant("wavyDouble", UnderlineStyle.WavyDouble);
        NamedConstant("none", UnderlineStyle.None);
        
        
        NamedConstant("", VerticalAlignment.Top);
        NamedConstant("top", VerticalAlignment.Top);
        NamedConstant("center", VerticalAlignment.Center);
        NamedConstant("bottom", VerticalAlignment.Bottom);

        //Anchor translations
        NamedConstant("text", AnchorPoint.Paragraph);
        NamedConstant("char", AnchorPoint.Character);
        NamedConstant("column", AnchorPoint.Column);
        NamedConstant("insideMargin", AnchorPoint.InnerMarginArea);
        NamedConstant("leftMargin", AnchorPoint.LeftMargin);
        NamedConstant("margin", AnchorPoint.Margin);
        NamedConstant("outsideMargin", AnchorPoint.OuterMarginArea);
        NamedConstant("page", AnchorPoint.Page);
        NamedConstant("rightMargin", AnchorPoint.RightMargin);
        NamedConstant("line", AnchorPoint.Line);
        NamedConstant("bottomMargin", AnchorPoint.BottomMarginArea);
        NamedConstant("topMargin", AnchorPoint.TopMarginArea);
        NamedConstant("paragraph", AnchorPoint.Paragraph);
        NamedConstant("top-margin-area", AnchorPoint.TopMarginArea);
        NamedConstant("bottom-margin-area", AnchorPoint.BottomMarginArea);
        NamedConstant("innermargin", AnchorPoint.InnerMarginArea);
        NamedConstant("outermargin", AnchorPoint.OuterMarginArea);

        NamedConstant("", HorizontalAlignment.Left);
        NamedConstant("left", HorizontalAlignment.Left);
        NamedConstant("center", HorizontalAlignment.Center);
        NamedConstant("right", HorizontalAlignment.Right);

        NamedConstant("continue", ListRestartMode.Continue);
        NamedConstant("restart", ListRestartMode.Restart);

        NamedConstant("", LineSpacingRule.Multiply);
        NamedConstant("auto", LineSpacingRule.Multiply);
        NamedConstant("atLeast", LineSpacingRule.AtLeast);
        NamedConstant("exact", LineSpacingRule.Exact);
        // "auto" gives AtLeast here but Multiply for LineSpacingRule above; each type has its own
        // table, so the same text can mean different members.
        NamedConstant("auto", LineHeightRule.AtLeast);
        NamedConstant("atLeast", LineHeightRule.AtLeast);
        NamedConstant("exact", LineHeightRule.Exact);

        NamedConstant("nothing", SuffixKind.Nothing);
        NamedConstant("tab", SuffixKind.Tab);
        NamedConstant("space", SuffixKind.Space);

        NamedConstant("continuous", LineNumberRestart.Continuous);
        NamedConstant("eachPage", LineNumberRestart.RestartEachPage);
        NamedConstant("eachSect", LineNumberRestart.RestartEachSection);

        
        NamedConstant("none", LineNumberCountBy.None);
        NamedConstant("lines", LineNumberCountBy.Lines);
        NamedConstant("linesAndChars", LineNumberCountBy.LinesAndCharacters);
        NamedConstant("chars", LineNumberCountBy.Characters);

        NamedConstant("", SectionBreakType.NextPage);
        NamedConstant("nextPage", SectionBreakType.NextPage);
        NamedConstant("oddPage", SectionBreakType.OddPage);
        NamedConstant("evenPage", SectionBreakType.EvenPage);
        NamedConstant("continuous", SectionBreakType.Continuous);
        NamedConstant("nextColumn", SectionBreakType.NextColumn);

        NamedConstant("1", WrapMode.None);

        NamedConstant("", TabStopKind.Left);
        NamedConstant("left", TabStopKind.Left);
        NamedConstant("center", TabStopKind.Center);
        NamedConstant("right", TabStopKind.Right);
        NamedConstant("listtab", TabStopKind.Left);
        NamedConstant("clear", TabStopKind.Clear);
        NamedConstant("decimal", TabStopKind.Decimal);
        NamedConstant("num", TabStopKind.Left);
        NamedConstant("inside", TabStopKind.Left);
        NamedConstant("start", TabStopKind.Left);
        NamedConstant("bar", TabStopKind.Bar);
        NamedConstant("end", TabStopKind.Right);
        NamedConstant("bullet", TabStopKind.Left);

        NamedConstant("", CellKey.Decimal);
        NamedConstant("lowerRoman", CellKey.LowerRoman);
        NamedConstant("upperRoman", CellKey.UpperRoman);
        NamedConstant("upperLetter", CellKey.UpperLetter);
        NamedConstant("lowerLetter", CellKey.LowerLetter);
        NamedConstant("decimal", CellKey.Decimal);
        NamedConstant("decimalZero", CellKey.DecimalZero);
        NamedConstant("bullet", CellKey.Bullet);
        NamedConstant("none", CellKey.None);
        NamedConstant("ideographDigital", CellKey.IdeographDigital);
        NamedConstant("ideographTraditional", CellKey.IdeographTraditional);
        NamedConstant("ordinal", CellKey.Ordinal);
        NamedConstant("ordinalText", CellKey.OrdinalText);
        NamedConstant("cardinalText", CellKey.CardinalText);
        NamedConstant("decimalEnclosedCircle", CellKey.DecimalEnclosedCircle);
        NamedConstant("aiueo", CellKey.AiueoHalfWidth);
        NamedConstant("aiueoFullWidth", CellKey.AiueoFullWidth);

        NamedConstant("none", ViewMode.None);
        NamedConstant("drop", ViewMode.Drop);
        NamedConstant("margin", ViewMode.Margin);

        NamedConstant("", ProtectionLevel.Begin2);
        NamedConstant("1", ProtectionLevel.NoStart);
        NamedConstant("2", ProtectionLevel.NoEnd);
        NamedConstant("3", ProtectionLevel.Begin);

        NamedConstant("", TextWrapping.Around);
        NamedConstant("notBeside", TextWrapping.NotBeside);
        NamedConstant("through", TextWrapping.Through);
        NamedConstant("tight", TextWrapping.Tight);
        NamedConstant("around", TextWrapping.Around);
        NamedConstant("auto", TextWrapping.Auto);
        NamedConstant("none", TextWrapping.None);

        NamedConstant("", ProtectionType.None);
        NamedConstant("comments", ProtectionType.Comments);
        NamedConstant("forms", ProtectionType.Forms);
        NamedConstant("none", ProtectionType.None);
        NamedConstant("readOnly", ProtectionType.ReadOnly);
        NamedConstant("trackedChanges", ProtectionType.TrackedChanges);
    }

    /// <summary>
    /// Registers the given value as the type's fallback under "", then every declared member under
    /// its own name, so no names need listing. The type must not already hold any of these names.
    /// </summary>
    static void NamedConstant<T>(T value) where T : struct, IConvertible {
        NamedConstant(string.Empty, value);
        foreach (T otherValue in Enum.GetValues(typeof(T))) {
            NamedConstant(otherValue.ToString(), otherValue);
        }
    }

    static void NamedConstant<T>(string name, T value) where T : struct, IConvertible {
        Dictionary<string, int> mapping;
        if (!Mappings.TryGetValue(typeof(T), out mapping)) {
            // Tables are created lazily per type with OrdinalIgnoreCase, so "DOTDASH" and
            // "dotDash" are the same key.
            mapping = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
            Mappings.Add(typeof(T), mapping);
        }
        // Values are stored as int through IConvertible with the invariant culture; lookups turn
        // them back by unboxing.
        mapping.Add(name, value.ToInt32(System.Globalization.CultureInfo.InvariantCulture));
    }
    
    /// <summary>
    /// Parses an enumeration. Does not currently support or-ed values.
    /// </summary>
    public static T GetEnumValue<T>(string param, bool logIfNotFound) where T : struct, IConvertible {
        Dictionary<string, int> mapping;
        T value;
        value = default(T);
        // A case-insensitive hit returns the member directly; for BorderStyle2, "Hairline" gives
        // Hair.
        if (LookupNamedConstant(param, ref value, out mapping)) {
            return value;
        }
        if (!logIfNotFound) {
            Assert.Report(String.Format("Unknown enum value \"{0}\" for {1}", param, typeof(T)));
        }
        // Falls back to the type's "" entry, so for UnderlineStyle an unknown "squiggle" gives
        // Single. A null param also lands here. If the type has no "" entry, this indexer throws
        // KeyNotFoundException.
        return (T)(object)mapping[string.Empty];
    }

    /// <summary>
    /// On a miss, value keeps whatever the caller passed in, and the miss is reported.
    /// </summary>
    public static bool TryGetEnumValue<T>(string param, ref T value) where T : struct, IConvertible {
        Dictionary<string, int> mapping;
        if (LookupNamedConstant(param, ref value, out mapping)) {
            return true;
        }
        Assert.Report(String.Format("Unknown enum value \"{0}\" for {1}", param, typeof(T)));
        return false;
    }

    static bool LookupNamedConstant<T>(string input, ref T value, out Dictionary<string, int> mapping) where T : struct, IConvertible {
        // Indexing throws KeyNotFoundException for an enum type never registered in the static
        // constructor.
        mapping = Mappings[typeof(T)];
        int iValue;
        // Null input is treated as a miss instead of reaching TryGetValue, which would throw
        // ArgumentNullException.
        if (input != null && mapping.TryGetValue(input, out iValue)) {
            // Unboxing the boxed int to T succeeds only when the enum's underlying type is int.
            value = (T)(object)iValue;
            return true;
        }
        return false;
    }
}
