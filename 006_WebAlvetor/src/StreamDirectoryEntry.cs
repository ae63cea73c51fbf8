/*
 * A stream-type directory entry. WriteContents copies the stream through a StreamBlockWriter and
 * then records the start sector and the size that writer reports.
 */
using System;
using System.IO;
using BelnoNo.b2xtranslator.StructuredStorage.Common;
using BelnoNo.b2xtranslator.StructuredStorage.Writer;

sealed class StreamDirectoryEntry : BaseDirectoryEntry
{
	private Stream stream;

	internal StreamDirectoryEntry(string name, Stream stream, CompoundFileWriter writer) : base(name, writer)
	{
		this.stream = stream;
		Type = DirectoryEntryType.STGTY_STREAM;
	}

	internal override void WriteContents()
	{
		StreamBlockWriter blockWriter = null;
		// Streams shorter than cnw() go through the mini FAT with cnp() and the root entry's
		// fsa(). All others go through the FAT with cnm() and scratch stream one.
		if (stream.Length < frw().GetHeader().cnw())
		{
			blockWriter = new StreamBlockWriter(stream, frw().GetMiniFat(), frw().GetHeader().cnp(), frw().GetRootEntry().fsa());
		}
		else
		{
			blockWriter = new StreamBlockWriter(stream, frw().GetFat(), frw().GetHeader().cnm(), frw().GetScratchStreamOne());
		}
		blockWriter.WriteBlocks();
		StartSector = blockWriter.GetCurrentId();
		SizeOfStream = blockWriter.GetLength();
	}
}
