/*
 * Reads a compound file's mini stream on top of the regular sector reader. On construction it uses
 * fatReader to build two chains, one for the mini FAT and one for the mini stream itself, then
 * checks both lengths against the header. ComputeOffset turns a mini-sector position into a seek
 * inside the mini stream's chain. GetNextSector follows a mini sector's link by reading its 4-byte
 * entry from the mini FAT.
 */
using System;
using System.Collections.Generic;
using BelnoNo.b2xtranslator.StructuredStorage.Common;
internal sealed class SectorChainStream : SectorChainReader2
{
    private SectorChainReader fatReader;
    private List<uint> miniFatChain = new List<uint>();
    private List<uint> miniStreamChain = new List<uint>();
    private uint miniStreamStart;
    private ulong miniStreamSize;
    /// <summary>
    /// Reports the header's mini sector size to the base reader as this reader's sector value.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal override ushort GetSectorSizeShift()
    {
        return sourceStream.GetMiniSectorSize();
    }
    /// <summary>
    /// Position times the mini sector size gives a byte offset in the mini stream. Dividing it by
    /// fatReader.SectorShift() picks the chain entry, and the remainder is the start within that
    /// entry. With 64 and 512, position 9 gives 576, entry 1 and remainder 64. A negative offset
    /// throws ArgumentOutOfRangeException.
    /// </summary>
    internal override long ComputeOffset(long position, long offset)
    {
        int index = (int)((long)position * (long)((ulong)sourceStream.GetMiniSectorSize()) / (long)((ulong)this.fatReader.SectorShift()));
        int sectorOffset = (int)((long)position * (long)((ulong)sourceStream.GetMiniSectorSize()) % (long)((ulong)this.fatReader.SectorShift()));
        if (offset < 0L)
        {
            throw new ArgumentOutOfRangeException(StringTable.Get(301801215));
        }
        return reader.SeekToSector(this.miniStreamChain[index], sectorOffset + offset);
    }
    /// <summary>
    /// Mini FAT entries are 4 bytes, entriesPerSector to a sector. With 128 per sector, sector 130
    /// is read from miniFatChain[1] at byte 4 × 2 = 8.
    /// </summary>
    protected override uint GetNextSector(uint sector)
    {
        uint fatSector = this.miniFatChain[(int)((long)((ulong)sector) / (long)entriesPerSector)];
        reader.SeekToSector(fatSector, 4 * ((int)sector % entriesPerSector));
        return reader.ReadUInt32();
    }
    internal SectorChainStream(SectorChainReader fatReader, CompoundFileHeaderReader header, StorageStream stream, uint startSector, ulong size) : base(header, stream)
    {
        this.fatReader = fatReader;
        this.miniStreamStart = startSector;
        this.miniStreamSize = size;
        // Initialize runs after the fields are set, because chain building reads miniStreamStart
        // and miniStreamSize.
        this.Initialize();
    }
    private void Initialize()
    {
        // Both chains must exist before CheckConsistency compares their lengths.
        this.ReadMiniFatChain();
        this.ReadMiniStreamChain();
        this.CheckConsistency();
    }
    private void ReadMiniFatChain()
    {
        // A first mini FAT location of 4294967294 or a zero sector count leaves the chain empty.
        if (sourceStream.GetFirstMiniFatSectorLocation() == 4294967294u || sourceStream.GetNumberOfMiniFatSectors() == 0u)
        {
            return;
        }
        this.miniFatChain = this.fatReader.BuildChain(sourceStream.GetFirstMiniFatSectorLocation(), (ulong)sourceStream.GetNumberOfMiniFatSectors(), StringTable.Get(301801200));
    }
    private void ReadMiniStreamChain()
    {
        if (this.miniStreamStart == 4294967294u)
        {
            return;
        }
        // The mini stream size is rounded up to whole regular sectors, so 1000 bytes with 512-byte
        // sectors needs 2.
        this.miniStreamChain = this.fatReader.BuildChain(this.miniStreamStart, (ulong)Math.Ceiling((double)this.miniStreamSize / (double)sourceStream.GetSectorSize()), StringTable.Get(301801190));
    }
    /// <summary>
    /// An empty chain left by an early return still fails here whenever the header count or the
    /// stream size expects sectors, throwing ChainSizeMismatchException.
    /// </summary>
    private void CheckConsistency()
    {
        if ((long)this.miniFatChain.Count != (long)((ulong)sourceStream.GetNumberOfMiniFatSectors()))
        {
            throw new ChainSizeMismatchException(StringTable.Get(301801200));
        }
        if ((double)this.miniStreamChain.Count != Math.Ceiling((double)this.miniStreamSize / (double)sourceStream.GetSectorSize()))
        {
            throw new ChainSizeMismatchException(StringTable.Get(301801190));
        }
    }
}
