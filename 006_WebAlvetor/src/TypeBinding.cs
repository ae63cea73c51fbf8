/*
 * Reaches a helper type by reflection and caches its lookups. The helper type sits in the same
 * namespace and assembly as a given type, and one binding per full type name is kept in a static
 * table. Resolve tries the primary finder, then the secondary one, then the first primary
 * candidate, and caches every result, including null, by name, index and flag. The secondary path
 * has its own cache and lock, taken while the primary lock is held.
 */
#pragma warning disable
using System;
using System.Collections.Generic;
using System.Reflection;
internal sealed class TypeBinding
{
	/// <summary>
	/// Equal only when name, index and flag all match; the hash starts at 13 and folds in each
	/// field's hash through DigitConverter.bzb.
	/// </summary>
	private struct CacheKey : IEquatable<CacheKey>
	{
		public string name;

		public int index;

		public bool flag;

		public CacheKey(string name, int index, bool flag)
		{
			this.name = name;
			this.index = index;
			this.flag = flag;
		}

		public override int GetHashCode()
		{
			int hash = 13;
			DigitConverter.bzb(ref hash, name == null ? 0 : name.GetHashCode());
			DigitConverter.bzb(ref hash, index.GetHashCode());
			DigitConverter.bzb(ref hash, flag.GetHashCode());
			return hash;
		}

		public override bool Equals(object other)
		{
			if (other is CacheKey)
			{
				return Equals((CacheKey)other);
			}
			return false;
		}

		public bool Equals(CacheKey other)
		{
			if (name == other.name && index == other.index)
			{
				return flag == other.flag;
			}
			return false;
		}
	}

	private readonly Type helperType;

	private readonly MethodInfo findMethod;

	private readonly MethodInfo findSecondaryMethod;

	private readonly MethodInfo selectMethod;

	private readonly MethodInfo namesMethod;

	private Dictionary<CacheKey, PageInfoReader> cache = new Dictionary<CacheKey, PageInfoReader>();

	private Dictionary<CacheKey, PageInfoReader> secondaryCache = new Dictionary<CacheKey, PageInfoReader>();

	private static readonly Dictionary<string, TypeBinding> instances = new Dictionary<string, TypeBinding>();

	/// <summary>
	/// The type's full name must contain a resource string. The helper's name is the namespace
	/// prefix (FullName minus Name) plus another resource string. Any failure, including a helper
	/// or method that cannot be found, is rethrown as a single Exception with the cause as inner.
	/// </summary>
	private TypeBinding(Type type)
	{
		try
		{
			if (!type.FullName.Contains(ResourceStrings.GetString(-1833420722)))
			{
				throw new ArgumentException(ResourceStrings.GetString(-1833421384));
			}
			string prefix = type.FullName.Substring(0, type.FullName.Length - type.Name.Length);
			helperType = type.Assembly.GetType(prefix + ResourceStrings.GetString(-1833422320));
			findMethod = helperType.GetMethod(ResourceStrings.GetString(-1833421987), new Type[1] { typeof(string) });
			findSecondaryMethod = helperType.GetMethod(ResourceStrings.GetString(-1833422004), new Type[1] { typeof(string) });
			// The select overload is matched on an IEnumerable of the helper type, two ints and a
			// bool.
			selectMethod = helperType.GetMethod(ResourceStrings.GetString(-1833421953), new Type[4]
			{
				typeof(IEnumerable<>).MakeGenericType(helperType),
				typeof(int),
				typeof(int),
				typeof(bool)
			});
			namesMethod = helperType.GetMethod(ResourceStrings.GetString(-1833422063));
		}
		catch (Exception inner)
		{
			throw new Exception(ResourceStrings.GetString(-1833422073), inner);
		}
	}

	public static TypeBinding ForType(Type type)
	{
		lock (instances)
		{
			TypeBinding binding;
			// A constructor that throws stores nothing, so the next call for that type tries
			// again.
			if (!instances.TryGetValue(type.FullName, out binding))
			{
				binding = new TypeBinding(type);
				instances[type.FullName] = binding;
			}
			return binding;
		}
	}

	public PageInfoReader Resolve(string name, int index, bool flag)
	{
		CacheKey key = new CacheKey(name, index, flag);
		PageInfoReader result;
		// The whole lookup holds this lock, and ResolveSecondary takes its own lock inside it, so
		// locks are always taken in this order.
		lock (cache)
		{
			if (!cache.TryGetValue(key, out result))
			{
				result = LookupPrimary(name, index, flag);
				if (result == null)
				{
					result = ResolveSecondary(name, index, flag);
				}
				if (result == null)
				{
					result = LookupFirst(name);
				}
				// A null result is cached too, so a miss is not looked up by reflection again.
				cache[key] = result;
				if (result != null)
				{
					// The result is also stored under the count it reports, unless that key
					// exists. For example, a lookup with index 0 whose result reports 5 also fills
					// (name, 5, flag).
					key.index = result.GetCount();
					if (key.index != index && !cache.ContainsKey(key))
					{
						cache[key] = result;
					}
				}
			}
		}
		return result;
	}

	public PageInfoReader ResolveSecondary(string name, int index, bool flag)
	{
		CacheKey key = new CacheKey(name, index, flag);
		PageInfoReader result;
		lock (secondaryCache)
		{
			if (!secondaryCache.TryGetValue(key, out result))
			{
				result = LookupSecondary(name, index, flag);
				secondaryCache[key] = result;
				if (result != null)
				{
					key.index = result.GetCount();
					if (key.index != index && !secondaryCache.ContainsKey(key))
					{
						secondaryCache[key] = result;
					}
				}
			}
		}
		return result;
	}

	private PageInfoReader LookupPrimary(string name, int index, bool flag)
	{
		object candidates = findMethod.Invoke(null, new object[1] { name });
		// The finder's result goes unchanged into selectMethod with the index, 100 and the flag.
		object selected = selectMethod.Invoke(null, new object[4] { candidates, index, 100, flag });
		if (selected == null)
		{
			return null;
		}
		return new PageInfoReader(selected);
	}

	private PageInfoReader LookupSecondary(string name, int index, bool flag)
	{
		object candidates = findSecondaryMethod.Invoke(null, new object[1] { name });
		object selected = selectMethod.Invoke(null, new object[4] { candidates, index, 100, flag });
		if (selected == null)
		{
			return null;
		}
		return new PageInfoReader(selected);
	}

	private PageInfoReader LookupFirst(string name)
	{
		// Returns null when the finder's result is not an object array or is empty.
		object[] array = findMethod.Invoke(null, new object[1] { name }) as object[];
		if (array == null || array.Length == 0)
		{
			return null;
		}
		return new PageInfoReader(array[0]);
	}

	public string[] GetNames()
	{
		// The names method is invoked with no arguments, and the cast throws if it returns
		// anything other than a string array.
		return (string[])namesMethod.Invoke(null, null);
	}
}
