/*
 * Fixed-length array stored as a trie of object[] nodes, each with 2^bits slots, so only regions
 * that have been written take memory. An index is split into bits-wide digits from the most
 * significant end, one per level, down to a leaf node that holds the values. Reads of unallocated
 * regions return default(T) without allocating, writes create missing nodes on the way down, and
 * Map copies the tree structure while transforming leaf slots.
 */
namespace WebAlvetor.WordGlue4
{
    using System;
    using System.Runtime.CompilerServices;

    internal sealed class SparseArray<T>
    {
        private object[] root;
        private int bitsPerLevel;
        private int nodeSize;
        private int depth;
        private int length;

        /// <summary>
        /// Used only by Map, which sets every field itself.
        /// </summary>
        private SparseArray()
        {
        }

        public SparseArray(int length): this(length, 4)
        {
        }

        public SparseArray(int length, int bits)
        {
            if (length < 0)
            {
                throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1833415983));
            }
            if (bits < 1)
            {
                throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1833415974));
            }
            SetLength(length);
            this.bitsPerLevel = bits;
            this.nodeSize = 1 << this.bitsPerLevel;
            // Depth is the smallest number of levels whose capacity nodeSize^depth covers length.
            // With length 100 and bits 4, nodeSize is 16 and depth grows to 2, giving 256 slots;
            // length 0 keeps depth 1. The counter is a long so the multiplication cannot overflow
            // before the comparison.
            this.depth = 1;
            for (long i = this.nodeSize; i < length; i *= this.nodeSize)
            {
                this.depth += 1;
            }
        }

        public int GetLength()
        {
            return this.length;
        }

        private void SetLength(int value)
        {
            this.length = value;
        }

        public T this[int index] {
            get {
            if ((index < 0) || (index >= this.GetLength()))
            {
                throw new ArgumentOutOfRangeException();
            }
            object[] next = this.root;
            int level = this.depth;
            while (level > 0)
            {
                if (next == null)
                {
                    return default(T);
                }
                if (level == 1)
                {
                    return next[index] == null ? default(T) : (T) next[index];
                }
                // For example, with depth 2 and bits 4, index 37 gives shift 4 and slot 37 >> 4 =
                // 2, and the masked remainder 5 is the position in the leaf.
                int shift = (level - 1) * this.bitsPerLevel;
                int mask = 1 << shift;
                int slot = index >> shift;
                index &= mask - 1;
                next = (object[]) next[slot];
                level--;
            }
            throw new InvalidIndexException();
            }

             set {
            if ((index < 0) || (index >= this.GetLength()))
            {
                throw new ArgumentOutOfRangeException();
            }
            // The root is created on the first write, so an array that has never been written
            // holds no nodes.
            if (this.root == null)
            {
                this.root = new object[this.nodeSize];
            }
            object[] next = this.root;
            for (int level = this.depth; level > 0; level--)
            {
                if (level == 1)
                {
                    next[index] = value;
                    return;
                }
                int shift = (level - 1) * this.bitsPerLevel;
                int mask = 1 << shift;
                int slot = index >> shift;
                index &= mask - 1;
                if (next[slot] == null)
                {
                    next[slot] = new object[this.nodeSize];
                }
                next = (object[]) next[slot];
            }
            }
        }

        public SparseArray<T> Map(Func<object, object> func)
        {
            return new SparseArray<T> { root = this.CopyNodes(this.root, this.depth, func), bitsPerLevel = this.bitsPerLevel, nodeSize = this.nodeSize, depth = this.depth, length = this.GetLength() };
        }

        private object[] CopyNodes(object[] nodes, int level, Func<object, object> func)
        {
            if (nodes == null)
            {
                return null;
            }
            if (level == 1)
            {
                // Clone is shallow, so stored values are shared with the source unless func
                // replaces them. func sees every slot of an allocated leaf, including null ones,
                // but nothing under unallocated branches.
                object[] copy = (object[])nodes.Clone();
                if (func != null)
                {
                    for (int index = 0; index < copy.Length; ++index)
                    {
                        copy[index] = func(copy[index]);
                    }
                }
                return copy;
            }
            object[] objArray = new object[nodes.Length];
            for (int index = 0; index < nodes.Length; ++index)
            {
                if (nodes[index] != null)
                    objArray[index] = this.CopyNodes((object[])nodes[index], level - 1, func);
            }
            return objArray;
        }
    }
}
