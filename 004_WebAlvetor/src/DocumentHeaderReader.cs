/*
 * Reads the fixed header of a structured-storage compound file when constructed. It checks the
 * signature and passes the sector shifts, counts and starting sectors to the base-class setters.
 */
using BelnoNo.b2xtranslator.StructuredStorage.Common;

internal sealed class DocumentHeaderReader : CompoundFileBase
{
    internal DocumentHeaderReader(BinaryStorageStream s)
    {
        Reader = s;
        Reader.Attach(this);

        ReadHeader();
    }

    private void ReadHeader()
    {
        BinaryStorageStream s = (BinaryStorageStream)Reader;
        var byteOrder = new byte[2];
        // Byte order has to be set before any multi-byte read, because the signature check and
        // every later field depend on it.
        s.ReadBytes(byteOrder, 28);
        if (
             byteOrder[0] == 254
             && byteOrder[1] == 255
            )
        {
            s.SetByteOrder(true);
        }
        else
        {
            s.SetByteOrder(false);
        }

        if (s.ReadUInt64(0) != 16220472316735377360UL)
        {
            throw new MagicNumberException();
        }
        SetSectorShift(s.ReadUInt16(30));
        SetMiniSectorShift(s.ReadUInt16());
        SetDirectorySectorCount(s.ReadUInt32(40));
        SetFatSectorCount(s.ReadUInt32());
        SetFirstDirectorySector(s.ReadUInt32());
        SetMiniStreamCutoff(s.ReadUInt32(56));
        SetFirstMiniFatSector(s.ReadUInt32());
        SetMiniFatSectorCount(s.ReadUInt32());
        SetFirstDifatSector(s.ReadUInt32());
        SetDifatSectorCount(s.ReadUInt32());
    }
}
