/*
 * Maps long indices onto a list offset by m_start, the lowest index set so far. Each value is held
 * through a WeakReference, so it can be collected and then read back as default(T). Writes grow
 * the list at either end, and each read or write of the list runs under a lock on the instance.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace WebAlvetor.WordGlue4.Utilities
{
    /// <summary>
    ///     Converts arrays that aren't indexed from 0 into arrays that are
    ///     indexed from 0. It allows use of weak refs.
    /// </summary>
    public class WeakArray<T>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<WeakReference> m_arr;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private long m_start;

        /// <summary>
        /// Defaults to true, so out-of-range reads return default(T) until this is set to false.
        /// </summary>
        private bool m_allow_out_of_range = true;

        /// <summary>
        /// Gets or sets whether request for out-of-range fields results in null response (default)
        /// or an exception.
        /// </summary>
        public bool AllowOutOfRangeRequests
        {
            get { return m_allow_out_of_range; }
            set { m_allow_out_of_range = value; }
        }

        public long Length
        {
            get
            {
                lock (this)
                {
                    // Slots below m_start count as well: after setting only index 5, Length is 6.
                    return (m_arr != null ? m_arr.Count + m_start : 0);
                }
            }
        }

        public T this[long i]
        {
            get
            {
                lock (this)
                {
                    // Indices from 0 up to m_start were never stored and read as default whatever
                    // AllowOutOfRangeRequests says.
                    if (i >= 0 && i < m_start) return default(T);
                    long li = i - m_start;
                    if (m_arr == null || li < 0 || li >= m_arr.Count)
                    {
                        if (AllowOutOfRangeRequests == true) return default(T);
                        else throw new ArgumentOutOfRangeException();
                    }
                    WeakReference w = m_arr[(int)li];
                    return (w == null ? default(T) : (T)w.Target);
                }
            }
            set
            {
                lock (this)
                {
                    if (m_arr == null)
                    {
                        m_arr = new List<WeakReference>();
                        // The first write fixes m_start at its own index, even when that index is
                        // negative.
                        m_start = i;
                    }
                    if (i >= 0 && i < m_start)
                    {
                        // With m_start 5 and list [a], setting index 2 builds [null,null,null,a]
                        // and moves m_start to 2, so slot 0 then takes the value.
                        List<WeakReference> l = new List<WeakReference>();
                        for (long k = i; k != m_start; k++) l.Add(null);
                        for (int k = 0; k < m_arr.Count; k++) l.Add(m_arr[k]);
                        m_arr = l;
                        m_start = i;
                    }
                    long li = i - m_start;
                    // List positions are ints, so an offset past int.MaxValue or below m_start
                    // throws; gaps before the target are padded with nulls.
                    if (li < 0 || li > int.MaxValue) throw new ArgumentOutOfRangeException();
                    while (li >= m_arr.Count) m_arr.Add(null);
                    // The array holds only a weak reference, so it alone does not keep the value
                    // alive.
                    m_arr[(int)li] = new WeakReference(value);
                }
            }
        }
    }
}
