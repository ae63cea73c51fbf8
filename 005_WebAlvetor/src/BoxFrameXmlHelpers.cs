using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using BelnoNo.b2xtranslator.OfficeDrawing;
using BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes;
using WebAlvetor.WordGlue4;
using WebAlvetor.WordGlue4.Layout;
using WebAlvetor.WordGlue4.Rendering;

internal sealed class ShapeAnchor
{
    public HorizontalAlign Container;
    public double Offset;
    public PlaceholderShape Target;
    public bool RequiresWrap() { if (AngleMath.AreNearlyEqual(Offset, 0d)) { return false; } return Target is SolidFill; }
}
internal sealed partial class MetaFrame : WebAlvetor.WordGlue4.Layout.Frame
{
    public readonly string Name;
    private static readonly char[] Separators = "/:".ToCharArray();
    public Dictionary<string, string> Attributes = new Dictionary<string, string>();
    private MetaFrame() { }
    public MetaFrame(string id) : base(false, null, null) { Name = id; }
    public MetaFrame FindChild(string path) { return FindChild(this, path); }
    /// <summary>
    /// Next is read before removal, because removing a node breaks its link to the following one.
    /// </summary>
    public static void RemoveChildFrames(WebAlvetor.WordGlue4.Layout.Frame parent) { for (LinkedListNode<WebAlvetor.WordGlue4.Layout.Frame> node = parent.Children.First, next; node != null; node = next) { next = node.Next; if (node.Value is MetaFrame) { parent.RemoveChild(node.Value); } } }
    public static string GetValue(System.Collections.Generic.Dictionary<string, string> values, string key) { string value; values.TryGetValue(key, out value); return value; }
    public string GetAttribute(string key) { return GetAttribute(string.Empty, key); }
    public string GetAttribute(string path, string key) { MetaFrame child = FindChild(path); if (child == null) { return null; } return GetValue(child.Attributes, key); }
    protected override WebAlvetor.WordGlue4.Layout.Frame NewSelf() { throw new InvalidStateException(); }
    internal override LayoutAction ReflowSelf(WebAlvetor.WordGlue4.Layout.ReflowState state) { Assert.LogOnce(StringTable.cin(301752207)); return LayoutAction.CreateNone(this); }
    private protected override LayoutAction HandleChildReflow(WebAlvetor.WordGlue4.Layout.ReflowState state, System.Collections.Generic.LinkedListNode<WebAlvetor.WordGlue4.Layout.Frame> node) { Assert.LogOnce(StringTable.cin(301752163)); return LayoutAction.CreateNone(this); }
}
[BelnoNo.b2xtranslator.OfficeDrawing.OfficeShapeType(135)] internal sealed class ConcentricFillShapeType3 : BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes.ShapeType
{
    public ConcentricFillShapeType3() { ShapeConcentricFill = true; Joins = BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes.ShapeType.JoinStyle.miter; Path = "m at6,7350qy7200,0l 7200,21600 7200,21600 0,21600,0,7350xe"; ConnectorLocations = "5600,0;21600,10800;5600,21600;0,10800"; TextboxRectangle = "4710,7339r8640,6522"; }
}
#if WG_DUPLICATE // LinkFieldCode: a copy of SchemeHandler; the built copy stands elsewhere
internal sealed class LinkFieldCode : FieldBase
{
    private LinkFieldCode(string name) : base(name) { }
    /// <summary>
    /// "Math" is tried first with different matching options. If the argument cannot be parsed, the
    /// rewind to start lets another field parser try the same text, and a marker comment is left in
    /// the context.
    /// </summary>
    public static LinkFieldCode Create(SourceCursor cursor) { int start = cursor.Position(); string name = TreeNode.MatchAny(cursor, new string[] { "Math" }, false); if (name == null) { name = TreeNode.MatchAny(cursor, new string[] { "Dist", "Line" }); } if (name == null) { return null; } LinkFieldCode field = new LinkFieldCode(name); if (field.GetText() == "Math" && (field.TryAddChild(FormulaNode.Parse(cursor)))) { return field; } if (field.GetText() == "Dist") { return field; } if (field.GetText() == "Line" && (field.TryAddChild(FallbackSelector.TryCreate(cursor)))) { return field; } cursor.PushContext("<!-- bad " + field.GetText().ToUpperInvariant() + " -->"); cursor.SetPosition(start); return null; }
    /// <summary>
    /// Child texts are restored in finally, so a failed evaluation does not leave the locator
    /// changed.
    /// </summary>
    public override StyleValue Resolve(EvalContext context) { FieldState saved = CopyWithChildTexts(context.selector); try { if (GetText().ToUpperInvariant() == "MATH") { return ((FormulaNode)GetChildren()[0]).Resolve(context); } else { return context.styleSheet.EmptyResult(context); } } finally { CopyChildTexts(context.selector, saved); } }
}
#endif
internal static class StreamUtil
{
    public static void CopyStream(Stream source, Stream target) { byte[] buffer = new byte[8192]; int count; while ((count = source.Read(buffer, 0, buffer.Length)) > 0) { target.Write(buffer, 0, count); } }
    public static void SaveToFile(Stream source, string fileName) { using (System.IO.Stream target = System.IO.File.Create(fileName)) { StreamUtil.CopyStream(source, target); } }
    public static byte[] ReadAllBytes(Stream source) { using (MemoryStream target = new MemoryStream()) { StreamUtil.CopyStream(source, target); return target.ToArray(); } }
    public static string ReadAllText(Stream source) { using (StreamReader reader = new StreamReader(source)) { return reader.ReadToEnd(); } }
    /// <summary>
    /// This could get expensive if application calls it repeatedly looking for a string which 
    /// doesn't appear in the stream.
    /// </summary>
    public static bool SeekSequence(Stream source, byte[] sequence) { int matched = 0; while (true) { int value = source.ReadByte(); if (value == -1) { break; } if (value == sequence[matched]) { if (++matched < sequence.Length) { continue; } source.Seek(-sequence.Length, System.IO.SeekOrigin.Current); return true; } if (matched > 0) { source.Seek(-matched, System.IO.SeekOrigin.Current); matched = 0; continue; } matched = ((value == sequence[0]) ? 1 : 0); } return false; }
    /// <summary>
    /// The position is restored even if Read throws. The buffer is always count bytes long, and any
    /// part not read stays zero.
    /// </summary>
    public static byte[] PeekBytes(System.IO.Stream source, int count) { byte[] buffer = new byte[count]; long position = source.Position; try { source.Read(buffer, 0, count); } finally { source.Position = position; } return buffer; }
    public static string PeekString(Stream source, int count) { return PeekString(source, count, System.Text.Encoding.UTF8); }
    public static string PeekString(Stream source, int count, Encoding encoding) { byte[] buffer = PeekBytes(source, count); return encoding.GetString(buffer); }
    /// <summary>
    /// A header that starts with '&lt;' is treated as XML before the looser search for html, xhtml
    /// or xml tags further in. "WPC" is matched at offsets 1 to 3, so the first character can be
    /// anything. Any other text falls through to "evt".
    /// </summary>
    public static string DetectFormat(string header) { if (header.Length == 0) { return "bin"; } if (header.StartsWith("<", System.StringComparison.InvariantCultureIgnoreCase)) { return "xml"; } if ((header.IndexOf("<html", System.StringComparison.InvariantCultureIgnoreCase) >= 0) || (header.IndexOf("<xhtml", System.StringComparison.InvariantCultureIgnoreCase) >= 0) || (header.IndexOf("<xml", System.StringComparison.InvariantCultureIgnoreCase) >= 0)) { return "xml"; } if ((header.Length > 4) && (header[1] == 'W') && (header[2] == 'P') && (header[3] == 'C')) { return "wpc"; } return "evt"; }
    /// <summary>
    /// Any failure to open or read the file gives an empty string, which DetectFormat maps to
    /// "bin".
    /// </summary>
    public static string ReadHeader(string fileName) { try { using (Stream source = System.IO.File.OpenRead(fileName)) { return StreamUtil.ReadHeader(source); } } catch { } return string.Empty; }
    /// <summary>
    /// Rewinds to the start, so the caller's position is lost. At most 1024 bytes are decoded as
    /// UTF-8, and the stream must be seekable.
    /// </summary>
    public static string ReadHeader(Stream source) { source.Position = 0; byte[] buffer = new byte[Math.Min(1024, source.Length)]; source.Read(buffer, 0, buffer.Length); return System.Text.Encoding.UTF8.GetString(buffer); }
    /// <summary>
    /// The streams are compared in blocks of 8192 bytes, and a short read ends the loop. Lengths
    /// are checked equal first, so a count mismatch means a stream returned fewer bytes than it
    /// held. Both positions are restored even when a difference is found early.
    /// </summary>
    public static bool StreamsEqual(System.IO.Stream first, System.IO.Stream second) { if (first == null && second == null) { return true; } if (first == null || second == null) { return false; } if (!first.CanSeek || !first.CanRead || !second.CanSeek || !second.CanRead) { throw new System.Exception("Can't compare unseekable or unreadable streams."); } if (first.Length != second.Length) { return false; } long firstPosition = first.Position, secondPosition = second.Position; try { first.Position = 0; second.Position = 0; byte[] firstBuffer = new byte[8192], secondBuffer = new byte[8192]; int count; do { count = first.Read(firstBuffer, 0, 8192); int secondCount = second.Read(secondBuffer, 0, 8192); if (count != secondCount) { throw new System.Exception("Not all bytes read from the stream!"); } for (int index = 0; index < count; index++) { if (firstBuffer[index] != secondBuffer[index]) { return false; } } } while (count >= 8192); } finally { first.Position = firstPosition; second.Position = secondPosition; } return true; }
    /// <summary>
    /// Copies only the bytes from the current position to the end, not the whole stream, and does
    /// it with a single Read call. The length check keeps the cast to int from overflowing.
    /// </summary>
    public static MemoryStream ToMemoryStream(Stream source) { if (source.Length > Int32.MaxValue) { throw new System.Exception("Stream is too large to convert."); } int length = (int) (source.Length - source.Position); byte[] buffer = new byte[length]; source.Read(buffer, 0, length); return new MemoryStream(buffer); }
}
#if WG_DUPLICATE // IfFieldCode: a copy of FieldCode2; the built copy stands elsewhere
internal sealed class IfFieldCode : FieldBase
{
    private IfFieldCode(string name) : base(name) { }
    /// <summary>
    /// The HTMLText message names the first missing argument, judged by how many children were
    /// added before parsing stopped.
    /// </summary>
    public static IfFieldCode Create(SourceCursor cursor) { int start = cursor.Position(); string name = TreeNode.MatchAny(cursor, new string[] { "MsgBox", "VBButton", "ClientTextbox", "WPI", "WPG", "HTMLText", "HTMLFragment" }); if (name == null) { return null; } string message = string.Empty; IfFieldCode field = new IfFieldCode(name); if (field.GetText() == "MsgBox" && (field.TryAddChild(SwitchParser.Parse(cursor)))) { return field; } if (field.GetText() == "VBButton" || field.GetText() == "WPG") { if (field.TryAddChild(FallbackSelector.TryCreate(cursor))) { return field; } } if (field.GetText() == "ClientTextbox" || field.GetText() == "WPI") { if (field.TryAddChild(FallbackSelector.TryCreate(cursor)) && (field.TryAddChild(FallbackSelector.TryCreate(cursor)))) { return field; } } if (field.GetText() == "HTMLText") { if (field.TryAddChild(SwitchParser.Parse(cursor)) && (field.TryAddChild(FallbackSelector.TryCreate(cursor))) && (field.TryAddChild(FallbackSelector.TryCreate(cursor)))) { return field; } message = (field.GetChildren().Count == 0) ? "Base URL is missing." : (field.GetChildren().Count == 1) ? "Height is missing." : "Width is missing."; } if (field.GetText() == "HTMLFragment") { return field; } cursor.PushContext("<!-- bad " + field.GetText().ToUpperInvariant() + " -->" + message); cursor.SetPosition(start); return null; }
    public override StyleValue Resolve(EvalContext context) { string name = GetText().ToUpperInvariant(); if (name == "MSGBOX") { return context.styleSheet.EvaluateEmptyString(context); } if (name == "HTMLTEXT") { return context.styleSheet.EvaluateIf(context, GetChildren()); } else { return context.styleSheet.EmptyResult(context); } }
}
#endif
#if WG_DUPLICATE // SetFieldCode: a copy of ReferenceNode; the built copy stands elsewhere
internal sealed class SetFieldCode : FieldBase
{
    private SetFieldCode(string name) : base(name) { }
    /// <summary>
    /// Four of the names take no argument. The rest need exactly one value and are otherwise
    /// rejected with a rewind.
    /// </summary>
    public static SetFieldCode Create(SourceCursor cursor) { int start = cursor.Position(); string name = TreeNode.MatchAny(cursor, new string[] { "Org", StringTable.cin(301788671), "Plumbpar", "Interpar", "Pgbdr", "Label", StringTable.cin(301788620) }); if (name == null) { return null; } SetFieldCode field = new SetFieldCode(name); if (field.GetText() == "Org" || field.GetText() == "Plumbpar" || field.GetText() == "Pgbdr" || field.GetText() == "Label") { return field; } if (field.TryAddChild(FallbackSelector.TryCreate(cursor))) { return field; } cursor.PushContext("<!-- bad " + field.GetText().ToUpperInvariant() + " -->"); cursor.SetPosition(start); return null; }
    public override StyleValue Resolve(EvalContext context) { if (GetText().ToUpperInvariant() == "LABEL") { return context.styleSheet.EvaluateNothing(context); } else { return context.styleSheet.EmptyResult(context); } }
}
#endif
internal sealed class DateFieldCode : FieldBase
{
    private DateFieldCode(string name) : base(name) { }
    /// <summary>
    /// Unlike the other field codes, a missing argument does not reject the field, because the
    /// child is optional.
    /// </summary>
    public static DateFieldCode Create(SourceCursor cursor) { int start = cursor.Position(); string name = TreeNode.MatchAny(cursor, new[] { "Line", "Polygon", "Curve" }); if (name == null) { cursor.SetPosition(start); return null; } DateFieldCode field = new DateFieldCode(name); field.TryAddOptionalChild(AlternativeMatcher.Parse(cursor)); return field; }
    public override StyleValue Resolve(EvalContext context) { switch (GetText().ToUpperInvariant()) { case "LINE": return context.styleSheet.EvaluateReference(context, GetText(), string.Empty); case "POLYGON": return context.styleSheet.EvaluateReference(context, GetText(), string.Empty); case "CURVE": return context.styleSheet.EvaluateReference(context, GetText(), string.Empty); default: return context.styleSheet.EmptyResult(context); } }
}
#if WG_DUPLICATE // FlipRotation: a copy of ShapeTransformSettings; the built copy stands elsewhere
internal sealed class FlipRotation
{
    public bool FlipHorizontal, FlipVertical;
    public double Rotation;
    public WebAlvetor.WordGlue4.Rect Bounds;
    /// <summary>
    /// The flips mirror within the rect's own width and height, and then rotation turns about the
    /// rect's centre.
    /// </summary>
    public WebAlvetor.WordGlue4.Rendering.Transform BuildTransform(WebAlvetor.WordGlue4.Rect rect) { WebAlvetor.WordGlue4.Rendering.Transform transform = WebAlvetor.WordGlue4.Rendering.Transform.NewIdentity(); if (FlipHorizontal) { transform.M11 = -1; transform.OffsetX = rect.Width; } if (FlipVertical) { transform.M22 = -1; transform.OffsetY = rect.Height; } if (Rotation != 0) { double centerX = (rect.Left + rect.Right) / 2, centerY = (rect.Top + rect.Bottom) / 2; transform.RotateAbout(Rotation, new WebAlvetor.WordGlue4.Point(centerX, centerY)); } return transform; }
}
#endif
internal abstract class DrawingOperationBase { protected DrawingOperationBase() { } }
#if WG_DUPLICATE // WrappedTextShape: a copy of TextBlockElement (006); the built copy stands elsewhere
internal sealed class WrappedTextShape : DrawingNode
{
    private string content;
    private WebAlvetor.WordGlue4.Rendering.Font font;
    private TextBlock textBlock;
    private System.Drawing.Graphics graphics;
    /// <summary>
    /// Backslashes are doubled before the text is stored, so each literal backslash survives as
    /// one.
    /// </summary>
    public WrappedTextShape(Rect bounds, System.Drawing.Graphics graphics, string text, WebAlvetor.WordGlue4.Rendering.Font font, WebAlvetor.WordGlue4.Point? origin) : base(bounds, null) { SetMode(default(ElementFlags)); SetGraphics(graphics); SetContent(text.Replace("\\", "\\\\")); SetFont(font); }
    private string GetContent() { return content; }
    private void SetContent(string value) { content = value; }
    private WebAlvetor.WordGlue4.Rendering.Font GetFont() { return font; }
    private void SetFont(WebAlvetor.WordGlue4.Rendering.Font value) { font = value; }
    private TextBlock GetTextBlock() { return textBlock; }
    private void SetTextBlock(TextBlock value) { textBlock = value; }
    private System.Drawing.Graphics GetGraphics() { return graphics; }
    private void SetGraphics(System.Drawing.Graphics value) { graphics = value; }
    public override void Layout(Rect rect) { rect = ChartRenderer.ToPixelRect(rect); SetTextBlock(new TextBlock(GetContent(), rect, GetFont())); GetTextBlock().Layout(GetGraphics()); }
    public override void Draw(IRenderingContext context) { GetTextBlock().DrawAligned(context, GetGraphics(), "[content]", "[content]"); }
    /// <summary>
    /// Grows the trial box 5 units at a time from a height of 20 until the fitted text size reaches
    /// the font size. A step that does not increase the fitted size counts as an attempt, and ten
    /// in a row end the search. The result is the last height that increased the size, and it stays
    /// 20 if none did.
    /// </summary>
    public override double MeasureWidth(double width) { Rect rect = new Rect(0, 0, width, 20); TextBlock block = new TextBlock(GetContent(), rect, GetFont()); block.Layout(GetGraphics()); double lastSize = 0, height = 20; int attempts = 0; while (block.GetSystemFont().Size < GetFont().Size && attempts < 10) { lastSize = block.GetSystemFont().Size; rect = new Rect(0, 0, width, rect.Height + 5); block = new TextBlock(GetContent(), rect, GetFont()); block.Layout(GetGraphics()); if (block.GetSystemFont().Size <= lastSize) { attempts++; } else { attempts = 0; height = rect.Height; } } return height; }
    public override double MeasureHeight(double width) { return 0; }
}
#endif
[BelnoNo.b2xtranslator.OfficeDrawing.OfficeShapeType(133)] internal sealed class FrameShapeType : BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes.ShapeType
{
    public FrameShapeType() { ShapeConcentricFill = true; Joins = BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes.ShapeType.JoinStyle.miter; Path = "m at6,7350qy7200,0l 7200,21600 7200,21600 0,21600,0,7350xe"; ConnectorLocations = "5400,0;21600,0;0,10800;21600,10800"; ConnectorAngles = "270,180,180,0"; TextboxRectangle = "7467,7339r8640,6522"; }
}
#if WG_DUPLICATE // XmlStreamFormatter: a copy of XmlFormatter (004); the built copy stands elsewhere
internal sealed class XmlStreamFormatter
{
    public XmlStreamFormatter() { }
    /// <summary>
    /// Only sources whose first 16 bytes, read as UTF-8, begin with an XML declaration are
    /// reformatted; all others are returned unchanged. The peek leaves the source position where it
    /// was.
    /// </summary>
    private System.IO.Stream FormatIfXml(System.IO.Stream source) { if (source == null) { return null; } if (!StreamUtil.PeekString(source, 16).StartsWith("<?xml", System.StringComparison.InvariantCultureIgnoreCase)) { return source; } return FormatXml(source); }
    public System.IO.MemoryStream FormatXml(System.IO.Stream source) { if (source == null) { return null; } StreamReader reader = new StreamReader(source, Encoding.UTF8); return FormatXml(reader.ReadToEnd()); }
    /// <summary>
    /// Tab indentation with the declaration kept. The result is rewound so the caller can read it
    /// from the start.
    /// </summary>
    public System.IO.MemoryStream FormatXml(string xml) { System.Xml.Linq.XElement root = System.Xml.Linq.XElement.Parse(xml); System.Xml.XmlWriterSettings settings = new System.Xml.XmlWriterSettings(); settings.OmitXmlDeclaration = false; settings.Indent = true; settings.IndentChars = "\t"; settings.NewLineOnAttributes = false; settings.Encoding = Encoding.UTF8; MemoryStream result = new MemoryStream(); using (System.Xml.XmlWriter writer = System.Xml.XmlWriter.Create(result, settings)) { root.Save(writer); } result.Seek(0, System.IO.SeekOrigin.Begin); return result; }
}
#endif
internal sealed class BoxContext
{
    public ProtectionLevel Context;
    public WebAlvetor.WordGlue4.Layout.BoxFrame Box;
}
