using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using BelnoNo.b2xtranslator.StructuredStorage.Common;
using WebAlvetor.WordGlue4;
using WebAlvetor.WordGlue4.Layout;
using WebAlvetor.WordGlue4.Rendering;
using Brush = WebAlvetor.WordGlue4.Rendering.Brush;
using Color = WebAlvetor.WordGlue4.Rendering.Color;
using Font = WebAlvetor.WordGlue4.Rendering.Font;
using FontStyle = WebAlvetor.WordGlue4.Rendering.FontStyle;
using GraphicsPath = WebAlvetor.WordGlue4.Rendering.GraphicsPath;
using Pen = WebAlvetor.WordGlue4.Rendering.Pen;
using Point = WebAlvetor.WordGlue4.Point;
using Size = WebAlvetor.WordGlue4.Size;
using Type = System.Type;

/// <summary>
/// Text placed in a rectangle. It keeps a System.Drawing font for measuring and a rendering font
/// for output, and the two should always be kept in step.
/// </summary>
internal sealed class TextBlock
{
    private string text;

    private Rect bounds;

    private System.Drawing.Font drawingFont;

    private Font font;

    private Brush brush;

    private List<string> lines;

    public TextBlock(string text, double x, double y, double width, double height, Font font)
    {
        SetText(text);
        SetBounds(new Rect(x, y, width, height));
        SetSystemFont(new System.Drawing.Font(font.FontFamily.Name, (float)font.Size, (System.Drawing.FontStyle)font.Style));
        SetLines(null);
        SetFont(new Font(font.FontFamily.Name, font.Size, (FontStyle)font.Style));
        SetBrush(new Brush(Color.Black));
    }

    public TextBlock(string text, Rect bounds, Font font)
    {
        SetText(text);
        SetBounds(bounds);
        SetFont(font);
        SetSystemFont(new System.Drawing.Font(font.FontFamily.Name, (float)font.Size, (System.Drawing.FontStyle)font.Style));
        SetLines(null);
        SetBrush(new Brush(Color.Black));
    }

    public string GetText()
    {
        return text;
    }

    public void SetText(string value)
    {
        text = value;
    }

    public Rect GetBounds()
    {
        return bounds;
    }

    public void SetBounds(Rect value)
    {
        bounds = value;
    }

    public System.Drawing.Font GetSystemFont()
    {
        return drawingFont;
    }

    public void SetSystemFont(System.Drawing.Font value)
    {
        drawingFont = value;
    }

    public Font GetFont()
    {
        return font;
    }

    public void SetFont(Font value)
    {
        font = value;
    }

    public Brush GetBrush()
    {
        return brush;
    }

    public void SetBrush(Brush value)
    {
        brush = value;
    }

    public List<string> GetLines()
    {
        return lines;
    }

    public void SetLines(List<string> value)
    {
        lines = value;
    }

    public void DrawAligned(IRenderingContext context, System.Drawing.Graphics graphics, string horizontalAlignment, string verticalAlignment)
    {
        if (GetLines() != null && GetLines().Count > 1)
        {
            // The first line is raised by the descent as a fraction of the em height. Note that
            // this value is not scaled by the font size.
            double y = GetBounds().Y - GetSystemFont().FontFamily.GetCellDescent(GetSystemFont().Style) / GetSystemFont().FontFamily.GetEmHeight(GetSystemFont().Style);
            double lineSpacing = GetSystemFont().Size * GetSystemFont().FontFamily.GetLineSpacing(GetSystemFont().Style) / GetSystemFont().FontFamily.GetEmHeight(GetSystemFont().Style);
            if (verticalAlignment == ResourceStrings.GetString(-1833396877))
            {
                y = GetBounds().Y + GetBounds().Height / 2.0 - (double)GetLines().Count * lineSpacing / 2.0;
            }
            if (verticalAlignment == ResourceStrings.GetString(-1833349326))
            {
                y = GetBounds().Bottom - (double)GetLines().Count * lineSpacing;
            }
            // The spacing is converted to pixels only after the vertical start has been chosen, so
            // the centre and bottom offsets above use unconverted spacing.
            lineSpacing = ChartRenderer.ToPixels(lineSpacing);
            for (int i = 0; i < GetLines().Count; i++)
            {
                SizeF lineSize = graphics.MeasureString(GetLines()[i], GetSystemFont());
                // Centred is the default position. The left and right alignments below override
                // it.
                double x = GetBounds().X + GetBounds().Width / 2.0 - (double)ChartRenderer.ToPixels(lineSize.Width / 2f);
                TextRun run = new TextRun(GetLines()[i], GetBrush(), GetFont());
                if (horizontalAlignment == ResourceStrings.GetString(-1833396917))
                {
                    x = GetBounds().X;
                }
                if (horizontalAlignment == ResourceStrings.GetString(-1833349735))
                {
                    x = GetBounds().X + GetBounds().Width - (double)ChartRenderer.ToPixels(lineSize.Width);
                }
                Point position = new Point(x, y);
                context.DrawText(run, position);
                y += lineSpacing;
            }
            return;
        }
        // With no lines computed yet, text that contains the separator is split on it. Empty
        // pieces are dropped, so consecutive separators make no blank lines.
        if (GetText().IndexOf(ResourceStrings.GetString(-1833348996)) != -1)
        {
            SetLines(GetText().Split(new string[1] { ResourceStrings.GetString(-1833348996) }, StringSplitOptions.RemoveEmptyEntries).ToList());
            // The recursive call takes the multi-line branch, because Lines now has more than one
            // entry. A single remaining piece falls through and is drawn as the whole text.
            if (GetLines().Count > 1)
            {
                DrawAligned(context, graphics, horizontalAlignment, verticalAlignment);
                return;
            }
        }
        SizeF textSize = graphics.MeasureString(GetText(), GetSystemFont());
        double top = GetBounds().Y;
        double left = GetBounds().X + GetBounds().Width / 2.0 - (double)ChartRenderer.ToPixels(textSize.Width / 2f);
        if (verticalAlignment == ResourceStrings.GetString(-1833396877))
        {
            top = GetBounds().Y + GetBounds().Height / 2.0 - (double)ChartRenderer.ToPixels(textSize.Height / 2f);
        }
        if (verticalAlignment == ResourceStrings.GetString(-1833349326))
        {
            top = GetBounds().Bottom - (double)ChartRenderer.ToPixels(textSize.Height);
        }
        if (horizontalAlignment == ResourceStrings.GetString(-1833396917))
        {
            left = GetBounds().X;
        }
        if (horizontalAlignment == ResourceStrings.GetString(-1833349735))
        {
            left = GetBounds().Right - (double)ChartRenderer.ToPixels(textSize.Width);
        }
        TextRun textRun = new TextRun(GetText(), GetBrush(), GetFont());
        Point origin = new Point(left, top);
        context.DrawText(textRun, origin);
    }

    public void ShrinkToFit(System.Drawing.Graphics graphics)
    {
        System.Drawing.Font candidate = new System.Drawing.Font(GetSystemFont().Name, GetSystemFont().Size, GetSystemFont().Style);
        double fontSize = GetSystemFont().Size;
        SizeF size = graphics.MeasureString(GetText(), candidate);
        // The probe is built from the original rendering font, so it starts at the unshrunk size.
        // Each pass hands it the new candidate, and FitsWithin then tests wrapping at that size.
        TextBlock probe = new TextBlock(GetText(), GetBounds().X, GetBounds().Y, GetBounds().Width, GetBounds().Height, GetFont());
        // Shrinks in steps of 0.1 until the measured text fits the box unwrapped, or the probe
        // says it fits once wrapped, or the size reaches 0.2. Text that never fits ends at about
        // 0.2, not at zero or below.
        while ((double)(float)fontSize > 0.2 && ((double)ChartRenderer.ToPixels(size.Width) > GetBounds().Width || (double)ChartRenderer.ToPixels(size.Height) > GetBounds().Height) && !probe.FitsWithin(graphics))
        {
            // The step is the float value nearest 0.1. With a 10 pt start, 20 steps give roughly 8
            // pt.
            fontSize -= 0.100000001490116;
            candidate = new System.Drawing.Font(candidate.FontFamily.Name, (float)fontSize, candidate.Style);
            size = graphics.MeasureString(GetText(), candidate);
            probe.SetSystemFont(candidate);
        }
        // Both fonts are replaced together so the drawing font and the rendering font keep the
        // same size and style.
        SetSystemFont(candidate);
        SetFont(new Font(GetSystemFont().FontFamily.Name, (double)GetSystemFont().Size, (FontStyle)candidate.Style));
    }

    public bool FitsWithin(System.Drawing.Graphics graphics)
    {
        SizeF size = graphics.MeasureString(GetText(), GetSystemFont());
        // This quick test compares raw MeasureString units with the bounds, unlike the word loop
        // below, which converts through ToPixels.
        if ((double)size.Width < GetBounds().Width && (double)size.Height < GetBounds().Height)
        {
            return true;
        }
        string[] words = GetText().Split(' ');
        // A single word cannot be wrapped, so failing the quick test means it does not fit.
        if (words.Length == 1)
        {
            return false;
        }
        int lineCount = 1;
        double lineWidth = 0.0;
        for (int i = 0; i < words.Length; i++)
        {
            SizeF wordSize = graphics.MeasureString(words[i] + ResourceStrings.GetString(-1833394194), GetSystemFont());
            double wordWidth = ChartRenderer.ToPixels(wordSize.Width);
            double extendedWidth = lineWidth + wordWidth;
            // A word wider than the whole box can never be placed on any line, so the text cannot
            // fit.
            if (wordWidth > GetBounds().Width)
            {
                return false;
            }
            if (extendedWidth < GetBounds().Width)
            {
                lineWidth = extendedWidth;
                continue;
            }
            lineCount++;
            lineWidth = wordWidth;
        }
        lineCount++;
        // The loop above counts the lines needed, and one more is added on top. That extra line is
        // a margin. Example: two wrapped lines at a 15 px line pitch need 45 px of height.
        return ChartRenderer.ToPixels(GetSystemFont().Size * GetSystemFont().FontFamily.GetLineSpacing(GetSystemFont().Style) / GetSystemFont().FontFamily.GetEmHeight(GetSystemFont().Style)) * (double)lineCount <= GetBounds().Height;
    }

    public void WrapLines(System.Drawing.Graphics graphics)
    {
        // Lines are built only when the text fits once wrapped. Otherwise Lines keeps its earlier
        // value, which Layout has set to null.
        if (FitsWithin(graphics) && GetText().Length != 0)
        {
            SetLines(new List<string>());
            string[] words = GetText().Split(' ');
            string line = string.Empty;
            for (int i = 0; i < words.Length; i++)
            {
                if ((double)ChartRenderer.ToPixels(graphics.MeasureString(line + words[i] + ResourceStrings.GetString(-1833394194), GetSystemFont()).Width) < GetBounds().Width)
                {
                    line = line + words[i] + ResourceStrings.GetString(-1833394194);
                    continue;
                }
                // A buffer that holds only a separator is not added, so a word too wide for an
                // empty line does not leave a blank line behind.
                if (line.Length > 0 && line != ResourceStrings.GetString(-1833394194))
                {
                    GetLines().Add(line);
                }
                line = words[i] + ResourceStrings.GetString(-1833394194);
            }
            if (line.Length > 0)
            {
                GetLines().Add(line);
            }
        }
    }

    public void Layout(System.Drawing.Graphics graphics)
    {
        // Lines is cleared first. A text that now fits unwrapped is then drawn as one string, not
        // with stale lines.
        SetLines(null);
        SizeF size = graphics.MeasureString(GetText(), new System.Drawing.Font(GetFont().FontFamily.Name, (float)GetFont().Size, (System.Drawing.FontStyle)GetFont().Style));
        size.Width = (float)ChartRenderer.ToPixels(size.Width);
        size.Height = (float)ChartRenderer.ToPixels(size.Height);
        // Text that already fits unwrapped is left as it is. Wrapping is tried before shrinking,
        // so the font size only drops when wrapping alone cannot fit the text.
        if ((double)size.Width > GetBounds().Width || (double)size.Height > GetBounds().Height)
        {
            if (FitsWithin(graphics))
            {
                WrapLines(graphics);
                return;
            }
            ShrinkToFit(graphics);
            if (FitsWithin(graphics))
            {
                WrapLines(graphics);
            }
        }
    }

    public void DrawBorder(IRenderingContext context)
    {
        context.DrawRectangle((Brush)null, new Pen(Color.Red, 1.0), GetBounds());
    }

    public void DrawRotatedText(IRenderingContext context, System.Drawing.Graphics graphics, double angle, Point origin, bool centered)
    {
        bool positive = angle > 0.0;
        double lineSpacing = GetSystemFont().Size * GetSystemFont().FontFamily.GetLineSpacing(GetSystemFont().Style) / GetSystemFont().FontFamily.GetEmHeight(GetSystemFont().Style);
        if (GetLines() != null && GetLines().Count > 1)
        {
            // Negative angles step the lines the other way along X, so successive lines still
            // stack in reading order.
            if (!positive)
            {
                lineSpacing *= -1.0;
            }
            // The width of a line is its measured width times the sine of the angle, minus a
            // per-character allowance of one sixteenth of the line height. This gives the length a
            // line occupies along the rotated axis.
            Func<string, double> measure = (string line) => graphics.MeasureString(line, GetSystemFont()).Width * Math.Sin(Math.PI * Math.Abs(angle) / 180.0) - 0.0625 * (double)line.Length * LineHeight();
            double maxWidth = GetLines().Max(measure);
            // When centred, the block of lines starts half its total spacing before the origin.
            double x = ((!centered) ? origin.X : (origin.X - (double)GetLines().Count * lineSpacing / 2.0));
            Point position;
            foreach (string item in GetLines())
            {
                // Shorter lines are centred against the longest one. The sign of the shift depends
                // on the direction of rotation.
                if (measure(item) < maxWidth)
                {
                    if (angle > 0.0)
                    {
                        position = new Point(x, origin.Y - maxWidth / 2.0 + measure(item) / 2.0);
                    }
                    else
                    {
                        position = new Point(x, origin.Y + maxWidth / 2.0 - measure(item) / 2.0);
                    }
                }
                else
                {
                    position = new Point(x, origin.Y);
                }
                DrawRotatedLine(context, graphics, angle, position, item);
                x += lineSpacing;
                origin = new Point(x, origin.Y);
            }
        }
        else
        {
            if (centered)
            {
                // A single line is moved by half a line's spacing, against the direction of
                // rotation, so its middle sits on the origin.
                double offset = ((!(angle > 0.0)) ? ChartRenderer.ToPixels(lineSpacing / 2.0) : (0.0 - ChartRenderer.ToPixels(lineSpacing / 2.0)));
                origin = new Point(origin.X + offset, origin.Y);
            }
            DrawRotatedLine(context, graphics, angle, origin, GetText());
        }
    }

    private void DrawRotatedLine(IRenderingContext context, System.Drawing.Graphics graphics, double angle, Point origin, string line)
    {
        // Empty lines and paths that produce no points are skipped before the transform is built.
        if (line.Length == 0)
        {
            return;
        }
        System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
        // A bold style is the only style that passes the bold flag. Any other style, including
        // bold combined with italic, is drawn as regular.
        if (GetSystemFont().Style == System.Drawing.FontStyle.Bold)
        {
            path.AddString(line, GetSystemFont().FontFamily, 1, GetSystemFont().SizeInPoints, new PointF((float)origin.X, (float)origin.Y), StringFormat.GenericDefault);
        }
        else
        {
            path.AddString(line, GetSystemFont().FontFamily, 0, GetSystemFont().SizeInPoints, new PointF((float)origin.X, (float)origin.Y), StringFormat.GenericDefault);
        }
        if (path.PointCount == 0)
        {
            return;
        }
        double radians = 3.1415926535897931 * angle / 180.0;
        // This rotates about the coordinate origin. The second transform below translates the
        // anchor back to where it was, so the net effect is rotation about the anchor.
        Transform transform = new Transform(Math.Cos(radians), 0.0 - Math.Sin(radians), Math.Sin(radians), Math.Cos(radians), 0.0, 0.0);
        GraphicsPath rendered = ColorConversion.FromGdiPathExact(path);
        rendered.Transform(transform);
        Point anchor = origin;
        Point rotatedAnchor = transform.TransformPoint(anchor);
        transform = new Transform(1.0, 0.0, 0.0, 1.0, anchor.X - rotatedAnchor.X, anchor.Y - rotatedAnchor.Y);
        rendered.Transform(transform);
        context.DrawPath(GetBrush(), (Pen)null, rendered);
    }

    public double LineHeight()
    {
        // The sum of line spacing, ascent and descent over the em height, scaled by the font size.
        // It is used as the per-character unit in the rotated width measure.
        return (double)(GetSystemFont().FontFamily.GetLineSpacing(GetSystemFont().Style) + GetSystemFont().FontFamily.GetCellAscent(GetSystemFont().Style) + GetSystemFont().FontFamily.GetCellDescent(GetSystemFont().Style)) / GetSystemFont().FontFamily.GetEmHeight(GetSystemFont().Style) * (double)GetSystemFont().Size;
    }

    public void FitBoundsToText(System.Drawing.Graphics graphics)
    {
        SizeF size;
        if (GetLines() == null || GetLines().Count < 2)
        {
            size = graphics.MeasureString(GetText(), GetSystemFont());
        }
        else
        {
            float widest = GetLines().Max((string line) => graphics.MeasureString(line, GetSystemFont()).Width);
            float height = graphics.MeasureString(GetLines()[0], GetSystemFont()).Height;
            size = new SizeF(widest, height * (float)GetLines().Count);
        }
        // Width and height both get a 10% margin. Multi-line height is the first line's height
        // times the line count.
        SetBounds(new Rect(GetBounds().X, GetBounds().Y, ChartRenderer.ToPixels(size.Width) * 1.1, ChartRenderer.ToPixels(size.Height * 1.1)));
    }

    public void SetFontStyle(FontStyle style)
    {
        SetFont(new Font(GetFont().Name, GetFont().Size, style));
        // Only the low four style bits are kept. These are the bits that System.Drawing.FontStyle
        // defines.
        System.Drawing.FontStyle drawingStyle = (System.Drawing.FontStyle)((int)style & 0xF);
        SetSystemFont(new System.Drawing.Font(GetSystemFont().Name, GetSystemFont().Size, drawingStyle));
    }

    public void SetFontFromRendering(Font value)
    {
        SetFont(value);
        System.Drawing.FontStyle drawingStyle = (System.Drawing.FontStyle)((int)value.Style & 0xF);
        SetSystemFont(new System.Drawing.Font(value.Name, (float)value.Size, drawingStyle));
    }

    public void SetColor(Color color)
    {
        SetBrush(new Brush(color));
    }
}
#if WG_DUPLICATE // PageInfoReader: a copy of another part's class; the built copy stands elsewhere
/// <summary>
/// Reads properties by reflection from an object whose type name is checked. Any failure in the
/// constructor, including a type mismatch, comes out as one wrapping exception.
/// </summary>
internal sealed class PageInfoReader
{
    private readonly object instance;

    private readonly Type type;

    private readonly PropertyInfo textProperty;

    private readonly PropertyInfo countProperty;

    private readonly PropertyInfo flagProperty;

    private readonly PropertyInfo valuesProperty;

    public PageInfoReader(object target)
    {
        try
        {
            instance = target;
            type = instance.GetType();
            if (type.Name != ResourceStrings.GetString(-1833422320) || !type.FullName.Contains(ResourceStrings.GetString(-1833420722)))
            {
                throw new ArgumentException(ResourceStrings.GetString(-1833421384));
            }
            // GetProperty returns null for a missing name. The matching getter then fails only
            // when it is called.
            textProperty = type.GetProperty(ResourceStrings.GetString(-1833422308));
            countProperty = type.GetProperty(ResourceStrings.GetString(-1833422327));
            flagProperty = type.GetProperty(ResourceStrings.GetString(-1833432435));
            valuesProperty = type.GetProperty(ResourceStrings.GetString(-1833422284));
        }
        catch (Exception ex)
        {
            throw new Exception(ResourceStrings.GetString(-1833422301), ex);
        }
    }

    public string GetText()
    {
        return (string)textProperty.GetValue(instance, null);
    }

    public int GetCount()
    {
        return (int)countProperty.GetValue(instance, null);
    }

    public bool GetFlag()
    {
        return (bool)flagProperty.GetValue(instance, null);
    }

    public int[] GetValues()
    {
        return (int[])valuesProperty.GetValue(instance, null);
    }
}
#endif
#if WG_DUPLICATE // TextCursor: a copy of another part's class; the built copy stands elsewhere
/// <summary>
/// A position within a source string, with an optional stack of labelled checkpoints for debugging.
/// </summary>
internal sealed class TextCursor
{
    private Stack<string> checkpoints;

    private string source;

    private int position;

    public TextCursor(string text)
    {
        SetSource(text);
        SetPosition(0);
    }

    public string GetSource()
    {
        return source;
    }

    private void SetSource(string value)
    {
        source = value;
    }

    public int GetPosition()
    {
        return position;
    }

    public void SetPosition(int value)
    {
        position = value;
    }

    /// <summary>
    /// This acts on the cursor passed in, not on this one. It throws if length runs past the end of
    /// the source.
    /// </summary>
    public TextCursor SplitOff(TextCursor cursor, int length)
    {
        TextCursor result = new TextCursor(cursor.GetSource().Substring(cursor.GetPosition(), length));
        cursor.SetPosition(cursor.GetPosition() + length);
        return result;
    }

    public string InsertCaret()
    {
        return GetSource().Substring(0, GetPosition()) + ResourceStrings.GetString(-1833392650) + GetSource().Substring(GetPosition());
    }

    /// <summary>
    /// The cursor counts as at the end when only whitespace remains.
    /// </summary>
    public bool IsAtEnd()
    {
        return string.IsNullOrWhiteSpace(GetSource().Substring(GetPosition()));
    }

    public string ToDebugString()
    {
        if (IsAtEnd() && checkpoints == null)
        {
            return string.Empty;
        }
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.AppendLine(ResourceStrings.GetString(-1833379304) + GetSource());
        if (!IsAtEnd())
        {
            stringBuilder.AppendLine(ResourceStrings.GetString(-1833379277) + GetSource().Substring(0, GetPosition()));
        }
        // Popping the checkpoints empties the stack, so a second call does not list them again.
        while (checkpoints != null && checkpoints.Count > 0)
        {
            stringBuilder.AppendLine(checkpoints.Pop());
        }
        return stringBuilder.ToString();
    }

    public void PushCheckpoint(string label)
    {
        if (checkpoints == null)
        {
            checkpoints = new Stack<string>();
        }
        checkpoints.Push(label.Trim() + ResourceStrings.GetString(-1833379117) + GetPosition());
    }
}
#endif
internal struct Vector2
{
    public double X;

    public double Y;

    public override string ToString()
    {
        return new StringBuilder().Append(ResourceStrings.GetString(-1833384487)).Append(X).Append(ResourceStrings.GetString(-1833384951))
            .Append(ResourceStrings.GetString(-1833384507))
            .Append(Y)
            .Append(ResourceStrings.GetString(-1833384497))
            .ToString();
    }
}
internal sealed partial class DocumentLoader : IDisposable
{
    private readonly List<IDisposable> disposables = new List<IDisposable>();

    private string path;

    private DocumentFormat format;

    private DateTime timestamp = DateTime.MaxValue;

    public readonly Options options;

    private DocumentLoader()
    {
    }

    public DocumentLoader(Options options)
    {
        this.options = options;
    }

    /// <summary>
    /// The file's signature takes precedence. If the file is missing, unreadable or its signature
    /// is unknown, the extension decides instead.
    /// </summary>
    private static DocumentFormat DetectFormat(string filePath)
    {
        try
        {
            if (File.Exists(filePath))
            {
                using FileStream stream = File.OpenRead(filePath);
                return FormatFromSignature(stream);
            }
        }
        catch
        {
        }
        return FormatFromExtension(filePath);
    }

    private static DocumentFormat FormatFromExtension(string filePath)
    {
        string extension = Path.GetExtension(filePath).ToUpperInvariant();
        if (extension == ResourceStrings.GetString(-1833371674) || extension == ResourceStrings.GetString(-1833371757))
        {
            return DocumentFormat.Binary;
        }
        if (extension == ResourceStrings.GetString(-1833371748) || extension == ResourceStrings.GetString(-1833371768))
        {
            return DocumentFormat.OpenXml;
        }
        throw new ArgumentException(ResourceStrings.GetString(-1833371724) + filePath + ResourceStrings.GetString(-1833394282));
    }

    private static DocumentFormat FormatFromSignature(Stream stream)
    {
        // These four leading bytes choose the format. Any other signature throws.
        byte[] signature = StreamUtil.PeekBytes(stream, 4);
        if (signature[0] == 80 && signature[1] == 75 && signature[2] == 3 && signature[3] == 4)
        {
            return DocumentFormat.OpenXml;
        }
        if (signature[0] == 208 && signature[1] == 207 && signature[2] == 17 && signature[3] == 224)
        {
            return DocumentFormat.Binary;
        }
        throw new ArgumentException(ResourceStrings.GetString(-1833372596));
    }

    public void LoadStream(Stream stream, string fileName)
    {
        // A supplied file name is trusted over the stream content. The stream is copied to a temp
        // file that is disposed along with this loader.
        DocumentFormat detected = ((fileName != null) ? FormatFromExtension(fileName) : FormatFromSignature(stream));
        TempFile tempFile = new TempFile();
        disposables.Add((IDisposable)tempFile);
        StreamUtil.SaveToFile(stream, tempFile.Path());
        SetPath(tempFile.Path(), detected);
    }

    public void SetPath(string filePath)
    {
        SetPath(filePath, DetectFormat(filePath));
    }

    public void SetPath(string filePath, DocumentFormat documentFormat)
    {
        if (string.IsNullOrEmpty(filePath))
        {
            throw new ArgumentException();
        }
        path = filePath;
        format = documentFormat;
    }

    public DateTime GetTimestamp()
    {
        return timestamp;
    }

    public void SetTimestamp(DateTime value)
    {
        timestamp = value;
    }

    public string GetPath()
    {
        return path;
    }

    public DocumentFormat GetFormat()
    {
        return format;
    }

    private DocumentFrame LoadFrame(string filePath, DocumentFormat documentFormat)
    {
        bool converted = false;
        switch (documentFormat)
        {
            case DocumentFormat.OpenXml:
                break;
            case DocumentFormat.Binary:
                {
                    // Binary files are first converted to a temp file in the other format, and
                    // loading then continues from that file.
                    TempFile tempFile = new TempFile();
                    disposables.Add((IDisposable)tempFile);
                    WordDocumentLoader converter = WordDocumentLoader.Create(GetTimestamp());
                    converter.ConvertFile(filePath, tempFile.Path());
                    converted = true;
                    if (!string.IsNullOrEmpty(converter.GetWarningText()) && Logs.Warning != null)
                    {
                        Logs.Warning.AppendLine(converter.GetWarningText().TrimEnd());
                    }
                    filePath = tempFile.Path();
                    break;
                }
            default:
                throw new ArgumentException(ResourceStrings.GetString(-1833372663));
        }
        PackageLoader document = new PackageLoader(filePath);
        document.SetTimestamp(GetTimestamp());
        document.SetPreserveLayout(converted);
        document.SetImportOptions(options);
        disposables.Add((IDisposable)document);
        return document.Load();
    }

    public DocumentFrame Load()
    {
        return LoadFrame(GetPath(), format);
    }

    /// <summary>
    /// Items are disposed in reverse order of registration, so the document goes before the temp
    /// files it reads.
    /// </summary>
    public void Dispose()
    {
        disposables.Reverse();
        foreach (IDisposable item in disposables)
        {
            item.Dispose();
        }
        disposables.Clear();
    }
}
internal sealed partial class ReflowManager
{
    private readonly List<DigitConverter.IntPair<string, Frame>> registered = new List<DigitConverter.IntPair<string, Frame>>();

    private ReflowState state;

    private Frame container;

    private Frame currentFrame;

    private ColumnFrame column;

    private bool started;

    private double bottomLimit;

    private bool disabled;

    public ReflowManager()
    {
    }

    public ReflowResult Begin(ReflowState reflowState, ColumnFrame columnFrame, Frame frame)
    {
        column = columnFrame;
        bottomLimit = reflowState.Constraint.Bottom;
        // A copy of the state is taken and its constraint's Y is moved to the cursor. This keeps
        // the caller's state unchanged.
        state = new ReflowState(reflowState, (string)null);
        state.Cursor = reflowState.Cursor;
        state.Constraint = reflowState.Constraint;
        ReflowState target = state;
        Rect constraint = target.Constraint;
        constraint.Y = reflowState.Cursor.Y;
        target.Constraint = constraint;
        container = frame;
        container.Bounds.X = reflowState.Cursor.X;
        container.Bounds.Y = reflowState.Cursor.Y;
        started = false;
        ReflowResult result = ReflowResult.None;
        if (registered.Count > 0)
        {
            result = bmj(reflowState);
        }
        return result;
    }

    public void Register(ReflowState reflowState, string key, Frame frame)
    {
        registered.Add(new DigitConverter.IntPair<string, Frame>(key, frame));
    }

    private double GetBottom()
    {
        return bottomLimit;
    }

    public ReflowResult TryFlow(ReflowState reflowState)
    {
        ReflowResult result = ReflowResult.None;
        if (disabled || registered.Count == 0)
        {
            return result;
        }
        // Nothing flows while the pending counter is positive.
        if (reflowState.pending.LineIndex > 0)
        {
            return result;
        }
        if (column == null || container == null)
        {
            return result;
        }
        // The available height is recomputed from the bottom limit taken in Begin, minus the
        // current cursor.
        state.Constraint.Height = GetBottom() - reflowState.Cursor.Y;
        return bmj(reflowState);
    }

    public double GetHeight()
    {
        if (state == null || disabled || container == null || container.Children.Count == 0)
        {
            return 0.0;
        }
        return MeasureContentHeight(container);
    }

    private static double MeasureContentHeight(Frame frame)
    {
        Frame last = FrameTreeHelpers.FindLastVisibleFrame(frame.Children);
        if (last == null)
        {
            return 0.0;
        }
        // Content height runs from the frame's top to the bottom of the child that the helper
        // returns.
        return last.Bounds.Bottom - frame.Bounds.Top;
    }

    public string GetFrameId()
    {
        return (container ?? Frame.DummyContainer2).DescribeSelf();
    }

    private static void FitToChildren(Frame frame)
    {
        frame.Bounds.Width = (FrameTreeHelpers.LastOfType<Frame>(frame.Children) ?? Frame.DummyContainer2).Bounds.Width;
        frame.Bounds.Height = MeasureContentHeight(frame);
    }
}
internal sealed class LayoutSettingsAccessor
{
    private readonly object instance;

    private readonly Type type;

    private readonly PropertyInfo opacityProperty;

    private readonly PropertyInfo visibleProperty;

    private readonly PropertyInfo lockedProperty;

    private readonly PropertyInfo spacingProperty;

    private readonly PropertyInfo columnsProperty;

    private readonly PropertyInfo marginProperty;

    public LayoutSettingsAccessor(object target)
    {
        try
        {
            instance = target;
            type = instance.GetType();
            if (type.Name != ResourceStrings.GetString(-1833422734) || !type.FullName.Contains(ResourceStrings.GetString(-1833420722)))
            {
                throw new ArgumentException(ResourceStrings.GetString(-1833421384));
            }
            opacityProperty = type.GetProperty(ResourceStrings.GetString(-1833422747));
            visibleProperty = type.GetProperty(ResourceStrings.GetString(-1833432448));
            lockedProperty = type.GetProperty(ResourceStrings.GetString(-1833432435));
            spacingProperty = type.GetProperty(ResourceStrings.GetString(-1833422738));
            columnsProperty = type.GetProperty(ResourceStrings.GetString(-1833422848));
            marginProperty = type.GetProperty(ResourceStrings.GetString(-1833420995));
        }
        catch (Exception ex)
        {
            throw new Exception(ResourceStrings.GetString(-1833422799), ex);
        }
    }

    public void SetOpacity(double value)
    {
        opacityProperty.SetValue(instance, value, (object[])null);
    }

    public double GetOpacity()
    {
        return (double)opacityProperty.GetValue(instance, (object[])null);
    }

    public void SetVisible(bool value)
    {
        visibleProperty.SetValue(instance, value, (object[])null);
    }

    public bool GetVisible()
    {
        return (bool)visibleProperty.GetValue(instance, (object[])null);
    }

    public void SetLocked(bool value)
    {
        lockedProperty.SetValue(instance, value, (object[])null);
    }

    public bool GetLocked()
    {
        return (bool)lockedProperty.GetValue(instance, (object[])null);
    }

    public void SetSpacing(double value)
    {
        spacingProperty.SetValue(instance, value, (object[])null);
    }

    public double GetSpacing()
    {
        return (double)spacingProperty.GetValue(instance, (object[])null);
    }

    public void SetColumns(int value)
    {
        columnsProperty.SetValue(instance, value, (object[])null);
    }

    public int GetColumns()
    {
        return (int)columnsProperty.GetValue(instance, (object[])null);
    }

    public void SetMargin(double value)
    {
        marginProperty.SetValue(instance, value, (object[])null);
    }

    public double GetMargin()
    {
        return (double)marginProperty.GetValue(instance, (object[])null);
    }
}
/// <summary>
/// Walks sector chains in a compound file. Subclasses supply the next-sector lookup.
/// </summary>
internal abstract class SectorChain
{
    protected CompoundDocument document;

    protected SectorReader reader;

    protected int sectorSize;

    internal SectorChain(CompoundDocument compoundDocument, SectorReader sectorReader)
    {
        document = compoundDocument;
        reader = sectorReader;
        // This is a quarter of the value from the document. Going by its name, it is how many
        // four-byte entries one sector holds.
        sectorSize = document.GetSectorSize() / 4;
    }

    internal List<uint> FollowChain(uint startSector, ulong chainlength, string chainname)
    {
        return FollowChain(startSector, chainlength, chainname, twistedness: false);
    }

    internal List<uint> FollowChain(uint startSector, ulong chainlength, string chainname, bool twistedness)
    {
        List<uint> list = new List<uint>();
        list.Add(startSector);
        while (true)
        {
            uint nextSector = NextSector(list[list.Count - 1]);
            // These reserved marker values can never be a valid next sector, so the chain is
            // treated as corrupt.
            if (nextSector is 4294967292u or 4294967293u or 4294967295u)
            {
                throw new InvalidSectorInChainException();
            }
            // This value ends the chain. The start sector itself is never checked against it.
            if (nextSector == 4294967294u)
            {
                break;
            }
            // The cycle check is a linear scan of the list, so it costs O(n²) and runs only when
            // asked for. Without it, a cycle is stopped only by the length limit.
            if (twistedness && list.Contains(nextSector))
            {
                throw new ChainCycleDetectedException(chainname);
            }
            list.Add(nextSector);
            // The limit is checked after each add, so a chain of exactly chainlength sectors is
            // accepted.
            if ((ulong)list.Count > chainlength)
            {
                throw new ChainSizeMismatchException(chainname);
            }
        }
        return list;
    }

    internal int ReadBytes(byte[] buffer, int offset, int count)
    {
        return reader.ReadBytes(buffer, offset, count);
    }

    internal int GetStreamLength()
    {
        return reader.ReadByteOrMinusOne();
    }

    protected abstract uint NextSector(uint sector);

    internal abstract long MapPosition(long position, long length);

    internal abstract ushort GetSectorShift();
}
internal sealed class FrameContent
{
    public Rect bounds;

    public List<Frame> children = new List<Frame>();
}
