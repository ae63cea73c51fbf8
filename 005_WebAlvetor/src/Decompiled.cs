using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using BelnoNo.b2xtranslator.OfficeDrawing;
using BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes;
using BelnoNo.b2xtranslator.StructuredStorage.Common;
using WebAlvetor.WordGlue4.Layout;

#if WG_DUPLICATE // ComplexShapeType: a copy of another part's class; the built copy stands elsewhere
[OfficeShapeType(79u)]
internal sealed class ComplexShapeType : BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes.ShapeType
{
	public ComplexShapeType()
	{
		ShapeConcentricFill = false;
		Joins = JoinStyle.miter;
		Path = StringTable.cin(301812314);
		Formulas = new List<string>();
		Formulas.Add(StringTable.cin(301850284));
		Formulas.Add(StringTable.cin(301850275));
		Formulas.Add(StringTable.cin(301850262));
		Formulas.Add(StringTable.cin(301850245));
		Formulas.Add(StringTable.cin(301854695));
		Formulas.Add(StringTable.cin(301854674));
		Formulas.Add(StringTable.cin(301839358));
		Formulas.Add(StringTable.cin(301842588));
		AdjustmentValues = StringTable.cin(301839333);
		ConnectorLocations = StringTable.cin(301812237);
		ConnectorAngles = StringTable.cin(301845657);
		TextboxRectangle = StringTable.cin(301812709);
		Handles = new List<Handle>();
		Handle handle = new Handle();
		handle.position = StringTable.cin(301844865);
		handle.yrange = StringTable.cin(301839244);
		Handles.Add(handle);
		Handle handle2 = new Handle();
		handle2.position = StringTable.cin(301851707);
		handle2.xrange = StringTable.cin(301854555);
		Handles.Add(handle2);
		Handle handle3 = new Handle();
		handle3.position = StringTable.cin(301854540);
		handle3.xrange = StringTable.cin(301854528);
		handle3.yrange = StringTable.cin(301842690);
		Handles.Add(handle3);
	}
}
#endif
internal sealed class TempFileManager
{
	private string filePath;

	public TempFileManager(string folder, string name)
	{
		filePath = Path.Combine(FileHelper.GetTempSubdirectory(folder), BuildFileName(name, StringTable.cin(301729734)));
	}

	public string GetFilePath()
	{
		return filePath;
	}

	private static string BuildFileName(string name, string suffix)
	{
		return FileHelper.SanitizeFileName(name) + suffix;
	}

	public static void CleanDirectory(string folder, string referencePath)
	{
		DateTime dateTime = DateTime.Now;
		FileHelper.TryGetLatestWriteTime(referencePath, ref dateTime);
		// maxAge is the age of the reference file's last write. If dateTime is left unchanged,
		// maxAge is near zero.
		TimeSpan maxAge = DateTime.Now.Subtract(dateTime);
		CleanDirectory(folder, maxAge);
	}

	private static void CleanDirectory(string folder, TimeSpan maxAge)
	{
		string[] files = Directory.GetFiles(FileHelper.GetTempSubdirectory(folder), StringTable.cin(301729723));
		foreach (string file in files)
		{
			DeleteIfOlder(file, maxAge);
		}
	}

	private static void DeleteIfOlder(string file, TimeSpan maxAge)
	{
		FileInfo fileInfo = new FileInfo(file);
		// A file is deleted only when it is strictly older than maxAge, measured by its creation
		// time.
		if (DateTime.Now.Subtract(fileInfo.CreationTime) > maxAge)
		{
			FileHelper.TryDeleteFile(file);
		}
	}
}
internal sealed class GaussianBlurFilter : NodeVisitorBase
{
	private sealed class BlurKernel
	{
		public int Width;

		public int Height;

		public int[] Weights;

		public int Scale;

		public BlurKernel(int width, int height)
		{
			Width = width;
			Height = height;
			Weights = new int[Width * Height];
			Scale = 1;
		}

		public void ConvolvePixels(BitmapData data, byte[] source, byte[] target)
		{
			int num = System.Drawing.Image.GetPixelFormatSize(data.PixelFormat) / 8;
			// The source is composited onto white before the kernel reads it.
			PixelOps.CompositeOverColor(data, source, WebAlvetor.WordGlue4.Rendering.Color.White);
			for (int i = 0; i < data.Height; i++)
			{
				for (int j = 0; j < data.Width; j++)
				{
					for (int k = 0; k < num; k++)
					{
						// Results go to a separate target buffer, so a pass never reads pixels it
						// has already blurred.
						target[data.Stride * i + j * num + k] = (byte)ConvolvePixel(source, j, i, data.Width, data.Height, data.Stride, num, k);
					}
				}
			}
		}

		private int ConvolvePixel(byte[] source, int x, int y, int width, int height, int stride, int bytesPerPixel, int channel)
		{
			long num = 0L;
			for (int j = 0; j < Height; j++)
			{
				for (int k = 0; k < Width; k++)
				{
					// Width / 2 centres the odd-sized kernel on the pixel.
					int num2 = x + k - Width / 2;
					int num3 = y + j - Height / 2;
					// Samples past the bitmap edge are clamped to the nearest edge pixel.
					num2 = ((num2 < 0) ? 0 : ((num2 >= width) ? (width - 1) : num2));
					num3 = ((num3 < 0) ? 0 : ((num3 >= height) ? (height - 1) : num3));
					byte b2 = source[num3 * stride + num2 * bytesPerPixel + channel];
					int num4 = Weights[Width * j + k];
					num += num4 * b2;
				}
			}
			return (int)(num / Scale);
		}
	}

	private double radius;

	private GaussianBlurFilter()
	{
	}

	public GaussianBlurFilter(double radius)
	{
		// A negative radius blurs the same way as its absolute value.
		this.radius = Math.Abs(radius);
	}

	public void Apply(RenderTarget target)
	{
		System.Drawing.Bitmap bitmap = target.PeekLayer().GetImage();
		if (bitmap != null)
		{
			// Half the radius is used as sigma.
			BlurKernel c = CreateKernel(radius / 2.0);
			// The blur is separable. This pass uses the n-by-1 horizontal kernel, and the swap
			// below reuses the same weights as a 1-by-n vertical pass.
			PixelOps.ProcessLockedPixels(bitmap, c.ConvolvePixels);
			c.Height = c.Width;
			c.Width = 1;
			PixelOps.ProcessLockedPixels(bitmap, c.ConvolvePixels);
		}
	}

	private static BlurKernel CreateKernel(double sigma)
	{
		int num = ComputeKernelSize(sigma);
		int num2 = num / 2;
		BlurKernel n = new BlurKernel(num, 1);
		// The scale is chosen so that 255 times the weight sum fits in an int. For a size of 5
		// this gives 2147483647 / 1275 = 1684301.
		n.Scale = ComputeScale(num, 1);
		int num3 = 0;
		int num4 = 0;
		num3 = -num2;
		while (num3 <= num2)
		{
			int num5 = (int)Math.Round(Math.Exp(-((double)num3 * (double)num3 / (2.0 * sigma * sigma))) / (Math.Sqrt(Math.PI * 2.0) * sigma) * (double)n.Scale);
			n.Weights[num3 + num2] = num5;
			num4 += num5;
			num3++;
		}
		// The weights are renormalised to sum to roughly Scale, so dividing by Scale keeps overall
		// brightness after rounding.
		double num6 = (double)n.Scale / (double)num4;
		num3 = 0;
		while (num3 < num)
		{
			n.Weights[num3] = (int)Math.Round((double)n.Weights[num3] * num6);
			num3++;
		}
		return n;
	}

	private static int ComputeScale(int width, int height)
	{
		return (int)(2147483647L / ((long)width * (long)height * 255L));
	}

	private static int ComputeKernelSize(double sigma)
	{
		// The size is about four sigma, forced to be odd and at least 3. A sigma of 1.25 gives 5,
		// and a sigma of 0.25 gives 1, which is raised to 3.
		int num = (int)Math.Round(sigma * 2.0 * 2.0);
		if (num % 2 == 0)
		{
			num++;
		}
		if (num < 3)
		{
			num = 3;
		}
		return num;
	}
}
internal sealed class LayoutState2
{
	public readonly Dictionary<Frame, Frame> FrameMap = new Dictionary<Frame, Frame>();

	public int Index;

	public bool IsVisible = true;

	public bool IsEnabled = true;

	public WebAlvetor.WordGlue4.Rect Bounds;

	public WebAlvetor.WordGlue4.Point Origin = new WebAlvetor.WordGlue4.Point(0.0, 0.0);

	public Nullable<int> Offset;

	public DocumentGridType Owner;

	public double OffsetX;

	public double OffsetY;

	public readonly List<TextRunFrame> Runs = new List<TextRunFrame>();

	public bool IsDirty;
}
#if WG_DUPLICATE // ConcentricShapeType3: a copy of another part's class; the built copy stands elsewhere
[OfficeShapeType(187u)]
internal sealed class ConcentricShapeType3 : BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes.ShapeType
{
	public ConcentricShapeType3()
	{
		ShapeConcentricFill = true;
		Joins = JoinStyle.miter;
		Path = StringTable.cin(301814273);
		Formulas = new List<string>();
		Formulas.Add(StringTable.cin(301836462));
		Formulas.Add(StringTable.cin(301836741));
		Formulas.Add(StringTable.cin(301829411));
		Formulas.Add(StringTable.cin(301836313));
		AdjustmentValues = StringTable.cin(301814720);
		ConnectorLocations = StringTable.cin(301852155);
		TextboxRectangle = StringTable.cin(301814709);
		Handles = new List<Handle>();
		Handle handle = new Handle();
		handle.position = StringTable.cin(301851923);
		handle.xrange = StringTable.cin(301844375);
		Handles.Add(handle);
	}
}
#endif
#if WG_DUPLICATE // SectorChainReader2: a copy of another part's class; the built copy stands elsewhere
internal abstract class SectorChainReader2
{
	protected CompoundFileHeaderReader sourceStream;

	protected StorageStream reader;

	protected int entriesPerSector;

	protected abstract uint GetNextSector(uint sector);

	internal abstract long ComputeOffset(long sector, long position);

	internal abstract ushort GetSectorSizeShift();

	internal SectorChainReader2(CompoundFileHeaderReader header, StorageStream stream)
	{
		sourceStream = header;
		reader = stream;
		// Each FAT entry is a 4-byte sector number, so a 512-byte sector holds 128 entries.
		entriesPerSector = sourceStream.GetSectorSize() / 4;
	}

	internal List<uint> BuildChain(uint startSector, ulong maxCount, string name)
	{
		return BuildChain(startSector, maxCount, name, false);
	}

	internal List<uint> BuildChain(uint startSector, ulong maxCount, string name, bool detectCycles)
	{
		List<uint> list = new List<uint>();
		list.Add(startSector);
		do
		{
			uint num = GetNextSector(list[list.Count - 1]);
			// The values 0xFFFFFFFC, 0xFFFFFFFD and 0xFFFFFFFF are the compound file markers for
			// DIFAT, FAT and free sectors, so none of them may appear inside a chain.
			if (num == 4294967292u || num == 4294967293u || num == uint.MaxValue)
			{
				throw new InvalidSectorInChainException();
			}
			// 0xFFFFFFFE is the end-of-chain marker, so the chain is complete and returned.
			if (num == 4294967294u)
			{
				return list;
			}
			// List.Contains is linear, so cycle detection makes the walk quadratic in chain
			// length.
			if (detectCycles && list.Contains(num))
			{
				throw new ChainCycleDetectedException(name);
			}
			list.Add(num);
		}
		while ((ulong)list.Count <= maxCount);
		throw new ChainSizeMismatchException(name);
	}

	internal int ReadBytes(byte[] buffer, int offset, int count)
	{
		return reader.cky(buffer, offset, count);
	}

	internal int GetStreamLength()
	{
		return reader.ckx();
	}
}
#endif
