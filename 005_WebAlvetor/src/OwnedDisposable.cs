/*
 * Holds one disposable until Release hands it to the caller. Release clears the field, so Dispose
 * afterwards has nothing to dispose.
 */
using System;
internal sealed class OwnedDisposable<T> : IDisposable where T : class, IDisposable
{
    private T value;
    public OwnedDisposable(T value)
    {
        this.value = value;
    }
    public T Release()
    {
        T result = this.value;
        this.value = default(T);
        return result;
    }
    public void Dispose()
    {
        var t = this.value as IDisposable;
        if (t != null)
        {
            t.Dispose();
        }
    }
}
