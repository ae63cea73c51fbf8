using System;
using System.Runtime.CompilerServices;

internal sealed class DirectoryWriter : SequentialIdAllocator
{
    internal DirectoryWriter(CompoundFileWriter writer)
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
        // Four bytes per entry, rounded up to whole sectors. For example, 300 entries with
        // 512-byte sectors is 1200 bytes, giving 3 blocks.
        this.blockCount = (uint)Math.Ceiling((double)(this.chain.Count * 4) / (double)owner.GetFat().GetSectorSize());
        this.mapOffset = owner.GetMiniFat().AllocateRange(this.blockCount);
        owner.GetScratchStreamOne().PadToSector(owner.GetHeader().GetBytes(this.chain).ToArray(), owner.GetFat().GetSectorSize(), uint.MaxValue);
    }

    private uint blockCount;

    /// <summary>
    /// Stays uint.MaxValue until Prepare has allocated the map.
    /// </summary>
    private uint mapOffset = uint.MaxValue;
}
