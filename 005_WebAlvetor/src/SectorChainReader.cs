using System;
using System.Collections.Generic;
using BelnoNo.b2xtranslator.StructuredStorage.Common;

/// <summary>
/// Reads the sector allocation table locations from the header and the DIFAT chain.
/// </summary>
internal sealed class SectorChainReader : u
{
	/// <summary>
	/// Sectors holding the allocation table.
	/// </summary>
	private List<uint> fatSectors = new List<uint>();

	/// <summary>
	/// Sectors of the DIFAT chain.
	/// </summary>
	private List<uint> difatSectors = new List<uint>();

	internal SectorChainReader(xt header, kh stream)
		: base(header, stream)
	{
		Initialize();
	}

	internal override ushort SectorShift()
	{
		return acn.csu();
	}

	internal override long Seek(long sector, long offset)
	{
		return aco.cku(sector, offset);
	}

	protected override uint ResolveSector(uint sector)
	{
		// Each allocation sector holds acp entries; for example, with acp = 128, sector 300 is
		// entry 44 of the third listed sector.
		uint fatSector = fatSectors[(int)((long)sector / acp)];
		// Each entry is 4 bytes wide, so the byte offset is four times the index within the
		// sector.
		aco.cku(fatSector, 4L * ((long)sector % acp));
		return aco.clb();
	}

	private void Initialize()
	{
		ReadHeaderFat();
		ReadDifatChain();
		VerifyChains();
	}

	/// <summary>
	/// Reads the allocation table sectors listed in the header.
	/// </summary>
	private void ReadHeaderFat()
	{
		// The header lists up to 109 allocation sectors, starting at byte 76; uint.MaxValue ends
		// the list early.
		aco.cku(-1L, 76L);

		for (int i = 0; i < 109; i++)
		{
			uint entry = aco.clb();
			if (entry == uint.MaxValue)
			{
				break;
			}

			fatSectors.Add(entry);
		}
	}

	/// <summary>
	/// Reads the further allocation table sectors listed in the DIFAT chain.
	/// </summary>
	private void ReadDifatChain()
	{
		// An end-of-chain start marker or a zero count means there is no DIFAT chain.
		if (acn.ctl() == 0xFFFFFFFEu || acn.ctn() == 0u)
		{
			return;
		}

		aco.ckt(acn.ctl());
		bool finished = false;
		difatSectors.Add(acn.ctl());
		do
		{
			// The last entry of each DIFAT sector is the link to the next one, so only acp - 1
			// entries are allocation sectors.
			for (int i = 0; i < acp - 1; i++)
			{
				uint entry = aco.clb();
				if (entry == uint.MaxValue)
				{
					finished = true;
					break;
				}

				fatSectors.Add(entry);
			}

			if (finished)
			{
				return;
			}

			uint next = aco.clb();
			if (next == uint.MaxValue || next == 0xFFFFFFFEu)
			{
				return;
			}

			difatSectors.Add(next);
			aco.ckt(next);
		} while (difatSectors.Count <= acn.ctn());

		throw new ChainSizeMismatchException(StringTable.cin(301799795));
	}

	/// <summary>
	/// Tests if our tables are consistent
	/// </summary>
	private void VerifyChains()
	{
		// Both counts must match the header, or the file is rejected.
		if (difatSectors.Count != acn.ctn() || fatSectors.Count != acn.ctb())
		{
			throw new ChainSizeMismatchException(StringTable.cin(301799783));
		}
	}
}
