using System.Collections.Generic;

// Allocates consecutive sector chains for writing a compound file.
internal abstract class SectorChainAllocator {
    protected uint nextSectorIndex;
    protected EntryOptions writerSource;

    internal abstract void Flush();

    protected List<uint> allocatedChain = new List<uint>();

    protected SectorChainAllocator(EntryOptions writerSource) {
        this.writerSource = writerSource;
    }

    // Allocates a chain of @count sectors and returns its first sector.
    internal uint AllocateChain(uint count) {
        // A count of zero allocates nothing and returns the free-sector marker.
        if (count == 0u) {
            return uint.MaxValue;
        }
        uint start = nextSectorIndex;
        // Each entry points to the next sector, and the last entry gets the end-of-chain marker.
        // For example, with nextSectorIndex at 5 and a count of 3, the call returns 5, appends 6,
        // 7 and the end marker, and leaves nextSectorIndex at 8.
        for (int i = 0; i < count - 1u; i++) {
            nextSectorIndex++;
            allocatedChain.Add(nextSectorIndex);
        }
        nextSectorIndex++;
        allocatedChain.Add(0xFFFFFFFEu);
        return start;
    }
}
