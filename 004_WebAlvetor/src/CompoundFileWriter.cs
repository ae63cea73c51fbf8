/*
 * Builds a compound-file header in an in-memory buffer. The constructor sets the shift and cutoff
 * defaults. AddSector collects up to 109 DIFAT sector numbers, WriteHeader writes the fixed fields
 * followed by those entries, and WriteContent copies the buffered bytes to a target stream.
 * AddSector calls must come before WriteHeader, because the DIFAT bytes are written only there,
 * and WriteHeader must come before WriteContent.
 */
using System.Collections.Generic;

internal sealed class CompoundFileHeaderWriter : CompoundFileHeader
{
    private int difatCount;
    private CompoundFileWriter writer;
    private List<byte> difatBytes = new List<byte>();

    internal CompoundFileHeaderWriter(CompoundFileWriter writer)
    {
        owner = new BinaryStreamWriter(new System.IO.MemoryStream());
        owner.SetContext(this);
        owner.SetBuffering(true);
        this.writer = writer;
        InitializeHeader();
    }

    private void InitializeHeader()
    {
        // Shifts are powers of two: 6 gives 64-byte mini sectors and 9 gives 512-byte sectors.
        SetMiniSectorShift(6);
        SetSectorShift(9);
        SetReservedField(0u);
        SetMiniStreamCutoff(4096u);
    }

    internal void AddSector(uint sector)
    {
        // The header holds at most 109 entries, so the 110th call throws instead of growing the
        // list.
        if (difatCount >= 109)
        {
            throw new BelnoNo.b2xtranslator.StructuredStorage.Common.DiFatInconsistentException();
        }

        // Each sector number is added in the byte order of the writer's converter.
        difatBytes.AddRange(writer.GetConverter().GetBytes(sector));
        difatCount++;
    }

    internal void WriteHeader()
    {
        // This local hides the CompoundFileWriter field and refers to the header's own buffered
        // writer.
        BinaryStreamWriter writer = (BinaryStreamWriter)owner;
        writer.WriteBytes(System.BitConverter.GetBytes(16220472316735377360ul));
        writer.WriteBytes(new byte[16]);
        writer.WriteUInt16(62);
        writer.WriteUInt16(3);
        writer.WriteUInt16(65534);
        writer.WriteUInt16(GetSectorShift());
        writer.WriteUInt16(GetMiniSectorShift());
        writer.WriteUInt16(0);
        writer.WriteUInt32(0u);
        writer.WriteUInt32(GetReservedField());
        writer.WriteUInt32(GetFatSectorCount());
        writer.WriteUInt32(GetFirstDirectorySector());
        writer.WriteUInt32(0u);
        writer.WriteUInt32(GetMiniStreamCutoff());
        writer.WriteUInt32(GetFirstMiniFatSector());
        writer.WriteUInt32(GetMiniFatSectorCount());
        writer.WriteUInt32(GetFirstDifatSector());
        writer.WriteUInt32(GetDifatSectorCount());
        writer.WriteBytes(difatBytes.ToArray());
        // The fixed fields take 76 bytes, and 109 four-byte entries bring the header to 512. The
        // 3584 extra bytes then pad it out to a full 4096-byte sector.
        if (GetSectorSize() == 4096)
        {
            writer.WriteBytes(new byte[3584]);
        }
    }

    internal void WriteContent(System.IO.Stream stream)
    {
        ((BinaryStreamWriter)owner).CopyStreamTo(stream);
    }
}
