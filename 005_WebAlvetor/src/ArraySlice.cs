/*
 * Wraps part of an existing array without copying; index i reads and writes buffer[offset + i], so
 * writes show in the buffer.
 */
using System;

internal sealed class ArraySlice<T>
{
	private readonly T[] _buffer;
	private readonly int _offset;

	public readonly int Length;

	public ArraySlice(T[] buffer, int offset, int length)
	{
		if (offset < 0 || offset + length > buffer.Length) throw new ArgumentOutOfRangeException();
		_buffer = buffer;
		_offset = offset;
		Length = length;
	}

	public T this[int index]
	{
		get
		{
			// With offset 2 and length 3, index 3 throws even if the buffer itself is longer.
			if (index < 0 || index >= Length) throw new ArgumentOutOfRangeException();
			return _buffer[index + _offset];
		}
		set
		{
			if (index < 0 || index >= Length) throw new ArgumentOutOfRangeException();
			_buffer[index + _offset] = value;
		}
	}
}
