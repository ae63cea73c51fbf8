/// <summary>
/// Holds a fixed-length array as a tree of object arrays with 2^bitsPerLevel slots each, so only
/// written regions take memory. An index is split into bitsPerLevel-bit groups, most significant
/// first. Each group picks a child one level down, and the last group picks the slot that holds the
/// value. Writes create missing nodes on the way down, while a read that reaches a missing node
/// returns default(T0). Map copies the tree node by node and passes each leaf slot through a
/// function.
/// </summary>
internal sealed class SparseArray<T0>
{
  private object[] root;
  private int bitsPerLevel;
  private int levelSize;
  private int depth;
  private int length;

  private SparseArray()
  {
  }

  public SparseArray(int length)
    : this(length, 4)
  {
  }

  public SparseArray(int length, int bitsPerLevel)
  {
    if (length < 0)
      throw new System.ArgumentOutOfRangeException(StringTable.cin(301729636));
    if (bitsPerLevel < 1)
      throw new System.ArgumentOutOfRangeException(StringTable.cin(301729625));
    this.SetLength(length);
    this.bitsPerLevel = bitsPerLevel;
    this.levelSize = 1 << this.bitsPerLevel;
    this.depth = 1;
    // Depth is the fewest levels whose capacity reaches length: with length 300 and 4 bits,
    // capacity goes 16, 256, 4096, giving depth 3. The long counter keeps the multiplication from
    // overflowing int.
    for (long capacity = this.levelSize; capacity < length; capacity *= this.levelSize)
      ++this.depth;
  }

  public int GetLength()
  {
    return this.length;
  }

  private void SetLength(int value)
  {
    this.length = value;
  }

  public T0 this[int index]
  {
    get
    {
      if (index < 0 || index >= this.GetLength())
        throw new System.ArgumentOutOfRangeException();
      object[] node = this.root;
      for (int level = this.depth; level > 0; --level)
      {
        if (node == null)
          return default (T0);
        if (level == 1)
          return node[index] == null ? default (T0) : (T0) node[index];
        // For depth 3, 4 bits and index 300: level 3 takes slot 300>>8 = 1 and keeps 44, level 2
        // takes slot 44>>4 = 2 and keeps 12, and the leaf uses slot 12.
        int shift = (level - 1) * this.bitsPerLevel;
        int span = 1 << shift;
        int slot = index >> shift;
        index &= span - 1;
        node = (object[]) node[slot];
      }
      throw new InvalidStateException();
    }
    set
    {
      if (index < 0 || index >= this.GetLength())
        throw new System.ArgumentOutOfRangeException();
      if (this.root == null)
        this.root = new object[this.levelSize];
      object[] node = this.root;
      for (int level = this.depth; level > 0; --level)
      {
        if (level == 1)
        {
          node[index] = (object) value;
        }
        else
        {
          int shift = (level - 1) * this.bitsPerLevel;
          int span = 1 << shift;
          int slot = index >> shift;
          index &= span - 1;
          if (node[slot] == null)
            node[slot] = new object[this.levelSize];
          node = (object[]) node[slot];
        }
      }
    }
  }

  public SparseArray<T0> Map(System.Func<object, object> map)
  {
    SparseArray<T0> copy = new SparseArray<T0>();
    copy.root = this.MapLevel(this.root, this.depth, map);
    copy.bitsPerLevel = this.bitsPerLevel;
    copy.levelSize = this.levelSize;
    copy.depth = this.depth;
    copy.SetLength(this.GetLength());
    return copy;
  }

  private object[] MapLevel(object[] node, int level, System.Func<object, object> map)
  {
    if (node == null)
      return (object[]) null;
    if (level == 1)
    {
      // Leaf arrays are cloned, so the copy shares no node arrays with the original. Unwritten
      // slots reach map as null, and a null map gives a plain copy.
      object[] objArray = (object[]) node.Clone();
      if (map != null)
      {
        for (int index = 0; index < objArray.Length; ++index)
          objArray[index] = map(objArray[index]);
      }
      return objArray;
    }
    object[] objArray1 = new object[node.Length];
    for (int index = 0; index < node.Length; ++index)
    {
      if (node[index] != null)
        objArray1[index] = this.MapLevel((object[]) node[index], level - 1, map);
    }
    return objArray1;
  }
}
