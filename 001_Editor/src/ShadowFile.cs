/*
 * Copies a file to a randomly named temp file with the same extension and timestamps. It clears
 * the copy's read-only flag so the copy can be changed, and Dispose deletes the copy, ignoring any
 * failure.
 */
using System;
using System.IO;

namespace Editor
{
	public class ShadowFile : IDisposable
	{
		public ShadowFile(string fn)
		{
			_shadow = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + Path.GetExtension(fn));
			File.Copy(fn, _shadow);
            FileInfo fi = new FileInfo(fn);
            File.SetCreationTime(_shadow, fi.CreationTime);
            File.SetLastWriteTime(_shadow, fi.LastWriteTime);
            File.SetAttributes(_shadow, File.GetAttributes(_shadow) & ~FileAttributes.ReadOnly);
        }

		public void Dispose()
		{
			try { File.Delete(_shadow); }
			catch { }
		}

		#region Private

		private string _shadow;

		public string FileName => _shadow;

        #endregion
    }
}
