// Stand-in for b2xtranslator's StructuredStorage.Common (outside code): the directory entry kinds and the exceptions the library's compound-file code throws and catches.
using System;

namespace BelnoNo.b2xtranslator.StructuredStorage.Common
{
	/// <summary>
	/// Object type byte of a compound-file directory entry.
	/// </summary>
	public enum DirectoryEntryType : byte
	{
		STGTY_INVALID = 0,
		STGTY_STREAM = 2
	}

	/// <summary>
	/// Color byte of a compound-file directory entry (red-black tree).
	/// </summary>
	public enum DirectoryEntryColor : byte
	{
		DE_RED = 0
	}

	public class MagicNumberException : Exception
	{
		public MagicNumberException()
		{
		}
	}

	public class ChainCycleDetectedException : Exception
	{
		public ChainCycleDetectedException(string chain)
			: base(chain)
		{
		}
	}

	public class ChainSizeMismatchException : Exception
	{
		public ChainSizeMismatchException(string chain)
			: base(chain)
		{
		}
	}

	public class InvalidSectorInChainException : Exception
	{
		public InvalidSectorInChainException()
		{
		}
	}

	public class DiFatInconsistentException : Exception
	{
		public DiFatInconsistentException()
		{
		}
	}

	public class FileHandlerNotCorrectlyInitializedException : Exception
	{
		public FileHandlerNotCorrectlyInitializedException()
		{
		}
	}

	public class ReadBytesAmountMismatchException : Exception
	{
		public ReadBytesAmountMismatchException()
		{
		}
	}

	public class InvalidSectorSizeException : Exception
	{
		public InvalidSectorSizeException()
		{
		}
	}

	public class InvalidValueInHeaderException : Exception
	{
		public InvalidValueInHeaderException(string field)
			: base(field)
		{
		}
	}

	public class UnsupportedSizeException : Exception
	{
		public UnsupportedSizeException(string field)
			: base(field)
		{
		}
	}

	public class ValueNotZeroException : Exception
	{
		public ValueNotZeroException(string field)
			: base(field)
		{
		}
	}

	public class StreamNotFoundException : Exception
	{
		public StreamNotFoundException(string stream)
			: base(stream)
		{
		}
	}
}
