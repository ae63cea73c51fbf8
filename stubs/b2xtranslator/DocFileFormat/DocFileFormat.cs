// Stand-in for b2xtranslator's DocFileFormat document model (outside code): the parts of the binary .doc model the library's own readers and mappings name; the model itself is not read here.
using System.Collections.Generic;
using BelnoNo.b2xtranslator.CommonTranslatorLib;
using BelnoNo.b2xtranslator.StructuredStorage.Reader;

namespace BelnoNo.b2xtranslator.DocFileFormat
{
	/// <summary>
	/// A .doc file opened for translation. The stand-in keeps the reader's streams unread.
	/// </summary>
	public class WordDocument
	{
		public object PieceTable;
		public VirtualStream DataStream;

		public WordDocument(StructuredStorageReader reader)
		{
		}
	}

	/// <summary>
	/// The offsets (fc) and sizes (lcb) of the tables in the table stream, and the file version.
	/// </summary>
	public class FileInformationBlock
	{
		public ushort nFib;
		public uint fcSttbfRMark;
		public uint lcbSttbfRMark;
		public uint fcGrpXstAtnOwners;
		public uint lcbGrpXstAtnOwners;
		public uint fcAtrdExtra;
		public uint lcbAtrdExtra;
	}

	/// <summary>
	/// A structure of length bytes that its subclass reads from _reader.
	/// </summary>
	public abstract class ByteStructure
	{
		protected VirtualStreamReader _reader;
		protected int _length;

		public ByteStructure(VirtualStreamReader reader, int length)
		{
			_reader = reader;
			_length = length;
		}
	}

	/// <summary>
	/// A packed 4-byte date and time (DTTM).
	/// </summary>
	public class DateAndTime
	{
		private byte[] bytes;

		public DateAndTime(byte[] bytes)
		{
			this.bytes = bytes;
		}
	}

	public class BorderCode
	{
	}

	public static class Global
	{
		public enum TextFlow
		{
		}

		public enum VerticalMergeFlag
		{
		}

		public enum VerticalAlign
		{
		}

		public enum CellWidthType
		{
		}
	}

	/// <summary>
	/// One property modifier: an operation code and its argument bytes.
	/// </summary>
	public class SinglePropertyModifier
	{
		public enum OperationCode : ushort
		{
			sprmCFRMarkDel = 0x0800,
			sprmTFCantSplit = 0x3403,
			sprmTTableHeader = 0x3404,
			sprmTFCantSplit90 = 0x3466,
			sprmTIpgp = 0x6467,
			sprmTDyaRowHeight = 0x9407,
			sprmTDefTable = 0xD608,
			sprmTWidthBefore = 0xF617,
			sprmTWidthAfter = 0xF618
		}

		public OperationCode OpCode;
		public byte[] Arguments;
	}

	/// <summary>
	/// A list of property modifiers (grpprl).
	/// </summary>
	public abstract class PropertyExceptions
	{
		public List<SinglePropertyModifier> grpprl = new List<SinglePropertyModifier>();
	}

	public class TablePropertyExceptions : PropertyExceptions, IVisitable
	{
		public void Convert<T>(T mapping)
		{
			((IMapping<TablePropertyExceptions>)mapping).Apply(this);
		}
	}

	public class CharacterPropertyExceptions : PropertyExceptions
	{
	}
}
