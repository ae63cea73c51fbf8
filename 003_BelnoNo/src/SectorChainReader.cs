/*
 * Turns a start sector into the list of sector ids that make up a chain, asking the subclass's
 * NextSectorId for each link. Raw reads are passed through to the wrapped stream.
 */
using System.Collections.Generic;
using BelnoNo.b2xtranslator.StructuredStorage.Common;

// Follows sector chains in a compound file allocation table.
internal abstract class SectorChainReader {
    protected co sectorSource;
    protected up stream;
    protected int entriesPerSector;

    protected abstract uint NextSectorId(uint sector);
    internal abstract long ScaleValue(long value, long factor);
    internal abstract ushort ReadHeaderValue();

    internal SectorChainReader(co sectorSource, up stream) {
        this.sectorSource = sectorSource;
        this.stream = stream;
        // Entries per sector is elk() divided by 4 with integer division, so 512 gives 128.
        entriesPerSector = this.sectorSource.elk() / 4;
    }

    internal List<uint> FollowChain(uint startSector, ulong maxCount, string name) {
        return FollowChain(startSector, maxCount, name, false);
    }

    /// <summary>
    /// A one-entry chain is returned even when maxCount is 0, because the first lookup runs before
    /// the size check. The chain ends at 0xFFFFFFFE, while the three other listed reserved values
    /// throw. A link that would make the list longer than maxCount throws
    /// ChainSizeMismatchException: with maxCount 2, a third sector fails. Without checkCycles a
    /// loop runs until that limit; with it, each link is checked by a linear List.Contains.
    /// </summary>
    internal List<uint> FollowChain(uint startSector, ulong maxCount, string name, bool checkCycles) {
        List<uint> chain = new List<uint>();
        chain.Add(startSector);
        do {
            uint next = NextSectorId(chain[chain.Count - 1]);
            if (next == 0xFFFFFFFCu || next == 0xFFFFFFFDu || next == uint.MaxValue) {
                throw new InvalidSectorInChainException();
            }
            if (next == 0xFFFFFFFEu) {
                return chain;
            }
            if (checkCycles && chain.Contains(next)) {
                throw new ChainCycleDetectedException(name);
            }
            chain.Add(next);
        } while ((ulong)chain.Count <= maxCount);
        throw new ChainSizeMismatchException(name);
    }

    internal int ReadBytes(byte[] buffer, int offset, int count) {
        return stream.eyi(buffer, offset, count);
    }

    internal int ReadPosition() {
        return stream.eyh();
    }
}
