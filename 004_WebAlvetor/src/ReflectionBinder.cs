/*
 * Binds by reflection to static methods of a companion type found next to a given type, and caches
 * the NativeBinding objects they produce. GetFor keeps one binder per type full name. Resolve
 * builds or reuses a binding for a value, a minimum-match count and a case flag, trying the
 * by-value factory, then the case-insensitive ResolveFallback, then the list-returning factory.
 * Both caches are keyed by BindingCacheKey and guarded by locks on the dictionaries themselves.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

internal sealed class ReflectionBinder
{
    /// <summary>
    /// Rejects a type whose full name lacks the expected marker. Any exception raised while finding
    /// the companion type or its methods is rethrown wrapped, with the original as the inner
    /// exception.
    /// </summary>
    private ReflectionBinder(System.Type regexType)
    {
        try
        {
            if (!regexType.FullName.Contains(StringTable.Get(-1932973240)))
            {
                throw new System.ArgumentException(StringTable.Get(-1932974402));
            }

            // Cuts the simple name off the full name, leaving the namespace prefix; e.g. "A.B.C"
            // with name "C" gives "A.B.". A suffix is then appended and the result is looked up in
            // the same assembly.
            string matcherName = regexType.FullName.Substring(0, regexType.FullName.Length - regexType.Name.Length);
            matcherType = regexType.Assembly.GetType(matcherName + StringTable.Get(-1932975850));

            createRunnerByValueMethod = matcherType.GetMethod(StringTable.Get(-1932976037), new Type[] { typeof(string) });

            createRunnerByInsCvalueMethod = matcherType.GetMethod(StringTable.Get(-1932976054), new Type[] { typeof(string) });

            // This overload is matched by exact parameter types: an IEnumerable of the companion
            // type, two ints and a bool.
            createRunnerByIenumMethod = matcherType.GetMethod(StringTable.Get(-1932976007), new Type[]{typeof (System.Collections.Generic.IEnumerable<>).MakeGenericType(matcherType),
                typeof (int), typeof(int), typeof(bool)});

            getDefinedRegexFunctionsMethod = matcherType.GetMethod(StringTable.Get(-1932976105));
        }
        catch (System.Exception ex)
        {
            throw new System.Exception(StringTable.Get(-1932976127), ex);
        }
    }
    private readonly System.Type matcherType;
    private readonly System.Reflection.MethodInfo createRunnerByInsCvalueMethod;
    private readonly System.Reflection.MethodInfo createRunnerByValueMethod;
    private readonly System.Reflection.MethodInfo createRunnerByIenumMethod;
    private readonly System.Reflection.MethodInfo getDefinedRegexFunctionsMethod;

    static private System.Collections.Generic.Dictionary<string, ReflectionBinder> cachedInstances = new System.Collections.Generic.Dictionary<string, ReflectionBinder>();
    /// <summary>
    /// Types with the same full name share one binder. Creation happens inside the lock, so
    /// concurrent first calls build only one binder.
    /// </summary>
    public static ReflectionBinder GetFor(System.Type regexType)
    {
        lock (cachedInstances)
        {
            ReflectionBinder ret;
            if (!cachedInstances.TryGetValue(regexType.FullName, out ret))
            {
                ret = new ReflectionBinder(regexType);
                cachedInstances[regexType.FullName] = ret;
            }
            return ret;
        }
    }

    private System.Collections.Generic.Dictionary<ReflectionBinder.BindingCacheKey, NativeBinding> cachedRunners = new System.Collections.Generic.Dictionary<ReflectionBinder.BindingCacheKey, NativeBinding>();
    private System.Collections.Generic.Dictionary<ReflectionBinder.BindingCacheKey, NativeBinding> cachedRunnersIgnoreCase = new System.Collections.Generic.Dictionary<ReflectionBinder.BindingCacheKey, NativeBinding>();
    /// <summary>
    /// A null result is cached too, so a value that no factory can bind is not tried again.
    /// ResolveFallback is called while the cachedRunners lock is held and then takes its own lock,
    /// so on this path the locks are taken in that order.
    /// </summary>
    public NativeBinding Resolve(string value, int minMatches, bool caseInsensitive)
    {
        ReflectionBinder.BindingCacheKey key = new ReflectionBinder.BindingCacheKey(value, minMatches, caseInsensitive);
        NativeBinding ret;
        lock (cachedRunners)
        {
            if (!cachedRunners.TryGetValue(key, out ret))
            {
                ret = CreateFromValue(value, minMatches, caseInsensitive);
                if (ret == null)
                {
                    ret = ResolveFallback(value, minMatches, caseInsensitive);
                }
                if (ret == null)
                {
                    ret = CreateFromList(value);
                }
                cachedRunners[key] = ret;
                if (ret != null)
                {
                    // BindingCacheKey is a struct, so changing Version alters only this local
                    // copy. The binding is also stored under the version it reports, so a later
                    // request that names that version as minMatches finds it directly.
                    key.Version = ret.GetVersion();
                    if (key.Version != minMatches)
                    {
                        if (!cachedRunners.ContainsKey(key))
                        {
                            cachedRunners[key] = ret;
                        }
                    }
                }
            }
        }
        return ret;
    }

    /// <summary>
    /// Uses the same caching scheme as Resolve, with its own dictionary and lock, but builds only
    /// from the case-insensitive factory.
    /// </summary>
    public NativeBinding ResolveFallback(string value, int minMatches, bool caseInsensitive)
    {
        ReflectionBinder.BindingCacheKey key = new ReflectionBinder.BindingCacheKey(value, minMatches, caseInsensitive);
        NativeBinding ret;
        lock (cachedRunnersIgnoreCase)
        {
            if (!cachedRunnersIgnoreCase.TryGetValue(key, out ret))
            {
                ret = CreateFromValueIgnoreCase(value, minMatches, caseInsensitive);
                cachedRunnersIgnoreCase[key] = ret;
                if (ret != null)
                {
                    key.Version = ret.GetVersion();
                    if (key.Version != minMatches)
                    {
                        if (!cachedRunnersIgnoreCase.ContainsKey(key))
                        {
                            cachedRunnersIgnoreCase[key] = ret;
                        }
                    }
                }
            }
        }
        return ret;
    }

    private NativeBinding CreateFromValue(string value, int minMatches, bool caseInsensitive)
    {
        object matcher = createRunnerByValueMethod.Invoke(null, new object[] { value });
        // The matcher is passed along with minMatches, a fixed 100 and the case flag; a null
        // runner means there is no binding.
        object runner = createRunnerByIenumMethod.Invoke(null, new object[] { matcher, minMatches, 100, caseInsensitive });
        if (runner == null)
        {
            return null;
        }
        return new NativeBinding(runner);
    }
    private NativeBinding CreateFromValueIgnoreCase(string value, int minMatches, bool caseInsensitive)
    {
        object matcher = createRunnerByInsCvalueMethod.Invoke(null, new object[] { value });
        object runner = createRunnerByIenumMethod.Invoke(null, new object[] { matcher, minMatches, 100, caseInsensitive });
        if (runner == null)
        {
            return null;
        }
        return new NativeBinding(runner);
    }
    private NativeBinding CreateFromList(string value)
    {
        // Uses the same string factory but expects an object array, and binds its first element; a
        // non-array or empty result gives null.
        object[] matchers = createRunnerByValueMethod.Invoke(null, new object[] { value }) as object[];
        if (matchers == null || matchers.Length == 0)
        {
            return null;
        }
        return new NativeBinding(matchers[0]);
    }

    public string[] GetNames()
    {
        // The cast throws if the companion method returns anything other than a string array.
        return (string[])getDefinedRegexFunctionsMethod.Invoke(null, null);
    }

    /// <summary>
    /// A value-equal cache key: two keys match only when name, version and case flag all match. A
    /// null Name hashes as 0.
    /// </summary>
    private struct BindingCacheKey : IEquatable<ReflectionBinder.BindingCacheKey>
    {
        public BindingCacheKey(string name, int version, bool ignoreCase)
        {
            this.Name = name;
            this.Version = version;
            this.IgnoreCase = ignoreCase;
        }

        public string Name;
        public int Version;
        public bool IgnoreCase;

        ///<summary>Standard hash code consistent with Equals.</summary>
        public override int GetHashCode()
        {
            int ret = 13;
            FileNames.CombineHash(ref ret, Name == null ? 0 : Name.GetHashCode());
            FileNames.CombineHash(ref ret, Version.GetHashCode());
            FileNames.CombineHash(ref ret, IgnoreCase.GetHashCode());
            return ret;
        }
        ///<summary>Standard Equals(object) method.</summary>
        public override bool Equals(object target)
        {
            return target is ReflectionBinder.BindingCacheKey && Equals((ReflectionBinder.BindingCacheKey)target);
        }
        ///<summary>Standard Equals method.</summary>
        public bool Equals(ReflectionBinder.BindingCacheKey target)
        {
            return Name == target.Name
            && Version == target.Version
            && IgnoreCase == target.IgnoreCase;
        }
    }
}
