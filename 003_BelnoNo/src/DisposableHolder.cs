/// <summary>
/// Owns one disposable until Release hands it back and nulls the field. After that Dispose does
/// nothing, so a using block disposes only a value that was never released.
/// </summary>
internal sealed class DisposableHolder<T> : System.IDisposable where T : class, System.IDisposable
{
    private T value;

    public DisposableHolder(T value)
    {
        this.value = value;
    }

    public T Release()
    {
        T obj = this.value;
        this.value = null;
        return obj;
    }

    public void Dispose()
    {
        if (this.value == null)
        {
            return;
        }

        value.Dispose();
    }
}
