/*
 * A growable array indexed by long that keeps its items through weak references, so a stored value
 * can be collected and then reads back as default. Slot 0 of the list stands for index first.
 * Writing below first prepends null slots, and writing past the end pads with nulls. Every access
 * locks on the instance.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace WebAlvetor.WordGlue4.Utilities
{
    public class WeakArray<T>
    {
        [field: DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<WeakReference> array;
        [field: DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private long first;
        private bool allowOutOfRange = true;

        public WeakArray()
        {
        }

        public bool AllowOutOfRangeRequests { get { return allowOutOfRange; } set { allowOutOfRange = value; } }

        public long Length
        {
            get
            {
                lock (this)
                {
                    // Counts the unstored indices below first too: with first 5 and 3 slots,
                    // Length is 8.
                    return array != null ? array.Count + first : 0;
                }
            }
        }

        public T this[long i]
        {
            get
            {
                lock (this)
                {
                    // Indices from 0 up to first have no slot and read as default with no range
                    // check; any other index is turned into a list position.
                    if (i < 0 || i >= first)
                    {
                        long p = i - first;
                        if (array == null || p < 0 || p >= array.Count)
                        {
                            return AllowOutOfRangeRequests ? default : throw new ArgumentOutOfRangeException();
                        }
                        var wr = array[(int)p];
                        return wr != null ? (T)wr.Target : default;
                    }
                    return default;
                }
            }
            set
            {
                lock (this)
                {
                    if (array == null)
                    {
                        array = new List<WeakReference>();
                        // The first write fixes the base index at i.
                        first = i;
                    }

                    // Writing index 2 while first is 5 builds a list of 3 nulls followed by the
                    // old slots, then sets first to 2.
                    if (i >= 0 && i < first)
                    {
                        var newArray = new List<WeakReference>();
                        for (long il = i; il != first; ++il)
                        {
                            newArray.Add(null);
                        }
                        for (int l = 0; l < array.Count; ++l)
                        {
                            newArray.Add(array[l]);
                        }
                        array = newArray;
                        first = i;
                    }

                    long p = i - first;
                    if (p < 0 || p > int.MaxValue)
                        throw new ArgumentOutOfRangeException();

                    while (p >= array.Count)
                        array.Add(null);

                    array[(int)p] = new WeakReference(value);
                }
            }
        }
    }
}
