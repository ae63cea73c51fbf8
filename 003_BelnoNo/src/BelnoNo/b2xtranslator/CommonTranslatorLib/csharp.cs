/*
 * Provides a base for mappings that write Open XML, and reads annotation owner names and
 * annotation records from a Word binary table stream. Each list constructor seeks the table stream
 * to an offset taken from the FileInformationBlock and reads records until the stored byte length
 * is used up. The descriptor classes read fixed-layout records field by field from the reader they
 * are given.
 */
namespace BelnoNo.b2xtranslator.CommonTranslatorLib {
    public abstract class AbstractOpenXmlMapping {
        protected System.Xml.XmlWriter _writer;

        protected System.Xml.XmlDocument _nodeFactory;

        public AbstractOpenXmlMapping(System.Xml.XmlWriter writer) {
            _writer = writer;
            _nodeFactory = new System.Xml.XmlDocument();
        }
    }

    public abstract class BinaryDocument : IVisitable {
        public abstract void Convert<T>(T mapping);

        protected BinaryDocument() {
        }
    }
}

namespace BelnoNo.b2xtranslator.DocFileFormat {
    public class AnnotationOwnerList : System.Collections.Generic.List<string> {
        /// <summary>
        /// Reads Xst strings one after another until the position reaches fcGrpXstAtnOwners plus
        /// lcbGrpXstAtnOwners, so a zero length gives an empty list.
        /// </summary>
        public AnnotationOwnerList(FileInformationBlock fib, BelnoNo.b2xtranslator.StructuredStorage.Reader.VirtualStream tableStream) {
            tableStream.Seek((long)fib.fcGrpXstAtnOwners, System.IO.SeekOrigin.Begin);

            while (tableStream.Position < (long)(ulong)(fib.fcGrpXstAtnOwners + fib.lcbGrpXstAtnOwners)) {
                Add(BelnoNo.b2xtranslator.Tools.Utils.ReadXst(tableStream));
            }
        }
    }

    public class AnnotationReferenceDescriptor : ByteStructure {
        public string UserInitials;

        public ushort AuthorIndex;

        public int BookmarkId;

        public AnnotationReferenceDescriptor(BelnoNo.b2xtranslator.StructuredStorage.Reader.VirtualStreamReader reader, int length) : base(reader, length) {
            // The record is a 2-byte count, an 18-byte initials field, a 2-byte author index, 4
            // skipped bytes and a 4-byte bookmark id, 30 bytes in all.
            short initialsLength = _reader.ReadInt16();
            byte[] initialsBytes = _reader.ReadBytes(18);
            // The count is clamped to the 9 UTF-16 characters the field holds: 3 decodes 6 bytes,
            // 20 decodes all 18 and a negative count decodes none.
            int initialsCount = System.Math.Max(0, System.Math.Min((int)initialsLength, initialsBytes.Length / 2));
            UserInitials = System.Text.Encoding.Unicode.GetString(initialsBytes, 0, initialsCount * 2);
            AuthorIndex = _reader.ReadUInt16();
            _reader.ReadBytes(4);
            BookmarkId = _reader.ReadInt32();
        }
    }

    public class AnnotationReferenceDescriptorExtra : ByteStructure {
        public DateAndTime Date;

        public int CommentDepth;

        public int ParentOffset;

        public AnnotationReferenceDescriptorExtra(BelnoNo.b2xtranslator.StructuredStorage.Reader.VirtualStreamReader reader, int length) : base(reader, length) {
            // This reads 14 bytes, plus 4 more that are dropped when length is over 16, so the 18
            // passed by the table consumes the whole record.
            Date = new DateAndTime(_reader.ReadBytes(4));
            _reader.ReadBytes(2);
            CommentDepth = _reader.ReadInt32();
            ParentOffset = _reader.ReadInt32();

            if (length > 16) {
                _reader.ReadInt32();
            }
        }
    }

    public class AnnotationReferenceExtraTable : System.Collections.Generic.List<AnnotationReferenceDescriptorExtra> {
        public AnnotationReferenceExtraTable(FileInformationBlock fib, BelnoNo.b2xtranslator.StructuredStorage.Reader.VirtualStream tableStream) {
            // Files with nFib below 257 leave the table empty.
            if ((int)fib.nFib >= 257) {
                tableStream.Seek((long)fib.fcAtrdExtra, System.IO.SeekOrigin.Begin);
                BelnoNo.b2xtranslator.StructuredStorage.Reader.VirtualStreamReader reader = new BelnoNo.b2xtranslator.StructuredStorage.Reader.VirtualStreamReader(tableStream);

                // Each record is 18 bytes, so the number of records is the byte length divided by
                // 18, and any remainder is ignored. For example, 40 bytes gives 2 records.
                for (int count = (int)fib.lcbAtrdExtra / 18, i = 0; i < count; i++) {
                    Add(new AnnotationReferenceDescriptorExtra(reader, 18));
                }
            }
        }
    }
}
