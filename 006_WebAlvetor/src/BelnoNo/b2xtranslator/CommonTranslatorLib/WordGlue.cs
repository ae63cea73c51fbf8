using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

// color parsing and bitmap helpers
// ----------------------------------------------------------------------------

internal static class BitmapConverter
{
    private static Dictionary<string, Color> namedColors;

    public static void ClipRectangle(Bitmap bitmap, ref Rectangle rect)
    {
        rect.Intersect(new Rectangle(0, 0, bitmap.Width, bitmap.Height));
    }

    private static bool IsSeparator(char ch)
    {
        return char.IsWhiteSpace(ch) || char.IsPunctuation(ch);
    }

    public static bool TryParseColor(string text, out Color color)
    {
        color = Color.Empty;
        int pos = 0;
        TextHelpers.SkipWhitespace(text, ref pos);
        if (TextHelpers.ReadWord(text, ref pos) != ResourceStrings.GetString(-1833420607))
            return false;
        TextHelpers.SkipWhitespace(text, ref pos);
        if (!TextHelpers.FindNextAfter(text, ResourceStrings.GetString(-1833384959), ref pos))
            return false;
        text = TextHelpers.ReadToken(text, ref pos, ch => ch == ']');
        pos = 0;
        if (text == null)
            return false;

        // named colors are looked up first
        if (namedColors == null)
        {
            Dictionary<string, Color> colors = new Dictionary<string, Color>();
            foreach (object value in Enum.GetValues(typeof(KnownColor)))
            {
                KnownColor known = (KnownColor)value;
                colors[value.ToString().ToLowerInvariant()] = Color.FromKnownColor(known);
            }
            colors[ResourceStrings.GetString(-1833415214)] = Color.Empty;
            namedColors = colors;
        }
        text = text.ToLowerInvariant().Trim();
        if (namedColors.TryGetValue(text, out color))
            return true;

        // otherwise expect four components
        TextHelpers.SkipWhile(text, ref pos, IsSeparator);
        if (!TextHelpers.FindNextAfter(text, ResourceStrings.GetString(-1833415202), ref pos))
            return false;
        TextHelpers.SkipWhile(text, ref pos, IsSeparator);
        int? alpha = TextHelpers.ParseInt(text, ref pos);
        if (!alpha.HasValue)
            return false;
        if (!TextHelpers.FindNextAfter(text, ResourceStrings.GetString(-1833415223), ref pos))
            return false;
        TextHelpers.SkipWhile(text, ref pos, IsSeparator);
        int? red = TextHelpers.ParseInt(text, ref pos);
        if (!red.HasValue)
            return false;
        if (!TextHelpers.FindNextAfter(text, ResourceStrings.GetString(-1833415184), ref pos))
            return false;
        TextHelpers.SkipWhile(text, ref pos, IsSeparator);
        int? green = TextHelpers.ParseInt(text, ref pos);
        if (!green.HasValue)
            return false;
        if (!TextHelpers.FindNextAfter(text, ResourceStrings.GetString(-1833415173), ref pos))
            return false;
        TextHelpers.SkipWhile(text, ref pos, IsSeparator);
        int? blue = TextHelpers.ParseInt(text, ref pos);
        if (!blue.HasValue)
            return false;
        color = Color.FromArgb(alpha.Value, red.Value, green.Value, blue.Value);
        return true;
    }

    public static Bitmap ToBitmap(System.Windows.Media.Imaging.BitmapSource source)
    {
        Bitmap bitmap = new Bitmap(source.PixelWidth, source.PixelHeight, PixelFormat.Format32bppArgb);
        Rectangle rect = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
        BitmapData data = bitmap.LockBits(rect, ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
        try
        {
            source.CopyPixels(System.Windows.Int32Rect.Empty, data.Scan0, data.Height * data.Stride, data.Stride);
        }
        finally
        {
            bitmap.UnlockBits(data);
        }
        return bitmap;
    }

    public static ImageCodecInfo FindImageEncoder(ImageFormat format)
    {
        foreach (ImageCodecInfo codec in ImageCodecInfo.GetImageDecoders())
        {
            if (codec.FormatID == format.Guid)
                return codec;
        }
        return null;
    }
}

#if WG_DUPLICATE // FieldParser: a copy of CandidateReader; the built copy stands elsewhere
internal sealed class FieldParser : TreeNode
{
    private FieldParser()
    {
    }

    public static FieldParser Parse(SourceCursor cursor)
    {
        int start = cursor.Position();
        cursor.SetPosition(start);
        FieldParser sequence = new FieldParser();
        if (sequence.TryAddChild(SequenceParser.Parse(cursor)))
            return sequence;
        cursor.SetPosition(start);
        FieldParser quoted = new FieldParser();
        if (quoted.TrySetText(TreeNode.ReadToken(cursor)))
            return quoted;
        cursor.SetPosition(start);
        return null;
    }
}
#endif

// warnings - each message is reported a limited number of times
// ----------------------------------------------------------------------------

#if WG_DUPLICATE // Assertions: a copy of another part's class; the built copy stands elsewhere
internal static class Assertions
{
    private static bool enabled = true;
    private static Dictionary<string, int> messageCounts = new Dictionary<string, int>();

    public static bool IsEnabled()
    {
        return enabled;
    }

    public static void SetEnabled(bool value)
    {
        enabled = value;
    }

    public static void LogFileMessage(bool condition, string message, int line, string file)
    {
        if (condition)
            return;
        string location = Path.GetFileName(file) + ResourceStrings.GetString(-1833348409) + line.ToString() + ResourceStrings.GetString(-1833415314);
        if (message == null)
            message = ResourceStrings.GetString(-1833329839);
        LogMessage(location + ResourceStrings.GetString(-1833399925) + message, 1);
    }

    public static void LogWarning(string message)
    {
        LogMessage(message, 1);
    }

    public static void LogMessage(string message, int maxCount)
    {
        int count = CountMessage(message);
        if (count > maxCount)
            return;
        if (count == maxCount)
            message += ResourceStrings.GetString(-1833415399);
        if (IsEnabled() && WebAlvetor.WordGlue4.Logs.Warning != null)
            WebAlvetor.WordGlue4.Logs.Warning.Write(message);
    }

    public static int CountMessage(string message)
    {
        int count = 0;
        if (!messageCounts.TryGetValue(message, out count))
            count = 0;
        messageCounts[message] = count + 1;
        return count + 1;
    }
}
#endif

// constants which control mutex access to resources
// ----------------------------------------------------------------------------

#if WG_DUPLICATE // PlatformKeys: a copy of another part's class; the built copy stands elsewhere
internal static class PlatformKeys
{
    public static readonly bool IsDefaultPlatform = PlatformInfo.GetPlatform() == HostPlatform.Windows;
    public static readonly string PrimaryPrefix = IsDefaultPlatform ? ResourceStrings.GetString(-1833391483) : ResourceStrings.GetString(-1833391469);
    public static readonly string SecondaryPrefix = IsDefaultPlatform ? ResourceStrings.GetString(-1833391428) : ResourceStrings.GetString(-1833391438);
    public static readonly string CombinedName = string.Concat(PrimaryPrefix, SecondaryPrefix);
}
#endif

#if WG_DUPLICATE // ParagraphBreak: a copy of another part's class; the built copy stands elsewhere
internal sealed class ParagraphBreak : NodeVisitorBase
{
    public ParagraphBreak()
    {
    }

    public void MergeImages(Node node)
    {
        if (node.Images.Count <= 1)
            return;
        int imageCount = 0;
        WebAlvetor.WordGlue4.Rect bounds = default(WebAlvetor.WordGlue4.Rect);
        for (int i = 0; i < node.Images.Count; i++)
        {
            ImageBounds item = node.Images[i];
            bounds = i == 0 ? item.GetBounds() : WebAlvetor.WordGlue4.Rect.Union(bounds, item.GetBounds());
            if ((object)item.GetImage() != null)
                imageCount++;
        }
        Bitmap merged = null;
        if (imageCount > 0)
        {
            merged = new Bitmap((int)Math.Round(bounds.Width), (int)Math.Round(bounds.Height), PixelFormat.Format32bppArgb);
            using (Graphics graphics = Graphics.FromImage(merged))
            {
                for (int i = 0; i < node.Images.Count; i++)
                {
                    ImageBounds item = node.Images[i];
                    if ((object)item.GetImage() != null)
                    {
                        WebAlvetor.WordGlue4.Rect rect = item.GetBounds() - bounds.Position;
                        rect.Round();
                        graphics.DrawImage(item.GetImage(), new Rectangle((int)rect.X, (int)rect.Y, (int)rect.Width, (int)rect.Height));
                        item.GetImage().Dispose();
                    }
                }
            }
        }
        node.Images.Clear();
        node.Images.Add(new ImageBounds(merged, bounds));
    }
}
#endif

#if WG_DUPLICATE // BitmapSourceConverter: a copy of another part's class; the built copy stands elsewhere
internal static partial class BitmapSourceConverter
{
    public static System.Windows.Media.Imaging.BitmapSource ToBitmapSource(Bitmap bitmap)
    {
        lock (bitmap)
        {
            byte[] pixels;
            int stride;
            BitmapData data = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height), ImageLockMode.ReadOnly, bitmap.PixelFormat);
            try
            {
                stride = data.Stride;
                int size = stride * data.Height;
                pixels = new byte[size];
                Marshal.Copy(data.Scan0, pixels, 0, size);
            }
            finally
            {
                bitmap.UnlockBits(data);
            }
            return System.Windows.Media.Imaging.BitmapSource.Create(bitmap.Width, bitmap.Height, 96d, 96d, ToWpfPixelFormat(bitmap.PixelFormat), ToWpfPalette(bitmap.Palette), pixels, stride);
        }
    }

    public static System.Windows.Media.FormattedText CreateFormattedText(CultureInfo culture, string text, WebAlvetor.WordGlue4.Rendering.TextRun run)
    {
        System.Windows.Media.Typeface typeface = new System.Windows.Media.Typeface(
            new System.Windows.Media.FontFamily(run.Font.FontFamily.Name),
            run.Font.Italic ? System.Windows.FontStyles.Italic : System.Windows.FontStyles.Normal,
            run.Font.Bold ? System.Windows.FontWeights.Bold : System.Windows.FontWeights.Normal,
            System.Windows.FontStretches.Normal);
        return new System.Windows.Media.FormattedText(text, culture, System.Windows.FlowDirection.LeftToRight, typeface, run.Font.Size * (4.0 / 3.0), RenderingConverter.ToWpfBrush(run.Brush));
    }

    public static System.Windows.Media.PixelFormat ToWpfPixelFormat(PixelFormat format)
    {
        switch (format)
        {
            case PixelFormat.Format32bppArgb:
                return System.Windows.Media.PixelFormats.Bgra32;
            case PixelFormat.Format24bppRgb:
                return System.Windows.Media.PixelFormats.Bgr24;
            case PixelFormat.Format32bppRgb:
                return System.Windows.Media.PixelFormats.Bgr32;
            case PixelFormat.Format1bppIndexed:
                return System.Windows.Media.PixelFormats.Indexed1;
            case PixelFormat.Format4bppIndexed:
                return System.Windows.Media.PixelFormats.Indexed4;
            case PixelFormat.Format8bppIndexed:
                return System.Windows.Media.PixelFormats.Indexed8;
            case PixelFormat.Format32bppCmyk:
                return System.Windows.Media.PixelFormats.Cmyk32;
            default:
                throw new Exception();
        }
    }
}
#endif

internal sealed class BlurEffect : PlaceholderShape
{
    public double Width;
    public double Height;
    public string Label;

    public BlurEffect()
    {
    }
}

[BelnoNo.b2xtranslator.OfficeDrawing.OfficeShapeType(93u)]
internal sealed class PresetShape : BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes.ShapeType
{
    public PresetShape()
    {
        ShapeConcentricFill = false;
        Joins = BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes.ShapeType.JoinStyle.miter;
        Path = ResourceStrings.GetString(-1833362014);
        Formulas = new List<string>();
        Formulas.Add(ResourceStrings.GetString(-1833332224));
        Formulas.Add(ResourceStrings.GetString(-1833332209));
        Formulas.Add(ResourceStrings.GetString(-1833328548));
        Formulas.Add(ResourceStrings.GetString(-1833328526));
        Formulas.Add(ResourceStrings.GetString(-1833334227));
        Formulas.Add(ResourceStrings.GetString(-1833328535));
        Formulas.Add(ResourceStrings.GetString(-1833328610));
        AdjustmentValues = ResourceStrings.GetString(-1833328587);
        ConnectorLocations = ResourceStrings.GetString(-1833304093);
        ConnectorAngles = ResourceStrings.GetString(-1833336779);
        TextboxRectangle = ResourceStrings.GetString(-1833362930);
        Handles = new List<BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes.ShapeType.Handle>();
        BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes.ShapeType.Handle handle = new BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes.ShapeType.Handle();
        handle.position = ResourceStrings.GetString(-1833332089);
        handle.xrange = ResourceStrings.GetString(-1833362910);
        handle.yrange = ResourceStrings.GetString(-1833333957);
        Handles.Add(handle);
    }
}

// sector allocation table of a compound file
// ----------------------------------------------------------------------------

internal sealed class SectorChainReader : SectorChain
{
    private List<uint> fatSectors = new List<uint>();
    private List<uint> difatSectors = new List<uint>();

    internal SectorChainReader(CompoundDocument doc, SectorReader sectorReader) : base(doc, sectorReader)
    {
        Initialize();
    }

    internal override ushort GetSectorShift()
    {
        return document.GetSectorSize();
    }

    internal override long MapPosition(long sector, long offset)
    {
        return reader.SeekSectorOffset(sector, offset);
    }

    protected override uint NextSector(uint sector)
    {
        uint fatSector = fatSectors[(int)((long)sector / sectorSize)];
        reader.SeekSectorOffset(fatSector, 4L * ((long)sector % sectorSize));
        return reader.ReadUInt32();
    }

    private void Initialize()
    {
        ReadHeaderFat();
        ReadDifatSectors();
        Validate();
    }

    private void ReadHeaderFat()
    {
        reader.SeekSectorOffset(-1L, 76L);
        for (int i = 0; i < 109; i++)
        {
            uint entry = reader.ReadUInt32();
            if (entry == uint.MaxValue)
                break;
            fatSectors.Add(entry);
        }
    }

    private void ReadDifatSectors()
    {
        if (document.GetFirstDifatSector() == 0xFFFFFFFEu || document.GetDifatSectorCount() == 0u)
            return;
        reader.SeekSector(document.GetFirstDifatSector());
        difatSectors.Add(document.GetFirstDifatSector());
        do
        {
            for (int i = 0; i < sectorSize - 1; i++)
            {
                uint entry = reader.ReadUInt32();
                if (entry == uint.MaxValue)
                    return;
                fatSectors.Add(entry);
            }
            uint next = reader.ReadUInt32();
            if (next == uint.MaxValue || next == 0xFFFFFFFEu)
                return;
            difatSectors.Add(next);
            reader.SeekSector(next);
        } while (difatSectors.Count <= document.GetDifatSectorCount());
        throw new BelnoNo.b2xtranslator.StructuredStorage.Common.ChainSizeMismatchException(ResourceStrings.GetString(-1833347617));
    }

    private void Validate()
    {
        if (difatSectors.Count != document.GetDifatSectorCount() || fatSectors.Count != document.GetFatSectorCount())
            throw new BelnoNo.b2xtranslator.StructuredStorage.Common.ChainSizeMismatchException(ResourceStrings.GetString(-1833347637));
    }
}

internal static partial class StringCase
{
    public static string Capitalize(string text)
    {
        if (string.IsNullOrEmpty(text))
            return text;
        return text[0].ToString().ToUpperInvariant() + text.Substring(1);
    }

    public static string ToUpperOrNull(string text)
    {
        if (text != null)
            return text.ToUpperInvariant();
        return null;
    }

    public static string ToLowerOrNull(string text)
    {
        if (text != null)
            return text.ToLowerInvariant();
        return null;
    }
}

internal sealed class HeaderSet : PlaceholderShape
{
    public ParagraphJustification Owner;

    public HeaderSet()
    {
    }
}

internal sealed class SpacedTextItem
{
    private double spacing;
    public readonly CharacterClass Formatting;
    private int leadingPadding;
    private int trailingPadding;
    private string text;
    private double[] values;
    private int start;
    private int length;

    private SpacedTextItem()
    {
    }

    public SpacedTextItem(string text, double[] values, int start, int length, double spacing)
    {
        this.text = text;
        this.values = values;
        this.start = start;
        this.length = length;
        SetSpacing(spacing);
    }

    public string GetText()
    {
        return text.Substring(start, length);
    }

    public string GetPaddedText()
    {
        return new string(' ', GetLeadingPadding()) + GetText() + new string(' ', GetTrailingPadding());
    }

    public double[] CopyValues()
    {
        double[] copy = new double[length];
        Array.Copy(values, start, copy, 0, length);
        return copy;
    }

    public double GetSpacing()
    {
        return spacing;
    }

    private void SetSpacing(double value)
    {
        spacing = value;
    }

    public int GetLeadingPadding()
    {
        return leadingPadding;
    }

    public void SetLeadingPadding(int value)
    {
        leadingPadding = value;
    }

    public int GetTrailingPadding()
    {
        return trailingPadding;
    }

    public void SetTrailingPadding(int value)
    {
        trailingPadding = value;
    }

    public void AddToValues(double delta)
    {
        for (int i = 0; i < length; i++)
            values[i + start] += delta;
        SetSpacing(GetSpacing() + length * delta);
    }
}

// binds to the color and index properties of an object found by reflection
// ----------------------------------------------------------------------------

internal sealed class ColorPropertyBinder
{
    private readonly object target;
    private readonly Type targetType;
    private readonly PropertyInfo colorProperty;
    private readonly PropertyInfo indexProperty;

    public ColorPropertyBinder(object target)
    {
        try
        {
            this.target = target;
            targetType = this.target.GetType();
            if (targetType.Name != ResourceStrings.GetString(-1833421427) || !targetType.FullName.Contains(ResourceStrings.GetString(-1833420722)))
                throw new ArgumentException(ResourceStrings.GetString(-1833421384));
            colorProperty = targetType.GetProperty(ResourceStrings.GetString(-1833420607));
            indexProperty = targetType.GetProperty(ResourceStrings.GetString(-1833422252));
        }
        catch (Exception ex)
        {
            throw new Exception(ResourceStrings.GetString(-1833422272), ex);
        }
    }

    public void SetColor(Color color)
    {
        colorProperty.SetValue(target, color, null);
    }

    public Color GetColor()
    {
        return (Color)colorProperty.GetValue(target, null);
    }

    public void SetIndex(int index)
    {
        indexProperty.SetValue(target, index, null);
    }

    public int GetIndex()
    {
        return (int)indexProperty.GetValue(target, null);
    }
}

// styles used when rendering revisions and comments
// ----------------------------------------------------------------------------

internal sealed class RenderStyles
{
    private WebAlvetor.WordGlue4.Rendering.FontStyle insertFontStyle;
    private Color insertColor = Color.Blue;
    private Color deleteColor = Color.Red;
    private WebAlvetor.WordGlue4.Rendering.FontStyle deleteFontStyle = WebAlvetor.WordGlue4.Rendering.FontStyle.Strikeout;
    private Color commentColor = Color.Gray;
    private double scale = 1d;

    public RenderStyles()
    {
    }

    private static RenderStyles current = new RenderStyles();

    public static RenderStyles GetCurrent()
    {
        return current;
    }

    public Color GetInsertColor()
    {
        return insertColor;
    }

    public void SetInsertColor(Color value)
    {
        insertColor = value;
    }

    public Color GetDeleteColor()
    {
        return deleteColor;
    }

    public void SetDeleteColor(Color value)
    {
        deleteColor = value;
    }

    public WebAlvetor.WordGlue4.Rendering.FontStyle GetInsertFontStyle()
    {
        return insertFontStyle;
    }

    public void SetInsertFontStyle(WebAlvetor.WordGlue4.Rendering.FontStyle value)
    {
        insertFontStyle = value;
    }

    public WebAlvetor.WordGlue4.Rendering.FontStyle GetDeleteFontStyle()
    {
        return deleteFontStyle;
    }

    public void SetDeleteFontStyle(WebAlvetor.WordGlue4.Rendering.FontStyle value)
    {
        deleteFontStyle = value;
    }

    public Color GetCommentColor()
    {
        return commentColor;
    }

    public void SetCommentColor(Color value)
    {
        commentColor = value;
    }

    public double GetScale()
    {
        return scale;
    }

    public void SetScale(double value)
    {
        scale = value;
    }

    public double GetHalfLeft(WebAlvetor.WordGlue4.Rect rect)
    {
        return rect.Left / 2d;
    }

    public Color PickColor(SourceInfo context)
    {
        if (context.GetLocation() != SourceInfo.Location.Primary)
            return GetDeleteColor();
        return GetInsertColor();
    }

    public WebAlvetor.WordGlue4.Rendering.FontStyle PickFontStyle(SourceInfo context)
    {
        if (context.GetLocation() != SourceInfo.Location.Primary)
            return GetDeleteFontStyle();
        return GetInsertFontStyle();
    }
}

// rendering context which records everything drawn as a single path
// ----------------------------------------------------------------------------

internal sealed class PathRecorder : WebAlvetor.WordGlue4.Rendering.IRenderingContext
{
    private WebAlvetor.WordGlue4.Rendering.GraphicsPath path = new WebAlvetor.WordGlue4.Rendering.GraphicsPath();

    public PathRecorder()
    {
    }

    public WebAlvetor.WordGlue4.Rendering.GraphicsPath GetPath()
    {
        return path;
    }

    public void SetPath(WebAlvetor.WordGlue4.Rendering.GraphicsPath value)
    {
        path = value;
    }

    public void DrawLine(WebAlvetor.WordGlue4.Rendering.Pen pen, WebAlvetor.WordGlue4.Point start, WebAlvetor.WordGlue4.Point end)
    {
        GetPath().AddLine(start, end);
    }

    public void DrawRectangle(WebAlvetor.WordGlue4.Rendering.Brush brush, WebAlvetor.WordGlue4.Rendering.Pen pen, WebAlvetor.WordGlue4.Rect rect)
    {
        GetPath().AddRect(rect);
    }

    public void DrawEllipse(WebAlvetor.WordGlue4.Rendering.Brush brush, WebAlvetor.WordGlue4.Rendering.Pen pen, WebAlvetor.WordGlue4.Rect rect)
    {
        GetPath().AddOval(rect);
    }

    public void DrawPath(WebAlvetor.WordGlue4.Rendering.Brush brush, WebAlvetor.WordGlue4.Rendering.Pen pen, WebAlvetor.WordGlue4.Rendering.GraphicsPath other)
    {
        GetPath().AddPath(other);
    }

    public void DrawText(WebAlvetor.WordGlue4.Rendering.TextRun run, WebAlvetor.WordGlue4.Point position)
    {
        WebAlvetor.WordGlue4.Rendering.Font font = run.Font;
        float emSize = (float)ColorConversion.ToGdiLength(font.Size);
        using (System.Drawing.Drawing2D.GraphicsPath textPath = new System.Drawing.Drawing2D.GraphicsPath())
        {
            textPath.AddString(run.Text, font.ToDrawingFont().FontFamily, (int)font.ToDrawingFont().Style, emSize, default(PointF), new StringFormat());
            WebAlvetor.WordGlue4.Rendering.GraphicsPath converted = ColorConversion.FromGdiPath(textPath);
            GetPath().AddPath(converted);
        }
    }

    public void DrawImage(WebAlvetor.WordGlue4.Rendering.Bitmap image, WebAlvetor.WordGlue4.Rect rect)
    {
        GetPath().AddRect(rect);
    }

    public void PushClip(WebAlvetor.WordGlue4.Rect rect)
    {
    }

    public void PopClip()
    {
    }

    public void FrameStart(WebAlvetor.WordGlue4.Layout.Frame frame)
    {
    }

    public void FrameEnd(WebAlvetor.WordGlue4.Layout.Frame frame)
    {
    }
}

// writes a native library to disk and loads it
// ----------------------------------------------------------------------------

#if WG_DUPLICATE // FileInstaller: a copy of another part's class; the built copy stands elsewhere
internal static class FileInstaller
{
    private static bool BytesEqual(byte[] first, byte[] second)
    {
        if (first.Length != second.Length)
            return false;
        for (int i = 0; i < first.Length; i++)
            if (first[i] != second[i])
                return false;
        return true;
    }

    public static void EnsureFile(string name, byte[] content)
    {
        string path = Path.Combine(PlatformInfo.GetNativeFolder(), PlatformKeys.CombinedName);
        using (var mutex = new Mutex(false, ResourceStrings.GetString(-1833391408)))
        {
            try { mutex.WaitOne(); } catch (AbandonedMutexException) { }
            try
            {
            if (File.Exists(path))
            {
                using (new FileStream(path, FileMode.Open, FileAccess.Read))
                {
                    if (BytesEqual(File.ReadAllBytes(path), content))
                    {
                        if (NativeLoader.Load(path) == IntPtr.Zero)
                            throw new Exception(ResourceStrings.GetString(-1833391412) + name);
                        return;
                    }
                }
            }
            using (FileStream stream = new FileStream(path, FileMode.Create, FileAccess.ReadWrite))
            {
                stream.Write(content, 0, content.Length);
            }
            if (NativeLoader.Load(path) == IntPtr.Zero)
                throw new Exception(ResourceStrings.GetString(-1833391412) + name);
            }
            finally
            {
                mutex.ReleaseMutex();
            }
        }
    }
}
#endif

namespace BelnoNo.b2xtranslator.CommonTranslatorLib
{
	public abstract class AbstractOpenXmlMapping
	{
		protected System.Xml.XmlWriter _writer;
		protected System.Xml.XmlDocument _nodeFactory;

		public AbstractOpenXmlMapping(System.Xml.XmlWriter writer)
		{
			_writer = writer;
			_nodeFactory = new System.Xml.XmlDocument();
		}
	}

	public abstract class BinaryDocument : IVisitable
	{
		public abstract void Convert<T>(T mapping);

		protected BinaryDocument()
		{
		}
	}
}
namespace BelnoNo.b2xtranslator.DocFileFormat
{
	public class AnnotationOwnerList : List<string>
	{
		public AnnotationOwnerList(FileInformationBlock fib, BelnoNo.b2xtranslator.StructuredStorage.Reader.VirtualStream tableStream)
			: base()
		{
			tableStream.Seek((long)fib.fcGrpXstAtnOwners, SeekOrigin.Begin);

			while (tableStream.Position < fib.fcGrpXstAtnOwners + fib.lcbGrpXstAtnOwners)
			{
				this.Add( BelnoNo.b2xtranslator.Tools.Utils.ReadXst(tableStream) );
			}
		}
	}
	//--------------------------------------------------------
	/// <summary>
	/// Comment reference
	/// </summary>
	public class AnnotationReferenceDescriptor : ByteStructure
	{
		/// <summary>
		/// xstLastUtilzedUser (18 bytes):  a XST where the character count is stored in the first two bytes, followed by 2x9 bytes that contain the UTF16 character of the initials that we are interested in
		/// </summary>
		public string UserInitials;

		/// <summary>
		/// a one based index to the AUTHOR in STTBFRMARK to identify the author (comment creator) of this comment
		/// </summary>
		public ushort AuthorIndex;

		/// <summary>
		/// the index of the bookmark that indicates the referenced text
		/// </summary>
		public int BookmarkId;

		/// <summary>
		/// reads an AnnotationReferenceDescriptor from the _wordDocumentStream and looks up
		/// the user initials and the author index
		/// </summary>
		/// <param name="reader">the word document stream</param>
		/// <returns>the parsed AnnotationReferenceDescriptor</returns>
		public AnnotationReferenceDescriptor(BelnoNo.b2xtranslator.StructuredStorage.Reader.VirtualStreamReader reader, int length)
			: base(reader, length)
		{
			//user initials
			Int16 nLength = this._reader.ReadInt16();
			byte[] rgxchInitials = this._reader.ReadBytes(18);
			int cchInitials = Math.Max(0, Math.Min((int)nLength, rgxchInitials.Length / 2));
			UserInitials = Encoding.Unicode.GetString(rgxchInitials, 0, cchInitials * 2);

			//author index
			AuthorIndex = this._reader.ReadUInt16();

			//Ignore the unused values
			this._reader.ReadBytes(4);

			//bookmark index
			BookmarkId = this._reader.ReadInt32();
		}
	}
	//--------------------------------------------------------
	/// <summary>
	/// Comment extra data
	/// </summary>
	public class AnnotationReferenceDescriptorExtra : ByteStructure
	{

		/// <summary>
		/// the date when the comment was created
		/// </summary>
		public DateAndTime Date;

		/// <summary>
		/// the depth of the comment (1 is comment to main text, 2 is a reply to a comment, ...) A reply is always a child of the comment or reply above).
		/// </summary>
		public int CommentDepth;

		/// <summary>
		/// the offset of the parent comment in the array of comments
		/// </summary>
		public int ParentOffset;

		public AnnotationReferenceDescriptorExtra(BelnoNo.b2xtranslator.StructuredStorage.Reader.VirtualStreamReader reader, int length)
			: base(reader, length)
		{
			Date = new DateAndTime(_reader.ReadBytes(4));
			this._reader.ReadBytes(2);
			CommentDepth = this._reader.ReadInt32();
			ParentOffset = this._reader.ReadInt32();

			// Skip some unused bytes if possible
			if (length > 16)
				this._reader.ReadInt32();


		}
	}
	//--------------------------------------------------------
	public class AnnotationReferenceExtraTable : List<AnnotationReferenceDescriptorExtra>
	{
		public AnnotationReferenceExtraTable(FileInformationBlock fib, BelnoNo.b2xtranslator.StructuredStorage.Reader.VirtualStream tableStream)
			: base()
		{
			if (fib.nFib >= 0x0101)
			{
				// Seek to the beginning of the table
				tableStream.Seek((long)fib.fcAtrdExtra, System.IO.SeekOrigin.Begin);

				BelnoNo.b2xtranslator.StructuredStorage.Reader.VirtualStreamReader reader = new BelnoNo.b2xtranslator.StructuredStorage.Reader.VirtualStreamReader(tableStream);

				int count = (int)fib.lcbAtrdExtra / 18;
				for (int i = 0; i < count; i++)
				{
					this.Add(new AnnotationReferenceDescriptorExtra(reader, 18));
				}
			}
		}
	}
}
namespace BelnoNo.b2xtranslator.DocFileFormat
{
	public class AuthorTable : List<string>
	{
		public AuthorTable(FileInformationBlock fib, BelnoNo.b2xtranslator.StructuredStorage.Reader.VirtualStream tableStream)
			: base()
		{
			int i = 8; //author list is startet after the first 8 bytes
			byte[] buffer = new byte[2];
			StringBuilder name = new StringBuilder();

			for (; i < fib.lcbSttbfRMark; i += 2)
			{
				tableStream.Read(buffer, 0, 2, fib.fcSttbfRMark + i);

				char c = Encoding.Unicode.GetString(buffer).ToCharArray()[0];
				if (c < 0x20)
				{
					this.Add(name.ToString());
					name = new StringBuilder();
				}
				else
				{
					name.Append(c);
				}
			}

			this.Add(name.ToString());
		}
	}
}
