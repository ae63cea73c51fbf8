/*
 * Lays out the FAT and DIFAT of a compound file when Flush is called. It sizes both tables
 * together, reserves the DIFAT sectors in the chain inherited from SequentialIdAllocator, and
 * writes the DIFAT. It then marks the FAT sectors and serializes the whole chain. FAT sector
 * numbers go first into the header's 109 slots, and any overflow goes into DIFAT sectors written
 * to the owner's first scratch stream.
 */
using System;
using BelnoNo.b2xtranslator.StructuredStorage.Common;
using System.Collections.Generic;

#nullable disable
internal sealed class CompoundFileFatWriter : SequentialIdAllocator
{
    private uint fatSectorCount;
    private uint difatSectorCount;
    private uint lastDifatSector;
    private List<uint> fatSectors = new List<uint>();

    internal CompoundFileFatWriter(CompoundFileWriter owner)
        : base(owner)
    {
    }

    internal uint GetFatSectorCount() => this.fatSectorCount;

    internal uint GetDifatSectorCount() => this.difatSectorCount;

    internal uint GetLastDifatSector() => this.lastDifatSector;

    /// <summary>
    /// Appends count DIFAT markers (uint.MaxValue - 3) to the chain and returns the first index
    /// they take, or the end-of-chain value (uint.MaxValue - 1) when count is zero.
    /// </summary>
    private uint AllocateDifatSectors(uint count)
    {
        if (count == 0U)
            return uint.MaxValue - 1U;
        uint first = this.nextIndex;
        for (int index = 0; (long) index < (long) count; ++index)
        {
            ++this.nextIndex;
            this.chain.Add(uint.MaxValue - 3U);
        }
        return first;
    }

    private void WriteDifat(uint firstFatSector)
    {
        // FAT sectors are numbered consecutively from firstFatSector, which Flush passes as the
        // next free index, right after the DIFAT sectors.
        for (uint index = 0; index < this.fatSectorCount; ++index)
            this.fatSectors.Add(firstFatSector + index);
        for (int index = 0; index < 109; ++index)
        {
            if (index < this.fatSectors.Count)
                this.owner.GetHeader().AddSector(this.fatSectors[index]);
            else
                this.owner.GetHeader().AddSector(uint.MaxValue);
        }
        // With 109 or fewer FAT sectors the header holds them all and no DIFAT sectors are
        // written.
        if (this.fatSectors.Count <= 109)
            return;
        List<uint> collection = new List<uint>();
        for (int index = 0; index < this.fatSectors.Count - 109; ++index)
            collection.Add(this.fatSectors[index + 109]);
        uint nextDifatSector = this.lastDifatSector + 1U;
        int entriesPerSector = (int) this.owner.GetHeader().GetSectorSize() / 4;
        int insertAt;
        // The last entry of each full DIFAT sector links to the next DIFAT sector, numbered on
        // from lastDifatSector + 1. With 512-byte sectors (128 entries) and 91 overflow entries,
        // no link is inserted, since 91 < 128.
        for (insertAt = entriesPerSector; collection.Count >= insertAt; insertAt += entriesPerSector)
        {
            collection.Insert(insertAt - 1, nextDifatSector);
            ++nextDifatSector;
        }
        // Pads to whole sectors with uint.MaxValue, then makes the final entry the end-of-chain
        // value.
        while (collection.Count % ((int) this.owner.GetHeader().GetSectorSize() / 4) != 0)
            collection.Add(uint.MaxValue);
        collection.RemoveAt(collection.Count - 1);
        collection.Add(uint.MaxValue - 1U);
        List<byte> byteList = this.owner.GetConverter().GetBytes(collection);
        // A byte count that isn't a whole number of sectors raises DiFatInconsistentException.
        if ((uint) byteList.Count % this.owner.GetHeader().GetSectorSize() != 0U)
            throw new DiFatInconsistentException();
        this.owner.GetScratchStreamOne().PadToSector(byteList.ToArray(), this.owner.GetHeader().GetSectorSize(), uint.MaxValue);
    }

    internal override void Flush()
    {
        this.difatSectorCount = 0U;
        uint previous;
        // FAT size and DIFAT size feed each other, so both are recomputed until the DIFAT count
        // stops changing; each DIFAT sector holds sectorSize/4 - 1 numbers. For 25,600 chain
        // entries and 512-byte sectors, the first pass gives 200 FAT sectors and ceil(91/127) = 1
        // DIFAT sector. The next pass gives 201 FAT sectors and still 1 DIFAT sector, so the loop
        // ends.
        do
        {
            previous = this.difatSectorCount;
            this.fatSectorCount = (uint) Math.Ceiling((double) (this.chain.Count * 4) / (double) this.owner.GetHeader().GetSectorSize()) + this.difatSectorCount;
            this.difatSectorCount = this.fatSectorCount <= 109U ? 0U : (uint) Math.Ceiling((double) (this.fatSectorCount - 109U) / (double) (this.owner.GetHeader().GetSectorSize() / 4 - 1));
        }
        while (previous != this.difatSectorCount);
        this.lastDifatSector = this.AllocateDifatSectors(this.difatSectorCount);
        this.WriteDifat(this.nextIndex);
        // Each FAT sector gets the FAT marker (uint.MaxValue - 2) in the chain before the chain is
        // written out.
        for (int index = 0; (long) index < (long) this.fatSectorCount; ++index)
            this.chain.Add(uint.MaxValue - 2U);
        this.owner.GetScratchStreamOne().PadToSector(this.owner.GetConverter().GetBytes(this.chain).ToArray(), this.owner.GetHeader().GetSectorSize(), uint.MaxValue);
    }
}
