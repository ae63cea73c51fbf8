/*
 * On Flush, works out how many sectors the chain fills at 4 bytes per entry, reserves that many
 * through another allocator, and writes the chain out.
 */
using System;

sealed class SectorChainWriter : SequentialIdAllocator
{
	private uint sectorCount;
	private uint firstSector = uint.MaxValue;
	internal SectorChainWriter(SectionOwner sectionOwner) : base(sectionOwner)
	{
	}
	internal uint GetFirstSector()
	{
		return firstSector;
	}
	internal uint GetSectorCount()
	{
		return sectorCount;
	}
	internal override void Flush()
	{
		// With 300 entries and a size of 512 from csu(), 1200 / 512 rounds up to 3.
		sectorCount = (uint)Math.Ceiling((double)(chain.Count * 4) / owner.dxt().csu());
		firstSector = owner.dxu().AllocateRange(sectorCount);
		owner.dxw().faf(owner.dxy().doo(chain).ToArray(), owner.dxt().csu(), uint.MaxValue);
	}
}
