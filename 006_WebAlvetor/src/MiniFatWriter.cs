/*
 * Writes a table of 4-byte chain entries into sectors. Flush sizes the table, reserves a run of
 * sectors in the owner's FAT and writes the padded bytes. The two getters report where the table
 * went and how many sectors it took.
 */
using System;
using System.Runtime.CompilerServices;

internal sealed class MiniFatWriter : SequentialIdAllocator
{
    internal MiniFatWriter(CompoundFileWriter writer)
        : base(writer)
    {
    }

    internal uint GetMapOffset()
    {
        return this.mapOffset;
    }

    internal uint GetBlockCount()
    {
        return this.blockCount;
    }

    internal override void Flush()
    {
        // Each chain entry takes 4 bytes, rounded up to whole sectors. Example: 200 entries make
        // 800 bytes; with 512-byte sectors that is 1.56, which rounds up to 2.
        this.blockCount = (uint)Math.Ceiling((double)(this.chain.Count * 4) / (double)owner.GetHeader().GetSectorSize());
        this.mapOffset = owner.GetFat().AllocateRange(this.blockCount);
        owner.GetScratchStreamOne().PadToSector(owner.GetConverter().GetBytes(this.chain).ToArray(), owner.GetHeader().GetSectorSize(), uint.MaxValue);
    }

    private uint blockCount;

    /// <summary>
    /// Stays uint.MaxValue until Flush assigns a real offset.
    /// </summary>
    private uint mapOffset = uint.MaxValue;
}
