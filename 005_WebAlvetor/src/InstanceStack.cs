/*
 * Wraps a Stack of T0 so callers can push a given instance or a newly constructed one; Pop and
 * Peek throw on an empty stack.
 */
using System.Collections.Generic;

// A simple stack of T0 instances
internal sealed class InstanceStack<T0> where T0 : new () {
	private readonly Stack<T0> stackNative = new Stack<T0> ();
	public void PushNew() {
		stackNative.Push(new T0());
	}
	public void Push(T0 push) {
		stackNative.Push(push);
	}
	public void Pop() {
		stackNative.Pop();
	}
	public int GetCount() {
		return stackNative.Count;
	}
	public T0 Peek() {
		return stackNative.Peek();
	}
}
