using System;
using System.Runtime.CompilerServices;

internal sealed class DirectoryWriter : Allocator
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

    internal override void Prepare()
    {
        // Four bytes per entry, rounded up to whole sectors. For example, 300 entries with
        // 512-byte sectors is 1200 bytes, giving 3 blocks.
        this.blockCount = (uint)Math.Ceiling((double)(this.entries.Count * 4) / (double)writer.GetFat().GetSectorSize());
        this.mapOffset = writer.GetMiniFat().AllocateSectors(this.blockCount);
        writer.GetScratchStreamOne().WriteChain(writer.GetHeader().Encode(this.entries).ToArray(), writer.GetFat().GetSectorSize(), uint.MaxValue);
    }

    private uint blockCount;

    /// <summary>
    /// Stays uint.MaxValue until Prepare has allocated the map.
    /// </summary>
    private uint mapOffset = uint.MaxValue;
}
