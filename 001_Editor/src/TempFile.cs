/*
 * Gives a temp file a GUID-based name and opens it lazily as an encrypted stream that is deleted
 * on close. Dispose closes the stream, then deletes any file still left.
 */
using System;
using System.IO;

namespace Editor
{
	class TempFile : IDisposable
	{
		public TempFile() : this(".tmp") { }
		public TempFile(string ext)
		{
			string tempPath = System.IO.Path.GetTempPath();
			string guidStr = Guid.NewGuid().ToString() + ext;
			Path = System.IO.Path.Combine(tempPath, guidStr);
		}

		public Stream GetStream()
		{
			lock (this)
			{
				if (_stream == null)
				{
					// CreateNew fails rather than overwrite an existing file.
					_stream = new FileStream(
						Path,
						FileMode.CreateNew,
						FileAccess.ReadWrite,
						FileShare.ReadWrite,
						4096,
						FileOptions.Encrypted | FileOptions.DeleteOnClose
						);
				}
				return _stream;
			}
		}

		public void Dispose()
		{
			lock (this)
			{
				if (_stream != null)
				{
					_stream.Dispose();
					_stream = null;
				}

				if (Path != null)
				{
					var ex = FileUtilities.TryDelete(Path);
					// Path is cleared only after a successful deletion, so a later Dispose can try
					// again.
					if (ex == null)
						Path = null;
					if (AllowThrow && ex != null)
						throw ex;
				}
			}

		}

		public string Path { get; private set; }

		private bool AllowThrow { get; set; }
		private Stream _stream;
	}
}
