/*
 * Stores values by integer index in a sparse tree of fixed-size object arrays, allocating nodes
 * only along paths that have been set. Each inner level consumes bitsPerLevel bits of the index,
 * highest bits first, and the leaf uses the remaining low bits directly. Reading an index that was
 * never set returns default without allocating. CloneMapped copies the tree and passes each leaf
 * slot through a mapping function.
 */
using System;

sealed class RadixArray<T0>
{
    private object[] root;
    private int bitsPerLevel;
    private int nodeSize;
    private int depth;
    private int capacity;

    /// <summary>
    /// Only CloneMapped uses this constructor, and it assigns every field itself.
    /// </summary>
    private RadixArray()
    {
    }

    public RadixArray(int size) : this(size, 4)
    {
    }

    public RadixArray(int size, int bits)
    {
        if (size < 0)
        {
            throw new ArgumentOutOfRangeException(StringDecoder.bjh(-1906034272));
        }
        if (bits < 1)
        {
            throw new ArgumentOutOfRangeException(StringDecoder.bjh(-1906034261));
        }
        SetCapacity(size);
        bitsPerLevel = bits;
        nodeSize = 1 << bitsPerLevel;
        // Depth is the smallest count for which nodeSize raised to depth is at least size. With
        // size 1000 and 4 bits, reach grows 16, 256, 4096, giving depth 3. A size of 0 keeps depth
        // 1, and reach is a long so it cannot overflow.
        depth = 1;
        long reach = nodeSize;
        while (reach < size)
        {
            reach *= nodeSize;
            depth++;
        }
    }

    public int GetCapacity()
    {
        return capacity;
    }

    private void SetCapacity(int value)
    {
        capacity = value;
    }

    public T0 this[int index]
    {
        get
        {
            if (index < 0 || index >= GetCapacity())
            {
                throw new ArgumentOutOfRangeException();
            }
            object[] array = root;
            for (int level = depth; level > 0; level--)
            {
                if (array == null)
                {
                    return default;
                }
                if (level == 1)
                {
                    return array[index] == null ? default : (T0)((array[index]));
                }
                // For index 1000 at depth 3 with 4 bits: level 3 takes slot 1000 >> 8 = 3 and
                // keeps 232, level 2 takes slot 232 >> 4 = 14 and keeps 8, and the leaf reads slot
                // 8.
                int shift = (level - 1) * bitsPerLevel;
                int span = 1 << shift;
                int slot = index >> shift;
                index &= span - 1;
                array = (object[])array[slot];
            }
            throw new InvalidStateException();
        }
        set
        {
            if (index < 0 || index >= GetCapacity())
            {
                throw new ArgumentOutOfRangeException();
            }
            if (root == null)
            {
                root = new object[nodeSize];
            }
            object[] array = root;
            for (int level = depth; level > 0; level--)
            {
                if (level == 1)
                {
                    array[index] = value;
                }
                else
                {
                    int shift = (level - 1) * bitsPerLevel;
                    int span = 1 << shift;
                    int slot = index >> shift;
                    index &= span - 1;
                    // Every missing node on the path is created, even when the value being stored
                    // is default.
                    if (array[slot] == null)
                    {
                        array[slot] = new object[nodeSize];
                    }
                    array = (object[])array[slot];
                }
            }
        }
    }

    /// <summary>
    /// The copy shares no arrays with this instance, but leaf arrays are cloned shallowly, so
    /// stored objects are shared unless map returns new ones. Map also runs on empty leaf slots.
    /// </summary>
    public RadixArray<T0> CloneMapped(Func<object, object> map)
    {
        RadixArray<T0> copy  = new RadixArray<T0>();
        copy.root = CloneLevel(root, depth, map);
        copy.bitsPerLevel = bitsPerLevel;
        copy.nodeSize = nodeSize;
        copy.depth = depth;
        copy.SetCapacity(GetCapacity());
        return copy;
    }

    private object[] CloneLevel(object[] source, int level, Func<object, object> map)
    {
        if (source == null)
        {
            return null;
        }
        if (level == 1)
        {
            object[] array = (object[])source.Clone();
            if (map != null)
            {
                for (int i = 0; i < array.Length; i++)
                {
                    array[i] = map(array[i]);
                }
            }
            return array;
        }
        object[] children = new object[source.Length];
        for (int j = 0; j < source.Length; j++)
        {
            if (source[j] != null)
            {
                children[j] = CloneLevel((object[])source[j], level - 1, map);
            }
        }
        return children;
    }
}
