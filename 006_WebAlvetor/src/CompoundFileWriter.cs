using System.IO;
using BelnoNo.b2xtranslator.StructuredStorage.Writer;

/// <summary>
/// Owns the parts of a compound file being written; each part gets this writer in its constructor
/// to reach the others.
/// </summary>
internal sealed class CompoundFileWriter
{
    private uint m_NextId;
    private CompoundFileHeaderWriter m_Fat;
    private CompoundFileFatWriter m_MiniFat;
    private DirectoryWriter m_Directory;
    private BinaryStreamWriter m_ScratchStreamOne;
    private BinaryStreamWriter m_ScratchStreamTwo;
    private EndianConverter m_Header;
    private RootDirectoryEntry m_Root;

    /// <summary>
    /// The scratch streams and header are made before the table, mini stream, directory and root
    /// that receive this writer, so those parts can reach them through the getters.
    /// </summary>
    internal CompoundFileWriter()
    {
        this.m_ScratchStreamOne = new BinaryStreamWriter(new MemoryStream());
        this.m_ScratchStreamTwo = new BinaryStreamWriter(new MemoryStream());
        this.m_Fat = new CompoundFileHeaderWriter(this);
        this.m_Header = new EndianConverter(true);
        this.m_MiniFat = new CompoundFileFatWriter(this);
        this.m_Directory = new DirectoryWriter(this);
        this.m_Root = new RootDirectoryEntry(this);
    }

    internal CompoundFileHeaderWriter GetFat()
    {
        return m_Fat;
    }

    internal CompoundFileFatWriter GetMiniFat()
    {
        return m_MiniFat;
    }

    internal DirectoryWriter GetDirectory()
    {
        return m_Directory;
    }

    internal BinaryStreamWriter GetScratchStreamOne()
    {
        return m_ScratchStreamOne;
    }

    internal BinaryStreamWriter GetScratchStreamTwo()
    {
        return m_ScratchStreamTwo;
    }

    internal EndianConverter GetHeader()
    {
        return m_Header;
    }

    public RootDirectoryEntry GetRootEntry()
    {
        return m_Root;
    }

    /// <summary>
    /// Pre-increment, so the first id handed out is 1, never 0.
    /// </summary>
    internal uint NextId()
    {
        return ++m_NextId;
    }
}
