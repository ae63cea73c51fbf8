/*
 * A dictionary that reports IsReadOnly as true. Its add, remove, set and clear hooks from
 * ObservableDictionary each throw a NotSupportedException.
 */
using System;

internal sealed class ReadOnlyMap<T0, T1> : ObservableDictionary<T0, T1>
{
    public ReadOnlyMap()
    {
    }
    public override bool IsReadOnly
    {
        get
        {
            return true;
        }
    }
    protected override void OnAdding(T0 a, T1 b)
    {
        throw CreateNotSupportedException();
    }
    protected override void OnRemoving(T0 a)
    {
        throw CreateNotSupportedException();
    }
    protected override void OnSetting(T0 a, T1 b)
    {
        throw CreateNotSupportedException();
    }
    protected override void OnClearing()
    {
        throw CreateNotSupportedException();
    }
    /// <summary>
    /// The one builder gives all four hooks the same message.
    /// </summary>
    private static Exception CreateNotSupportedException()
    {
        return new NotSupportedException(StringTable.dtg(-1932961426));
    }
}
