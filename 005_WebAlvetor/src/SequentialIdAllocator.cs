/*
 * Hands out consecutive indices and records, for each one, the next index in its run, ending each
 * run with MaxValue - 1.
 */
using System.Collections.Generic;

abstract class SequentialIdAllocator
{
	protected uint nextIndex;
	protected CompoundFileWriter owner;
	protected List<uint> chain = new List<uint>();
	protected SequentialIdAllocator(CompoundFileWriter sectionOwner)
	{
		owner = sectionOwner;
	}
	internal uint AllocateRange(uint count)
	{
		if (count == 0)
		{
			return uint.MaxValue;
		}
		uint first = nextIndex;
		// For count 3 starting at index 5, it returns 5 and appends 6, 7 and MaxValue - 1; count 0
		// appends nothing and returns MaxValue.
		for (int i = 0; i < count - 1; i++)
		{
			nextIndex++;
			chain.Add(nextIndex);
		}
		nextIndex++;
		chain.Add(uint.MaxValue - 1);
		return first;
	}
	internal abstract void Flush();
}
