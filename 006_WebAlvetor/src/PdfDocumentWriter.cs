/*
 * Writes a document as numbered objects, recording each object's byte offset as it is written.
 * Pages are opened with BeginPage and closed with EndPage, which records the page's object id.
 * Save writes the font objects, a catalog, a page list, a root object, an offset table and a
 * trailer, then patches the page list id into every page. Object ids start at 1, and id n is
 * stored at index n - 1 of objectOffsets.
 */
using System;

internal sealed class PdfDocumentWriter {
	//--- Fields ---
	private System.IO.Stream output;
	/// <summary>
	/// Every byte goes here: either output itself, or a MemoryStream that Save copies out at the
	/// end.
	/// </summary>
	private System.IO.Stream working;
	private DashPatternOwner currentPage;
	private System.Collections.Generic.Dictionary<string, string> metadata;
	/// <summary>
	/// Ids of finished pages in EndPage order; Save lists them in the page list and patches each
	/// one.
	/// </summary>
	private System.Collections.Generic.List<int> pageObjectIds = new System.Collections.Generic.List<int>();
	/// <summary>
	/// The byte offset of object id n sits at index n - 1; entries not yet recorded hold -1.
	/// </summary>
	private System.Collections.Generic.List<long> objectOffsets = new System.Collections.Generic.List<long>();
	/// <summary>
	/// Maps text written through GetOrAddNamedObject to its object id, so equal text is written
	/// only once.
	/// </summary>
	private System.Collections.Generic.Dictionary<string, int> namedObjects = new System.Collections.Generic.Dictionary<string, int>();
	private System.Collections.Generic.Dictionary<System.Uri, int> uriObjectIds = new System.Collections.Generic.Dictionary<System.Uri, int>();
	private System.Collections.Generic.Dictionary<WebAlvetor.WordGlue4.Rendering.Font, FontSubsetter> fontResources = new System.Collections.Generic.Dictionary<WebAlvetor.WordGlue4.Rendering.Font, FontSubsetter>(new FontComparer());

	//--- Constructors ---
	private PdfDocumentWriter() {}
	public PdfDocumentWriter(System.IO.Stream stream) {
		this.output = stream;
		// Save seeks back and reads earlier bytes, so writing directly needs both CanSeek and
		// CanRead.
		if (output.CanSeek && output.CanRead) {
			this.working = this.output;
		} else {
			this.working = new System.IO.MemoryStream();
		}
	}

	//--- Methods ---
	public DashPatternOwner GetCurrentPage() {
		return currentPage;
	}
	private void SetCurrentPage(DashPatternOwner page) {
		this.currentPage = page;
	}
	public System.Collections.Generic.IDictionary<System.Uri, int> GetUriObjectIds() {
		return uriObjectIds;
	}
	public System.Collections.Generic.IDictionary<WebAlvetor.WordGlue4.Rendering.Font, FontSubsetter> GetFontResources() {
		return fontResources;
	}
	public System.Collections.Generic.Dictionary<string, string> GetMetadata() {
		return metadata;
	}
	public void SetMetadata(System.Collections.Generic.Dictionary<string, string> value) {
		this.metadata = value;
	}
	public void WriteHeader() {
		WriteAscii(working, ResourceStrings.GetString(-1833426016));
		working.WriteByte(249);
		working.WriteByte(250);
		working.WriteByte(154);
		working.WriteByte(231);
		string comment = ResourceStrings.GetString(-1833426862);
		WriteAscii(working, ResourceStrings.GetString(-1833426869) + comment + ResourceStrings.GetString(-1833426827));
	}
	public void Save() {
		// Each font writes five objects in order, each naming the ids made before it: compressed
		// subset data, a descriptor, widths, and a compressed char map. The font header comes last
		// and is stored under GetFontIndex() rather than the next free id. The length / 4 passed
		// along is only a starting buffer size; 4000 bytes reserve 1000.
		foreach (System.Collections.Generic.KeyValuePair<WebAlvetor.WordGlue4.Rendering.Font, FontSubsetter> f in fontResources) {
			FontSubsetter glyph = f.Value;
			
			byte[] unicodeBytes = glyph.ComputeSubset();
			int fontFileId = WriteCompressedStream(ResourceStrings.GetString(-1833426818) + unicodeBytes.Length, unicodeBytes, unicodeBytes.Length / 4);
			
			System.Text.StringBuilder unicodeInt = glyph.BuildFontDescriptorText(fontFileId);
			int descriptorId = WriteTextObject(unicodeInt.ToString());
			
			System.Text.StringBuilder widthInt = glyph.BuildWidthsArray(descriptorId);
			int widthsId = WriteTextObject(widthInt.ToString());
			
			System.Text.StringBuilder widthBytes = glyph.BuildCharMap();
			int charMapId = WriteCompressedStream(string.Empty, System.Text.Encoding.ASCII.GetBytes(widthBytes.ToString()), widthBytes.Length / 4);
			
			System.Text.StringBuilder widths = glyph.BuildFontHeader(widthsId, charMapId);
			WriteTextObject(widths.ToString(), glyph.GetFontIndex());
		}

		WebAlvetor.WordGlue4.Utilities.License li = WebAlvetor.WordGlue4.Utilities.Settings.License;
		// The licensee comes from the license settings or a fallback resource string. It is
		// HTML-encoded, and then one resource string in it is replaced by another.
		string licensee = System.Net.WebUtility.HtmlEncode((li != null) ? li.Licensee : ResourceStrings.GetString(-1833426834)).Replace(ResourceStrings.GetString(-1833349099), ResourceStrings.GetString(-1833394194));

		System.Text.StringBuilder catalog = new System.Text.StringBuilder();
		catalog.AppendLine(ResourceStrings.GetString(-1833426942));
		catalog.AppendLine(ResourceStrings.GetString(-1833426795));
		{
			System.Text.StringBuilder builder = catalog;
			System.Runtime.CompilerServices.DefaultInterpolatedStringHandler handler = new System.Runtime.CompilerServices.DefaultInterpolatedStringHandler(104, 1);
			handler.AppendLiteral(ResourceStrings.GetString(-1833426595));
			handler.AppendFormatted(licensee);
			handler.AppendLiteral(ResourceStrings.GetString(-1833426630));
			builder.AppendLine(handler.ToStringAndClear());
		}
		catalog.AppendLine(ResourceStrings.GetString(-1833426477));
		catalog.AppendLine(ResourceStrings.GetString(-1833426494));
		// The catalog is encoded as UTF-8 and written raw, so characters that WriteAscii would
		// turn into '?' are kept.
		int catalogId = WriteBinaryObject(ResourceStrings.GetString(-1833426436), System.Text.Encoding.UTF8.GetBytes(catalog.ToString()));
		System.Text.StringBuilder management = new System.Text.StringBuilder();
		{
			System.Text.StringBuilder builder = management;
			System.Runtime.CompilerServices.DefaultInterpolatedStringHandler handler = new System.Runtime.CompilerServices.DefaultInterpolatedStringHandler(30, 1);
			handler.AppendLiteral(ResourceStrings.GetString(-1833426560));
			// The page count goes first, then each page id in EndPage order, each followed by a
			// resource string.
			handler.AppendFormatted(pageObjectIds.Count);
			handler.AppendLiteral(ResourceStrings.GetString(-1833426499));
			builder.Append(handler.ToStringAndClear());
		}
		foreach (int pageId in pageObjectIds) {
			management.Append($"{pageId}{ResourceStrings.GetString(-1833426516)}");
		}
		management.Append(ResourceStrings.GetString(-1833410981));
		int mgtStr = WriteTextObject(management.ToString());
		// The root names the catalog and page list ids, so both objects have to exist before it.
		int rootId = WriteTextObject($"{ResourceStrings.GetString(-1833411003)}{catalogId}{ResourceStrings.GetString(-1833410971)}{mgtStr}{ResourceStrings.GetString(-1833411050)}");
		long dStart = working.Position;
		// The table counts one entry more than the recorded offsets; 12 objects give a size of 13.
		int dSize = objectOffsets.Count + 1;
		WriteAscii(working, $"{ResourceStrings.GetString(-1833411069)}{dSize}{ResourceStrings.GetString(-1833411024)}");
		foreach (long offset in objectOffsets) {
			WriteAscii(working, offset.ToString(ResourceStrings.GetString(-1833411025)) + ResourceStrings.GetString(-1833410855));
		}
		WriteAscii(working, $"{ResourceStrings.GetString(-1833410872)}{dSize}{ResourceStrings.GetString(-1833410848)}{rootId}{ResourceStrings.GetString(-1833410834)}");
		// dStart was taken before the table was written, so it points at the table's first byte.
		WriteAscii(working, $"{ResourceStrings.GetString(-1833410914)}{dStart}{ResourceStrings.GetString(-1833410896)}");
		long endPosition = working.Position;
		// Only now is the page list id known, so it is patched into each page's object. The loop
		// reads from the page's recorded offset to the first byte 64 and steps back one, because
		// ReadByte went past it. It then writes the id's digits there; with mgtStr 57, '5' and '7'
		// start at that byte.
		foreach (int objNum in pageObjectIds) {
			working.Position = objectOffsets[objNum - 1];
			do {
			} while (working.ReadByte() != 64);
			working.Position--;
			WriteAscii(working, mgtStr.ToString());
		}
		// Leaves the stream after the trailer, not inside the last patched page.
		working.Position = endPosition;
		if (!(this.output == this.working)) {
			// A buffered document is copied out from its start only after every patch is in place.
			this.working.Position = 0;
			this.working.CopyTo(output);
		}
	}
	
	public void BeginPage(WebAlvetor.WordGlue4.Size size) {
		SetCurrentPage(new DashPatternOwner(this, size));
	}
	public void EndPage() {
		// Must follow BeginPage, because GetCurrentPage() is null otherwise; the page's id comes
		// from its dks().
		pageObjectIds.Add(GetCurrentPage().dks());
		SetCurrentPage(null);
	}
	public int GetOrAddNamedObject(string text) {
		// TryGetValue leaves 0 for a missing key, and ids start at 1, so 0 or less means the text
		// has no object yet.
		int objectId = 0;
		namedObjects.TryGetValue(text, out objectId);
		if (objectId <= 0) {
			objectId = WriteTextObject(text);
			namedObjects[text] = objectId;
		}
		return objectId;
	}
	public int WriteTextObject(string text) {
		// Count + 1 is the next unused id, and its offset is recorded before any byte is written.
		int objNum = RecordObjectOffset(objectOffsets.Count + 1);
		WriteAscii(working, $"{objNum}{ResourceStrings.GetString(-1833410882)}{text}{ResourceStrings.GetString(-1833410735)}");
		return objNum;
	}
	public int ReserveObjectId() {
		// Records the current position under a new id without writing anything. A later
		// WriteTextObject(text, id) replaces that offset with the place where the object is
		// actually written.
		return RecordObjectOffset(objectOffsets.Count + 1);
	}
	public int WriteTextObject(string text, int objectId) {
		// Overwrites any earlier offset for this id with the current position.
		RecordObjectOffset(objectId);
		WriteAscii(working, $"{objectId}{ResourceStrings.GetString(-1833410882)}{text}{ResourceStrings.GetString(-1833410735)}");
		return objectId;
	}
	public int WriteBinaryObject(string dictionary, byte[] data) {
		int objNum = RecordObjectOffset(objectOffsets.Count + 1);
		// The length is the raw byte count, because the data is copied unchanged.
		WriteAscii(working, $"{objNum}{ResourceStrings.GetString(-1833410882)}{dictionary}{ResourceStrings.GetString(-1833410748)}{data.Length}{ResourceStrings.GetString(-1833410700)}");
		this.working.Write(data, 0, data.Length);
		WriteAscii(working, ResourceStrings.GetString(-1833410711));
		return objNum;
	}
	public int RecordObjectOffset(int objectId) {
		// Pads with -1 so that an id past the next one can be recorded; recording id 5 with 2
		// entries adds entries 3 to 5 first. The id must be 1 or more.
		while (objectOffsets.Count < objectId) {
			objectOffsets.Add(-1);
		}
		objectOffsets[objectId - 1] = this.working.Position;
		return objectId;
	}
	public int WriteCompressedStream(string dictionary, byte[] data, int capacity) {
		// A capacity of 0 or less falls back to the default MemoryStream size.
		using (System.IO.MemoryStream compressed = (capacity > 0) ? new System.IO.MemoryStream(capacity) : new System.IO.MemoryStream()) {
			// leaveOpen keeps compressed usable after the deflate stream is disposed, and closing
			// the deflate stream writes its final block.
			using (System.IO.Compression.DeflateStream deflate = new System.IO.Compression.DeflateStream(compressed, System.IO.Compression.CompressionLevel.Fastest, true)) {
				deflate.Write(data, 0, data.Length);
				
				deflate.Flush();
				deflate.Close();
			}
			// A separator resource string is added only to a non-empty dictionary that does not
			// already end in whitespace.
			if (!((dictionary.Length == 0) || char.IsWhiteSpace(dictionary[dictionary.Length - 1]))) {
				dictionary = dictionary + ResourceStrings.GetString(-1833394194);
			}
			dictionary = dictionary + ResourceStrings.GetString(-1833410809);
			int objNum = this.RecordObjectOffset(this.objectOffsets.Count + 1);
			// The length covers the deflate bytes plus the 2-byte header and the 4-byte checksum
			// written below.
			WriteAscii(this.working, $"{objNum}{ResourceStrings.GetString(-1833410882)}{dictionary}{ResourceStrings.GetString(-1833410748)}{compressed.Length + 2 + 4}{ResourceStrings.GetString(-1833410700)}");
			// Bytes 120 and 156 before the raw deflate data, with the Adler-32 checksum after it,
			// wrap the data in the zlib format.
			this.working.WriteByte(120);
			this.working.WriteByte(156);
			// GetBuffer avoids a copy; only its first Length bytes are valid.
			this.working.Write(compressed.GetBuffer(), 0, (int) compressed.Length);
			// The checksum covers the uncompressed data and is written most significant byte
			// first.
			uint checksum = Adler32(data);
			this.working.WriteByte((byte) ((checksum & 0xff000000u) >> 24));
			this.working.WriteByte((byte) ((checksum & 16711680) >> 16));
			this.working.WriteByte((byte) ((checksum & 65280) >> 8));
			this.working.WriteByte((byte) (checksum & 0xffu));
			WriteAscii(working, ResourceStrings.GetString(-1833410711));
			return objNum;
		}
	}
	private static uint Adler32(byte[] data) {
		// Both sums stay below 65521. For data {1, 2}, sum1 goes 2 then 4 and sum2 goes 2 then 6,
		// giving 0x00060004; empty data gives 1.
		uint sum1 = 1;
		uint sum2 = 0;
		for (int i = 0; i < data.Length; i++) {
			sum1 = (sum1 + data[i]) % 65521;
			sum2 = (sum2 + sum1) % 65521;
		}
		return (sum2 << 16) | sum1;
	}
	private static void WriteAscii(System.IO.Stream stream, string text) {
		// Encoding.ASCII turns every non-ASCII character into '?'.
		byte[] arr = System.Text.Encoding.ASCII.GetBytes(text);
		stream.Write(arr, 0, arr.Length);
	}
}
