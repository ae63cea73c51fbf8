using System.Collections.Generic;

/// <summary>
/// The dictionary look-up of newer frameworks that the code calls and .NET Framework 4.8 lacks.
/// </summary>
internal static class DictionaryExtensions
{
	/// <summary>
	/// The value under the key, or the type's default when the key is absent.
	/// </summary>
	public static TValue GetValueOrDefault<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TKey key)
	{
		TValue value;
		return dictionary.TryGetValue(key, out value) ? value : default(TValue);
	}
}
