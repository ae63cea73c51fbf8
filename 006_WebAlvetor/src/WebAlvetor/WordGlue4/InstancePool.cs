/*
 * Stack of T instances whose top is the current one; PushNew adds a freshly constructed T, Pop
 * discards the top, and Peek reads it without removing it.
 */
namespace WebAlvetor.WordGlue4
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;

    internal sealed class InstancePool<T> where T: new()
    {
        private readonly Stack<T> stack = new Stack<T>();

        public InstancePool()
        {
        }

        public void PushNew()
        {
            this.stack.Push(Activator.CreateInstance<T>());
        }

        public void Push(T item)
        {
            this.stack.Push(item);
        }

        /// <summary>
        /// Pop and Peek throw on an empty stack, so check GetCount first.
        /// </summary>
        public void Pop()
        {
            this.stack.Pop();
        }

        public int GetCount()
        {
            return this.stack.Count;
        }

        public T Peek()
        {
            return this.stack.Peek();
        }
    }
}
