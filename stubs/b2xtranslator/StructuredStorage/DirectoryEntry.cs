// Stand-in for b2xtranslator's StructuredStorage.Reader.DirectoryEntry (outside code): one 128-byte compound-file directory entry, read through the library's own reader (SectorReader) for its DirectoryTree.
using BelnoNo.b2xtranslator.StructuredStorage.Common;

namespace BelnoNo.b2xtranslator.StructuredStorage.Reader
{
	/// <summary>
	/// Reads the entry at the stream's current position. Path is the parent path given plus the
	/// entry's own name.
	/// </summary>
	internal class DirectoryEntry
	{
		internal DirectoryEntry(CompoundFileHeader header, SectorReader stream, uint sid, string path)
		{
			Sid = sid;
			// 64 bytes of UTF-16 name, cut at its terminator; the 2-byte name length after it is
			// not needed then.
			Name = stream.ReadString(64);
			stream.ReadUInt16();
			Type = (DirectoryEntryType)stream.ReadByteStrict();
			stream.ReadByteStrict();
			LeftSiblingSid = stream.ReadUInt32();
			RightSiblingSid = stream.ReadUInt32();
			ChildSiblingSid = stream.ReadUInt32();
			// Class id (16), state bits (4), creation and modification times (8 each).
			stream.ReadExact(new byte[36]);
			StartSector = stream.ReadUInt32();
			uint sizeLow = stream.ReadUInt32();
			uint sizeHigh = stream.ReadUInt32();
			// Files with 512-byte sectors keep only 32 bits of size; the high half may hold
			// anything there.
			SizeOfStream = (header.GetSectorSize() == 512) ? sizeLow : (((ulong)sizeHigh << 32) | sizeLow);
			Path = path + Name;
		}

		public uint Sid { get; private set; }
		public string Name { get; private set; }
		public string Path { get; private set; }
		public DirectoryEntryType Type { get; private set; }
		public uint LeftSiblingSid { get; private set; }
		public uint RightSiblingSid { get; private set; }
		public uint ChildSiblingSid { get; private set; }
		public uint StartSector { get; private set; }
		public ulong SizeOfStream { get; private set; }
	}
}
