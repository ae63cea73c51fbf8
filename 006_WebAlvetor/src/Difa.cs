using BelnoNo.b2xtranslator.OfficeDrawing;
using BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes;
using BelnoNo.b2xtranslator.ZipUtils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

#if WG_DUPLICATE // ShapeDefinition55: a copy of another part's class; the built copy stands elsewhere
/// <summary>
/// Each handle and formula string is read from the resource table, and the formulas keep their
/// listed order.
/// </summary>
[OfficeShapeType(55)]
internal sealed class ShapeDefinition55 : BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes.ShapeType
{
	public ShapeDefinition55()
	{
		ShapeConcentricFill = false;
		Joins = BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes.ShapeType.JoinStyle.miter;
		Path = ResourceStrings.GetString(-1833335882);
		Formulas = new System.Collections.Generic.List<string>();
		Formulas.Add(ResourceStrings.GetString(-1833332224));
		Formulas.Add(ResourceStrings.GetString(-1833336757));
		Formulas.Add(ResourceStrings.GetString(-1833333693));
		AdjustmentValues = ResourceStrings.GetString(-1833336706);
		ConnectorLocations = ResourceStrings.GetString(-1833336726);
		ConnectorAngles = ResourceStrings.GetString(-1833336779);
		TextboxRectangle = ResourceStrings.GetString(-1833336794);
		Handles = new System.Collections.Generic.List<BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes.ShapeType.Handle>();
		BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes.ShapeType.Handle a = new BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes.ShapeType.Handle();
		a.position = ResourceStrings.GetString(-1833333354);
		a.xrange = ResourceStrings.GetString(-1833336580);
		Handles.Add(a);
	}
}
#endif

internal sealed class SectorChainStream : SectorChain
{
	#region Fields
	private const uint EndOfChain = 0xFFFFFFFE;
	private SectorChainReader chainReader;
	private uint startSector;
	private ulong streamSize;
	private List<uint> miniFatSectors = new List<uint>();
	private List<uint> streamSectors = new List<uint>();
	#endregion
	#region Constructor
	/// <summary>
	/// Constructor for a stream mapping
	/// </summary>
	/// <param name="chainReader">The reader following the sector chains.</param>
	/// <param name="document">The container file.</param>
	/// <param name="reader">The reader providing low-level access to the structures.</param>
	/// <param name="startSector">The first sector of the user stream</param>
	/// <param name="streamSize">The size of the user stream</param>
	internal SectorChainStream(SectorChainReader chainReader, CompoundDocument document, SectorReader reader, uint startSector, ulong streamSize)
	: base(document, reader)
	{
		this.chainReader = chainReader;
		this.startSector = startSector;
		this.streamSize = streamSize;
		// Runs after the fields are set because the chain reads use startSector and streamSize.
		InitializeMapping();
	}
	#endregion
	#region IStreamMapping Members
	/// <summary>
	/// Size of a sector in bytes.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	internal override ushort GetSectorShift()
	{
		return document.GetMiniSectorSize();
	}
	/// <summary>
	/// Performs the mapping of a stream to the container's byte array.
	/// </summary>
	/// <param name="streamOffset">Offset to map in the stream.</param>
	/// <param name="length">Number of bytes to map.</param>
	/// <returns>Offset to the container's byte array.</returns>
	internal override long MapPosition(long streamOffset, long length)
	{
		int sectorIndex = (int)(streamOffset * document.GetMiniSectorSize() / chainReader.GetSectorShift());
		int sectorOffset = (int)(streamOffset * document.GetMiniSectorSize() % chainReader.GetSectorShift());
		// Negative lengths are rejected before any sector is looked up.
		if (length < 0)
		{
			throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1833348525));
		}
		return reader.SeekSectorOffset(streamSectors[sectorIndex], sectorOffset + length);
	}
	#endregion
	#region Protected Members
	protected override uint NextSector(uint currentSector)
	{
		// Get the mini stream block the chain block points to.
		uint bl = miniFatSectors[(int)(currentSector / sectorSize)];
		// Calculate the mini stream offset
		reader.SeekSectorOffset(bl, 4 * ((int)currentSector % sectorSize));
		// Get the StreamOffset value from the mini stream
		return reader.ReadUInt32();
	}
	#endregion
	#region Private Members
	/// <summary>
	/// Creates a ministream mapping for this stream.
	/// </summary>
	private void InitializeMapping()
	{
		// Validation must come last because it checks both lists these two calls fill.
		ReadMiniFatChain();
		ReadStreamChain();
		ValidateChains();
	}
	/// <summary>
	/// Follows the FAT chain to get the mini FAT's block indexes.
	/// </summary>
	private void ReadMiniFatChain()
	{
		// check if there is a mini FAT at all
		if (document.GetFirstMiniFatSector() == EndOfChain || document.GetMiniFatSectorCount() == 0)
		{
			// no mapping needed
			return;
		}

		miniFatSectors = chainReader.FollowChain(document.GetFirstMiniFatSector(), document.GetMiniFatSectorCount(), ResourceStrings.GetString(-1833348516));
	}
	/// <summary>
	/// Follows the mini FAT chain to get the stream's block indexes.
	/// </summary>
	private void ReadStreamChain()
	{
		// An empty stream needs no mapping.
		if (startSector == EndOfChain)
		{
			return;
		}

		// The sector count is rounded up, because a partly used last sector still belongs to the
		// chain.
		streamSectors = chainReader.FollowChain(startSector, (ulong)Math.Ceiling(((double)streamSize) / document.GetSectorSize()), ResourceStrings.GetString(-1833348534));
	}
	/// <summary>
	/// Prepare mapping of a stream based on the mini stream.
	/// </summary>
	private void ValidateChains()
	{
		// Check that the array's size match their definition
		if (miniFatSectors.Count != document.GetMiniFatSectorCount())
		{
			throw new BelnoNo.b2xtranslator.StructuredStorage.Common.ChainSizeMismatchException(ResourceStrings.GetString(-1833348516));
		}
		// Same rounded-up count as in ReadStreamChain, e.g. 1000 bytes with 512-byte sectors gives
		// 2. An empty stream with size 0 expects 0 sectors, so it passes.
		if (streamSectors.Count != Math.Ceiling(((double)streamSize) / document.GetSectorSize()))
		{
			throw new BelnoNo.b2xtranslator.StructuredStorage.Common.ChainSizeMismatchException(ResourceStrings.GetString(-1833348534));
		}
	}
	#endregion
}

internal sealed class LayerInfo
{
	public OffsetBase Entry;

	public LayerInfo()
	{
	}

	public void AppendEntry(FilterChain chain)
	{
		// When no entry is set, the chain gets no offset filter.
		if (Entry != null)
		{
			chain.filters.Add(new ShapeOffset(Entry.OffsetX, Entry.OffsetY));
		}
	}
}

#if WG_DUPLICATE // ShapeDefinition94: a copy of another part's class; the built copy stands elsewhere
[OfficeShapeType(94)]
internal sealed class ShapeDefinition94 : BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes.ShapeType
{
	public ShapeDefinition94()
	{
		ShapeConcentricFill = false;
		Joins = BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes.ShapeType.JoinStyle.miter;
		Path = ResourceStrings.GetString(-1833307629);
		Formulas = new System.Collections.Generic.List<string>();
		Formulas.Add(ResourceStrings.GetString(-1833332224));
		Formulas.Add(ResourceStrings.GetString(-1833332209));
		Formulas.Add(ResourceStrings.GetString(-1833328548));
		Formulas.Add(ResourceStrings.GetString(-1833328526));
		Formulas.Add(ResourceStrings.GetString(-1833334227));
		Formulas.Add(ResourceStrings.GetString(-1833328535));
		Formulas.Add(ResourceStrings.GetString(-1833328610));
		AdjustmentValues = ResourceStrings.GetString(-1833328587);
		ConnectorLocations = ResourceStrings.GetString(-1833307603);
		ConnectorAngles = ResourceStrings.GetString(-1833336779);
		TextboxRectangle = ResourceStrings.GetString(-1833307404);
		Handles = new System.Collections.Generic.List<BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes.ShapeType.Handle>();
		BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes.ShapeType.Handle a = new BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes.ShapeType.Handle();
		a.position = ResourceStrings.GetString(-1833332089);
		a.xrange = ResourceStrings.GetString(-1833336580);
		a.yrange = ResourceStrings.GetString(-1833333957);
		Handles.Add(a);
	}
}
#endif

#if WG_DUPLICATE // ShadowEffect: a copy of another part's class; the built copy stands elsewhere
internal sealed class ShadowEffect : NodeVisitorBase
{
	private double left;
	private double right;
	private double top;
	private double bottom;

	#region Constructor
	public ShadowEffect()
	{
	}

	public static ShadowEffect Create(double left, double top, double right, double bottom)
	{
		return new ShadowEffect()
			{
				left = left,
				top = top,
				right = right,
				bottom = bottom,
			};
	}
	#endregion

	public void Apply(Node cropPart)
	{
		System.Drawing.Bitmap image = cropPart.dlo().fgn();

		// Without an image the part is left unchanged.
		if (image == null)
			return;

		// Each margin is a fraction of the image size. For example, a width of 200 with left 0.1
		// and right 0.2 gives x 20 and width 140. Convert.ToInt32 rounds halves to even.
		System.Drawing.Rectangle cropRect = new System.Drawing.Rectangle(Convert.ToInt32(image.Width * left),
											 Convert.ToInt32(image.Height * top),
											 Convert.ToInt32(image.Width * (1 - left - right)),
											 Convert.ToInt32(image.Height * (1 - top - bottom)));

		BitmapConverter.ClipRectangle(image, ref cropRect);

		// The product is zero when either side is zero. The part then gets a null image, and no
		// zero-size clone is attempted.
		bool isEmpty = cropRect.Width * cropRect.Height == 0;

		cropPart.dls(isEmpty ? null : image.Clone(cropRect, image.PixelFormat), cropPart.dlo().fgp());
	}
}
#endif

#if WG_DUPLICATE // ShapeDefinition99: a copy of another part's class; the built copy stands elsewhere
[OfficeShapeType(99)]
internal sealed class ShapeDefinition99 : BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes.ShapeType
{
	public ShapeDefinition99()
	{
		ShapeConcentricFill = false;
		Joins = BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes.ShapeType.JoinStyle.miter;
		Path = ResourceStrings.GetString(-1833336598);
		Formulas = new System.Collections.Generic.List<string>();
		Formulas.Add(ResourceStrings.GetString(-1833332209));
		Formulas.Add(ResourceStrings.GetString(-1833332224));
		Formulas.Add(ResourceStrings.GetString(-1833336507));
		Formulas.Add(ResourceStrings.GetString(-1833336457));
		Formulas.Add(ResourceStrings.GetString(-1833336473));
		Formulas.Add(ResourceStrings.GetString(-1833336554));
		Formulas.Add(ResourceStrings.GetString(-1833336562));
		Formulas.Add(ResourceStrings.GetString(-1833336544));
		Formulas.Add(ResourceStrings.GetString(-1833332166));
		Formulas.Add(ResourceStrings.GetString(-1833336365));
		Formulas.Add(ResourceStrings.GetString(-1833336382));
		Formulas.Add(ResourceStrings.GetString(-1833336330));
		Formulas.Add(ResourceStrings.GetString(-1833336344));
		Formulas.Add(ResourceStrings.GetString(-1833336422));
		Formulas.Add(ResourceStrings.GetString(-1833336433));
		Formulas.Add(ResourceStrings.GetString(-1833336413));
		Formulas.Add(ResourceStrings.GetString(-1833320871));
		Formulas.Add(ResourceStrings.GetString(-1833320882));
		Formulas.Add(ResourceStrings.GetString(-1833320857));
		Formulas.Add(ResourceStrings.GetString(-1833320932));
		Formulas.Add(ResourceStrings.GetString(-1833320911));
		Formulas.Add(ResourceStrings.GetString(-1833320924));
		Formulas.Add(ResourceStrings.GetString(-1833320745));
		Formulas.Add(ResourceStrings.GetString(-1833334482));
		Formulas.Add(ResourceStrings.GetString(-1833320762));
		Formulas.Add(ResourceStrings.GetString(-1833320708));
		Formulas.Add(ResourceStrings.GetString(-1833320814));
		Formulas.Add(ResourceStrings.GetString(-1833320825));
		Formulas.Add(ResourceStrings.GetString(-1833320776));
		Formulas.Add(ResourceStrings.GetString(-1833320789));
		Formulas.Add(ResourceStrings.GetString(-1833320614));
		Formulas.Add(ResourceStrings.GetString(-1833320592));
		Formulas.Add(ResourceStrings.GetString(-1833320602));
		Formulas.Add(ResourceStrings.GetString(-1833320676));
		Formulas.Add(ResourceStrings.GetString(-1833320654));
		Formulas.Add(ResourceStrings.GetString(-1833320664));
		Formulas.Add(ResourceStrings.GetString(-1833320486));
		Formulas.Add(ResourceStrings.GetString(-1833320500));
		Formulas.Add(ResourceStrings.GetString(-1833320449));
		Formulas.Add(ResourceStrings.GetString(-1833320551));
		Formulas.Add(ResourceStrings.GetString(-1833320563));
		Formulas.Add(ResourceStrings.GetString(-1833320544));
		Formulas.Add(ResourceStrings.GetString(-1833321385));
		Formulas.Add(ResourceStrings.GetString(-1833321399));
		Formulas.Add(ResourceStrings.GetString(-1833321349));
		Formulas.Add(ResourceStrings.GetString(-1833321455));
		Formulas.Add(ResourceStrings.GetString(-1833321466));
		Formulas.Add(ResourceStrings.GetString(-1833321409));
		Formulas.Add(ResourceStrings.GetString(-1833321260));
		Formulas.Add(ResourceStrings.GetString(-1833321267));
		AdjustmentValues = ResourceStrings.GetString(-1833321245);
		ConnectorLocations = ResourceStrings.GetString(-1833321319);
		TextboxRectangle = ResourceStrings.GetString(-1833321297);
		Handles = new System.Collections.Generic.List<BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes.ShapeType.Handle>();
		BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes.ShapeType.Handle a = new BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes.ShapeType.Handle();
		a.position = ResourceStrings.GetString(-1833321141);
		a.polar = ResourceStrings.GetString(-1833333975);
		Handles.Add(a);
		BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes.ShapeType.Handle b = new BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes.ShapeType.Handle();
		b.position = ResourceStrings.GetString(-1833321097);
		b.polar = ResourceStrings.GetString(-1833333975);
		b.radiusrange = ResourceStrings.GetString(-1833333957);
		Handles.Add(b);
	}
}
#endif

#if WG_DUPLICATE // NativeZipWriter: a copy of another part's class; the built copy stands elsewhere
internal sealed class NativeZipWriter : ZipWriter
{
	private IntPtr zipHandle;
	private bool isDirty;

	internal NativeZipWriter(string fileName)
	{
		//Set the filename
		Filename = fileName;

		//Convert the file name
		string convName = ZipNative.btv(fileName);

		//Open the zip file
		zipHandle = ZipNative.dje_zYTLHBKM47RD3232_ejd(convName, 0);

		if (zipHandle == IntPtr.Zero)
		{
			// Native open failed, so create and delete the file to let the file system report the
			// real cause, such as a missing folder or denied access. If that succeeds, the bare
			// ZipCreationException below is caught and rewrapped, so every failure leaves with a
			// ZipCreationException.
			try
			{
				//Create the file
				using (System.IO.FileStream fs = System.IO.File.Create(fileName))
				{
					fs.WriteByte(0);
				}
				System.IO.File.Delete(fileName);
				throw new ZipCreationException();
			}
			catch (Exception ex)
			{
				throw new ZipCreationException(ex.Message);
			}
		}

		//Will be modified later
		isDirty = false;
	}

	/// <summary>
	/// Finishes the preceding entry (if any) and prepares for the new one.
	/// </summary>
	/// <param name="path">Name of the entry to be added.</param>
	public override void AddEntry(string path)
	{
		//convert the path
		string convName = ZipNative.btv(path);

		//Create the new entry
		dje_zBH5Q88UGQ47UUDFZ7ZMPLUWEATZDEL7RB5LD3MM2TX2F6EWKXV72HL63RUPA_ejd entryInfo = default;
		entryInfo.dje_z24CGX3UJ_ejd = (dje_z2TE9UA8PSE8MGVPVFEZECQZ79YF5FMF25Y4CESP3LET3G36TYNJ5UMGQ2QHQ_ejd)DateTime.Now;

		//Is there an existing entry
		if (isDirty)
		{
			ZipNative.dje_zFZH96R6GRXX2HRD9Q5JNA_ejd(zipHandle);
			isDirty = false;
		}

		//Add the new entry
		int err = ZipNative.dje_z6YA8QSXTJ5G7Y3Y6PZK6D_ejd(zipHandle,
											   convName,
											   out entryInfo,
											   null, 0,
											   null, 0,
											   string.Empty,
											   8,
											   -1);

		// On failure isDirty stays false, so no entry is considered open.
		if (err < 0)
		{
			throw new ZipException(ResourceStrings.GetString(-1833399276) + path + ResourceStrings.GetString(-1833398373) + err.ToString());
		}

		//entry is added, the next Write call will fill it with content
		isDirty = true;
	}

	/// <summary>
	/// Closes the ZIP file after prior calls to AddEntry
	/// </summary>
	public override void Close()
	{
		//Release the last entry
		if (zipHandle != IntPtr.Zero)
		{
			int err = 0;

			if (isDirty)
			{
				// If finishing the open entry fails, the handle stays open and isDirty stays true,
				// so Close can be retried.
				err = ZipNative.dje_zFZH96R6GRXX2HRD9Q5JNA_ejd(zipHandle);
				if (err != 0)
				{
					throw new ZipException(ResourceStrings.GetString(-1833399262) + err.ToString());
				}
				isDirty = false;
			}
			//Release the file
			err = ZipNative.dje_z7B6DC6LJ58QU9HQ_ejd(zipHandle, string.Empty);
			// The handle is cleared before the error check, so a failing close still leaves the
			// writer closed and a second Close does nothing.
			zipHandle = IntPtr.Zero;
			if (err != 0)
			{
				throw new ZipException(ResourceStrings.GetString(-1833399056) + err.ToString());
			}
		}
	}

	public override int Read(byte[] buffer, int offset, int count)
	{
		throw new ZipException(ResourceStrings.GetString(-1833399165));
	}
	//
	// Summary:
	//     When overridden in a derived class, writes a sequence of bytes to the current
	//     stream and advances the current position within this stream by the number
	//     of bytes written.
	//
	// Parameters:
	//   buffer:
	//     An array of bytes. This method copies count bytes from buffer to the current
	//     stream.
	//
	//   offset:
	//     The zero-based byte offset in buffer at which to begin copying bytes to the
	//     current stream.
	//
	//   count:
	//     The number of bytes to be written to the current stream.
	public override void Write(byte[] buffer, int offset, int count)
	{

		int err = 0;
		// The native write always reads from the start of the array, so a nonzero offset needs a
		// copy of just the requested slice. Count is not checked against the buffer length.
		if (offset != 0)
		{
			//the native call writes from the start of the buffer, we have to create a new buffer.
			byte[] b = new byte[count];
			//Fill the buffer
			Array.Copy(buffer, offset, b, 0, count);
			//Write the buffer
			err = ZipNative.dje_zB9CPDVKSTPKGMNFL773TW_ejd(zipHandle, b, (uint)count);
		}
		else
			err = ZipNative.dje_zB9CPDVKSTPKGMNFL773TW_ejd(zipHandle, buffer, (uint)count);

		//Error detected?
		if (err < 0)
		{
			throw new ZipException(ResourceStrings.GetString(-1833399122) + err.ToString());
		}
	}
	/// <summary>
	/// Seeking is not supported; the position stays where the native writer left it.
	/// </summary>
	public override long Seek(long offset, System.IO.SeekOrigin orign)
	{
		return 0;
	}
	public override void SetLength(long offset)
	{
	}
	public override void Flush()
	{
	}
	public override long Position
	{
		get
		{
			throw new ZipException(ResourceStrings.GetString(-1833398916));
		}
		set
		{
			throw new ZipException(ResourceStrings.GetString(-1833398916));
		}
	}
	public override long Length
	{
		// Always 0, since the written size is not tracked.
		get { return 0; }
	}

	public override bool CanRead
	{
		get { return false; }
	}

	public override bool CanWrite
	{
		get { return true; }
	}

	public override bool CanSeek
	{
		get { return false; }
	}
}
#endif

#if WG_DUPLICATE // CharClassifier: a copy of another part's class; the built copy stands elsewhere
internal static class CharClassifier
{
	/// <summary>
	/// Ranges are tested in order. Anything not matched, including negative values, is treated as
	/// Ascii.
	/// </summary>
	public static CharClass GetScript(int aLatinByte)
	{
		if (0x0000 <= aLatinByte && aLatinByte <= 0x007F) return CharClass.Ascii;
		if (0x0080 <= aLatinByte && aLatinByte <= 0x00FF) return CharClass.HighAnsi;
		// Hebrew, Thai and Devanagari Unicode blocks.
		if (0x0590 <= aLatinByte && aLatinByte <= 0x05FF) return CharClass.ComplexScript;
		if (0x0E00 <= aLatinByte && aLatinByte <= 0x0E7F) return CharClass.ComplexScript;
		if (0x0900 <= aLatinByte && aLatinByte <= 0x097F) return CharClass.ComplexScript;
		// CJK symbols and punctuation, CJK extension A, CJK unified ideographs and CJK
		// compatibility ideographs.
		if (0x3000 <= aLatinByte && aLatinByte <= 0x303F) return CharClass.EastAsian;
		if (0x3400 <= aLatinByte && aLatinByte <= 0x4DBF) return CharClass.EastAsian;
		if (0x4E00 <= aLatinByte && aLatinByte <= 0x9FFF) return CharClass.EastAsian;
		if (0xF900 <= aLatinByte && aLatinByte <= 0xFAFF) return CharClass.EastAsian;
		return CharClass.Ascii;
	}
	/// <summary>
	/// Fullwidth forms and fullwidth signs, plus two single Latin-1 code points.
	/// </summary>
	public static bool IsFullWidth(int aLatinByte)
	{
		return (
				(0xFF01 <= aLatinByte && aLatinByte <= 0xFF60)
			   || (0xFFE0 <= aLatinByte && aLatinByte <= 0xFFE6)
			   || (0x00AF == aLatinByte)
			   || (0x00A6 == aLatinByte));
	}
}
#endif

internal sealed class NamedStringRecord : TreeNode
{
	public NamedStringRecord(string path)
		: base(path)
	{
	}

	public static NamedStringRecord FromSource(SourceCursor cursor)
	{
		string path = TreeNode.ReadNumber(cursor);
		// Returns null when no number can be read, so callers must check the result.
		if (path == null)
		{
			return null;
		}
		return new NamedStringRecord(path);
	}

	public override StyleValue Resolve(EvalContext context)
	{
		return StyleValue.Create(context, GetText());
	}
}
