using System;
using System.IO;
using BelnoNo.b2xtranslator.StructuredStorage.Common;
using Xunit;

public class StorageTests
{
	// The header the writer produces is read back field by field by the library's reader.
	[Fact]
	public void WrittenHeaderReadsBack()
	{
		CompoundFileWriter writer = new CompoundFileWriter();
		CompoundFileHeaderWriter header = writer.GetFat();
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
		CompoundFileFatWriter fat = writer.GetMiniFat();
		Xunit.Assert.Equal(0u, fat.AllocateRange(3));
		fat.Flush();

		byte[] table = ((MemoryStream)writer.GetScratchStreamOne().GetStream()).ToArray();
		Xunit.Assert.Equal(512, table.Length);
		Xunit.Assert.Equal(new uint[] { 1, 2, 0xFFFFFFFE, 0xFFFFFFFD, 0xFFFFFFFF }, new[] { U32(table, 0), U32(table, 4), U32(table, 8), U32(table, 12), U32(table, 16) });
		Xunit.Assert.Equal(1u, fat.GetFatSectorCount());
		Xunit.Assert.Equal(0u, fat.GetDifatSectorCount());

		writer.GetFat().WriteHeader();
		MemoryStream header = new MemoryStream();
		writer.GetFat().WriteContent(header);
		byte[] bytes = header.ToArray();
		Xunit.Assert.Equal(3u, U32(bytes, 76));
		Xunit.Assert.Equal(0xFFFFFFFFu, U32(bytes, 80));
	}

	private static uint U32(byte[] bytes, int offset)
	{
		return BitConverter.ToUInt32(bytes, offset);
	}
}
