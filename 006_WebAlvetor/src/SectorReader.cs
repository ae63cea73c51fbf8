/*
 * Reads sectors and fixed-size values from a stream, which is either opened read-only from a path
 * or supplied by the caller. Sector positions come from Context's sector shift plus a 512-byte
 * lead-in. Conversions from bytes to numbers or text come from Options. Methods that need either
 * of these throw FileHandlerNotCorrectlyInitializedException while it is null. The strict readers
 * throw ReadBytesAmountMismatchException on a short read, while ReadByteOrMinusOne and ReadBytes
 * pass the stream's own results through.
 */
using System;
using System.IO;
using ArrayOfstring = string[];
using ArrayOfint = int[];

sealed class SectorReader : CompoundDocument2
{
	public SectorReader(string path)
	{
		BaseStream = new FileStream(path, FileMode.Open, FileAccess.Read);
	}
	public SectorReader(Stream st)
	{
		BaseStream = st;
	}
	[System.Runtime.CompilerServices.SpecialName]
	internal override ulong GetStreamLength()
	{
		return (ulong)BaseStream.Length;
	}
	/// <summary>
	/// Moves only forward from the current position and returns the new absolute position.
	/// </summary>
	internal long SeekRelative(long offset)
	{
		if (offset < 0)
		{
			throw new ArgumentOutOfRangeException("Offset is smaller than zero!");
		}
		return this.BaseStream.Seek(offset, SeekOrigin.Current);
	}
	internal long SeekSector(long sectorNumber)//seekSector
	{
		if (Context == null)
		{
			throw new BelnoNo.b2xtranslator.StructuredStorage.Common.FileHandlerNotCorrectlyInitializedException();
		}
		if (sectorNumber < 0)
		{
			throw new ArgumentOutOfRangeException("Sector offset is smaller than zero!");
		}
		// For example, sector 3 with shift 9 lands at 3*512+512 = 2048, and sector 0 begins right
		// after the first 512 bytes.
		return this.BaseStream.Seek((sectorNumber << Context.GetSectorShift()) + 512, SeekOrigin.Begin);
	}
	internal long SeekSectorOffset(long sectorNumber, long offset)//seekSector
	{
		if (Context == null)
		{
			throw new BelnoNo.b2xtranslator.StructuredStorage.Common.FileHandlerNotCorrectlyInitializedException();
		}
		// The offset must stay inside one sector: from 0 up to GetSectorSize()-1.
		if (offset < 0 || offset >= Context.GetSectorSize())
		{
			throw new ArgumentOutOfRangeException("Offset is either smaller than zero or exceeds sector size");
		}
		// Sector -1 addresses the first 512 bytes, so the offset counts from the start of the
		// stream.
		if (sectorNumber == -1)
		{
			return this.BaseStream.Seek(offset, SeekOrigin.Begin);
		}
		return this.BaseStream.Seek((sectorNumber << Context.GetSectorShift()) + 512 + offset, SeekOrigin.Begin);
	}
	internal byte ReadByteStrict()//readByte
	{
		var read = BaseStream.ReadByte();
		if (read == -1)
		{
			throw new BelnoNo.b2xtranslator.StructuredStorage.Common.ReadBytesAmountMismatchException();
		}
		return (byte)read;
	}
	/// <summary>
	/// Fills the whole buffer, starting at the current position.
	/// </summary>
	internal void ReadExact(byte[] buffer)//readBytes
	{
		this.ReadExact(buffer, 0, buffer.Length);
	}
	internal void ReadExact(byte[] buffer, int offset, int count)//readBytes
	{
		// Uses a single Read call, so any count the stream returns that is below count throws.
		if (BaseStream.Read(buffer, offset, count) != count)
		{
			throw new BelnoNo.b2xtranslator.StructuredStorage.Common.ReadBytesAmountMismatchException();
		}
	}
	/// <summary>
	/// Returns -1 at the end of the stream instead of throwing.
	/// </summary>
	internal int ReadByteOrMinusOne()
	{
		return BaseStream.ReadByte();
	}
	/// <summary>
	/// May return fewer bytes than count without raising an error.
	/// </summary>
	internal int ReadBytes(byte[] buffer, int offset, int count)
	{
		return BaseStream.Read(buffer, offset, count);
	}
	internal void ReadAt(byte[] buffer, long offset)//readBytes
	{
		if (offset < 0)
		{
			throw new ArgumentOutOfRangeException("Offset is smaller than zero!");
		}
		// Leaves the stream just past the bytes read, so later relative reads continue from here.
		BaseStream.Seek(offset, SeekOrigin.Begin);
		var read = BaseStream.Read(buffer, 0, buffer.Length);
		if (read != buffer.Length)
		{
			throw new BelnoNo.b2xtranslator.StructuredStorage.Common.ReadBytesAmountMismatchException();
		}
	}
	/// <summary>
	/// Reads at the current position and advances it by 2; the byte order is whatever
	/// Options.ToUInt16 applies.
	/// </summary>
	internal UInt16 ReadUInt16()//readUInt16
	{
		if (this.Options == null)
		{
			throw new BelnoNo.b2xtranslator.StructuredStorage.Common.FileHandlerNotCorrectlyInitializedException();
		}
		byte[] uintbuffer = new byte[2];
		this.ReadExact(uintbuffer);
		return this.Options.ToUInt16(uintbuffer);
	}
	internal UInt32 ReadUInt32()//uint32
	{
		if (Options == null)
		{
			throw new BelnoNo.b2xtranslator.StructuredStorage.Common.FileHandlerNotCorrectlyInitializedException();
		}
		byte[] uintbuffer = new byte[4];
		this.ReadExact(uintbuffer);
		var result = this.Options.ToUInt32(uintbuffer);
		return result;
	}
	internal UInt64 ReadUInt64()//uint64
	{
		if (this.Options == null)
		{
			throw new BelnoNo.b2xtranslator.StructuredStorage.Common.FileHandlerNotCorrectlyInitializedException();
		}
		byte[] uintbuffer = new byte[8];
		this.ReadExact(uintbuffer);
		return this.Options.ToUInt64(uintbuffer);
	}
	/// <summary>
	/// Seeks to the absolute offset first, so the stream's previous position is lost.
	/// </summary>
	internal UInt16 ReadUInt16At(Int64 aninteger)//readUInt16
	{
		if (this.Options == null)
		{
			throw new BelnoNo.b2xtranslator.StructuredStorage.Common.FileHandlerNotCorrectlyInitializedException();
		}
		if (aninteger < 0)
		{
			throw new ArgumentOutOfRangeException("Offset is smaller than zero!");
		}
		byte[] uintbuffer = new byte[2];
		this.ReadAt(uintbuffer, aninteger);
		return this.Options.ToUInt16(uintbuffer);
	}
	internal UInt32 ReadUInt32At(Int64 aninteger)//readtUInt32
	{
		if (this.Options == null)
		{
			throw new BelnoNo.b2xtranslator.StructuredStorage.Common.FileHandlerNotCorrectlyInitializedException();
		}
		if (aninteger < 0)
		{
			throw new ArgumentOutOfRangeException("Offset is smaller than zero!");
		}
		byte[] uintbuffer = new byte[4];
		this.ReadAt(uintbuffer, aninteger);
		return this.Options.ToUInt32(uintbuffer);
	}
	internal UInt64 ReadUInt64At(Int64 aninteger)//readUint64
	{
		if (this.Options == null)
		{
			throw new BelnoNo.b2xtranslator.StructuredStorage.Common.FileHandlerNotCorrectlyInitializedException();
		}
		if (aninteger < 0)
		{
			throw new ArgumentOutOfRangeException("Offset is smaller than zero!");
		}
		byte[] uintbuffer = new byte[8];
		this.ReadAt(uintbuffer, aninteger);
		return this.Options.ToUInt64(uintbuffer);
	}
	/// <summary>
	/// charcount is a byte count. Conversion to text is left to Options.
	/// </summary>
	internal String ReadString(int charcount)//readString
	{
		if (this.Options == null)
		{
			throw new BelnoNo.b2xtranslator.StructuredStorage.Common.FileHandlerNotCorrectlyInitializedException();
		}
		// Zero or negative lengths throw, so an empty string cannot be read this way.
		if (charcount < 1)
		{
			throw new ArgumentOutOfRangeException("String length is smaller than 1!");
		}
		byte[] buffer = new byte[charcount];
		this.ReadExact(buffer);
		return this.Options.ToUnicodeString(buffer);
	}
}
