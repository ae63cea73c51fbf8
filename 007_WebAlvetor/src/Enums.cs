using System;

internal enum WhitespaceKind
{
    /// <summary>
    /// Nothing means no whitespace, distinct from tab or space.
    /// </summary>
    Nothing = 0,
    Tab = 1,
    Space = 2,
}

#if WG_DUPLICATE // VerticalAlign2: a copy of another part's class; the built copy stands elsewhere
internal enum VerticalAlign2
{
    Top = 0,
    Center = 1,
    Bottom = 2,
}
#endif

internal enum LineSpacingRule
{
    /// <summary>
    /// Multiply scales the natural line height; Exact fixes it; AtLeast uses it as a minimum.
    /// </summary>
    Multiply = 0,
    Exact = 1,
    AtLeast = 2,
}

internal enum PositionReference
{
    Character = 0,
    Column = 1,
    Paragraph = 2,
    InnerMarginArea = 3,
    LeftMargin = 4,
    PageMargin = 5,
    OuterMarginArea = 6,
    PageEdge = 7,
    RightMargin = 8,
    Line = 9,
    TopMarginArea = 10,
    BottomMarginArea = 11,
    Margin = 12,
    Page = 13,
    ParentFrame = 14,
}

#if WG_DUPLICATE // RowFlags: a copy of another part's class; the built copy stands elsewhere
/// <summary>
/// RowFlags values are bits and may be combined.
/// </summary>
[Flags]
internal enum RowFlags
{
    None = 0,
    CantSplit = 1,
    RepeatAsHeader = 2,
}
#endif

[Flags]
internal enum ReservedFlags
{
    None = 0,
}

/// <summary>
/// All is Left | Right by value, so it can be tested bitwise even though the enum is not marked
/// Flags.
/// </summary>
internal enum BorderSides
{
    None = 0,
    Left = 1,
    Right = 2,
    /// <summary>
    /// All equals Left plus Right.
    /// </summary>
    All = 3,
}

#if WG_DUPLICATE // PositioningMode: a copy of another part's class; the built copy stands elsewhere
internal enum PositioningMode
{
    /// <summary>
    /// AbsoluteX and AbsoluteY fix only one axis, unlike Absolute which fixes both.
    /// </summary>
    Inline = 0,
    Absolute = 1,
    Relative = 2,
    InlineRelative = 3,
    AbsoluteX = 4,
    AbsoluteY = 5,
}
#endif

internal enum BorderPattern
{
    Left = 0,
    LeftRight = 1,
    LeftRightVertical = 2,
    RightLeft = 3,
    RightLeftVertical = 4,
    TopBottom = 5,
    TopBottomVertical = 6,
    BottomTopLeftRight = 7,
    LeftRightTopBottom = 8,
    LeftRightTopBottomVertical = 9,
    TopLeftLeftRightVertical = 10,
    TopBottomLeftRightVertical = 11,
    TopBottomRightLeft = 12,
    TopBottomRightLeftVertical = 13,
}

#if WG_DUPLICATE // TextAlignment: a copy of another part's class; the built copy stands elsewhere
internal enum TextAlignment
{
    Left = 0,
    Center = 1,
    Right = 2,
}
#endif

internal enum NumberFormat
{
    None = 0,
    Decimal = 1,
    DecimalZero = 2,
    Bullet = 3,
    LowerRoman = 4,
    UpperRoman = 5,
    UpperLetter = 6,
    LowerLetter = 7,
    IdeographDigital = 8,
    IdeographEnclosedCircle = 9,
    IdeographLegalTraditional = 10,
    IdeographTraditional = 11,
    IdeographZodiac = 12,
    IdeogarphZodiacTraditional = 13,
    Ordinal = 14,
    CardinalText = 15,
    OrdinalText = 16,
    DecimalEnclosedCircle = 17,
    AiueoHalfWidth = 18,
    AiueoFullWidth = 19,
}

#if WG_DUPLICATE // BorderStyle: a copy of another part's class; the built copy stands elsewhere
internal enum BorderStyle
{
    None = 0,
    Single = 1,
    Thick = 2,
    Double = 3,
    Dotted = 4,
    Dashed = 5,
    DotDash = 6,
    DotDotDash = 7,
    Triple = 8,
    ThinThickSmallGap = 9,
    ThickThinSmallGap = 10,
    ThinThickThinSmallGap = 11,
    ThinThickMediumGap = 12,
    ThickThinMediumGap = 13,
    ThinThickThinMediumGap = 14,
    ThinThickLargeGap = 15,
    ThickThinLargeGap = 16,
    ThinThickThinLargeGap = 17,
    Wave = 18,
    DoubleWave = 19,
    DashSmallGap = 20,
    DashDotStroked = 21,
    ThreeDEmboss = 22,
    ThreeDEngrave = 23,
    Outset = 24,
    Inset = 25,
    Thin = 26,
    Hair = 27,
}
#endif

#if WG_DUPLICATE // PageNumberRestart: a copy of another part's class; the built copy stands elsewhere
internal enum PageNumberRestart
{
    Continuous = 0,
    RestartEachPage = 1,
    RestartEachSection = 2,
}
#endif

/// <summary>
/// Values rise from Line to Page, so numeric order can be used to compare scopes.
/// </summary>
internal enum LayoutScope
{
    Zero = 0,
    Line = 1,
    TableRow = 2,
    Column = 3,
    Section = 4,
    Page = 5,
}

#if WG_DUPLICATE // CapitalizationStyle: a copy of another part's class; the built copy stands elsewhere
internal enum CapitalizationStyle
{
    Normal = 0,
    Caps = 1,
    SmallCaps = 2,
}
#endif

#if WG_DUPLICATE // FrameSizingFlags: a copy of another part's class; the built copy stands elsewhere
/// <summary>
/// Sizing flags are bits and may be combined; each value is a distinct power of two.
/// </summary>
[Flags]
internal enum FrameSizingFlags
{
    None = 0,
    FlexibleWidth = 1,
    FlexibleHeight = 2,
    DoNotIsolateFloatingSpace = 4,
    FitToText = 8,
}
#endif

#if WG_DUPLICATE // TabAlignment: a copy of another part's class; the built copy stands elsewhere
internal enum TabAlignment
{
    Left = 0,
    Center = 1,
    Right = 2,
    Decimal = 3,
    Clear = 4,
    Bar = 5,
}
#endif

#if WG_DUPLICATE // ObjectLayer: a copy of another part's class; the built copy stands elsewhere
/// <summary>
/// Values rise from back to front, so a larger layer draws above a smaller one.
/// </summary>
internal enum ObjectLayer
{
    BelowDoc = 0,
    BelowText = 1,
    Text = 2,
    AboveText = 3,
}
#endif

#if WG_DUPLICATE // HeaderFooterOptions: a copy of another part's class; the built copy stands elsewhere
/// <summary>
/// Header and footer options are bits; a section may have both.
/// </summary>
[Flags]
internal enum HeaderFooterOptions
{
    None = 0,
    DifferentHeaderFooterOnFirstPage = 1,
    DifferentHeaderFooterForEvenOddPages = 2,
}
#endif

internal enum NumberingContinuation
{
    None = 0,
    Restart = 1,
    Continue = 2,
}

#if WG_DUPLICATE // SectionBreakType: a copy of another part's class; the built copy stands elsewhere
internal enum SectionBreakType
{
    NextPage = 0,
    OddPage = 1,
    EvenPage = 2,
    Continuous = 3,
    NextColumn = 4,
}
#endif

internal enum DocumentGridType
{
    None = 0,
    Lines = 1,
    LinesAndCharacters = 2,
    Characters = 3,
}

#if WG_DUPLICATE // UnderlineStyle: a copy of another part's class; the built copy stands elsewhere
internal enum UnderlineStyle
{
    None = 0,
    Single = 1,
    Words = 2,
    Double = 3,
    Thick = 4,
    Dotted = 5,
    DottedHeavy = 6,
    Dash = 7,
    DashedHeavy = 8,
    DashLong = 9,
    DashLongHeavy = 10,
    DotDash = 11,
    DashDotHeavy = 12,
    DotDotDash = 13,
    DashDotDotHeavy = 14,
    Wave = 15,
    WavyHeavy = 16,
    WavyDouble = 17,
}
#endif

#if WG_DUPLICATE // VerticalPosition: a copy of another part's class; the built copy stands elsewhere
internal enum VerticalPosition
{
    Normal = 0,
    Superscript = 1,
    Subscript = 2,
}
#endif

/// <summary>
/// Distinct from LineSpacingRule: here AtLeast is 0 and there is no Multiply, so the two enums
/// cannot be cast into each other.
/// </summary>
internal enum LineHeightRule
{
    AtLeast = 0,
    Exact = 1,
}

/// <summary>
/// The values start at 4, leaving bits 1 and 2 unused; new flags must avoid clashing with existing
/// bits.
/// </summary>
[Flags]
internal enum ParagraphFlags
{
    None = 0,
    MirrorIndents = 4,
    ContextualSpacing = 8,
    AutoSpacingBetweenLatinAndEastAsianText = 16,
    AutoSpacingBetweenNumberAndEastAsianText = 32,
}

#if WG_DUPLICATE // PropertyId: a copy of another part's class; the built copy stands elsewhere
/// <summary>
/// Property identifiers are contiguous from None to Max, so Max can size a table indexed by
/// PropertyId; new ids belong before Max and Max must rise with them.
/// </summary>
internal enum PropertyId
{
    None = 0,
    FieldNesting = 1,
    FieldVisible = 2,
    PilcrowFrame = 3,
    LineSpacingRule = 4,
    LineSpacing = 5,
    SpaceBefore = 6,
    SpaceAfter = 7,
    FontSize = 8,
    FontFamilyAscii = 9,
    FontFamilyHighAnsi = 10,
    AltFontFamiliesAscii = 11,
    AltFontFamiliesHighAnsi = 12,
    FontColor = 13,
    FontUnderlineColor = 14,
    FontUnderlineStyle = 15,
    FontStyle = 16,
    FontFamilyComplexScript = 17,
    FontFamilyEastAsia = 18,
    AltFontFamiliesComplexScript = 19,
    AltFontFamiliesEastAsia = 20,
    Language = 21,
    TextVerticalPosition = 22,
    TextCapitalization = 23,
    TextDirection = 24,
    ParagraphJustification = 25,
    AutospacingBefore = 26,
    AutospacingAfter = 27,
    PageSize = 28,
    PageMargin = 29,
    ColumnCount = 30,
    ColumnSpace = 31,
    ColumnInfos = 32,
    TextOffsetFromBaseline = 33,
    BackgroundColor = 34,
    PageBackgroundColor = 35,
    HighlightColor = 36,
    ParagraphPagination = 37,
    Tabs = 38,
    BarTabs = 39,
    DefaultTabWidth = 40,
    HeaderSpacing = 41,
    FooterSpacing = 42,
    TableIndentationLeft = 43,
    ParagraphIndentationLeft = 44,
    ParagraphIndentationRight = 45,
    ParagraphIndentationFirstLine = 46,
    ParagraphIndentationHanging = 47,
    ParagraphIndentationStart = 48,
    ParagraphIndentationEnd = 49,
    ParagraphAttrs = 50,
    TextRunAttrs = 51,
    HorizontalAlignment = 52,
    ParagraphBorderTop = 53,
    ParagraphBorderBottom = 54,
    ParagraphBorderLeft = 55,
    ParagraphBorderRight = 56,
    PageBorderTop = 57,
    PageBorderBottom = 58,
    PageBorderLeft = 59,
    PageBorderRight = 60,
    TableBorderTop = 61,
    TableBorderBottom = 62,
    TableBorderLeft = 63,
    TableBorderRight = 64,
    TableBorderInsideH = 65,
    TableBorderInsideV = 66,
    TableCellBorderTop = 67,
    TableCellBorderBottom = 68,
    TableCellBorderLeft = 69,
    TableCellBorderRight = 70,
    TableCellVerticalAlignment = 71,
    TableCellWidth = 72,
    TableCellWidthPercent = 73,
    TableCellPaddingTop = 74,
    TableCellPaddingBottom = 75,
    TableCellPaddingLeft = 76,
    TableCellPaddingRight = 77,
    TableCellBackgroundColor = 78,
    TableCellGridSpan = 79,
    TableGridColumns = 80,
    TableFirstRowStyleStore = 81,
    TableLastRowStyleStore = 82,
    TableOddRowStyleStore = 83,
    TableEvenRowStyleStore = 84,
    TableFirstColStyleStore = 85,
    TableLastColStyleStore = 86,
    TableOddColStyleStore = 87,
    TableEvenColStyleStore = 88,
    TableTopLeftCellStyleStore = 89,
    TableTopRightCellStyleStore = 90,
    TableBottomLeftCellStyleStore = 91,
    TableBottomRightCellStyleStore = 92,
    TableApplyFirstRowStyle = 93,
    TableApplyLastRowStyle = 94,
    TableApplyOddEvenRowStyle = 95,
    TableApplyFirstColStyle = 96,
    TableApplyLastColStyle = 97,
    TableApplyOddEvenColStyle = 98,
    Flow = 99,
    FrameX = 100,
    FrameY = 101,
    FrameWidth = 102,
    FrameHeight = 103,
    RelativePositionAnchorH = 104,
    RelativePositionAnchorV = 105,
    RelativePositionOffsetH = 106,
    RelativePositionOffsetV = 107,
    AnchorAlignmentH = 108,
    AnchorAlignmentV = 109,
    Wrap = 110,
    MarginLeft = 111,
    MarginRight = 112,
    MarginTop = 113,
    MarginBottom = 114,
    PaddingLeft = 115,
    PaddingRight = 116,
    PaddingTop = 117,
    PaddingBottom = 118,
    Layer = 119,
    ZOrder = 120,
    TextBoxBorder = 121,
    HeaderDefault = 122,
    HeaderFirstPage = 123,
    HeaderEvenPage = 124,
    FooterDefault = 125,
    FooterFirstPage = 126,
    FooterEvenPage = 127,
    HeaderFooterFlags = 128,
    TableRowReflowControl = 129,
    TableRowHeight = 130,
    TableRowHeightRule = 131,
    TableRowGridBefore = 132,
    TableRowGridAfter = 133,
    TableCellSpacing = 134,
    OutlineLevel = 135,
    NumberingInstanceId = 136,
    NumberingLevel = 137,
    TableCellVerticalMerge = 138,
    TableXSpec = 139,
    TableYSpec = 140,
    HorizontalRuleLineWidth = 141,
    HorizontalRuleYOffsetPercent = 142,
    FootnoteSeparator = 143,
    FootnoteContinuationSeparator = 144,
    FootnoteContinuationNotice = 145,
    SectionStartingPageNumber = 146,
    NumberingLevelSuffix = 147,
    NumberingJustification = 148,
    FootnoteRestartStrategy = 149,
    FootnoteNumberFormat = 150,
    BoxAttrs = 151,
    DocumentGrid = 152,
    LinePitch = 153,
    SnapToGrid = 154,
    CharacterSpacing = 155,
    CharacterScale = 156,
    SectionType = 157,
    PageNumberFormat = 158,
    TextBoxAlignmentV = 159,
    AllowInCell = 160,
    CompatibilityMode = 161,
    DoNotFlipMirrorIndents = 162,
    Hyperlink = 163,
    DocumentProtection = 164,
    DoNotShadeFormData = 165,
    StructuredDocumentTag = 166,
    SignatureID = 167,
    /// <summary>
    /// Max is a count, not a real property.
    /// </summary>
    Max = 168,
}
#endif

internal enum ParagraphJustification
{
    Left = 0,
    Center = 1,
    Right = 2,
    Justify = 3,
    Distribute = 4,
}

internal enum ProtectionType
{
    None = 0,
    Comments = 1,
    Forms = 2,
    ReadOnly = 3,
    TrackedChanges = 4,
}

#if WG_DUPLICATE // ParagraphControls: a copy of another part's class; the built copy stands elsewhere
/// <summary>
/// Paragraph controls are bits and may be combined.
/// </summary>
[Flags]
internal enum ParagraphControls
{
    None = 0,
    WidowControl = 1,
    KeepWithNext = 2,
    KeepLinesTogether = 4,
    PageBreakBefore = 8,
}
#endif

#if WG_DUPLICATE // WrapMode: a copy of another part's class; the built copy stands elsewhere
internal enum WrapMode
{
    Around = 0,
    Auto = 1,
    None = 2,
    NotBeside = 3,
    Through = 4,
    Tight = 5,
}
#endif
