using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using BelnoNo.b2xtranslator.StructuredStorage.Reader;
using BelnoNo.b2xtranslator.StructuredStorage.Writer;
using BelnoNo.b2xtranslator.StructuredStorage.Common;
using BelnoNo.b2xtranslator.OfficeDrawing;
using BelnoNo.b2xtranslator.DocFileFormat;
using BelnoNo.b2xtranslator.Tools;
using BelnoNo.b2xtranslator.OpenXmlLib.WordprocessingML;
using BelnoNo.b2xtranslator.WordprocessingMLMapping;
using WebAlvetor.WordGlue4;
using WebAlvetor.WordGlue4.Rendering;
using WebAlvetor.WordGlue4.Layout;

internal sealed class DirectoryTree
{
    private SectorChain fat;
    private CompoundDocument header;
    private SectorReader stream;
    private List<uint> sectors;
    private List<DirectoryEntry> entries = new List<DirectoryEntry>();
    internal DirectoryTree(SectorChain fatTable, CompoundDocument headerReader, SectorReader storageStream)
    {
        fat = fatTable;
        header = headerReader;
        stream = storageStream;
        ReadDirectory(header.GetFirstDirectorySector());
    }
    private void ReadDirectory(uint startSector)
    {
        // A nonzero header value is passed straight to FollowChain. Zero falls back to the stream length
        // over the sector size, rounded up: 5000 bytes with 512-byte sectors gives 10.
        if (header.GetReservedField() > 0u)
        {
            sectors = fat.FollowChain(startSector, (ulong)header.GetReservedField(), StringTable.dtg(-1933031935));
        }
        else
        {
            sectors = fat.FollowChain(startSector, (ulong)System.Math.Ceiling((double)stream.GetStreamLength() / (double)header.GetSectorSize()), StringTable.dtg(-1933031935), true);
        }
        ReadEntry(0u, string.Empty);
    }
    private void ReadEntry(uint sid, string path)
    {
        var targetEntry = CreateEntry(sid, path);
        uint leftSid = targetEntry.LeftSiblingSid;
        uint rightSid = targetEntry.RightSiblingSid;
        uint childSid = targetEntry.ChildSiblingSid;
        // The entry is read before this check. A sid seen twice means the sibling/child links form
        // a loop, and recursing would never end.
        if (entries.Exists((DirectoryEntry entry) => entry.Sid == targetEntry.Sid))
        {
            throw new ChainCycleDetectedException(StringTable.dtg(-1933031887));
        }
        entries.Add(targetEntry);
        // uint.MaxValue marks "no link". The visit is pre-order (entry, left, right, child), which
        // is the order of entries and of every list built from it.
        if (leftSid != uint.MaxValue)
        {
            ReadEntry(leftSid, path);
        }
        if (rightSid != uint.MaxValue)
        {
            ReadEntry(rightSid, path);
        }
        if (childSid != uint.MaxValue)
        {
            // The root (sid 0) adds no name, so its children get just the separator after the
            // current path.
            ReadEntry(childSid, path + ((sid == 0u) ? string.Empty : targetEntry.Name) + StringTable.dtg(-1933039262));
        }
    }
    private DirectoryEntry CreateEntry(uint sid, string path)
    {
        SeekToEntry(sid);
        return new DirectoryEntry(header, stream, sid, path);
    }
    private void SeekToEntry(uint sid)
    {
        // Directory entries are 128 bytes each. With 512-byte sectors, sid 5 is byte 640: sector index 1,
        // offset 128 within it.
        int sectorIndex = (int)(sid * 128u) / header.GetSectorSize();
        // A product above int.MaxValue turns negative after the cast and is rejected. An index
        // past the end of sectors throws from the list indexer.
        if (sectorIndex < 0)
        {
            throw new ArgumentOutOfRangeException();
        }
        stream.SeekSectorOffset(sectors[sectorIndex], sid * 128u % header.GetSectorSize());
    }
    internal DirectoryEntry FindEntry(string searchValue)
    {
        if (searchValue.Length < 1)
        {
            return null;
        }
        // A leading backslash selects a match on the full Path, otherwise on Name. Find returns
        // the first in pre-order, so a name repeated in different storages yields the earliest one
        // read. An empty string returns null.
        if (searchValue[0] == '\\')
        {
            return entries.Find((DirectoryEntry entry) => entry.Path == searchValue);
        }
        return entries.Find((DirectoryEntry entry) => entry.Name == searchValue);
    }
    internal DirectoryEntry FindEntry(uint targetSid)
    {
        return entries.Find((DirectoryEntry entry) => entry.Sid == targetSid);
    }
    internal uint GetStartSector()
    {
        // Sid 0 is added first during construction, so these read the root entry's values.
        DirectoryEntry directoryEntry = FindEntry(0u);
        if (directoryEntry == null)
        {
            throw new StreamNotFoundException(StringTable.dtg(-1933031894));
        }
        return directoryEntry.StartSector;
    }
    internal ulong GetStreamSize()
    {
        DirectoryEntry directoryEntry = FindEntry(0u);
        if (directoryEntry == null)
        {
            throw new StreamNotFoundException(StringTable.dtg(-1933031894));
        }
        return directoryEntry.SizeOfStream;
    }
    internal ReadOnlyCollection<string> GetEntryNames()
    {
        List<string> list = new List<string>();
        foreach (DirectoryEntry item in entries)
        {
            list.Add(item.Name);
        }
        return new ReadOnlyCollection<string>(list);
    }
    internal ReadOnlyCollection<string> GetEntryPaths()
    {
        List<string> list = new List<string>();
        foreach (DirectoryEntry item in entries)
        {
            list.Add(item.Path);
        }
        return new ReadOnlyCollection<string>(list);
    }
    internal ReadOnlyCollection<string> GetStreamNames()
    {
        List<string> list = new List<string>();
        foreach (DirectoryEntry item in entries)
        {
            if (item.Type == DirectoryEntryType.STGTY_STREAM)
            {
                list.Add(item.Name);
            }
        }
        return new ReadOnlyCollection<string>(list);
    }
    internal ReadOnlyCollection<string> GetStreamPaths()
    {
        List<string> list = new List<string>();
        foreach (DirectoryEntry item in entries)
        {
            if (item.Type == DirectoryEntryType.STGTY_STREAM)
            {
                list.Add(item.Path);
            }
        }
        return new ReadOnlyCollection<string>(list);
    }
    /// <summary>
    /// A read-only view over the live list, not a copy.
    /// </summary>
    internal ReadOnlyCollection<DirectoryEntry> GetEntries()
    {
        return new ReadOnlyCollection<DirectoryEntry>(entries);
    }
    internal ReadOnlyCollection<DirectoryEntry> GetStreamEntries()
    {
        return new ReadOnlyCollection<DirectoryEntry>(entries.FindAll((DirectoryEntry entry) => entry.Type == DirectoryEntryType.STGTY_STREAM));
    }
}

internal sealed class StreamDirectoryEntry : BaseDirectoryEntry
{
    private Stream stream;
    internal StreamDirectoryEntry(string name, Stream content, CompoundFileWriter parent)
        : base(name, parent)
    {
        stream = content;
        base.Type = DirectoryEntryType.STGTY_STREAM;
    }
    internal override void WriteContents()
    {
        StreamBlockWriter sectorWriter = null;
        // Streams of at least the mini-stream cutoff go into sectors through the FAT, shorter ones
        // into the root's mini stream through the mini FAT.
        sectorWriter = ((stream.Length >= (long)GetContext().GetHeader().GetMiniStreamCutoff()) ? new StreamBlockWriter(stream, GetContext().GetFat(), GetContext().GetHeader().GetSectorSize(), GetContext().GetScratchStreamOne()) : new StreamBlockWriter(stream, GetContext().GetMiniFat(), GetContext().GetHeader().GetMiniSectorSize(), GetContext().GetRootEntry().fsk()));
        // Must run before GetCurrentId and GetLength are read, since they report the start sector and size of
        // what was written.
        sectorWriter.WriteBlocks();
        base.StartSector = sectorWriter.GetCurrentId();
        base.SizeOfStream = sectorWriter.GetLength();
    }
}

#if WG_DUPLICATE // TextRun: a copy of another part's class; the built copy stands elsewhere
/// <summary>
/// Text and values are shared arrays; start and length select this run's slice of both.
/// </summary>
internal sealed class TextRun
{
    private double width;
    public readonly BreakKind Layout;
    private int leftPadding;
    private int rightPadding;
    private string text;
    private double[] values;
    private int start;
    private int length;
    private TextRun()
    {
    }
    public TextRun(string text, double[] values, int start, int length, double width)
    {
        this.text = text;
        this.values = values;
        this.start = start;
        this.length = length;
        SetWidth(width);
    }
    public string GetText()
    {
        return text.Substring(start, length);
    }
    public string GetPaddedText()
    {
        return new string(' ', GetLeftPadding()) + GetText() + new string(' ', GetRightPadding());
    }
    /// <summary>
    /// Returns a copy, so changing the result leaves the run untouched.
    /// </summary>
    public double[] GetValues()
    {
        double[] array = new double[length];
        Array.Copy(values, start, array, 0, length);
        return array;
    }
    public double GetWidth()
    {
        return width;
    }
    private void SetWidth(double value)
    {
        width = value;
    }
    public int GetLeftPadding()
    {
        return leftPadding;
    }
    public void SetLeftPadding(int value)
    {
        leftPadding = value;
    }
    public int GetRightPadding()
    {
        return rightPadding;
    }
    public void SetRightPadding(int value)
    {
        rightPadding = value;
    }
    /// <summary>
    /// Changes the shared values array in place and grows width by length × amount: 4 values with
    /// amount 0.5 add 2. Padding is not counted in width.
    /// </summary>
    public void AddToValues(double amount)
    {
        for (int i = 0; i < length; i++)
        {
            values[i + start] += amount;
        }
        SetWidth(GetWidth() + (double)length * amount);
    }
}
#endif

#if WG_DUPLICATE // TextboxShapeType: a copy of another part's class; the built copy stands elsewhere
[OfficeShapeType(130u)]
internal sealed class TextboxShapeType : BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes.ShapeType
{
    public TextboxShapeType()
    {
        base.ShapeConcentricFill = true;
        base.Joins = BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes.ShapeType.JoinStyle.miter;
        base.Path = StringTable.dtg(-1932993379);
        base.ConnectorLocations = StringTable.dtg(-1932992637);
        base.TextboxRectangle = StringTable.dtg(-1932992939);
    }
}
#endif

#if WG_DUPLICATE // ConcentricShapeType: a copy of another part's class; the built copy stands elsewhere
[OfficeShapeType(135u)]
internal sealed class ConcentricShapeType : BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes.ShapeType
{
    public ConcentricShapeType()
    {
        base.ShapeConcentricFill = true;
        base.Joins = BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes.ShapeType.JoinStyle.miter;
        base.Path = StringTable.dtg(-1932999215);
        base.ConnectorLocations = StringTable.dtg(-1933002159);
        base.TextboxRectangle = StringTable.dtg(-1932999185);
    }
}
#endif

#if WG_DUPLICATE // FormulaShapeType: a copy of another part's class; the built copy stands elsewhere
[OfficeShapeType(91u)]
internal sealed class FormulaShapeType : BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes.ShapeType
{
    public FormulaShapeType()
    {
        base.ShapeConcentricFill = false;
        base.Joins = BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes.ShapeType.JoinStyle.miter;
        base.Path = StringTable.dtg(-1933009566);
        base.Formulas = new List<string>();
        base.Formulas.Add(StringTable.dtg(-1933009448));
        base.Formulas.Add(StringTable.dtg(-1933009462));
        base.Formulas.Add(StringTable.dtg(-1933009412));
        base.Formulas.Add(StringTable.dtg(-1933009514));
        base.Formulas.Add(StringTable.dtg(-1933009533));
        base.Formulas.Add(StringTable.dtg(-1933009480));
        base.Formulas.Add(StringTable.dtg(-1933009835));
        base.Formulas.Add(StringTable.dtg(-1933009841));
        base.Formulas.Add(StringTable.dtg(-1933009800));
        base.AdjustmentValues = StringTable.dtg(-1933009898);
        base.ConnectorLocations = StringTable.dtg(-1933009905);
        base.ConnectorAngles = StringTable.dtg(-1933009705);
        base.TextboxRectangle = StringTable.dtg(-1933009723);
        base.Handles = new List<BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes.ShapeType.Handle>();
        BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes.ShapeType.Handle handle = new BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes.ShapeType.Handle();
        handle.position = StringTable.dtg(-1933016703);
        handle.xrange = StringTable.dtg(-1933009681);
        handle.yrange = StringTable.dtg(-1933009763);
        base.Handles.Add(handle);
    }
}
#endif

#if WG_DUPLICATE // ImageCropper: a copy of another part's class; the built copy stands elsewhere
internal sealed class ImageCropper : IBlockVisitor
{
    private double left;
    private double right;
    private double top;
    private double bottom;
    public ImageCropper()
    {
    }
    public static ImageCropper Create(double left, double top, double right, double bottom)
    {
        return new ImageCropper
        {
            left = left,
            top = top,
            right = right,
            bottom = bottom
        };
    }
    public void Visit(RequestArgs args)
    {
        Bitmap bitmap = args.bzs().css();
        if (bitmap == null)
        {
            return;
        }
        // Margins are fractions of the bitmap size. Width 200 with left 0.1 and right 0.2 gives x
        // 20, width 140. Convert.ToInt32 rounds halves to even.
        Rectangle source = new Rectangle(Convert.ToInt32((double)bitmap.Width * left), Convert.ToInt32((double)bitmap.Height * top), Convert.ToInt32((double)bitmap.Width * (1.0 - left - right)), Convert.ToInt32((double)bitmap.Height * (1.0 - top - bottom)));
        // ajr may change source through the ref, so the zero-area test below uses its adjusted
        // value.
        bw.ajr(bitmap, ref source);
        bool flag = source.Width * source.Height == 0;
        // A zero-area crop is passed on as a null image rather than an empty bitmap.
        args.bzv(flag ? null : bitmap.Clone(source, bitmap.PixelFormat), args.bzs().csu());
    }
}
#endif

internal sealed class FooterItem : DrawingNode
{
    private List<TextBlock> blocks;
    private Graphics graphics;
    public FooterItem(Graphics graphics, ChartDataReader owner, Rect bounds, Rect area, Dictionary<string, WebAlvetor.WordGlue4.Rendering.Font> fonts)
        : base(bounds, owner)
    {
        SetBlocks(owner.BuildTextBoxes(bounds, area));
        SetGraphics(graphics);
    }
    private List<TextBlock> GetBlocks()
    {
        return blocks;
    }
    private void SetBlocks(List<TextBlock> value)
    {
        blocks = value;
    }
    private Graphics GetGraphics()
    {
        return graphics;
    }
    private void SetGraphics(Graphics value)
    {
        graphics = value;
    }
    /// <summary>
    /// With no blocks nothing is drawn. Otherwise each block is rebuilt from its own parts on every
    /// render before being measured and drawn.
    /// </summary>
    public override void Draw(IRenderingContext context)
    {
        if (GetBlocks() == null)
        {
            return;
        }
        for (int i = 0; i < GetBlocks().Count; i++)
        {
            GetBlocks()[i] = new TextBlock(GetBlocks()[i].GetText(), ChartRenderer.ToPixelRect(GetBlocks()[i].GetBounds()), GetBlocks()[i].GetFont());
            GetBlocks()[i].Layout(GetGraphics());
            GetBlocks()[i].DrawAligned(context, GetGraphics(), StringTable.dtg(-1932949899), StringTable.dtg(-1933028260));
        }
    }
}

#if WG_DUPLICATE // EvalResult: a copy of another part's class; the built copy stands elsewhere
internal sealed class EvalResult
{
    public ResultStatus kind;
    public string text;
    public Frame frame;
    public CascadingStyleStore styleStore;
    private EvalResult()
    {
    }
    public int? AsInt()
    {
        int result;
        // The two table strings are matched whatever the kind, so a Text result equal to one of
        // them still converts. Parsing uses the current culture.
        if (this.kind == ResultStatus.Value && int.TryParse(this.text, out result))
        {
            return new int?(result);
        }
        if (string.Equals(this.text, StringTable.dtg(-1932937529), StringComparison.InvariantCultureIgnoreCase))
        {
            return new int?(1);
        }
        if (string.Equals(this.text, StringTable.dtg(-1932937524), StringComparison.InvariantCultureIgnoreCase))
        {
            return new int?(0);
        }
        return null;
    }
    public bool? AsBool()
    {
        // Unlike AsInt and AsDouble, non-Value kinds never convert here.
        if (this.kind != ResultStatus.Value)
        {
            return null;
        }
        if (string.Equals(this.text, StringTable.dtg(-1932937529), StringComparison.InvariantCultureIgnoreCase))
        {
            return new bool?(true);
        }
        if (string.Equals(this.text, StringTable.dtg(-1932937524), StringComparison.InvariantCultureIgnoreCase))
        {
            return new bool?(false);
        }
        // Any other integer maps by nonzero: "2" is true, "0" is false.
        int? num = this.AsInt();
        if (num == null)
        {
            return null;
        }
        return new bool?(num.Value != 0);
    }
    public double? AsDouble()
    {
        double result;
        if (this.kind == ResultStatus.Value && double.TryParse(this.text, out result))
        {
            return new double?(result);
        }
        if (string.Equals(this.text, StringTable.dtg(-1932937529), StringComparison.InvariantCultureIgnoreCase))
        {
            return new double?(1.0);
        }
        if (string.Equals(this.text, StringTable.dtg(-1932937524), StringComparison.InvariantCultureIgnoreCase))
        {
            return new double?(0.0);
        }
        return null;
    }
    public static EvalResult CreateEmpty()
    {
        return new EvalResult
        {
            kind = ResultStatus.Empty
        };
    }
    public static EvalResult CreateMissing()
    {
        return new EvalResult
        {
            kind = ResultStatus.Missing
        };
    }
    /// <summary>
    /// Without a value the result is Missing, not Empty.
    /// </summary>
    public static EvalResult FromValue(ReflowContext context)
    {
        return EvalResult.CreateMissing();
    }
    public static EvalResult FromValue(ReflowContext context, string value)
    {
        return new EvalResult
        {
            kind = ResultStatus.Value,
            text = NumberFormatting.dxe(context, value)
        };
    }
    public static EvalResult FromValue(ReflowContext context, int value)
    {
        return new EvalResult
        {
            kind = ResultStatus.Value,
            text = NumberFormatting.dxe(context, value)
        };
    }
    public static EvalResult FromValue(ReflowContext context, double value)
    {
        return new EvalResult
        {
            kind = ResultStatus.Value,
            text = NumberFormatting.dxe(context, value)
        };
    }
    public static EvalResult FromValue(ReflowContext context, bool value)
    {
        return new EvalResult
        {
            kind = ResultStatus.Value,
            text = NumberFormatting.dxe(context, value ? StringTable.dtg(-1932937529) : StringTable.dtg(-1932937524))
        };
    }
    public static EvalResult FromValue(ReflowContext context, DateTime value)
    {
        return new EvalResult
        {
            kind = ResultStatus.Value,
            text = NumberFormatting.dxe(context, value)
        };
    }
    public static EvalResult FromText(string value)
    {
        return new EvalResult
        {
            kind = ResultStatus.Text,
            text = value
        };
    }
    public static EvalResult FromFrame(Frame value)
    {
        return new EvalResult
        {
            kind = ResultStatus.Frame,
            frame = value
        };
    }
    /// <summary>
    /// The value is dropped; unsupported input always yields Empty.
    /// </summary>
    public static EvalResult FromUnsupported(ReflowContext context, string value)
    {
        return EvalResult.CreateEmpty();
    }
}
#endif

#if WG_DUPLICATE // DocumentLoader: a copy of another part's class; the built copy stands elsewhere
internal sealed class DocumentLoader
{
    private string warnings;
    private DateTime deadline = DateTime.MaxValue;
    private DocumentLoader()
    {
    }
    public static DocumentLoader Open()
    {
        return DocumentLoader.Open(DateTime.MaxValue);
    }
    public static DocumentLoader Open(DateTime deadline)
    {
        // Returns null off Windows, so callers must check the result.
        if (PlatformInfo.GetPlatform() != PlatformKind.Windows)
        {
            return null;
        }
        // Code-page encodings need a registered provider on .NET. 1252 is fetched right away so a
        // failed registration throws here rather than during conversion.
        Encoding.RegisterProvider((EncodingProvider)ud.ejy);
        Encoding.GetEncoding(1252);
        DocumentLoader loader = new DocumentLoader();
        loader.SetDeadline(deadline);
        return loader;
    }
    public DateTime GetDeadline()
    {
        return deadline;
    }
    public void SetDeadline(DateTime value)
    {
        deadline = value;
    }
    public string GetWarnings()
    {
        return warnings;
    }
    public void SetWarnings(string value)
    {
        warnings = value;
    }
    public void ConvertFile(string inputPath, string outputPath)
    {
        System.Threading.Thread thread = null;
        try
        {
            SetWarnings(null);
            using (StructuredStorageReader structuredStorageReader = new StructuredStorageReader(inputPath))
            {
                HashSet<string> hashSet = new HashSet<string>(structuredStorageReader.FullNameOfAllStreamEntries);
                // A file holding the first stream name without the second is rejected before any
                // conversion work starts.
                if (hashSet.Contains(StringTable.dtg(-1932960900)) && !hashSet.Contains(StringTable.dtg(-1932961002)))
                {
                    throw new NotImplementedException(StringTable.dtg(-1932961022));
                }
                WordDocument wordDocument = new WordDocument(structuredStorageReader);
                WordprocessingDocument outputDocument = WordprocessingDocument.Create(outputPath, Converter.DetectOutputType(wordDocument));
                Exception error = null;
                // Conversion runs on its own thread only so the deadline can be enforced with
                // Join; the caller blocks either way.
                thread = new System.Threading.Thread(delegate ()
                {
                    RunConversion(wordDocument, outputDocument, ref error);
                });
                // Clears anything already stored under this thread before it starts, so
                // GetWarnings returns only this run's warnings.
                DebugX.ClearWarnings(thread);
                thread.Start();
                // The worker is given only the time left until the deadline, measured against
                // DateTime.Now, so the deadline must be local time. The wait is clamped to
                // 0..int.MaxValue ms; a past deadline gives 0, and DateTime.MaxValue gives about
                // 24.8 days.
                double num = this.GetDeadline().Subtract(DateTime.Now).TotalMilliseconds;
                int millisecondsTimeout = Math.Max(0, (int)Math.Min(num, 2147483647.0));
                if (!thread.Join(millisecondsTimeout))
                {
                    // On timeout these two are nulled so the still-running worker fails on its
                    // next access to them, then it gets 15 more seconds to stop.
                    wordDocument.PieceTable = null;
                    wordDocument.DataStream = null;
                    if (!thread.Join(new TimeSpan(0, 0, 15)))
                    {
                        try
                        {
                            // Thread.Abort throws PlatformNotSupportedException on .NET Core and
                            // later, so here it is swallowed and the worker may keep running after
                            // the TimeoutException.
                            thread.Abort();
                        }
                        catch (PlatformNotSupportedException)
                        {
                        }
                    }
                    throw new TimeoutException();
                }
                // A worker failure is rethrown here, inside the try, so the general catch below
                // wraps it like any other error.
                if (error != null)
                {
                    throw error;
                }
            }
        }
        catch (TimeoutException)
        {
            throw;
        }
        catch (MagicNumberException ex)
        {
            throw new FileFormatException(EqualityHelper.emx(EqualityHelper.emy(inputPath)), ex);
        }
        catch (Exception ex2)
        {
            if (EqualityHelper.emy(inputPath).Length == 0)
            {
                throw new FileFormatException(StringTable.dtg(-1932961343), ex2);
            }
            throw new Exception(StringTable.dtg(-1932960802), ex2);
        }
        finally
        {
            // Runs on success and failure alike. Warnings are kept per thread and cleared after
            // reading. thread is still null if opening or parsing failed before it was created.
            SetWarnings(DebugX.GetWarnings(thread));
            DebugX.ClearWarnings(thread);
        }
    }

    /// <summary>
    /// Exceptions are caught and handed back through error because an unhandled exception on a
    /// worker thread ends the process.
    /// </summary>
    private static void RunConversion(WordDocument wordDocument, WordprocessingDocument outputDocument, ref Exception error)
    {
        try
        {
            Converter.Convert(wordDocument, outputDocument);
        }
        catch (Exception ex)
        {
            error = ex;
        }
    }
}
#endif

#if WG_DUPLICATE // CharEscaper: a copy of another part's class; the built copy stands elsewhere
internal static class CharEscaper
{
    private static readonly uint[] escapedChars = new uint[]
    {
        37u,
        92u
    };
    /// <summary>
    /// Each listed code is replaced by its formatted form, in array order. Unescape walks the same
    /// order to reverse it.
    /// </summary>
    internal static string Escape(string value)
    {
        string text = value;
        uint[] array = CharEscaper.escapedChars;
        for (int i = 0; i < array.Length; i++)
        {
            uint num = array[i];
            text = text.Replace(new string((char)num, 1), string.Format(CultureInfo.InvariantCulture, StringTable.dtg(-1933032212), num));
        }
        return text;
    }
    internal static string Unescape(string value)
    {
        string text = value;
        uint[] array = CharEscaper.escapedChars;
        for (int i = 0; i < array.Length; i++)
        {
            uint num = array[i];
            text = text.Replace(string.Format(StringTable.dtg(-1933032212), num), new string((char)num, 1));
        }
        return text;
    }
}
#endif

#if WG_DUPLICATE // LayoutContext2: a copy of another part's class; the built copy stands elsewhere
internal sealed class LayoutContext2 : IDisposable
{
    public WrapLayer pageState;
    public WebAlvetor.WordGlue4.Size pageSize;
    public readonly RenderSession document;
    public readonly Options options;
    public int depth = 1;
    private List<KeyValuePair<Frame, me>> framePairs = new List<KeyValuePair<Frame, me>>();
    public readonly Stack<List<ParagraphFrame>> paragraphStacks = new Stack<List<ParagraphFrame>>();
    public readonly uj layoutState = new uj();
    public LayoutContext2(RenderSession session, Options layoutOptions)
    {
        // Starts with one empty list so the stack is not empty before the first push; depth
        // likewise starts at 1.
        paragraphStacks.Push(new List<ParagraphFrame>());
        document = session;
        options = layoutOptions;
        layoutState.elp = session.Writer;
    }
    public List<KeyValuePair<Frame, me>> GetFramePairs()
    {
        return framePairs;
    }
    public void SetFramePairs(List<KeyValuePair<Frame, me>> value)
    {
        framePairs = value;
    }
    /// <summary>
    /// Only layoutState is disposed; session and options are not.
    /// </summary>
    public void Dispose()
    {
        layoutState.Dispose();
    }
}
#endif
