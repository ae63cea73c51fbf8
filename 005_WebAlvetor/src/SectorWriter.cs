/*
 * Copies a seekable stream into sectors. The constructor counts the sectors the stream needs.
 * WriteSectors reserves a range of that size from the allocator, then writes the stream in
 * sector-sized chunks, each padded to sectorSize.
 */
using System;
using BelnoNo.b2xtranslator.StructuredStorage.Common;
internal sealed class SectorWriter
{
    private SequentialIdAllocator allocator;
    private System.IO.Stream stream;
    private ushort sectorSize;
    private BinaryStreamWriter writer;
    /// <summary>
    /// Stays uint.MaxValue until WriteSectors stores the start of the allocated range.
    /// </summary>
    private uint firstSector = uint.MaxValue;
    private uint sectorCount;
    internal SectorWriter(System.IO.Stream stream, SequentialIdAllocator allocator, ushort sectorSize, BinaryStreamWriter writer)
    {
        this.stream = stream;
        this.allocator = allocator;
        this.sectorSize = sectorSize;
        this.writer = writer;
        // Rounded up, so 1300 bytes with 512-byte sectors gives 3.
        this.sectorCount = (uint)Math.Ceiling((double)this.stream.Length / (double)this.sectorSize);
    }
    public uint FirstSector()
    {
        return this.firstSector;
    }
    public ulong Length()
    {
        return (ulong)this.stream.Length;
    }
    public uint SectorCount()
    {
        return this.sectorCount;
    }
    internal void WriteSectors()
    {
        this.firstSector = this.allocator.AllocateRange(this.SectorCount());
        System.IO.BinaryReader binaryReader = new System.IO.BinaryReader(this.stream);
        binaryReader.BaseStream.Seek(0L, System.IO.SeekOrigin.Begin);
        byte[] array;
        // Reading restarts at offset 0 and stops after the first chunk shorter than a sector.
        do
        {
            array = binaryReader.ReadBytes((int)this.sectorSize);
            this.writer.WritePaddedBytes(array, this.sectorSize, 0);
        }
        while (array.Length == (int)this.sectorSize);
    }
}
