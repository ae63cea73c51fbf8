/*
 * Copies a stream out in fixed-size blocks after reserving one ID per block. The block count is
 * set at construction as length over block size, rounded up; WriteBlocks stores AllocateRange's
 * result, rewinds the stream and passes each chunk to PadToSector.
 */
using System;
using System.IO;

internal sealed class StreamBlockWriter {
	private SequentialIdAllocator allocator;
	private Stream stream;
	private ushort blockSize;
	private BinaryStreamWriter writer;
	private uint blockCount;
	/// <summary>
	/// Stays uint.MaxValue until WriteBlocks runs.
	/// </summary>
	private uint currentId = uint.MaxValue;
	internal StreamBlockWriter(Stream partialStream, SequentialIdAllocator alloc, ushort size, BinaryStreamWriter block) {
		this.stream = partialStream;
		this.allocator = alloc;
		this.blockSize = size;
		this.writer = block;
		// Example: 1000 bytes with size 512 gives 2 blocks.
		this.blockCount = (uint)Math.Ceiling((double)this.stream.Length / this.blockSize); // Total blocks
	}
	public uint GetCurrentId() {
		return this.currentId;
	}
	public ulong GetLength() {
		// Length of the stream in bytes
		return (ulong)this.stream.Length;
	}
	public uint GetBlockCount() {
		// Number of blocks
		return this.blockCount;
	}
	internal void WriteBlocks() {
		this.currentId = this.allocator.AllocateRange(this.GetBlockCount());
		var a = new BinaryReader(this.stream);
		a.BaseStream.Seek(0, SeekOrigin.Begin);
		byte[] b;
		do {
			b = a.ReadBytes(this.blockSize);
			this.writer.PadToSector(b, this.blockSize, (byte)0);
		} while(b.Length == this.blockSize);
	}
}
