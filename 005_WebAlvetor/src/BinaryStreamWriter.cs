/*
 * Writes bytes and integers into a caller-supplied MemoryStream, converting each integer through
 * an EndianConverter before writing it. Two methods pad data out to a whole number of blocks.
 * CopyContentTo rewinds the stream and copies everything written so far to another stream in
 * 512-byte chunks. GetMaximumLength reports no size limit.
 */
using System.IO;
using System.Text;
using BelnoNo.b2xtranslator.StructuredStorage.Common;

internal sealed class BinaryStreamWriter : StreamWriterBase {
	internal BinaryStreamWriter(System.IO.MemoryStream stream) {
		con = stream;
		cop = new EndianConverter(true);
	}
	internal Stream GetBaseStream() => con;
	internal override ulong GetMaximumLength() => ulong.MaxValue;
	internal void WriteByte(byte value) => con.WriteByte(value);
	internal void WriteUInt16(ushort value) => con.Write(cop.GetBytes(value), 0, 2);
	internal void WriteUInt32(uint value) => con.Write(cop.GetBytes(value), 0, 4);
	internal void WriteUInt64(ulong value) => con.Write(cop.GetBytes(value), 0, 8);
	internal void WriteBytes(byte[] data) => con.Write(data, 0, data.Length);

	/// <summary>
	/// Writes the data, then pads only a partial last block. For example, 700 bytes with blockSize
	/// 512 leave a remainder of 188, so 324 padding bytes follow and 1024 bytes are written. A
	/// blockSize of 0 throws DivideByZeroException before anything is written.
	/// </summary>
	internal void WritePaddedBytes(byte[] data, ushort blockSize, byte padding) {
		uint remainder = (uint)(data.Length % blockSize);
		con.Write(data, 0, data.Length);

		if (remainder == 0) {
			return;
		}

		for (uint index = 0; index < blockSize - remainder; index++) {
			con.WriteByte(padding);
		}
	}

	internal void WritePaddedUInt32s(byte[] data, ushort blockSize, uint padding) {
		uint remainder = (uint)(data.Length % blockSize);
		con.Write(data, 0, data.Length);

		if (remainder == 0) {
			return;
		}

		// The gap must hold whole 32-bit values. For example, 500 bytes in a 512 block leave 12
		// bytes, which are filled with three values. A gap of 10 throws after the data has already
		// been written.
		if ((blockSize - remainder) % 4 != 0) {
			throw new InvalidSectorSizeException();
		}

		for (uint index = 0; index < (blockSize - remainder) / 4; index++) {
			WriteUInt32(padding);
		}
	}

	/// <summary>
	/// The seek makes the copy start at the first byte, whatever the current position. The loop
	/// stops on the first read shorter than 512 bytes, so a length that is an exact multiple of 512
	/// ends with one empty read. The stream position is left at the end.
	/// </summary>
	internal void CopyContentTo(Stream target) {
		var reader = new BinaryReader(GetBaseStream());
		reader.BaseStream.Seek(0, SeekOrigin.Begin);
		byte[] buffer;
		do {
			buffer = reader.ReadBytes(512);
			target.Write(buffer, 0, buffer.Length);
		} while (buffer.Length == 512);

		target.Flush();
	}
}
