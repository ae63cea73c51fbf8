/*
 * Holds a fixed-length array as a tree of fixed-size object arrays created on demand, so unset
 * regions allocate nothing. Each level takes bitsPerLevel bits of the index, highest first, and
 * the leaf level holds the values. Reads through a missing node give default(T0), and Map copies
 * the tree node by node.
 */
using System;

internal sealed class SparseArray<T0> {
    private object[] root;
    private int bitsPerLevel;
    private int nodeSize;
    private int depth;
    private int length;

    private SparseArray() { }

    public SparseArray(int length)
        : this(length, 4) {
    }
    /// <summary>
    /// A negative length, or fewer than one bit per level, throws. Depth is the smallest level
    /// count whose capacity reaches length: with 4 bits and length 1000, capacities 16 and 256 fall
    /// short and 4096 does not, so depth is 3. Capacity is a long so that the multiplication cannot
    /// overflow.
    /// </summary>
    public SparseArray(int length, int bitsPerLevel) {
        if (length < 0) { throw new ArgumentOutOfRangeException(StringTable.Get(-1932961321)); }
        if (bitsPerLevel < 1) { throw new ArgumentOutOfRangeException(StringTable.Get(-1932961316)); }
        this.SetLength(length);
        this.bitsPerLevel = bitsPerLevel;
        this.nodeSize = 1 << this.bitsPerLevel;
        this.depth = 1;
        for (long capacity = this.nodeSize; capacity < length; capacity *= this.nodeSize) {
            ++this.depth;
        }
    }

    public int GetLength() {
        return this.length;
    }
    private void SetLength(int value) {
        this.length = value;
    }
    public T0 this[int index] {
        get {
            if (index < 0 || index >= this.GetLength()) { throw new ArgumentOutOfRangeException(); }
            object[] node = this.root;
            // With depth 3 and 4 bits, index 300 goes to slot 1 (300 >> 8) leaving 44, then to
            // slot 2 (44 >> 4) leaving 12, then to leaf entry 12.
            for (int level = this.depth; level > 0; --level) {
                if (node == null) { return default(T0); }
                if (level == 1) { return node[index] == null ? default(T0) : (T0) node[index]; }
                int shift = (level - 1) * this.bitsPerLevel;
                int span = 1 << shift;
                int slot = index >> shift;
                index &= span - 1;
                node = (object[]) node[slot];
            }
            throw new IndexFaultException();
        }
        set {
            if (index < 0 || index >= this.GetLength()) { throw new ArgumentOutOfRangeException(); }
            // Nodes along the path are created as needed, so even writing default(T0) allocates
            // them.
            if (this.root == null) { this.root = new object[this.nodeSize]; }
            var node = this.root;
            for (int level = this.depth; level > 0; --level) {
                if (level == 1) { node[index] = value; }
                else {
                    int shift = (level - 1) * this.bitsPerLevel;
                    int span = 1 << shift;
                    int slot = index >> shift;
                    index &= span - 1;
                    if (node[slot] == null) { node[slot] = new object[this.nodeSize]; }
                    node = (object[]) node[slot];
                }
            }
        }
    }
    public SparseArray<T0> Map(Func<object, object> mapper) {
        SparseArray<T0> result = new SparseArray<T0>();
        result.root = this.MapNode(this.root, this.depth, mapper);
        result.bitsPerLevel = this.bitsPerLevel;
        result.nodeSize = this.nodeSize;
        result.depth = this.depth;
        result.SetLength(this.GetLength());
        return result;
    }
    private object[] MapNode(object[] node, int level, Func<object, object> mapper) {
        if (node == null) { return null; }
        object[] mapped;
        if (level == 1) {
            // Leaf arrays are cloned and the mapper sees every slot, with empty ones passed as
            // null. Missing subtrees stay null, and a null mapper gives a plain copy.
            object[] copy = (object[]) node.Clone();
            if (mapper != null) {
                for (int i = 0; i < copy.Length; ++i) { copy[i] = mapper(copy[i]); }
            }
            return copy;
        }
        mapped = new object[node.Length];
        for (int i = 0; i < node.Length; ++i) {
            if (node[i] != null) { mapped[i] = this.MapNode((object[]) node[i], level - 1, mapper); }
        }
        return mapped;

    }
} // class SparseArray
