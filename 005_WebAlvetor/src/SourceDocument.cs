/*
 * Writes a PDF one numbered object at a time: each write records the new object's byte offset in
 * ObjectPositions at index id - 1 and appends its text to _destOriginal. BeginPage and EndPage
 * bracket each page, and EndPage keeps the page's object id. Finish must come last: it embeds
 * every cached font, writes the content, page-list and catalog objects, then writes the
 * cross-reference table from the recorded offsets. After that it seeks back to patch each page
 * object with the page list's id. Output always goes to a seekable, readable stream and reaches
 * the caller's stream only at the end of Finish when a buffer was needed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Text;
using WebAlvetor.WordGlue4;
using WebAlvetor.WordGlue4.Rendering;
using WebAlvetor.WordGlue4.Utilities;

internal sealed class SourceDocument
    {
        private Stream _dest;
        private Stream _destOriginal;
        private StyleSheetBuilder _page;
        private Dictionary<string, string> _entityFixes;
        /// <summary>
        /// Object ids returned by BuildFingerprint, one per finished page in order; Finish looks up
        /// each id's offset to patch that object.
        /// </summary>
        private List<int> Pages = new List<int>();
        /// <summary>
        /// Slot id - 1 holds the offset of object id, and -1 marks an id not yet given an offset.
        /// Count + 1 is always the next fresh id.
        /// </summary>
        private List<long> ObjectPositions = new List<long>();
        private Dictionary<string, int> StyleKeys = new Dictionary<string, int>();
        private Dictionary<Uri, int> _uriIds = new Dictionary<Uri, int>();
        private Dictionary<Font, FontSubsetter> FontCache = new Dictionary<Font, FontSubsetter>(new FontComparer());

        private SourceDocument()
        {
        }

        public SourceDocument(Stream stream)
        {
            _dest = stream;
            // Finish seeks back and reads, so a stream lacking either ability is replaced by a
            // MemoryStream. That buffer is copied into _dest only at the end of Finish, so without
            // Finish nothing reaches such a stream.
            _destOriginal = (_dest.CanSeek && _dest.CanRead) ? _dest : new MemoryStream();
        }

        public StyleSheetBuilder GetCurrentPage()
        {
            return _page;
        }

        private void SetCurrentPage(StyleSheetBuilder page)
        {
            _page = page;
        }

        public IDictionary<Uri, int> GetUriIds()
        {
            return _uriIds;
        }

        public IDictionary<Font, FontSubsetter> GetFontResources()
        {
            return FontCache;
        }

        public Dictionary<string, string> GetProperties()
        {
            return _entityFixes;
        }

        public void SetProperties(Dictionary<string, string> properties)
        {
            _entityFixes = properties;
        }

        public void WriteHeader()
        {
            WriteString(_destOriginal, "%PDF-1.7\n");
            // These bytes are written raw rather than through WriteString, since ASCII encoding
            // would turn any byte above 127 into '?'.
            _destOriginal.WriteByte(249);
            _destOriginal.WriteByte(250);
            _destOriginal.WriteByte(154);
            _destOriginal.WriteByte(231);
            var text = "WordGlue.NET";
            WriteString(_destOriginal, StringTable.cin(301755427) + text + StringTable.cin(301755413));
        }

        public void Finish()
        {
            // embed fonts
            foreach (var pair in FontCache)
            {
                var font = pair.Value;
                var data = font.ComputeSubset();
                // The last argument is only an initial buffer capacity for the compressed output,
                // a quarter of the input size.
                var fileObject = WriteCompressedStream(string.Format(StringTable.cin(301755406), data.Length), data, data.Length / 4);
                var descriptor = font.BuildDescriptor(fileObject);
                var descriptorObject = WriteObject(descriptor.ToString());
                var widths = font.BuildWidthsTable(descriptorObject);
                var widthsReference = WriteObject(widths.ToString());
                var map = font.BuildCharMap();
                byte[] bytes = Encoding.ASCII.GetBytes(map.ToString());
                var mapObject = WriteCompressedStream(string.Empty, bytes, map.Length / 4);
                var df = font.BuildCidHeader(widthsReference, mapObject);
                // Written under the font's own index instead of the next free id, so an earlier
                // reference to that index resolves to this object.
                WriteObject(df.ToString(), font.GetIndex());
            }

            var license = Settings.License;
            var licensee = WebUtility.HtmlEncode(license != null ? license.Licensee : StringTable.cin(301755899)).Replace(StringTable.cin(301800633), "\n");

            var content = new StringBuilder();
            content.AppendLine(StringTable.cin(301755879));
            content.AppendLine(StringTable.cin(301755766));
            content.AppendLine(StringTable.cin(301755694) + licensee + StringTable.cin(301732559));
            content.AppendLine(StringTable.cin(301732532));
            content.AppendLine(StringTable.cin(301732519));
            var contentObject = WriteStreamObject(StringTable.cin(301732489), Encoding.UTF8.GetBytes(content.ToString()));

            // build page objects
            var pageList = new StringBuilder();
            pageList.Append(string.Format(StringTable.cin(301732453), Pages.Count));
            foreach (var page in Pages)
            {
                pageList.Append(string.Format(StringTable.cin(301732413), page));
            }
            pageList.Append(StringTable.cin(301732397));
            var pagesObject = WriteObject(pageList.ToString());
            var docCatalog = WriteObject(string.Format(StringTable.cin(301732391), contentObject, pagesObject));

            var xrefPosition = _destOriginal.Position;
            // One more than the recorded offsets; with 10 objects the size is 11.
            var size = ObjectPositions.Count + 1;
            WriteString(_destOriginal, string.Format(StringTable.cin(301732845), size));
            foreach (var position in ObjectPositions)
            {
                WriteString(_destOriginal, string.Format(StringTable.cin(301732805), position));
            }
            WriteString(_destOriginal, string.Format(StringTable.cin(301732781), size, docCatalog));
            WriteString(_destOriginal, string.Format(StringTable.cin(301732739), xrefPosition));

            var end = _destOriginal.Position;
            // Each page object is reread from its recorded offset up to the first byte 64. The
            // page list's id is written there in place, so its digits overwrite that byte and the
            // bytes after it.
            foreach (var page in Pages)
            {
                _destOriginal.Position = ObjectPositions[page - 1];
                while (_destOriginal.ReadByte() != 64)
                {
                }
                // ReadByte has already moved past the found byte, so stepping back makes the write
                // start on it.
                _destOriginal.Position--;
                WriteString(_destOriginal, pagesObject.ToString());
            }
            // Restores the end of the file so the copy below and any later write do not start
            // mid-file.
            _destOriginal.Position = end;

            if (_dest != _destOriginal)
            {
                _destOriginal.Position = 0;
                _destOriginal.CopyTo(_dest);
            }

        }

        public void BeginPage(Size size)
        {
            SetCurrentPage(new StyleSheetBuilder(this, size));
        }

        public void EndPage()
        {
            Pages.Add(GetCurrentPage().BuildFingerprint());
            SetCurrentPage(null);
        }

        public int GetOrAddString(string style)
        {
            int styleKey = 0;
            // A missing key leaves styleKey at 0, and ids start at 1, so any value of 0 or less
            // means not yet written.
            StyleKeys.TryGetValue(style, out styleKey);
            if (styleKey <= 0)
            {
                styleKey = WriteObject(style);
                StyleKeys[style] = styleKey;
            }
            return styleKey;
        }

        public int WriteObject(string context)
        {
            // The next fresh id follows the recorded offsets; after 4 objects this writes object
            // 5.
            var objectId = MarkObjectOffset(ObjectPositions.Count + 1);
            WriteString(_destOriginal, string.Format("{0} 0 obj{1}\n", objectId, context));
            return objectId;
        }

        public int ReserveObject()
        {
            // Claims an id and records the current position for it without writing anything. A
            // later WriteObject(context, id) replaces that offset; without one, the
            // cross-reference table points at whatever was written here next.
            return MarkObjectOffset(ObjectPositions.Count + 1);
        }

        public int WriteObject(string context, int objectId)
        {
            MarkObjectOffset(objectId);
            WriteString(_destOriginal, string.Format("{0} 0 obj{1}\n", objectId, context));
            return objectId;
        }

        public int WriteStreamObject(string data, byte[] bytes)
        {
            var objectId = MarkObjectOffset(ObjectPositions.Count + 1);
            WriteString(_destOriginal, string.Format("{0} 0 obj{1}/Length {2}>>\nstream\n", objectId, data, bytes.Length));
            _destOriginal.Write(bytes, 0, bytes.Length);
            WriteString(_destOriginal, "\nendstream\nendobj\n");
            return objectId;
        }

        public int MarkObjectOffset(int objectId)
        {
            // Pads skipped ids with -1 so the list can be indexed by id; with 3 offsets,
            // MarkObjectOffset(6) adds -1 at slots 3 and 4 and then sets slot 5.
            while (ObjectPositions.Count < objectId)
            {
                ObjectPositions.Add(-1);
            }
            ObjectPositions[objectId - 1] = _destOriginal.Position;
            return objectId;
        }

        public int WriteCompressedStream(string data, byte[] bytes, int length)
        {
            using (MemoryStream ms = length > 0 ? new MemoryStream(length) : new MemoryStream())
            {
                // leaveOpen keeps ms readable after the DeflateStream is closed, and closing it
                // flushes the final compressed block into ms.
                using (var stream = new DeflateStream(ms, CompressionLevel.Fastest, true))
                {
                    stream.Write(bytes, 0, bytes.Length);
                    stream.Flush();
                    stream.Close();
                }
                // Adds a newline before the filter key only when the caller's text does not
                // already end in whitespace; empty text gets none.
                if (data.Length > 0 && !char.IsWhiteSpace(data[data.Length - 1]))
                {
                    data += "\n";
                }
                data += "/Filter/FlateDecode";
                var objectId = MarkObjectOffset(ObjectPositions.Count + 1);
                // The length counts the two bytes written before the compressed data and the four
                // checksum bytes after it; 100 compressed bytes give a length of 106.
                WriteString(_destOriginal, string.Format("{0} 0 obj{1}/Length {2}>>\nstream\n", objectId, data, (ms.Length + 2) + 4));
                _destOriginal.WriteByte(120);
                _destOriginal.WriteByte(156);
                // GetBuffer can be longer than the data written, so only ms.Length bytes are
                // copied.
                _destOriginal.Write(ms.GetBuffer(), 0, (int)ms.Length);
                // The checksum covers the uncompressed input and is written high byte first.
                var hash = AdlerHash(bytes);
                _destOriginal.WriteByte((byte)((hash & 0xff000000u) >> 24));
                _destOriginal.WriteByte((byte)((hash & 0x00ff0000u) >> 16));
                _destOriginal.WriteByte((byte)((hash & 0x0000ff00u) >> 8));
                _destOriginal.WriteByte((byte)(hash & 0x000000ffu));
                WriteString(_destOriginal, "\nendstream\nendobj\n");
                return objectId;
            }
        }

        /// <summary>
        /// Adler-32 over the bytes, with both running sums taken modulo 65521. For the single byte
        /// 1, hashB = 2 and hashA = 2, giving 0x00020002; empty input gives 1.
        /// </summary>
        private static uint AdlerHash(byte[] data)
        {
            uint hashB = 1;
            uint hashA = 0;
            for (int i = 0; i < data.Length; ++i)
            {
                hashB = (hashB + data[i]) % 65521;
                hashA = (hashA + hashB) % 65521;
            }
            return (hashA << 16) | hashB;
        }

        private static void WriteString(Stream dest, string content)
        {
            // ASCII encoding turns every non-ASCII character into '?', so callers must pass
            // ASCII-only text or write raw bytes themselves.
            var bytes = Encoding.ASCII.GetBytes(content);
            dest.Write(bytes, 0, bytes.Length);
        }
    }
