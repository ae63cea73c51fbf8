/// <summary>
/// Wraps a stream as a structured-storage stream entry. PrepareSectors chooses between two
/// SectorWriter setups by comparing the stream length with fyu().cvt().elu(). Shorter streams use
/// cvv, eln and cvz().fyy(), and others use cvu, elk and cvw. After aco runs, StartSector and
/// SizeOfStream are read from acl and acm.
/// </summary>
internal sealed class StreamDirectoryEntry : BelnoNo.b2xtranslator.StructuredStorage.Writer.BaseDirectoryEntry
{
    private System.IO.Stream stream;

    internal StreamDirectoryEntry(string name, System.IO.Stream stream, EntryOptions options) : base(name, options)
    {
        this.stream = stream;
        this.Type =
        BelnoNo.b2xtranslator.StructuredStorage.Common.DirectoryEntryType.STGTY_STREAM;
    }

    internal override void PrepareSectors()
    {
        SectorWriter cfbNormalWriter;
        if (this.stream.Length < this.fyu().cvt().elu())
        {
            cfbNormalWriter =
            new SectorWriter(this.stream, this.fyu().cvv(), this.fyu().cvt().eln(),
            this.fyu().cvz().fyy());
        }
        else
        {
            cfbNormalWriter =
            new SectorWriter(this.stream, this.fyu().cvu(), this.fyu().cvt().elk(), this.fyu().cvw());
        }

        cfbNormalWriter.aco();
        this.StartSector = cfbNormalWriter.acl();
        this.SizeOfStream = cfbNormalWriter.acm();
    }
}
