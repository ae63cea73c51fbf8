/*
 * Base for allocators tied to a CompoundFileWriter. They hand out consecutive uint ids and record
 * each id's successor in Ids, and subclasses supply Finish.
 */
using System;
using System.Collections.Generic;

internal abstract class IdRangeAllocator
{
    protected uint NextId;

    protected CompoundFileWriter Owner;

    internal abstract void Finish();

    protected System.Collections.Generic.List<uint> Ids = new System.Collections.Generic.List<uint>();

    protected IdRangeAllocator(CompoundFileWriter owner)
    {
        Owner = owner;
    }

    /// <summary>
    /// Example: with NextId 5 and num 3 it returns 5, appends 6, 7 and UInt32.MaxValue - 1, and
    /// leaves NextId at 8. A num of 0 returns uint.MaxValue and changes nothing.
    /// </summary>
    internal uint AllocateRange(uint num)
    {
        if (num == 0)
        {
            return uint.MaxValue;
        }
        uint first = NextId;
        for (int i = 0; i < num - 1; i++)
        {
            NextId += 1;
            Ids.Add(NextId);
        }
        NextId += 1;
        Ids.Add((uint)(UInt32.MaxValue - 1));
        return first;
    }
}
