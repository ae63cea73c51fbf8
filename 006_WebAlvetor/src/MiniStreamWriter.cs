/*
 * Lays out the FAT and DIFAT tables while a compound file is being written. WriteFat sizes both
 * tables repeatedly until the counts agree, and reserves DIFAT sectors at the next ids from dip.
 * It then fills the header's 109 slots and any overflow DIFAT sectors, adds one entry per FAT
 * sector, and passes the table bytes to the scratch stream.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ArrayOfstring = string[];
using ArrayOfint = int[];

sealed class MiniStreamWriter : Allocator
{
	private uint fatSectorCount;
	private uint difatSectorCount;
	private uint firstDifatSector;
	private List<uint> fatSectors = new List<uint>();
	internal MiniStreamWriter(CompoundFileWriter boc) : base(boc)
	{
	}
	internal uint FatSectorCount()
	{
		return fatSectorCount;
	}
	internal uint DifatSectorCount()
	{
		return difatSectorCount;
	}
	internal uint FirstDifatSector()
	{
		return firstDifatSector;
	}

	private uint AllocateDifatSectors(uint c1)
	{
		if (c1 == 0) return 0xFFFFFFFE;

		uint ret = dip;
		for (uint i = 0; i < c1; i++)
		{
			dip = dip + 1;
			dio.Add(0xFFFFFFFC);
		}
		return ret;
	}
	internal override void WriteFat()
	{
		difatSectorCount = 0;
		uint prev;
		do
		{
			prev = DifatSectorCount();
			// Each dio entry takes 4 bytes. With cnm()=512 and 30000 entries, 120000/512 rounds up
			// to 235 and (235-109)/127 rounds up to 1 DIFAT sector. The next pass gives 236 and
			// still 1, so the loop stops.
			fatSectorCount = (uint)Math.Ceiling((double)(dio.Count * 4) / diq.GetHeader().cnm()) + difatSectorCount;
			difatSectorCount = fatSectorCount <= 109 ? 0 : (uint)Math.Ceiling((double)(fatSectorCount - 109) / (diq.GetHeader().cnm() / 4 - 1));
		} while (prev != difatSectorCount);

		firstDifatSector = AllocateDifatSectors(difatSectorCount);

		WriteDifat(dip);

		for (uint i = 0; i < fatSectorCount; i++)
		{
			dio.Add(0xFFFFFFFD);
		}

		diq.GetScratchStreamOne().adm(diq.GetConverter().bre(dio).ToArray(), diq.GetHeader().cnm(), 0xFFFFFFFF);
	}
	private void WriteDifat(uint jj)
	{
		for (uint j = 0; j < fatSectorCount; j++)
		{
			fatSectors.Add(jj + j);
		}
		for (int k = 0; k < 109; k++)
		{
			if (k < fatSectors.Count) diq.GetHeader().dse(fatSectors[k]);
			else diq.GetHeader().dse(0xFFFFFFFF);
		}

		if (fatSectors.Count <= 109) return;

		List<uint> list = new List<uint>();
		for (int m = 0; m < fatSectors.Count - 109; m++)
		{
			list.Add(fatSectors[m + 109]);
		}
		uint k2 = firstDifatSector + 1;
		int num2 = diq.GetHeader().cnm() / 4;
		int num3 = num2;
		while (list.Count >= num3)
		{
			// Every cnm()/4-th slot gets the id of the next DIFAT sector, which chains them
			// together starting at firstDifatSector+1.
			list.Insert(num3 - 1, k2);
			k2 += 1;
			num3 += num2;
		}
		for (int n = list.Count; n % (diq.GetHeader().cnm() / 4) != 0; n++)
		{
			list.Add(0xFFFFFFFF);
		}
		// The last slot of the padded list becomes 0xFFFFFFFE. For example, 127 overflow ids pad
		// to 128 entries and that last entry is then replaced.
		list.RemoveAt(list.Count - 1);
		list.Add(0xFFFFFFFE);
		var arr = diq.GetConverter().bre(list);
		if (arr.Count % diq.GetHeader().cnm() != 0)
		{
			throw new BelnoNo.b2xtranslator.StructuredStorage.Common.DiFatInconsistentException();
		}
		diq.GetScratchStreamOne().adm(arr.ToArray(), diq.GetHeader().cnm(), 0xFFFFFFFF);
	}

}
