using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

// The PDF writer's rules that run without a hidden string. A whole page can't be saved here:
// WriteHeader, every number the page writer formats and Finish all read hidden strings.
public class PdfTests
{
	// A FlateDecode stream is raw deflate between a zlib header (120, 156) and the big-endian
	// Adler-32 of the uncompressed bytes; Length counts all three.
	[Fact]
	public void CompressedStreamIsZlibWrappedWithAdlerTrailer()
	{
		var output = new MemoryStream();
		var writer = new SourceDocument(output);
		byte[] data = Encoding.ASCII.GetBytes("Wikipedia");
		Xunit.Assert.Equal(1, writer.WriteCompressedStream("<<", data, 0));
		byte[] bytes = output.ToArray();
		string text = Encoding.ASCII.GetString(bytes);
		Match head = Regex.Match(text, "^1 0 obj<<\n/Filter/FlateDecode/Length (\\d+)>>\nstream\n");
		Xunit.Assert.True(head.Success);
		int start = head.Length;
		int length = int.Parse(head.Groups[1].Value);
		Xunit.Assert.Equal(new byte[] { 120, 156 }, new[] { bytes[start], bytes[start + 1] });
		var inflated = new MemoryStream();
		using (var inflater = new DeflateStream(new MemoryStream(bytes, start + 2, length - 6), CompressionMode.Decompress))
			inflater.CopyTo(inflated);
		Xunit.Assert.Equal(data, inflated.ToArray());
		Xunit.Assert.Equal(new byte[] { 0x11, 0xE6, 0x03, 0x98 }, new[] { bytes[start + length - 4], bytes[start + length - 3], bytes[start + length - 2], bytes[start + length - 1] });
		Xunit.Assert.Equal("\nendstream\nendobj\n", text.Substring(start + length));
	}

	// Equal strings share one object, written once.
	[Fact]
	public void EqualStringsShareOneObject()
	{
		var output = new MemoryStream();
		var writer = new SourceDocument(output);
		int first = writer.GetOrAddString("<</CA 0.5>>");
		Xunit.Assert.Equal(2, writer.GetOrAddString("<</ca 0.5>>"));
		Xunit.Assert.Equal(first, writer.GetOrAddString("<</CA 0.5>>"));
		Xunit.Assert.Equal("1 0 obj<</CA 0.5>>\n2 0 obj<</ca 0.5>>\n", Encoding.ASCII.GetString(output.ToArray()));
	}

	// Image pixels come out as R, G, B; the alpha mask is kept only when some pixel is not opaque.
	[Fact]
	public void ImageBytesAreRgbWithAMaskOnlyForTransparency()
	{
		using (var bitmap = new Bitmap(2, 1, PixelFormat.Format32bppArgb))
		{
			byte[] rgb, mask;
			bitmap.SetPixel(0, 0, Color.FromArgb(255, 10, 20, 30));
			bitmap.SetPixel(1, 0, Color.FromArgb(255, 40, 50, 60));
			GlueRenderingContext.ExtractBytes(bitmap, out rgb, out mask, false, new Size(2, 1));
			Xunit.Assert.Equal(new byte[] { 10, 20, 30, 40, 50, 60 }, rgb);
			Xunit.Assert.Null(mask);
			bitmap.SetPixel(1, 0, Color.FromArgb(128, 40, 50, 60));
			GlueRenderingContext.ExtractBytes(bitmap, out rgb, out mask, false, new Size(2, 1));
			Xunit.Assert.Equal(new byte[] { 255, 128 }, mask);
		}
	}

	// Raw extraction takes width × 3 bytes of each row, as R, G, B, and leaves out the padding that
	// rounds a 24-bit row up to four bytes.
	[Fact]
	public void RawImageBytesLeaveOutRowPadding()
	{
		using (var bitmap = new Bitmap(1, 2, PixelFormat.Format24bppRgb))
		{
			byte[] rgb, mask;
			bitmap.SetPixel(0, 0, Color.FromArgb(7, 7, 7));
			bitmap.SetPixel(0, 1, Color.FromArgb(9, 9, 9));
			GlueRenderingContext.ExtractBytes(bitmap, out rgb, out mask, true, new Size(1, 2));
			Xunit.Assert.Equal(new byte[] { 7, 7, 7, 9, 9, 9 }, rgb);
			Xunit.Assert.Null(mask);
			bitmap.SetPixel(0, 0, Color.FromArgb(10, 20, 30));
			GlueRenderingContext.ExtractBytes(bitmap, out rgb, out mask, true, new Size(1, 2));
			Xunit.Assert.Equal(new byte[] { 10, 20, 30, 9, 9, 9 }, rgb);
		}
	}
}
