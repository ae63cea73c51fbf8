/*
 * Gives indexed read and write access to Count elements of an array starting at a fixed offset,
 * checking each index against Count; writes land in the array itself.
 */
using System;

#nullable disable
internal sealed class ArraySlice<T>
{
  private T[] items;
  private int offset;
  public readonly int Count;

  public ArraySlice(T[] array, int start, int count)
  {
    if (start < 0 || start + count > array.Length)
      throw new ArgumentOutOfRangeException();
    this.items = array;
    this.offset = start;
    this.Count = count;
  }

  public T this[int index]
  {
    get
    {
      if (index < 0 || index >= this.Count)
        throw new ArgumentOutOfRangeException();
      // The index is shifted by the offset: with offset 3, index 1 reaches array element 4.
      return this.items[index + this.offset];
    }
    set
    {
      if (index < 0 || index >= this.Count)
        throw new ArgumentOutOfRangeException();
      this.items[index + this.offset] = value;
    }
  }
}
