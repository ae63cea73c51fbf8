/*
 * Maps a key, optionally qualified by a context key, to a value. Each entry is stored under a
 * two-element array [context, key], compared by a pair comparer built on one key comparer. Entries
 * added without a context get null in the first slot and act as the default for that key. Lookup
 * tries the exact pair, then falls back to [null, key], and returns default(TValue) when neither
 * exists. The merging constructor copies several maps into one, and later maps overwrite earlier
 * ones for equal pairs.
 */
using System;
using System.Collections.Generic;
internal sealed class DefinitionMap<TKey, TValue> where TKey : class
{
    private readonly Dictionary<TKey[], TValue> entries;
    private readonly KeyPairComparer comparer;
    /// <summary>
    /// Uses TKey's default equality comparer for both slots of the pair.
    /// </summary>
    public DefinitionMap() : this(System.Collections.Generic.EqualityComparer<TKey>.Default)
    {
    }
    public DefinitionMap(IEqualityComparer<TKey> keyComparer)
    {
        this.comparer = new KeyPairComparer(keyComparer);
        this.entries = new Dictionary<TKey[], TValue>(this.comparer);
    }
    /// <summary>
    /// Takes the comparer from maps[0], so at least one map must be passed. Maps built with other
    /// comparers are still copied, but their pairs are then compared with this one.
    /// </summary>
    public DefinitionMap(params DefinitionMap<TKey, TValue>[] maps)
    {
        this.comparer = maps[0].comparer;
        this.entries = new Dictionary<TKey[], TValue>(this.comparer);
        foreach (var dic in maps)
        {
            foreach (var kvp in dic.entries)
            {
                this.entries[kvp.Key] = kvp.Value;
            }
        }
    }
    public void Add(TKey context, TKey key, TValue value)
    {
        // Dictionary.Add throws ArgumentException when an equal [context, key] pair is already
        // present; the merging constructor overwrites instead.
        this.entries.Add(new TKey[]
        {
            context,
            key
        }, value);
    }
    public void Add(TKey key, TValue value)
    {
        this.entries.Add(new TKey[]
        {
            null,
            key
        }, value);
    }
    public TValue Lookup(TKey context, TKey key)
    {
        TKey[] pair = new TKey[]
        {
            context,
            key
        };
        TValue result;
        if (this.entries.TryGetValue(pair, out result))
        {
            return result;
        }
        // With a null context the first probe was already [null, key], so the second probe repeats
        // it and misses again.
        if (context != null)
        {
            pair = new TKey[]
            {
                null,
                key
            };
        }
        if (this.entries.TryGetValue(pair, out result))
        {
            return result;
        }
        return default(TValue);
    }
    public TValue Lookup(TKey key)
    {
        return this.Lookup(null, key);
    }
    private sealed class KeyPairComparer : IEqualityComparer<TKey[]>
    {
        public readonly IEqualityComparer<TKey> innerComparer;
        public KeyPairComparer(IEqualityComparer<TKey> comparer)
        {
            this.innerComparer = comparer;
        }
        public bool Equals(TKey[] x, TKey[] y)
        {
            return this.innerComparer.Equals(x[0], y[0]) && this.innerComparer.Equals(x[1], y[1]);
        }
        /// <summary>
        /// Combines the non-null slots starting from 17 with multiplier 23, and a null slot adds
        /// nothing. So [null, k] and [k, null] both hash to 17 × 23 + h(k), but Equals still tells
        /// them apart.
        /// </summary>
        public int GetHashCode(TKey[] pair)
        {
            int hash = 17;
            if (pair[0] != null)
            {
                hash = hash * 23 + this.innerComparer.GetHashCode(pair[0]);
            }
            if (pair[1] != null)
            {
                hash = hash * 23 + this.innerComparer.GetHashCode(pair[1]);
            }
            return hash;
        }
    }
}
