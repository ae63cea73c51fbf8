/*
 * Serves as the base for readers that follow sector chains in a structured storage file.
 * Subclasses supply GetNextSector and the offset math. ReadChain walks from a start sector,
 * collecting sector numbers until it reaches the terminating value.
 */
using System;
using System.Collections.Generic;
using BelnoNo.b2xtranslator.StructuredStorage.Common;

internal abstract class SectorChainReader {
    protected DocumentHeaderReader header;
    protected BinaryStorageStream stream;
    protected int entriesPerSector;

    protected abstract uint GetNextSector(uint sector);

    internal abstract long ComputeOffset(long sector, long position);

    internal List<uint> ReadChain(uint startSector, ulong size, string name) {
        return this.ReadChain(startSector, size, name, false);
    }
    internal List<uint> ReadChain(uint startSector, ulong size, string name, bool checkCycles) {
        List<uint> chain = new List<uint>();
        chain.Add(startSector);
        do {
            uint next = this.GetNextSector(chain[chain.Count - 1]);
            // Three reserved values are invalid inside a chain and throw, while 4294967294 ends
            // the chain and returns what has been collected.
            if (next == 4294967292 || next == 4294967293 || next == 4294967295) { throw new InvalidSectorInChainException(); }
            if (next == 4294967294) { return chain; }
            if (checkCycles && chain.Contains(next)) { throw new ChainCycleDetectedException(name); }
            chain.Add(next);
        } while (size >= (ulong) (long) chain.Count);
        throw new ChainSizeMismatchException(name);
    }

    internal SectorChainReader(DocumentHeaderReader header, BinaryStorageStream stream) {
        this.header = header;
        this.stream = stream;
        // Number of 4-byte entries in one sector, for example 128 for 512-byte sectors.
        this.entriesPerSector = this.header.GetSectorSize() / 4;
    }
    internal abstract ushort GetSectorShift();

    internal int ReadBytes(byte[] buffer, int offset, int count) {
        return this.stream.Read(buffer, offset, count);
    }
    internal int GetStreamPosition() {
        return this.stream.GetPosition();
    }

} // class SectorChainReader
