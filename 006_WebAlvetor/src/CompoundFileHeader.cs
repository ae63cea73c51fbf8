/*
 * Holds the numeric fields of a compound-file header and checks each one as it is set, throwing a
 * specific exception when a value is out of range. Sector sizes are derived from their shifts. The
 * count and start-sector setters are bounded by the number of whole sectors in the owner's stream,
 * so SetSectorShift must run before them and owner must be assigned. Each setter stores its value
 * before checking it, so after a throw the field keeps the rejected value.
 */
using BelnoNo.b2xtranslator.StructuredStorage.Common;
using System;

internal abstract class CompoundFileHeader
{
    /// <summary>
    /// Owning document whose stream length bounds the sector counts and start sectors; subclasses
    /// must assign it before those setters run, or they throw NullReferenceException.
    /// </summary>
    protected CompoundDocument2 owner;

    private ushort sectorShift;

    private ushort sectorSize;

    private ushort miniSectorShift;

    private ushort miniSectorSize;

    private uint reservedField;

    private uint fatSectorCount;

    private uint firstDirectorySector;

    private uint miniStreamCutoff;

    private uint firstMiniFatSector;

    private uint miniFatSectorCount;

    private uint firstDifatSector;

    private uint difatSectorCount;

    protected CompoundFileHeader()
    {
    }

    public ushort GetSectorShift()
    {
        return sectorShift;
    }

    public void SetSectorShift(ushort value)
    {
        sectorShift = value;
        // The size is 2 to the power of the shift: shift 9 gives 512 and shift 12 gives 4096, the
        // only two accepted. Until this runs, sectorSize is 0 and the bounded setters divide by
        // zero.
        sectorSize = (ushort)Math.Pow(2.0, (double)sectorShift);
        if (sectorShift != 9 && sectorShift != 12)
        {
            throw new UnsupportedSizeException(ResourceStrings.GetString(-1833346884));
        }
    }

    public ushort GetSectorSize()
    {
        return sectorSize;
    }

    public ushort GetMiniSectorShift()
    {
        return miniSectorShift;
    }

    public void SetMiniSectorShift(ushort value)
    {
        miniSectorShift = value;
        // Only shift 6 is accepted, giving a mini sector size of 64.
        miniSectorSize = (ushort)Math.Pow(2.0, (double)miniSectorShift);
        if (miniSectorShift != 6)
        {
            throw new UnsupportedSizeException(ResourceStrings.GetString(-1833346898));
        }
    }

    public ushort GetMiniSectorSize()
    {
        return miniSectorSize;
    }

    public uint GetReservedField()
    {
        return reservedField;
    }

    public void SetReservedField(uint value)
    {
        // A nonzero value is rejected only when the sector size is 512. With 4096-byte sectors, or
        // before SetSectorShift has run, any value passes.
        if (sectorSize == 512 && value != 0)
        {
            throw new ValueNotZeroException(ResourceStrings.GetString(-1833346748));
        }
        reservedField = value;
    }

    public uint GetFatSectorCount()
    {
        return fatSectorCount;
    }

    public void SetFatSectorCount(uint value)
    {
        fatSectorCount = value;
        // The bound is the stream's whole-sector count. A 1,048,576-byte stream with 512-byte
        // sectors allows up to 2048, and 2049 throws; a value equal to the bound passes because
        // the test is strictly greater.
        if (value > owner.GetStreamLength() / (uint)GetSectorSize())
        {
            throw new InvalidValueInHeaderException(ResourceStrings.GetString(-1833346700));
        }
    }

    public uint GetFirstDirectorySector()
    {
        return firstDirectorySector;
    }

    public void SetFirstDirectorySector(uint value)
    {
        firstDirectorySector = value;
        // Same bound as the counts, but 4294967294 (one below uint.MaxValue) is also accepted
        // whatever the stream length.
        if (value > owner.GetStreamLength() / (uint)GetSectorSize() && value != 4294967294u)
        {
            throw new InvalidValueInHeaderException(ResourceStrings.GetString(-1833346706));
        }
    }

    public uint GetMiniStreamCutoff()
    {
        return miniStreamCutoff;
    }

    public void SetMiniStreamCutoff(uint value)
    {
        miniStreamCutoff = value;
        if (value != 4096)
        {
            throw new UnsupportedSizeException(ResourceStrings.GetString(-1833346805));
        }
    }

    public uint GetFirstMiniFatSector()
    {
        return firstMiniFatSector;
    }

    public void SetFirstMiniFatSector(uint value)
    {
        firstMiniFatSector = value;
        if (value > owner.GetStreamLength() / (uint)GetSectorSize() && value != 4294967294u)
        {
            throw new InvalidValueInHeaderException(ResourceStrings.GetString(-1833346784));
        }
    }

    public uint GetMiniFatSectorCount()
    {
        return miniFatSectorCount;
    }

    public void SetMiniFatSectorCount(uint value)
    {
        miniFatSectorCount = value;
        if (value > owner.GetStreamLength() / (uint)GetSectorSize())
        {
            throw new InvalidValueInHeaderException(ResourceStrings.GetString(-1833346597));
        }
    }

    public uint GetFirstDifatSector()
    {
        return firstDifatSector;
    }

    public void SetFirstDifatSector(uint value)
    {
        firstDifatSector = value;
        // Unlike the other start-sector setters, both 4294967294 and uint.MaxValue are exempt from
        // the bound here.
        if (value > owner.GetStreamLength() / (uint)GetSectorSize() && value != 4294967294u && value != uint.MaxValue)
        {
            throw new InvalidValueInHeaderException(ResourceStrings.GetString(-1833346567));
        }
    }

    public uint GetDifatSectorCount()
    {
        return difatSectorCount;
    }

    public void SetDifatSectorCount(uint value)
    {
        difatSectorCount = value;
        if (value > owner.GetStreamLength() / (uint)GetSectorSize())
        {
            throw new InvalidValueInHeaderException(ResourceStrings.GetString(-1833346578));
        }
    }
}
