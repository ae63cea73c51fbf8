/*
 * Finds, by reflection, a companion type in the same assembly and namespace as a given type, and
 * keeps handles to four of its methods: two lookups by name, a selection method and a name list.
 * GetInstance keeps one bridge per type full name under a lock. Resolve tries the primary lookup
 * with selection, then the alternate lookup with its own cache, then the first raw primary result.
 * The outcome, null included, is cached under the requested key and under the index the reader
 * reports.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

internal sealed class ReflectionBridge
{
    private readonly Type targetType;
    private readonly MethodInfo lookupMethod;
    private readonly MethodInfo alternateLookupMethod;
    private readonly MethodInfo selectMethod;
    private readonly MethodInfo namesMethod;
    private Dictionary<CacheKey, PropertyReader> cache = new Dictionary<CacheKey, PropertyReader>();
    private Dictionary<CacheKey, PropertyReader> alternateCache = new Dictionary<CacheKey, PropertyReader>();

    /// <summary>
    /// The type's full name must contain a marker substring, or an ArgumentException is raised.
    /// That and any other failure, such as a missing companion type, are wrapped in one Exception.
    /// The prefix is the full name minus the simple name: "A.B.C" gives "A.B.".
    /// </summary>
    private ReflectionBridge(Type type)
    {
        try
        {
            if (!type.FullName.Contains(StringTable.Get(1755469085)))
            {
                throw new ArgumentException(StringTable.Get(1755471689));
            }
            string prefix = type.FullName.Substring(0, type.FullName.Length - type.Name.Length);
            targetType = type.Assembly.GetType(prefix + StringTable.Get(1755471649));
            lookupMethod = targetType.GetMethod(StringTable.Get(1755471382), new Type[] { typeof(string) });
            alternateLookupMethod = targetType.GetMethod(StringTable.Get(1755471365), new Type[] { typeof(string) });
            // The selection method is matched by exact signature: an IEnumerable of the companion
            // type, two ints and a bool.
            selectMethod = targetType.GetMethod(StringTable.Get(1755471412), new Type[] { typeof(IEnumerable<>).MakeGenericType(targetType), typeof(int), typeof(int), typeof(bool) });
            namesMethod = targetType.GetMethod(StringTable.Get(1755471394));
        }
        catch (Exception ex)
        {
            throw new Exception(StringTable.Get(1755471580), ex);
        }
    }

    private static Dictionary<string, ReflectionBridge> instances = new Dictionary<string, ReflectionBridge>();

    /// <summary>
    /// Lookup and creation happen under one lock, so two threads cannot build separate bridges for
    /// the same type name. A constructor failure propagates without caching, so a later call tries
    /// again.
    /// </summary>
    public static ReflectionBridge GetInstance(Type type)
    {
        lock (instances)
        {
            ReflectionBridge bridge;
            if (!instances.TryGetValue(type.FullName, out bridge))
            {
                bridge = new ReflectionBridge(type);
                instances[type.FullName] = bridge;
            }
            return bridge;
        }
    }

    /// <summary>
    /// Misses are cached as null, so a failing name/index pair is not looked up twice. CacheKey is
    /// a struct, so changing key.Index afterwards leaves the stored key untouched. The reader is
    /// then also filed under its own reported index, unless that key already has an entry.
    /// </summary>
    public PropertyReader Resolve(string name, int index, bool includeHidden)
    {
        CacheKey key = new CacheKey(name, index, includeHidden);
        PropertyReader reader;
        lock (cache)
        {
            if (!cache.TryGetValue(key, out reader))
            {
                reader = FindPrimary(name, index, includeHidden);
                if (reader == null)
                {
                    reader = ResolveAlternate(name, index, includeHidden);
                }
                if (reader == null)
                {
                    reader = FindFirst(name);
                }
                cache[key] = reader;
                if (reader != null)
                {
                    key.Index = reader.GetInt();
                    if (key.Index != index && !cache.ContainsKey(key))
                    {
                        cache[key] = reader;
                    }
                }
            }
        }
        return reader;
    }

    public PropertyReader ResolveAlternate(string name, int index, bool includeHidden)
    {
        CacheKey key = new CacheKey(name, index, includeHidden);
        PropertyReader reader;
        lock (alternateCache)
        {
            if (!alternateCache.TryGetValue(key, out reader))
            {
                reader = FindAlternate(name, index, includeHidden);
                alternateCache[key] = reader;
                if (reader != null)
                {
                    key.Index = reader.GetInt();
                    if (key.Index != index && !alternateCache.ContainsKey(key))
                    {
                        alternateCache[key] = reader;
                    }
                }
            }
        }
        return reader;
    }

    /// <summary>
    /// Both methods are invoked as statics, with a null target. The selection receives the lookup
    /// result, the index, 100 and the hidden flag.
    /// </summary>
    private PropertyReader FindPrimary(string name, int index, bool includeHidden)
    {
        object found = lookupMethod.Invoke(null, new object[] { name });
        object selected = selectMethod.Invoke(null, new object[] { found, index, 100, includeHidden });
        if (selected == null)
        {
            return null;
        }
        return new PropertyReader(selected);
    }

    private PropertyReader FindAlternate(string name, int index, bool includeHidden)
    {
        object found = alternateLookupMethod.Invoke(null, new object[] { name });
        object selected = selectMethod.Invoke(null, new object[] { found, index, 100, includeHidden });
        if (selected == null)
        {
            return null;
        }
        return new PropertyReader(selected);
    }

    /// <summary>
    /// The raw lookup result must be an object array. Null, a non-array or an empty array yields
    /// null; otherwise the first element is wrapped.
    /// </summary>
    private PropertyReader FindFirst(string name)
    {
        object[] found = lookupMethod.Invoke(null, new object[] { name }) as object[];
        if (found == null || found.Length == 0)
        {
            return null;
        }
        return new PropertyReader(found[0]);
    }

    public string[] GetNames()
    {
        return (string[])namesMethod.Invoke(null, null);
    }

    /// <summary>
    /// A mutable key compared on all three fields. A null name hashes as 0, and the hash combines
    /// the three fields from a seed of 13.
    /// </summary>
    private struct CacheKey : IEquatable<CacheKey>
    {
        public string Name;
        public int Index;
        public bool IncludeHidden;

        public CacheKey(string name, int index, bool includeHidden)
        {
            Name = name;
            Index = index;
            IncludeHidden = includeHidden;
        }

        public override int GetHashCode()
        {
            int hash = 13;
            DigitConverter.Combine(ref hash, Name == null ? 0 : Name.GetHashCode());
            DigitConverter.Combine(ref hash, Index.GetHashCode());
            DigitConverter.Combine(ref hash, IncludeHidden.GetHashCode());
            return hash;
        }

        public override bool Equals(object obj)
        {
            return obj is CacheKey && Equals((CacheKey)obj);
        }

        public bool Equals(CacheKey other)
        {
            return Name == other.Name && Index == other.Index && IncludeHidden == other.IncludeHidden;
        }
    }
}
