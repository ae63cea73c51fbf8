/// <summary>
/// Local helper class
/// </summary>
internal sealed class TaggedStream<T>
{
    public T Tag;
    public System.IO.Stream Data;
    /// <summary>
    /// Stores the given stream reference without copying it, so the caller and this object share
    /// one stream and its position.
    /// </summary>
    public TaggedStream(T tag, System.IO.Stream data)
        {
            this.Tag = tag;
            this.Data = data;
        }
}
