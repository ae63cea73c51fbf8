/*
 * Writes primitive values and byte buffers into a MemoryStream, which is held as the base stream
 * of a compound-document base class, and later copies the whole buffer out to another stream.
 * Multi-byte values go through an EndianConverter. Each write appends at the stream's current
 * position. CopyStreamTo rewinds to the start before it copies, so it can be called after any
 * number of writes. GetStreamLength reports ulong.MaxValue instead of the buffer's size.
 */
using System.IO;
using BelnoNo.b2xtranslator.StructuredStorage.Common;

internal sealed class BinaryStreamWriter : CompoundDocument2
{
    internal BinaryStreamWriter(MemoryStream ms)
        : base()
    {
        this.BaseStream = ms;
        // EndianConverter is built with true here, and every WriteUInt16, WriteUInt32 and
        // WriteUInt64 call below converts through it.
        this.Options = new EndianConverter(true);
    }

    internal Stream GetStream()
    {
        return this.BaseStream;
    }

    internal override ulong GetStreamLength()
    {
        return ulong.MaxValue;
    }

    internal void WriteUInt8(byte bval)
    {
        this.BaseStream.WriteByte(bval);
    }

    internal void WriteUInt16(ushort val)
    {
        // Only the first 2 bytes of the converted array are written, so each count must match the
        // width of the value passed in.
        this.BaseStream.Write(this.Options.GetBytes(val), 0, 2);
    }

    internal void WriteUInt32(uint val)
    {
        this.BaseStream.Write(this.Options.GetBytes(val), 0, 4);
    }

    internal void WriteUInt64(ulong val)
    {
        this.BaseStream.Write(this.Options.GetBytes(val), 0, 8);
    }

    internal void WriteBytes(byte[] buffer)
    {
        this.BaseStream.Write(buffer, 0, buffer.Length);
    }

    /// <summary>
    /// Writes a single byte padded buffer.
    /// </summary>
    internal void PadToSector(byte[] buffer, ushort sectorSize, byte padding)
    {
        // Counts the bytes that spill into the last, partial sector. For example, a 700-byte
        // buffer with 512-byte sectors leaves 188, so 324 padding bytes follow it.
        uint lastSectorBytes = (uint)(buffer.Length % sectorSize);
        this.BaseStream.Write(buffer, 0, buffer.Length);

        //perfect fit to the sector size, nothing to pad
        if (lastSectorBytes == 0)
        {
            return;
        }

        //pad the last sector
        for (uint i = 0; i < sectorSize - lastSectorBytes; i++)
            this.BaseStream.WriteByte(padding);
    }

    /// <summary>
    /// Writes a four byte padded buffer.
    /// </summary>
    internal void PadToSector(byte[] buffer, ushort sectorSize, uint paddding)
    {
        // Padding here is written as whole 4-byte values. For example, 700 bytes in 512-byte
        // sectors leaves a gap of 324, which gives 81 writes of the uint.
        uint lastSectorBytes = (uint)(buffer.Length % sectorSize);

        this.BaseStream.Write(buffer, 0, buffer.Length);

        //perfect fit to the sector size, nothing to pad
        if (lastSectorBytes == 0)
        {
            return;
        }

        // A gap that is not a multiple of 4 cannot be filled with whole uints. The exception is
        // raised after the buffer itself has already been written.
        if ((sectorSize - lastSectorBytes) % 4 != 0)
        {
            throw new InvalidSectorSizeException();
        }

        // Shifting right by 2 divides the gap by 4, giving the number of uint writes.
        int count = (int)(sectorSize - lastSectorBytes) >> 2;

        //pad the last sector
        for (uint i = 0; i < count; i++)
            this.WriteUInt32(paddding);
    }

    internal void CopyStreamTo(Stream stream)
    {
        // The reader is left undisposed, since disposing a BinaryReader would also close the
        // MemoryStream it reads.
        BinaryReader reader = new BinaryReader(this.GetStream());
        reader.BaseStream.Seek(0, SeekOrigin.Begin);

        // Copies in 512-byte blocks, and a shorter read marks the end. That last block, which may
        // be empty, is written after the loop before the target is flushed.
        var block = reader.ReadBytes(512);
        while (block.Length == 512)
        {
            stream.Write(block, 0, block.Length);
            block = reader.ReadBytes(512);
        }
        stream.Write(block, 0, block.Length);
        stream.Flush();
    }
}
