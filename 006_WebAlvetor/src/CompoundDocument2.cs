/// <summary>
/// Base for classes that wrap a stream: subclasses report the stream length, callers set the header
/// context and an EndianConverter built from a flag, and CloseStream closes any stream present.
/// </summary>
abstract class CompoundDocument2
{
    protected System.IO.Stream BaseStream;
    protected CompoundFileHeader Context;
    protected EndianConverter Options;
    internal abstract ulong GetStreamLength();
    protected CompoundDocument2()
    {
    }
    internal void SetBuffering(bool a)
    {
        this.Options = new EndianConverter(a);
    }
    internal void SetContext(CompoundFileHeader a)
    {
        this.Context = a;
    }
    public void CloseStream()
    {
        if (this.BaseStream != null)
        {
            this.BaseStream.Close();
        }
        return;
    }
}
