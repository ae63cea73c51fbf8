/*
 * Wraps an IDictionary and passes each call through to it. Add, Remove, the indexer setter and
 * Clear first call a protected virtual hook, which a subclass can override to check or react to
 * the change. These mutators are explicit interface members, so callers reach them only through an
 * IDictionary or ICollection reference; the class's own public indexer is read-only.
 */
using System.Collections;
using System.Collections.Generic;

internal class DictionaryWrapper<T0, T1> : IDictionary<T0, T1> {
	//--- Fields ---
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected readonly IDictionary<T0, T1> inner;

	//--- Constructors ---
	public DictionaryWrapper() {
		this.inner = new Dictionary<T0, T1>();
	}
	public DictionaryWrapper(IDictionary<T0, T1> dictionary) {
		// The given dictionary is stored by reference, so changes made on it directly bypass every
		// hook.
		this.inner = dictionary;
	}

	//--- Methods ---
	void IDictionary<T0, T1>.Add(T0 key, T1 value) {
		OnAdding(key, value);
		inner.Add(key, value);
	}
	public bool ContainsKey(T0 key) {
		return inner.ContainsKey(key);
	}
	public ICollection<T0> Keys {
		get {
			return inner.Keys;
		}
	}
	bool IDictionary<T0, T1>.Remove(T0 key) {
		OnRemoving(key);
		return inner.Remove(key);
	}
	public bool TryGetValue(T0 key, out T1 value) {
		return inner.TryGetValue(key, out value);
	}
	public ICollection<T1> Values {
		get {
			return inner.Values;
		}
	}
	[System.Runtime.CompilerServices.IndexerName("Item")]
	public T1 this[T0 key] {
		get {
			return inner[key];
		}
	}
	T1 IDictionary<T0, T1>.this[T0 key] {
		get {
			// Reads go through the public indexer, so a missing key behaves exactly as the inner
			// dictionary's indexer does.
			return this[key];
		}
		// The hook runs first; a hook that throws stops the store.
		set {
			OnValueSetting(key, value);
			inner[key] = value;
		}
	}
	void ICollection<KeyValuePair<T0, T1>>.Add(KeyValuePair<T0, T1> item) {
		OnAdding(item.Key, item.Value);
		((ICollection<KeyValuePair<T0, T1>>) inner).Add(item);
	}
	void ICollection<KeyValuePair<T0, T1>>.Clear() {
		OnClearing();
		inner.Clear();
	}
	public bool Contains(KeyValuePair<T0, T1> item) {
		return inner.Contains(item);
	}
	public void CopyTo(KeyValuePair<T0, T1>[] array, int arrayIndex) {
		inner.CopyTo(array, arrayIndex);
	}
	public int Count {
		get {
			return inner.Count;
		}
	}
	/// <summary>
	/// A subclass can override this, but none of the mutators here consult it.
	/// </summary>
	public virtual bool IsReadOnly {
		get {
			return false;
		}
	}
	bool ICollection<KeyValuePair<T0, T1>>.Remove(KeyValuePair<T0, T1> item) {
		// The hook receives only the key, and it runs even when the pair is absent and nothing
		// gets removed.
		OnRemoving(item.Key);
		return ((ICollection<KeyValuePair<T0, T1>>) inner).Remove(item);
	}
	public IEnumerator<KeyValuePair<T0, T1>> GetEnumerator() {
		return inner.GetEnumerator();
	}
	IEnumerator IEnumerable.GetEnumerator() {
		return GetEnumerator();
	}
	protected virtual void OnAdding(T0 key, T1 value) {}
	protected virtual void OnRemoving(T0 key) {}
	protected virtual void OnValueSetting(T0 key, T1 value) {}
	protected virtual void OnClearing() {}
}
