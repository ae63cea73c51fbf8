using System;
using System.IO;
using BelnoNo.b2xtranslator.DocFileFormat;
using BelnoNo.b2xtranslator.StructuredStorage.Common;
using BelnoNo.b2xtranslator.StructuredStorage.Reader;
using Xunit;

public class StorageTests
{
	// The header the writer produces is read back field by field by the library's reader.
	[Fact]
	public void WrittenHeaderReadsBack()
	{
		CompoundFileWriter writer = new CompoundFileWriter();
		CompoundFileHeaderWriter header = writer.GetHeader();
		header.SetFatSectorCount(1);
		header.SetFirstDirectorySector(2);
		header.SetFirstMiniFatSector(0xFFFFFFFE);
		header.SetFirstDifatSector(0xFFFFFFFE);
		header.WriteHeader();
		MemoryStream file = new MemoryStream();
		header.WriteContent(file);
		file.Write(new byte[1536 - file.Length], 0, 1536 - (int)file.Length);

		CompoundDocument read = new CompoundDocument(new SectorReader(file));
		Xunit.Assert.Equal(512, read.GetSectorSize());
		Xunit.Assert.Equal(64, read.GetMiniSectorSize());
		Xunit.Assert.Equal(4096u, read.GetMiniStreamCutoff());
		Xunit.Assert.Equal(1u, read.GetFatSectorCount());
		Xunit.Assert.Equal(2u, read.GetFirstDirectorySector());
		Xunit.Assert.Equal(0xFFFFFFFEu, read.GetFirstMiniFatSector());
		Xunit.Assert.Equal(0u, read.GetDifatSectorCount());
	}

	[Fact]
	public void ReaderRefusesAStreamWithoutTheSignature()
	{
		MemoryStream file = new MemoryStream(new byte[512]);
		Xunit.Assert.Throws<MagicNumberException>(() => new CompoundDocument(new SectorReader(file)));
	}

	// A 3-sector chain links 0 -> 1 -> 2 -> end of chain; the FAT's own sector follows it, marked
	// FATSECT, listed first in the header's DIFAT, and the sector is padded with FREESECT.
	[Fact]
	public void FatWriterChainsSectorsAndMarksItsOwnSector()
	{
		CompoundFileWriter writer = new CompoundFileWriter();
		CompoundFileFatWriter fat = writer.GetFat();
		Xunit.Assert.Equal(0u, fat.AllocateRange(3));
		fat.Flush();

		byte[] table = ((MemoryStream)writer.GetScratchStreamOne().GetStream()).ToArray();
		Xunit.Assert.Equal(512, table.Length);
		Xunit.Assert.Equal(new uint[] { 1, 2, 0xFFFFFFFE, 0xFFFFFFFD, 0xFFFFFFFF }, new[] { U32(table, 0), U32(table, 4), U32(table, 8), U32(table, 12), U32(table, 16) });
		Xunit.Assert.Equal(1u, fat.GetFatSectorCount());
		Xunit.Assert.Equal(0u, fat.GetDifatSectorCount());

		writer.GetHeader().WriteHeader();
		MemoryStream header = new MemoryStream();
		writer.GetHeader().WriteContent(header);
		byte[] bytes = header.ToArray();
		Xunit.Assert.Equal(3u, U32(bytes, 76));
		Xunit.Assert.Equal(0xFFFFFFFFu, U32(bytes, 80));
	}

	// Past the 109 FAT sectors the header lists, each DIFAT sector lists 127 more (512 / 4 - 1, the
	// last entry chains on): 365 FAT sectors need 3.
	[Fact]
	public void FatWriterReservesADifatSectorPer127FatSectors()
	{
		CompoundFileFatWriter fat = new CompoundFileWriter().GetFat();
		fat.AllocateRange(46256);
		fat.Flush();
		Xunit.Assert.Equal(365u, fat.GetFatSectorCount());
		Xunit.Assert.Equal(3u, fat.GetDifatSectorCount());
	}

	// A .doc's extra comment records are 18 bytes each (date, 2 spare bytes, depth, parent, 4
	// more); each is read at its own offset.
	[Fact]
	public void ExtraCommentRecordsAreReadAtTheirOwnOffsets()
	{
		MemoryStream data = new MemoryStream();
		BinaryWriter writer = new BinaryWriter(data);
		foreach (int[] record in new[] { new[] { 1, 0 }, new[] { 2, 7 } })
		{
			writer.Write(0x12345678);
			writer.Write((short)0);
			writer.Write(record[0]);
			writer.Write(record[1]);
			writer.Write(0);
		}
		FileInformationBlock fib = new FileInformationBlock { nFib = 0x0101, fcAtrdExtra = 0, lcbAtrdExtra = 36 };
		AnnotationReferenceExtraTable table = new AnnotationReferenceExtraTable(fib, new VirtualStream(new MemoryStream(data.ToArray())));
		Xunit.Assert.Equal(2, table.Count);
		Xunit.Assert.Equal(2, table[1].CommentDepth);
		Xunit.Assert.Equal(7, table[1].ParentOffset);
	}

	// Big-endian UTF-16 swaps the two bytes of each character and keeps the characters' order.
	[Fact]
	public void BigEndianTextKeepsItsCharacterOrder()
	{
		Xunit.Assert.Equal("AB", new EndianConverter(false).ToUnicodeString(new byte[] { 0, (byte)'A', 0, (byte)'B' }));
	}

	// A stream saved over a longer file replaces it whole; a signature is found right after a
	// partial match of it.
	[Fact]
	public void SavedStreamReplacesTheFileAndASignatureIsFoundAfterAPartialMatch()
	{
		string path = Path.GetTempFileName();
		try
		{
			File.WriteAllText(path, "0123456789");
			StreamUtil.SaveToFile(new MemoryStream(new byte[] { (byte)'a', (byte)'b', (byte)'c' }), path);
			Xunit.Assert.Equal("abc", File.ReadAllText(path));
		}
		finally
		{
			File.Delete(path);
		}
		MemoryStream stream = new MemoryStream(new byte[] { 1, 2, 1, 2, 3 });
		Xunit.Assert.True(StreamUtil.SeekSequence(stream, new byte[] { 1, 2, 3 }));
		Xunit.Assert.Equal(2, stream.Position);
	}

	private static uint U32(byte[] bytes, int offset)
	{
		return BitConverter.ToUInt32(bytes, offset);
	}
}
