internal sealed class StringObject : TreeNode {
    private StringObject(string text) : base(text) {
    }
    /// <summary>
    /// Rewinds the cursor on failure, so another parser can try at the same position.
    /// </summary>
    public static StringObject FromLexer(SourceCursor cursor) {
        int start = cursor.Position();
        string letters = TreeNode.ReadLetters(cursor);
        if (letters == null) {
            cursor.SetPosition(start);
            return null;
        }
        return new StringObject(letters);
    }
}
#if WG_DUPLICATE // BoundedList: a copy of another part's class; the built copy stands elsewhere
/// <summary>
/// Keeps a logical length apart from the stored items. The backing list is created on first write
/// and may be shorter than the length; unset slots read as default(T).
/// </summary>
internal sealed class BoundedList<T> {
    private int length;
    private System.Collections.Generic.List<T> items;
    private BoundedList() {
    }
    public BoundedList(int length) {
        if (length < 0) {
            throw new System.ArgumentOutOfRangeException(StringTable.Get(301729400));
        }
        this.length = length;
        this.items = null;
    }
    public int GetLength() {
        return this.length;
    }
    /// <summary>
    /// Shrinking drops stored items past the new length. Growing stores nothing, so new slots read
    /// as default(T). Example: with items 0..4, SetLength(2) keeps items 0 and 1.
    /// </summary>
    public void SetLength(int value) {
        this.length = value;
        if (this.items != null && this.items.Count > this.length) {
            this.items.RemoveRange(this.length, this.items.Count - this.length);
        }
    }

    public T this[int index] {
        get {
            // Checked against the logical length, not the stored count.
            if (index < 0 || index >= GetLength()) {
                throw new System.ArgumentOutOfRangeException();
            }
            if (items != null && index < items.Count) {
                return items[index];
            } else {
                return default(T);
            }
        }
        set {
            if (index < 0 || index >= this.GetLength()) {
                throw new System.ArgumentOutOfRangeException();
            }
            if (items == null) {
                items = new System.Collections.Generic.List<T>();
            }
            // Pads with default(T) up to the index. Example: with length 5 and no items, this[3] =
            // x stores four items, and this[4] still reads default(T).
            while (index >= items.Count) {
                items.Add(default(T));
            }
            items[index] = value;
        }
    }
    /// <summary>
    /// Copies the list but not its elements, so reference-type items are shared with the original.
    /// </summary>
    public BoundedList<T> Clone(System.Func<object, object> cloneItem) {
        var copy = new BoundedList<T>();
        copy.length = length;
        copy.items = items == null ? null : new System.Collections.Generic.List<T>(items);
        return copy;
    }
}
#endif
#if WG_DUPLICATE // MiterJoinedShapeType: a copy of another part's class; the built copy stands elsewhere
/// <summary>
/// The attribute registers this type under shape type 121. The path, connector and textbox strings
/// come from the string table.
/// </summary>
[BelnoNo.b2xtranslator.OfficeDrawing.OfficeShapeType(121u)]
internal sealed class MiterJoinedShapeType : BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes.ShapeType {
    public MiterJoinedShapeType() {
        this.ShapeConcentricFill = true;
        this.Joins = BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes.ShapeType.JoinStyle.miter;
        this.Path = StringTable.Get(301827755);
        this.ConnectorLocations = StringTable.Get(301852155);
        this.TextboxRectangle = StringTable.Get(301827709);
    }
}
#endif

internal static class TextBoundaryRules {
    /// <summary>
    /// True only when exactly one of the two characters is of the EastAsia class. Wide symbols and
    /// spaces never form a boundary, and they are tested before any class lookup.
    /// </summary>
    public static bool IsCharClassBoundary(char first, char second) {
        if (CharacterClasses.IsWideSymbol(first) || CharacterClasses.IsWideSymbol(second)) {
            return false;
        }
        if (first == ' ' || second == ' ') {
            return false;
        }
        CharacterClass firstClass = CharacterClasses.GetCharClass(first);
        CharacterClass secondClass = CharacterClasses.GetCharClass(second);
        return (firstClass == CharacterClass.EastAsia && secondClass != CharacterClass.EastAsia || firstClass != CharacterClass.EastAsia && secondClass == CharacterClass.EastAsia);
    }
    /// <summary>
    /// Whether a line may break between previous and next. The rules run in order, and the first
    /// match wins.
    /// </summary>
    public static bool IsWordBreak(char previous, char next) {
        // Two letters never break.
        if (char.IsLetter(previous) && char.IsLetter(next))return false;
        var nextCategory = char.GetUnicodeCategory(next);
        // A space separator allows a break, except for no-break spaces.
        if (nextCategory == System.Globalization.UnicodeCategory.SpaceSeparator) {
            switch (next) {
            case '\u00A0':
            case '\u202F':
            case '\u2007':
            case '\u2060':
                return false;
            }
            return true;
        }
        var previousCategory = char.GetUnicodeCategory(previous);
        // Paragraph separators, line separators and other-number characters allow a break on
        // either side.
        if (previousCategory == System.Globalization.UnicodeCategory.ParagraphSeparator || nextCategory == System.Globalization.UnicodeCategory.ParagraphSeparator)return true;
        if (previousCategory == System.Globalization.UnicodeCategory.LineSeparator || nextCategory == System.Globalization.UnicodeCategory.LineSeparator)return true;
        if (previousCategory == System.Globalization.UnicodeCategory.OtherNumber || nextCategory == System.Globalization.UnicodeCategory.OtherNumber)return true;
        if (nextCategory == System.Globalization.UnicodeCategory.InitialQuotePunctuation && nextCategory == System.Globalization.UnicodeCategory.OpenPunctuation)return true;
        if (previousCategory == System.Globalization.UnicodeCategory.FinalQuotePunctuation && previousCategory == System.Globalization.UnicodeCategory.ClosePunctuation)return true;
        // Keeps numbers together: "3.5" and "1,000" do not break around the separator.
        if (previous == ',' || previous == '.') {
            if (nextCategory == System.Globalization.UnicodeCategory.DecimalDigitNumber)return false;
        }
        if (next == ',' || next == '.') {
            if (previousCategory == System.Globalization.UnicodeCategory.DecimalDigitNumber)return false;
        }
        // A break is allowed after a dash but not before one.
        if (previousCategory == System.Globalization.UnicodeCategory.DashPunctuation)return true;
        // Any pair not matched above does not break.
        return false;
    }
}
internal sealed class CsvProbe : TreeNode {
    private CsvProbe() {
    }
    /// <summary>
    /// Rewinds on every failure. When the keyword matched but no candidate followed, a context
    /// string is pushed first.
    /// </summary>
    public static CsvProbe FromLexer(SourceCursor cursor) {
        int start = cursor.Position();
        CsvProbe probe = new CsvProbe();
        if (TreeNode.Match(cursor, StringTable.Get(301766362))) {
            if (probe.TryAddChild(CandidateReader.TryCreate(cursor))) {
                return probe;
            }
            cursor.PushContext(StringTable.Get(301766349));
        }
        cursor.SetPosition(start);
        return null;
    }
}
#if WG_DUPLICATE // PointD: a copy of another part's class; the built copy stands elsewhere
internal struct PointD {
    public double X;
    public double Y;
    public override string ToString() {
        // StringBuilder.Append(double) uses the current culture, so the decimal separator in X and
        // Y varies with it.
        return new System.Text.StringBuilder().Append(StringTable.Get(301762877)).Append(this.X).Append(StringTable.Get(301762672)).Append(StringTable.Get(301762865)).Append(this.Y).Append(StringTable.Get(301762859)).ToString();
    }
}
#endif
internal sealed class XmlProbe : TreeNode {
    private XmlProbe() {
    }
    /// <summary>
    /// Same pattern as CsvProbe.FromLexer, with its own keyword and context string.
    /// </summary>
    public static XmlProbe FromLexer(SourceCursor cursor) {
        int start = cursor.Position();
        XmlProbe probe = new XmlProbe();
        if (TreeNode.Match(cursor, StringTable.Get(301786439))) {
            if (probe.TryAddChild(CandidateReader.TryCreate(cursor))) {
                return probe;
            }
            cursor.PushContext(StringTable.Get(301786430));
        }
        cursor.SetPosition(start);
        return null;
    }
}
#if WG_DUPLICATE // PathRenderingContext: a copy of another part's class; the built copy stands elsewhere
/// <summary>
/// Collects the geometry of every drawing call into one path. Brushes and pens are ignored, so the
/// path holds outlines only.
/// </summary>
internal sealed class PathRenderingContext : WebAlvetor.WordGlue4.Rendering.IRenderingContext {
    private WebAlvetor.WordGlue4.Rendering.GraphicsPath currentPath = new WebAlvetor.WordGlue4.Rendering.GraphicsPath();
    public PathRenderingContext() {
    }
    public WebAlvetor.WordGlue4.Rendering.GraphicsPath GetCurrentPath() {
        return currentPath;
    }
    /// <summary>
    /// Later drawing calls append to the path assigned here.
    /// </summary>
    public void SetCurrentPath(WebAlvetor.WordGlue4.Rendering.GraphicsPath path) {
        currentPath = path;
    }
    public void DrawLine(WebAlvetor.WordGlue4.Rendering.Pen pen, WebAlvetor.WordGlue4.Point start, WebAlvetor.WordGlue4.Point end) {
        GetCurrentPath().AddLine(start, end);
    }
    public void DrawRectangle(WebAlvetor.WordGlue4.Rendering.Brush brush, WebAlvetor.WordGlue4.Rendering.Pen pen, WebAlvetor.WordGlue4.Rect rect) {
        GetCurrentPath().AddRect(rect);
    }
    public void DrawEllipse(WebAlvetor.WordGlue4.Rendering.Brush brush, WebAlvetor.WordGlue4.Rendering.Pen pen, WebAlvetor.WordGlue4.Rect rect) {
        GetCurrentPath().AddOval(rect);
    }
    public void DrawPath(WebAlvetor.WordGlue4.Rendering.Brush brush, WebAlvetor.WordGlue4.Rendering.Pen pen, WebAlvetor.WordGlue4.Rendering.GraphicsPath path) {
        GetCurrentPath().AddPath(path);
    }
    public void DrawText(WebAlvetor.WordGlue4.Rendering.TextRun run, WebAlvetor.WordGlue4.Point origin) {
        var font = run.Font;
        // The font size is converted to GDI units before the glyph outlines are built.
        float emSize = (float)ColorConversion.ToGdiLength(font.Size);
        using (var gdiPath = new System.Drawing.Drawing2D.GraphicsPath()) {
            gdiPath.AddString(run.Text, font.GetGdiFont().FontFamily, (int)font.GetGdiFont().Style, emSize, default(System.Drawing.PointF), new System.Drawing.StringFormat());
            WebAlvetor.WordGlue4.Rendering.GraphicsPath textPath = ColorConversion.FromGdiPath(gdiPath);
            GetCurrentPath().AddPath(textPath);
        }
    }
    /// <summary>
    /// An image adds only its bounding rectangle.
    /// </summary>
    public void DrawImage(WebAlvetor.WordGlue4.Rendering.Bitmap bitmap, WebAlvetor.WordGlue4.Rect rect) {
        GetCurrentPath().AddRect(rect);
    }
    /// <summary>
    /// Clipping and frame calls do nothing here, so clipped content still reaches the path.
    /// </summary>
    public void PushClip(WebAlvetor.WordGlue4.Rect rect) {
    }
    public void PopClip() {
    }
    public void FrameStart(WebAlvetor.WordGlue4.Layout.Frame frame) {
    }
    public void FrameEnd(WebAlvetor.WordGlue4.Layout.Frame frame) {
    }
}
#endif
#if WG_DUPLICATE // DashStyleSettings: a copy of another part's class; the built copy stands elsewhere
/// <summary>
/// The setters are private, so the settings are fixed after construction. The arrays are kept by
/// reference, so later changes by the caller show through.
/// </summary>
internal sealed class DashStyleSettings {
    private double[] dashArray;
    private System.Nullable<WebAlvetor.WordGlue4.Rendering.DashCap> dashCap;
    private double[] gapArray;
    private double dashOffset;
    private bool isScaled;
    private bool isRelative;
    private DashStyleSettings() {
    }
    public DashStyleSettings(double[] dashArray, System.Nullable<WebAlvetor.WordGlue4.Rendering.DashCap> dashCap, double[] gapArray, double dashOffset, bool isScaled, bool isRelative) {
        this.SetDashArray(dashArray);
        this.SetDashCap(dashCap);
        this.SetGapArray(gapArray);
        this.SetDashOffset(dashOffset);
        this.SetIsScaled(isScaled);
        this.SetIsRelative(isRelative);
    }
    public double[] GetDashArray() {
        return this.dashArray;
    }
    private void SetDashArray(double[] value) {
        this.dashArray = value;
    }
    public System.Nullable<WebAlvetor.WordGlue4.Rendering.DashCap> GetDashCap() {
        return this.dashCap;
    }
    private void SetDashCap(System.Nullable<WebAlvetor.WordGlue4.Rendering.DashCap> value) {
        this.dashCap = value;
    }
    public double[] GetGapArray() {
        return this.gapArray;
    }
    private void SetGapArray(double[] value) {
        this.gapArray = value;
    }
    public double GetDashOffset() {
        return this.dashOffset;
    }
    private void SetDashOffset(double value) {
        this.dashOffset = value;
    }
    public bool GetIsScaled() {
        return this.isScaled;
    }
    private void SetIsScaled(bool value) {
        this.isScaled = value;
    }
    public bool GetIsRelative() {
        return this.isRelative;
    }
    private void SetIsRelative(bool value) {
        this.isRelative = value;
    }
}
#endif
/// <summary>
/// Chooses metrics by character class, and widths scale with the font size.
/// </summary>
internal sealed class FontMetrics2 : IFontMetrics {
    private GlyphMetrics asciiMetrics;
    private GlyphMetrics highAnsiMetrics;
    private GlyphMetrics complexScriptMetrics;
    private GlyphMetrics eastAsiaMetrics;
    private double size;
    public FontMetrics2(WebAlvetor.WordGlue4.Rendering.Font font) {
        this.SetSize((double)font.Size);
        // One font serves all four character classes.
        this.asciiMetrics = this.highAnsiMetrics = this.complexScriptMetrics = this.eastAsiaMetrics = FontCache.GetFont(font);
    }
    public FontMetrics2(WebAlvetor.WordGlue4.Rendering.Font asciiFont, WebAlvetor.WordGlue4.Rendering.Font highAnsiFont, WebAlvetor.WordGlue4.Rendering.Font complexScriptFont, WebAlvetor.WordGlue4.Rendering.Font eastAsiaFont) {
        // The size comes from the ASCII font only; the sizes of the other fonts are ignored.
        this.SetSize((double)asciiFont.Size);
        this.asciiMetrics = FontCache.GetFont(asciiFont);
        this.highAnsiMetrics = FontCache.GetFont(highAnsiFont);
        this.complexScriptMetrics = FontCache.GetFont(complexScriptFont);
        this.eastAsiaMetrics = FontCache.GetFont(eastAsiaFont);
    }
    private GlyphMetrics GetMetricsFor(char ch) {
        switch (CharacterClasses.GetCharClass(ch)) {
        case CharacterClass.Ascii:
            if (this.asciiMetrics != null) {
                return this.asciiMetrics;
            }

            break;
        case CharacterClass.HighAnsi:
            if (this.highAnsiMetrics != null) {
                return this.highAnsiMetrics;
            }

            break;
        case CharacterClass.ComplexScript:
            if (this.complexScriptMetrics != null) {
                return this.complexScriptMetrics;
            }

            break;
        case CharacterClass.EastAsia:
            if (this.eastAsiaMetrics != null) {
                return this.eastAsiaMetrics;
            }

            break;
        }
        // Falls back in the order ASCII, high ANSI, complex script, East Asia. Returns null when
        // all four are null.
        return this.asciiMetrics ?? this.highAnsiMetrics ?? this.complexScriptMetrics ?? this.eastAsiaMetrics;
    }
    public double MeasureChar(char ch) {
        // Example: a unit width of 0.5 at size 12 gives 6.
        return this.GetMetricsFor(ch).GetCharWidth(ch) * this.GetSize();
    }

    public double GetSize() {
        return this.size;
    }
    public void SetSize(double value) {
        this.size = value;
    }

    public double Ascent() {
        return this.asciiMetrics.GetXHeight() * this.GetSize();
    }

    public double Descent() {
        return this.asciiMetrics.GetUnderlinePosition() * this.GetSize();
    }

    public double Height() {
        return this.asciiMetrics.GetStrikethroughPosition() * this.GetSize();
    }

    /// <summary>
    /// The space the line height leaves beyond ascent and descent.
    /// </summary>
    public double Leading() {
        return this.Height() - this.Ascent() - this.Descent();
    }
}
/// <summary>
/// Each Apply call adds to the same row-properties element, so its children accumulate across
/// calls.
/// </summary>
internal sealed class TablePropertiesMapping : BelnoNo.b2xtranslator.WordprocessingMLMapping.PropertiesMapping, BelnoNo.b2xtranslator.CommonTranslatorLib.IMapping<BelnoNo.b2xtranslator.DocFileFormat.TablePropertyExceptions> {
    private System.Xml.XmlElement rowProperties;
    private System.Xml.XmlElement propertyExceptions;
    private BelnoNo.b2xtranslator.DocFileFormat.CharacterPropertyExceptions rowEndChpx;

    public TablePropertiesMapping(System.Xml.XmlWriter writer, BelnoNo.b2xtranslator.DocFileFormat.CharacterPropertyExceptions rowEndChpx) : base(writer) {
        // These elements are built in the node factory and are written only at the end of Apply.
        rowProperties = _nodeFactory.CreateElement(StringTable.Get(301793966), StringTable.Get(301782888), StringTable.Get(301793944));
        propertyExceptions = _nodeFactory.CreateElement(StringTable.Get(301793966), StringTable.Get(301782877), StringTable.Get(301793944));
        this.rowEndChpx = rowEndChpx;
    }
    public void Apply(BelnoNo.b2xtranslator.DocFileFormat.TablePropertyExceptions tapx) {
        var revision = new BelnoNo.b2xtranslator.WordprocessingMLMapping.RevisionData(rowEndChpx);
        // A deleted-row marker is added only when row-end character properties exist and mark a
        // deletion.
        if (rowEndChpx != null && revision.Type == BelnoNo.b2xtranslator.WordprocessingMLMapping.RevisionData.RevisionType.Deleted) {
            System.Xml.XmlElement deleted = _nodeFactory.CreateElement(StringTable.Get(301793966), StringTable.Get(301796019), StringTable.Get(301793944));
            rowProperties.AppendChild(deleted);
        }
        // Opcodes not listed below are skipped.
        foreach (BelnoNo.b2xtranslator.DocFileFormat.SinglePropertyModifier sprm in tapx.grpprl) {
            switch (sprm.OpCode) {
            case BelnoNo.b2xtranslator.DocFileFormat.SinglePropertyModifier.OperationCode.sprmTTableHeader:
                if (BelnoNo.b2xtranslator.Tools.Utils.ByteToBool(sprm.Arguments[0])) {
                    System.Xml.XmlElement tableHeader = _nodeFactory.CreateElement(StringTable.Get(301793966), StringTable.Get(301782867), StringTable.Get(301793944));
                    rowProperties.AppendChild(tableHeader);
                }
                break;
            case BelnoNo.b2xtranslator.DocFileFormat.SinglePropertyModifier.OperationCode.sprmTWidthAfter:
                System.Xml.XmlElement widthAfter = _nodeFactory.CreateElement(StringTable.Get(301793966), StringTable.Get(301782851), StringTable.Get(301793944));
                System.Xml.XmlAttribute widthAfterValue = _nodeFactory.CreateAttribute(StringTable.Get(301793966), StringTable.Get(301793966), StringTable.Get(301793944));
                // The 16-bit width is read from byte 1 of the arguments. It is written even when
                // zero, unlike the width-before case.
                widthAfterValue.Value = System.BitConverter.ToInt16(sprm.Arguments, 1).ToString();
                widthAfter.Attributes.Append(widthAfterValue);
                System.Xml.XmlAttribute widthAfterType = _nodeFactory.CreateAttribute(StringTable.Get(301793966), StringTable.Get(301794426), StringTable.Get(301793944));
                widthAfterType.Value = StringTable.Get(301801778);
                widthAfter.Attributes.Append(widthAfterType);
                rowProperties.AppendChild(widthAfter);
                break;
            case BelnoNo.b2xtranslator.DocFileFormat.SinglePropertyModifier.OperationCode.sprmTWidthBefore:
                short widthBefore = System.BitConverter.ToInt16(sprm.Arguments, 1);
                // A zero width before adds no element.
                if (widthBefore != 0) {
                    System.Xml.XmlElement widthBeforeElement = _nodeFactory.CreateElement(StringTable.Get(301793966), StringTable.Get(301782838), StringTable.Get(301793944));
                    System.Xml.XmlAttribute widthBeforeValue = _nodeFactory.CreateAttribute(StringTable.Get(301793966), StringTable.Get(301793966), StringTable.Get(301793944));
                    widthBeforeValue.Value = widthBefore.ToString();
                    widthBeforeElement.Attributes.Append(widthBeforeValue);
                    System.Xml.XmlAttribute widthBeforeType = _nodeFactory.CreateAttribute(StringTable.Get(301793966), StringTable.Get(301794426), StringTable.Get(301793944));
                    widthBeforeType.Value = StringTable.Get(301801778);
                    widthBeforeElement.Attributes.Append(widthBeforeType);
                    rowProperties.AppendChild(widthBeforeElement);
                }
                break;
            case BelnoNo.b2xtranslator.DocFileFormat.SinglePropertyModifier.OperationCode.sprmTDyaRowHeight:
                System.Xml.XmlElement rowHeight = _nodeFactory.CreateElement(StringTable.Get(301793966), StringTable.Get(301782820), StringTable.Get(301793944));
                System.Xml.XmlAttribute heightValue = _nodeFactory.CreateAttribute(StringTable.Get(301793966), StringTable.Get(301794273), StringTable.Get(301793944));
                System.Xml.XmlAttribute heightRule = _nodeFactory.CreateAttribute(StringTable.Get(301793966), StringTable.Get(301782805), StringTable.Get(301793944));
                // A positive height uses one rule. A zero or negative height uses the other and is
                // negated, so -240 becomes 240. -32768 has no positive short and stays negative.
                short height = System.BitConverter.ToInt16(sprm.Arguments, 0);
                if (height > 0) {
                    heightRule.Value = StringTable.Get(301801497);
                } else {
                    heightRule.Value = StringTable.Get(301801509);
                    height *= -1;
                }
                heightValue.Value = height.ToString();
                rowHeight.Attributes.Append(heightValue);
                rowHeight.Attributes.Append(heightRule);
                rowProperties.AppendChild(rowHeight);
                break;
            case BelnoNo.b2xtranslator.DocFileFormat.SinglePropertyModifier.OperationCode.sprmTFCantSplit:
                appendFlagElement(rowProperties, sprm, StringTable.Get(301782793), true);
                break;
            // Both cant-split opcodes map to the same element.
            case BelnoNo.b2xtranslator.DocFileFormat.SinglePropertyModifier.OperationCode.sprmTFCantSplit90:
                appendFlagElement(rowProperties, sprm, StringTable.Get(301782793), true);
                break;
            case BelnoNo.b2xtranslator.DocFileFormat.SinglePropertyModifier.OperationCode.sprmTIpgp:
                // A 32-bit value is read from the start of the arguments.
                appendValueElement(rowProperties, StringTable.Get(301802007), System.BitConverter.ToInt32(sprm.Arguments, 0).ToString(), true);
                break;
            // Table definitions are not mapped here.
            case BelnoNo.b2xtranslator.DocFileFormat.SinglePropertyModifier.OperationCode.sprmTDefTable:
                break;
            }
        }
        if (propertyExceptions.ChildNodes.Count > 0) {
            rowProperties.AppendChild(propertyExceptions);
        }
        // Nothing is written when no property was added.
        if (rowProperties.ChildNodes.Count > 0 || rowProperties.Attributes.Count > 0) {
            rowProperties.WriteTo(_writer);
        }
    }
}
/// <summary>
/// Per-document state that owns the registered disposables and the font manager.
/// </summary>
internal sealed partial class Document : System.IDisposable {
    public readonly System.Collections.Generic.Dictionary<string, byte[]> streams = new System.Collections.Generic.Dictionary<string, byte[]>();
    public readonly BucketIndex<string> history = new BucketIndex<string>();
    public readonly System.Collections.Generic.List<System.IDisposable> disposables = new System.Collections.Generic.List<System.IDisposable>();
    public System.Diagnostics.Stopwatch Timer = System.Diagnostics.Stopwatch.StartNew();
    public string Name;
    public PackageReader Source;
    private System.DateTime deadline = System.DateTime.MaxValue;
    public System.Nullable<int> Length;
    private bool flagA;
    private bool flagB;
    public System.Collections.Generic.Dictionary<string, string> substitutions = new System.Collections.Generic.Dictionary<string, string>();
    public PrivateFontManager Buffer = new PrivateFontManager();
    public Document() {
    }
    public System.DateTime GetDeadline() {
        return this.deadline;
    }
    public void SetDeadline(System.DateTime value) {
        this.deadline = value;
    }
    /// <summary>
    /// Compares wall-clock time with the deadline. The default of DateTime.MaxValue never times
    /// out.
    /// </summary>
    public void CheckDeadline() {
        if (System.DateTime.Now > this.GetDeadline()) {
            throw new System.TimeoutException();
        }
    }
    public bool GetFlagA() {
        return this.flagA;
    }
    public void SetFlagA(bool value) {
        this.flagA = value;
    }
    public bool GetFlagB() {
        return this.flagB;
    }
    public void SetFlagB(bool value) {
        this.flagB = value;
    }
    /// <summary>
    /// Disposes the registered items in order, then the font manager. An exception from one item
    /// skips the rest.
    /// </summary>
    public void Dispose() {
        foreach (System.IDisposable disposable in this.disposables) {
            disposable.Dispose();
        }
        this.Buffer.Dispose();
    }
}
internal static partial class FieldFormatter {
    /// <summary>
    /// The first recognised switch wins. The case of its first character picks upper- or lower-case
    /// letters and roman numerals. With no match, the value is formatted as an invariant decimal.
    /// </summary>
    public static string FormatNumberByLocale(EvalContext context, int value) {
        NumberingFormatter formatter = new NumberingFormatter();
        foreach (string option in context.selector.classNames) {
            string upper = option.ToUpperInvariant();
            if (upper == StringTable.Get(301788810)) {
                return char.IsUpper(option[0]) ? formatter.FormatUpperLetter(value) : formatter.FormatLowerLetter(value);
            } else if (upper == StringTable.Get(301788772)) {
                return char.IsUpper(option[0]) ? formatter.FormatUpperRoman(value) : formatter.FormatLowerRoman(value);
            } else if (upper == StringTable.Get(301788760)) {
                return formatter.FormatDecimal(value);
            } else if (upper == StringTable.Get(301788751)) {
                return formatter.FormatPadded(value);
            } else if (upper == StringTable.Get(301788789)) {
                return formatter.FormatCardinalWithFraction(value);
            } else if (upper == StringTable.Get(301788737)) {
                return formatter.FormatOrdinal(value);
            } else if (upper == StringTable.Get(301788727)) {
                return formatter.FormatOrdinalText(value);
            } else if (upper == StringTable.Get(301788709)) {
                return formatter.FormatCardinalText(value);
            }
        }
        return value.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }
    public static string FormatText(EvalContext context, string text) {
        // Only the first recognised case switch applies.
        foreach (string option in context.selector.classNames) {
            string upper = option.ToUpperInvariant();
            if (upper == StringTable.Get(301788698)) {
                return StringCase.ToUpperOrNull(text);
            } else if (upper == StringTable.Get(301788687)) {
                return StringCase.ToLowerOrNull(text);
            } else if (upper == StringTable.Get(301789180)) {
                return StringCase.Capitalize(text);
            } else if (upper == StringTable.Get(301789168)) {
                return StringCase.CapitalizeWords(text);
            }
        }
        return text;
    }
    public static string FormatPercent(EvalContext context, double value) {
        // Without a numeric picture, the format is chosen by magnitude: 100 or more, less than 1,
        // or in between.
        if (context.selector.styleRules.Count == 0) {
            System.Globalization.NumberFormatInfo invariant = System.Globalization.NumberFormatInfo.InvariantInfo;
            if (value >= 100d || value <= -100d) {
                return value.ToString(StringTable.Get(301789156), invariant);
            } else if (value < 1d && value > -1d) {
                return value.ToString(StringTable.Get(301789127), invariant);
            } else {
                return value.ToString(StringTable.Get(301789094), invariant);
            }
        }
        string picture = context.selector.styleRules[0];
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        var scaled = false;
        for (int index = 0; index < picture.Length; index++) {
            char ch = picture[index];
            // The first '%' divides the value by 100 once. The '%' stays in the picture, and .NET
            // custom formats multiply by 100 for it, so the shown number is unchanged. Example: 25
            // with "0%" gives "25%".
            if (ch == '%' && !scaled) {
                scaled = true;
                value /= 100;
            }
            // '+' prints '+' for positive values and a space for zero. Negative values get their
            // sign from the formatting.
            if (ch == '+') {
                if (value >= 0) {
                    builder.Append(value == 0d ? ' ' : '+');
                }
                continue;
            }
            // '-' is removed; non-negative values get a space in its place.
            if (ch == '-') {
                if (value >= 0) {
                    builder.Append(' ');
                }
                continue;
            }
            builder.Append(ch);
        }
        picture = builder.ToString();
        // Formatted with the current culture, unlike the invariant branch above.
        return value.ToString(picture);
    }
    private sealed class DateFieldFormatter {
        public System.DateTime Date;
        public System.Globalization.CultureInfo Culture;
        public DateFieldFormatter() {
        }
        internal string FormatFullYear() {
            return this.Date.Year.ToString(StringTable.Get(301788824), this.Culture);
        }
        internal string FormatShortYear() {
            // Keeps the last two digits of the year, so 2105 gives 5 before formatting.
            return (this.Date.Year % 100).ToString(StringTable.Get(301788819), this.Culture);
        }
        internal string FormatShortYearAlt() {
            return (this.Date.Year % 100).ToString(StringTable.Get(301788819), this.Culture);
        }
        internal string FormatMonthName() {
            // Month and day names come from the culture's date format.
            return this.Culture.DateTimeFormat.GetMonthName(this.Date.Month);
        }
        internal string FormatMonthAbbrev() {
            return this.Culture.DateTimeFormat.GetAbbreviatedMonthName(this.Date.Month);
        }
        internal string FormatMonthNumber() {
            return this.Date.Month.ToString(StringTable.Get(301788819), this.Culture);
        }
        internal string FormatMonthPlain() {
            return this.Date.Month.ToString(this.Culture);
        }
        internal string FormatDayName() {
            return this.Culture.DateTimeFormat.GetDayName(this.Date.DayOfWeek);
        }
        internal string FormatDayAbbrev() {
            return this.Culture.DateTimeFormat.GetAbbreviatedDayName(this.Date.DayOfWeek);
        }
        internal string FormatDayNumber() {
            return this.Date.Day.ToString(StringTable.Get(301788819), this.Culture);
        }
        internal string FormatDayPlain() {
            return this.Date.Day.ToString(this.Culture);
        }
    }

    /// <summary>
    /// Text between \' pairs moves into substitutions under a placeholder. Example: d \'at\' H
    /// becomes d P H, with P mapped to "at". For a backslash before any other character, the
    /// backslash is dropped and that character is copied.
    /// </summary>
    private static string ExtractLiterals(string format, System.Collections.Generic.Dictionary<string, string> substitutions) {
        System.Text.StringBuilder result = new System.Text.StringBuilder();
        System.Text.StringBuilder literal = null;
        for (int index = 0; index < format.Length; index++) {
            bool escaped = format[index] == '\\';
            // A trailing lone backslash is dropped.
            if (escaped && index + 1 >= format.Length) {
                break;
            }
            if (escaped && format[index + 1] == '\'') {
                if (literal == null) {
                    literal = new System.Text.StringBuilder();
                } else {
                    string placeholder = CreatePlaceholder();
                    result.Append(placeholder);
                    substitutions[placeholder] = literal.ToString();
                    literal = null;
                }
                index++;
            }
            else if (literal != null) {
                // Inside a literal, a backslash not followed by an apostrophe is kept as is.
                literal.Append(format[index]);
            } else {
                if (escaped) {
                    index++;
                }
                result.Append(format[index]);
            }
        }
        // An unterminated literal is still substituted, with a string-table suffix appended.
        if (literal != null) {
            string placeholder = CreatePlaceholder();
            result.Append(placeholder);
            literal.Append(StringTable.Get(301788969));
            substitutions[placeholder] = literal.ToString();
        }
        format = result.ToString();
        return format;
    }
    /// <summary>
    /// Each case variant gets its own placeholder and its own produce call. The lower-case form
    /// uses the current culture.
    /// </summary>
    private static string ReplaceToken(string format, string token, bool includeLowerCase, System.Collections.Generic.Dictionary<string, string> substitutions, System.Func<string> produce) {
        if (format.Contains(token)) {
            string placeholder = CreatePlaceholder();
            format = format.Replace(token, placeholder);
            substitutions[placeholder] = produce.Invoke();
        }
        if (includeLowerCase) {
            token = token.ToLower();
            if (format.Contains(token)) {
                string lowerPlaceholder = CreatePlaceholder();
                format = format.Replace(token, lowerPlaceholder);
                substitutions[lowerPlaceholder] = produce.Invoke();
            }
        }
        return format;
    }
    /// <summary>
    /// Shifts each GUID character by 0xE000 into the Unicode Private Use Area, so '4' (U+0034)
    /// becomes U+E034. These 36 characters match no format token, so later replacements leave
    /// placeholders intact.
    /// </summary>
    private static string CreatePlaceholder() {
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        string guid = System.Guid.NewGuid().ToString();
        int index;
        for (index = 0; index < (guid.Length); index++) {
            char ch = (char)(guid[index] + 57344);
            builder.Append(ch);
        }
        return builder.ToString();
    }
}
#if WG_DUPLICATE // FormattingState: a copy of another part's class; the built copy stands elsewhere
internal sealed class FormattingState {
    public TabStopKind style;
    public double size;
    public ParagraphLayout paragraph;
    public char separator;
    public bool isOpen;
    public FormattingState() {
    }
}
#endif
#if WG_DUPLICATE // FilterChain: a copy of another part's class; the built copy stands elsewhere
internal sealed class FilterChain {
    public readonly System.Collections.Generic.List<ImageFilter> visitors = new System.Collections.Generic.List<ImageFilter>();
    /// <summary>
    /// Filters run in list order on the same target, and that same target is returned.
    /// </summary>
    public RenderTarget Apply(RenderTarget target) {
        foreach (ImageFilter filter in visitors) {
            filter.Apply(target);
        }
        return target;
    }
}
#endif
internal sealed partial class SourceInfo {
    private SourceInfo.Location location;
    private string title;
    private string author;
    private string subject;
    public SourceInfo() {
    }
    public SourceInfo.Location GetLocation() {
        return this.location;
    }
    public void SetLocation(SourceInfo.Location value) {
        this.location = value;
    }
    public string GetTitle() {
        return this.title;
    }
    public void SetTitle(string value) {
        this.title = value;
    }
    public string GetAuthor() {
        return this.author;
    }
    public void SetAuthor(string value) {
        this.author = value;
    }
    public string GetSubject() {
        return this.subject;
    }
    public void SetSubject(string value) {
        this.subject = value;
    }
}
