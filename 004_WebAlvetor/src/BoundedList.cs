/*
 * A fixed-length list whose slots are stored lazily: the length set in the constructor or by
 * SetLength limits every index. Only slots up to the highest index written are kept, and the rest
 * read as default(T0). Clone gives the copy its own backing list.
 */
using System;
using System.Collections.Generic;

internal sealed class BoundedList<T0>
{
    /// <summary>
    /// The logical length that GetLength reports. It can exceed the number of stored items.
    /// </summary>
    private int _capacity;
    /// <summary>
    /// Null until the first write. Its Count may stay below _capacity, because missing tail slots
    /// read as default.
    /// </summary>
    private List<T0> _items;
    private BoundedList()
    {
    }
    public BoundedList(int a)
    {
        if (a < 0)
        {
            throw new ArgumentOutOfRangeException(StringTable.dtg(-1932960198));
        }
        _capacity = a;
        _items = null;
    }
    public int GetLength()
    {
        return _capacity;
    }
    public void SetLength(int a)
    {
        _capacity = a;
        // Shrinking drops stored items past the new length. For example, length 5 with 5 stored
        // and then SetLength(3) removes the 2 items from index 3.
        if (_items != null && _items.Count > _capacity)
        {
            _items.RemoveRange(_capacity, _items.Count - _capacity);
        }
    }
    public T0 this[int a]
    {
        get
        {
            if (a < 0 || a >= GetLength())
            {
                throw new ArgumentOutOfRangeException();
            }
            if (_items != null && a < _items.Count)
            {
                return _items[a];
            }
            return default(T0);
        }
        set
        {
            if (a < 0 || a >= GetLength())
            {
                throw new ArgumentOutOfRangeException();
            }
            if (_items == null)
            {
                _items = new List<T0>();
            }
            // Writing index 4 into empty storage adds five defaults, for indexes 0 to 4, and then
            // overwrites index 4.
            while (a >= _items.Count)
            {
                _items.Add(default(T0));
            }
            _items[a] = value;
        }
    }
    public BoundedList<T0> Clone(Func<object, object> a)
    {
        BoundedList<T0> obj = new BoundedList<T0>();
        obj._capacity = _capacity;
        // The new List copies the element references, so adding or replacing in the clone leaves
        // this list unchanged, but reference-type elements are shared.
        obj._items = _items == null ? null : new List<T0>(_items);
        return obj;
    }
}
