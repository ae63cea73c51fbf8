// Stand-in for b2xtranslator's ZipUtils (outside code): the zip reader and writer bases the library's native zip classes derive from, and their exceptions.
using System;
using System.IO;

namespace BelnoNo.b2xtranslator.ZipUtils
{
	public abstract class ZipReader : IDisposable
	{
		public abstract void Dispose();
	}

	/// <summary>
	/// A write-only stream into a zip file: AddEntry starts the entry that writes go to.
	/// </summary>
	public abstract class ZipWriter : Stream
	{
		public string Filename;

		public abstract void AddEntry(string relativeFileName);
	}

	public class ZipException : Exception
	{
		public ZipException(string message)
			: base(message)
		{
		}
	}

	public class ZipCreationException : ZipException
	{
		public ZipCreationException()
			: base(null)
		{
		}

		public ZipCreationException(string message)
			: base(message)
		{
		}
	}
}
