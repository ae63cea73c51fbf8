// Stand-in for b2xtranslator's StructuredStorage.Reader (outside code): the compound-file reader and its streams, handed on to the OpenMcdf package.
using System;
using System.Collections.Generic;
using System.IO;
using BelnoNo.b2xtranslator.StructuredStorage.Common;
using OpenMcdf;

namespace BelnoNo.b2xtranslator.StructuredStorage.Reader
{
	/// <summary>
	/// Opens a compound file read-only. A file whose first eight bytes are not the compound-file
	/// signature throws MagicNumberException.
	/// </summary>
	public class StructuredStorageReader : IDisposable
	{
		private RootStorage root;

		public StructuredStorageReader(string fileName)
		{
			using (FileStream file = File.OpenRead(fileName))
			{
				byte[] signature = new byte[8];
				if (file.Read(signature, 0, 8) == 8 && BitConverter.ToUInt64(signature, 0) != 0xE11AB1A1E011CFD0uL)
				{
					throw new MagicNumberException();
				}
			}
			root = RootStorage.OpenRead(fileName);
		}

		/// <summary>
		/// The full path of every stream, storages joined by backslashes after a leading one:
		/// "\WordDocument", "\ObjectPool\_1\Ole".
		/// </summary>
		public ICollection<string> FullNameOfAllStreamEntries
		{
			get
			{
				List<string> names = new List<string>();
				AddStreamNames(root, "\\", names);
				return names;
			}
		}

		private static void AddStreamNames(Storage storage, string path, List<string> names)
		{
			foreach (EntryInfo entry in storage.EnumerateEntries())
			{
				if (entry.Type == EntryType.Stream)
				{
					names.Add(path + entry.Name);
				}
				else if (entry.Type == EntryType.Storage)
				{
					AddStreamNames(storage.OpenStorage(entry.Name), path + entry.Name + "\\", names);
				}
			}
		}

		public void Dispose()
		{
			root.Dispose();
		}
	}

	/// <summary>
	/// A stream of the compound file, over the stream OpenMcdf opened, with a read at a given position.
	/// </summary>
	public class VirtualStream : Stream
	{
		private Stream stream;

		internal VirtualStream(Stream stream)
		{
			this.stream = stream;
		}

		/// <summary>
		/// Reads count bytes starting at position; the stream is left just past them.
		/// </summary>
		public int Read(byte[] buffer, int offset, int count, long position)
		{
			stream.Position = position;
			return stream.Read(buffer, offset, count);
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			return stream.Read(buffer, offset, count);
		}

		public override long Seek(long offset, SeekOrigin origin)
		{
			return stream.Seek(offset, origin);
		}

		public override long Position
		{
			get { return stream.Position; }
			set { stream.Position = value; }
		}

		public override long Length
		{
			get { return stream.Length; }
		}

		public override bool CanRead
		{
			get { return true; }
		}

		public override bool CanSeek
		{
			get { return true; }
		}

		public override bool CanWrite
		{
			get { return false; }
		}

		public override void Flush()
		{
		}

		public override void SetLength(long value)
		{
			throw new NotSupportedException();
		}

		public override void Write(byte[] buffer, int offset, int count)
		{
			throw new NotSupportedException();
		}
	}

	public class VirtualStreamReader : BinaryReader
	{
		public VirtualStreamReader(VirtualStream stream)
			: base(stream)
		{
		}
	}
}
