/*
 * Maps a pair of keys to a value by storing each pair as a two-element array in a Dictionary whose
 * comparer checks the arrays element by element. A pair whose first key is null acts as a
 * fallback: Find tries the exact pair first, then the same second key with a null first key. The
 * single-key Add and Find are shorthand for that null-first entry. The merging constructor copies
 * several maps into one, and later maps overwrite earlier entries that have equal keys.
 */
using System;
using System.Collections.Generic;

internal sealed class PairKeyedMap<T0, T1>
    where T0 : class
{
    private readonly Dictionary<T0[], T1> entries;

    private readonly ArrayKeyComparer comparer;

    public PairKeyedMap() : this(EqualityComparer<T0>.Default)
    {
    }

    public PairKeyedMap(IEqualityComparer<T0> comparer)
    {
        this.comparer = new ArrayKeyComparer(comparer);
        this.entries = new Dictionary<T0[], T1>(this.comparer);
    }

    /// <summary>
    /// Takes the comparer of the first map, so an empty argument list throws, and the entries of
    /// every map are matched using that one comparer.
    /// </summary>
    public PairKeyedMap(params PairKeyedMap<T0, T1>[] dictionaries)
    {
        this.comparer = dictionaries[0].comparer;
        this.entries = new Dictionary<T0[], T1>(this.comparer);
        foreach (var dictionary in dictionaries)
        {
            foreach (var pair in dictionary.entries)
            {
                this.entries[pair.Key] = pair.Value;
            }
        }
    }

    public void Add(T0 obj0, T0 obj1, T1 value)
    {
        // Dictionary.Add throws if an equal pair is already stored.
        this.entries.Add(new[] {obj0, obj1}, value);
    }

    public void Add(T0 obj1, T1 value)
    {
        this.entries.Add(new[] {default(T0), obj1}, value);
    }

    public T1 Find(T0 obj0, T0 obj1)
    {
        var objs = new[] {obj0, obj1};
        T1 value;
        if (this.entries.TryGetValue(objs, out value))
        {
            return value;
        }
        // For example, with only (null, b) stored, Find(a, b) misses on (a, b) and then returns
        // the value for (null, b). If neither pair exists, the result is default(T1).
        if (obj0 != null)
        {
            objs = new[] { default(T0), obj1 };
        }
        if (this.entries.TryGetValue(objs, out value))
        {
            return value;
        }
        return default(T1);
    }

    public T1 Find(T0 obj1)
    {
        return this.Find(default(T0), obj1);
    }
    #region sealed class

    private sealed class ArrayKeyComparer : IEqualityComparer<T0[]>
    {
        public readonly IEqualityComparer<T0> elementComparer;

        public ArrayKeyComparer(IEqualityComparer<T0> comparer)
        {
            this.elementComparer = comparer;
        }

        public bool Equals(T0[] x, T0[] y)
        {
            // Only indexes 0 and 1 are compared, so every key array must hold at least two
            // elements.
            return this.elementComparer.Equals(x[0], y[0]) && this.elementComparer.Equals(x[1], y[1]);
        }

        public int GetHashCode(T0[] obj)
        {
            // Null elements are skipped rather than hashed. So (null, b) hashes to 17*23+h(b),
            // while (a, b) hashes to (17*23+h(a))*23+h(b).
            int code = 17;
            if (obj[0] != null)
            {
                code = code * 23 + this.elementComparer.GetHashCode(obj[0]);
            }
            if (obj[1] != null)
            {
                code = code * 23 + this.elementComparer.GetHashCode(obj[1]);
            }
            return code;
        }
    }
    #endregion
}
