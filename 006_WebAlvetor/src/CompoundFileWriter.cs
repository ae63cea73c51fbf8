/*
 * Holds the shared parts of one compound-file write: a header writer, a FAT writer, a mini FAT
 * writer, a root directory entry, two in-memory scratch streams and an endian converter. Each part
 * except the streams and the converter gets this writer in its constructor and can reach the
 * others through the getters. NextId hands out increasing numeric ids from one counter shared by
 * every caller.
 */
using System.IO;
using BelnoNo.b2xtranslator.StructuredStorage.Writer;

internal sealed class CompoundFileWriter
{
    /// <summary>
    /// Starts at 0. NextId increments it before returning, so the first id is 1.
    /// </summary>
    private uint m_NextId;
    private CompoundFileHeaderWriter m_Header;
    private CompoundFileFatWriter m_Fat;
    private MiniFatWriter m_MiniFat;
    private BinaryStreamWriter m_ScratchStreamOne;
    private BinaryStreamWriter m_ScratchStreamTwo;
    private EndianConverter m_Converter;
    private RootDirectoryEntry m_Root;

    /// <summary>
    /// The scratch streams and the converter are made before the FAT, mini FAT and root that
    /// receive this writer, so those parts can reach them through the getters.
    /// </summary>
    internal CompoundFileWriter()
    {
        this.m_ScratchStreamOne = new BinaryStreamWriter(new MemoryStream());
        this.m_ScratchStreamTwo = new BinaryStreamWriter(new MemoryStream());
        // The header is built before the converter is assigned, so GetConverter still returns null
        // while the header's constructor runs.
        this.m_Header = new CompoundFileHeaderWriter(this);
        this.m_Converter = new EndianConverter(true);
        this.m_Fat = new CompoundFileFatWriter(this);
        this.m_MiniFat = new MiniFatWriter(this);
        this.m_Root = new RootDirectoryEntry(this);
    }

    internal CompoundFileHeaderWriter GetHeader()
    {
        return m_Header;
    }

    internal CompoundFileFatWriter GetFat()
    {
        return m_Fat;
    }

    internal MiniFatWriter GetMiniFat()
    {
        return m_MiniFat;
    }

    internal BinaryStreamWriter GetScratchStreamOne()
    {
        return m_ScratchStreamOne;
    }

    internal BinaryStreamWriter GetScratchStreamTwo()
    {
        return m_ScratchStreamTwo;
    }

    internal EndianConverter GetConverter()
    {
        return m_Converter;
    }

    public RootDirectoryEntry GetRootEntry()
    {
        return m_Root;
    }

    /// <summary>
    /// Pre-increment: the first call returns 1, the next 2, and so on. Nothing resets the counter.
    /// </summary>
    internal uint NextId()
    {
        return ++m_NextId;
    }
}
