/*
 * Wraps a dictionary and calls overridable hooks before each change: adding, removing, setting by
 * key and clearing. Reads go straight to the wrapped dictionary. Changes are only reachable
 * through the IDictionary and ICollection interfaces, since the public indexer has no setter, so
 * callers must hold the object as one of those interfaces to modify it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

internal class ObservableDictionary<TKey, TValue> : IDictionary<TKey, TValue>
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected readonly IDictionary<TKey, TValue> inner;

	public ObservableDictionary()
	{
		inner = new Dictionary<TKey, TValue>();
	}

	/// <summary>
	/// Keeps the given dictionary itself, so changes made directly to it skip the hooks.
	/// </summary>
	public ObservableDictionary(IDictionary<TKey, TValue> dictionary)
	{
		inner = dictionary;
	}

	void IDictionary<TKey, TValue>.Add(TKey key, TValue value)
	{
		// The hook runs first, so it still fires when the inner Add then throws for a duplicate
		// key.
		OnAdding(key, value);
		inner.Add(key, value);
	}

	public bool ContainsKey(TKey key)
	{
		return inner.ContainsKey(key);
	}

	public ICollection<TKey> Keys
	{
		get { return inner.Keys; }
	}

	bool IDictionary<TKey, TValue>.Remove(TKey key)
	{
		// Called even when the key is absent and Remove returns false.
		OnRemoving(key);
		return inner.Remove(key);
	}

	public bool TryGetValue(TKey key, out TValue value)
	{
		return inner.TryGetValue(key, out value);
	}

	public ICollection<TValue> Values
	{
		get { return inner.Values; }
	}

	public TValue this[TKey key]
	{
		get { return inner[key]; }
	}

	TValue IDictionary<TKey, TValue>.this[TKey key]
	{
		get { return this[key]; }
		set
		{
			OnSetting(key, value);
			inner[key] = value;
		}
	}

	void ICollection<KeyValuePair<TKey, TValue>>.Add(KeyValuePair<TKey, TValue> item)
	{
		OnAdding(item.Key, item.Value);
		inner.Add(item);
	}

	void ICollection<KeyValuePair<TKey, TValue>>.Clear()
	{
		OnClearing();
		inner.Clear();
	}

	public bool Contains(KeyValuePair<TKey, TValue> item)
	{
		return inner.Contains(item);
	}

	public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
	{
		inner.CopyTo(array, arrayIndex);
	}

	public int Count
	{
		get { return inner.Count; }
	}

	public virtual bool IsReadOnly
	{
		get { return false; }
	}

	bool ICollection<KeyValuePair<TKey, TValue>>.Remove(KeyValuePair<TKey, TValue> item)
	{
		OnRemoving(item.Key);
		return inner.Remove(item);
	}

	public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
	{
		return inner.GetEnumerator();
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}

	/// <summary>
	/// Subclasses override these hooks; the base versions do nothing.
	/// </summary>
	protected virtual void OnAdding(TKey key, TValue value)
	{
	}

	protected virtual void OnRemoving(TKey key)
	{
	}

	protected virtual void OnSetting(TKey key, TValue value)
	{
	}

	protected virtual void OnClearing()
	{
	}
}
