/// <summary>
/// Carries per-conversion state: a scope name, a document, flags, embedded byte data by key, a
/// string pool, attributes, resources and owned disposables. The Clock stopwatch starts at
/// construction. The deadline starts at DateTime.MaxValue, so ThrowIfExpired throws
/// TimeoutException only after SetDeadline sets an earlier time, which it compares against
/// DateTime.Now. Dispose disposes each Disposables entry in list order and then Resources. An
/// exception from one entry stops the rest, including Resources.
/// </summary>
internal sealed class ConversionContext2 : System.IDisposable
{
    public string ScopeName;
    public DocumentPart Document;
    public int? OptionalIndex;
    private bool isFinal;
    private bool isDraft;
    public readonly System.Collections.Generic.Dictionary<string, byte[]> EmbeddedData =
    new System.Collections.Generic.Dictionary<string, byte[]>();
    public readonly UniqueSet<string> StringPool = new UniqueSet<string>();
    public readonly System.Collections.Generic.List<System.IDisposable> Disposables =
    new System.Collections.Generic.List<System.IDisposable>();
    public System.Diagnostics.Stopwatch Clock = System.Diagnostics.Stopwatch.StartNew();
    private System.DateTime deadline = System.DateTime.MaxValue;
    public System.Collections.Generic.Dictionary<string, string> Attributes =
    new System.Collections.Generic.Dictionary<string, string>();
    public ResourceMap Resources = new ResourceMap();

    public ConversionContext2()
    {
    }

    public System.DateTime GetDeadline()
    {
        return this.deadline;
    }

    public void SetDeadline(System.DateTime value)
    {
        this.deadline = value;
    }

    public void ThrowIfExpired()
    {
        if (System.DateTime.Now > this.GetDeadline())
        {
            throw new System.TimeoutException();
        }
    }

    public bool GetIsFinal()
    {
        return this.isFinal;
    }

    public void SetIsFinal(bool value)
    {
        this.isFinal = value;
    }

    public bool GetIsDraft()
    {
        return this.isDraft;
    }

    public void SetIsDraft(bool value)
    {
        this.isDraft = value;
    }

    public void Dispose()
    {
        foreach (var v in this.Disposables)
        {
            v.Dispose();
        }

        this.Resources.Dispose();
    }
}
