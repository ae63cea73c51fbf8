/*
 * Holds an image as an in-memory byte array and gives it a URI built from the MD5 hex digest of
 * those bytes plus an extension derived from the ImageFormat name. Images with identical bytes and
 * format therefore get the same URI. A Bitmap is first saved into a temporary MemoryStream and
 * then loaded like any other stream. Each content request returns a new MemoryStream over the
 * stored bytes and ignores the document and options.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using WebAlvetor.WordGlue4;

internal sealed class BitmapHandler : PartSource {
	private System.Uri baseUri;
	private byte[] data;

	public BitmapHandler() {
	}

	public BitmapHandler(Bitmap bitmap, ImageFormat imageFormat) {
		LoadFromBitmap(bitmap, imageFormat);
	}

	public BitmapHandler(Stream stream, ImageFormat imageFormat) {
		LoadFromStream(stream, imageFormat);
	}

	public void LoadFromBitmap(Bitmap bitmap, ImageFormat format) {
		using (var stream = new MemoryStream()) {
			bitmap.Save(stream, format);
			LoadFromStream(stream, format);
		}
	}

	/// <summary>
	/// The stream is rewound, so the bytes are read from its start. Streams longer than
	/// int.MaxValue bytes are rejected because the buffer is sized with an int.
	/// </summary>
	public void LoadFromStream(Stream stream, ImageFormat format) {
		var extension =  jr.cin(301847773) + format.ToString().ToLower();
		stream.Position = 0;

		if (stream.Length > int.MaxValue) {
			throw new System.ArgumentOutOfRangeException();
		}

		var length = (int)stream.Length;
		data = new byte[length];
		stream.Read(data, 0, length);
		baseUri = new System.Uri( jr.cin(301775357) + ComputeMd5Hex(data) + extension);
	}

	public override Stream __n7cbad880cb65ec3ec45f3f15(Document document, Options options) => new MemoryStream(data);

	public override System.Uri GetBaseUri() => baseUri;

	/// <summary>
	/// A null input returns a fixed string without hashing. Otherwise each of the hash's 16 bytes
	/// is formatted with the same format string and appended in order.
	/// </summary>
	public static string ComputeMd5Hex(byte[] bytes) {
		if (bytes == null) {
			return  jr.cin(301762650);
		}

		var builder = new StringBuilder();

		using (var md5 = MD5.Create()) {
			byte[] hash = md5.ComputeHash(bytes);
			for (var index = 0; index < hash.Length; index++) {
				builder.Append(hash[index].ToString( jr.cin(301775328)));
			}
		}

		return builder.ToString();
	}
}
