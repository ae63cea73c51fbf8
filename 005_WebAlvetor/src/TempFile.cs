/*
 * Owns one temporary file. The path is made lazily from a new GUID and an extension inside a
 * shared directory, and the FileStream is opened lazily and reused. Dispose or the finalizer
 * closes the stream and deletes the file unless Detach has handed the path over. Static members
 * choose and create that directory, defaulting to "wg" under the system temp path, and sweep
 * day-old GUID-named entries once per process.
 */
using System;
using System.IO;
using System.Threading;

internal sealed class TempFile : IDisposable
{
	private bool disposed;
	private string path;
	private string uri;
	private FileStream stream;
	private string extension = StringTable.cin(301729277);

	public TempFile()
	{
		this.path = null;
		this.stream = null;
	}

	public TempFile(string ext)
	{
		this.path = null;
		this.stream = null;
		// An extension without a leading dot gets one, e.g. "png" becomes ".png".
		this.extension = (ext.StartsWith(".", StringComparison.OrdinalIgnoreCase) ? ext : "." + ext);
	}

	private static bool cleanupPending = true;
	private static string tempDirectory = null;

	public static void SetTempDirectory(string directory, bool refresh)
	{
		// An empty string leaves the directory unchanged. A separator is appended unless the path
		// already ends with a backslash.
		if (directory.Length > 0)
		{
			if (directory[directory.Length - 1] != '\\')
			{
				directory += System.IO.Path.DirectorySeparatorChar;
			}

			lock (typeof(TempFile))
			{
				if (refresh)
				{
					refresh = tempDirectory != directory;
				}

				tempDirectory = directory;
			}

			if (refresh)
			{
				// Opening and disposing a probe file makes GetTempDirectory create the new
				// directory at once, then deletes the probe.
				using (TempFile temp = new TempFile())
				{
					temp.Open();
				}
			}
		}
	}

	public static TempFile CreateFromStream(string fileextension, Stream inbuffer)
	{
		TempFile tmp = new TempFile(fileextension);

		if (inbuffer != null)
		{
			Copy(inbuffer, tmp.Open());
			tmp.CloseStream();
		}

		return tmp;
	}

	public static TempFile CreateFromBytes(string fileextension, byte[] inbuffer)
	{
		TempFile tmp = new TempFile(fileextension);

		if (inbuffer != null)
		{
			tmp.Open().Write(inbuffer, 0, inbuffer.Length);
			tmp.CloseStream();
		}

		return tmp;
	}

	private static void Copy(Stream source, Stream destination)
	{
		int bufferlength = 8192;

		if (source.CanSeek)
		{
			source.Seek(0, SeekOrigin.Begin);

			// A seekable source is copied from position 0. A short one shrinks the buffer, e.g. a
			// 100-byte stream uses a 100-byte buffer.
			if (bufferlength > source.Length)
			{
				bufferlength = (int)source.Length;
			}
		}

		byte[] buffer = new byte[bufferlength];

		while (true)
		{
			var blocklen = source.Read(buffer, 0, bufferlength);

			if (blocklen <= 0)
			{
				break;
			}

			destination.Write(buffer, 0, blocklen);
		}
	}

	~TempFile()
	{
		this.Dispose(false);
	}

	public void Dispose()
	{
		this.Dispose(true);
		GC.SuppressFinalize(this);
	}

	private void Dispose(bool disposing)
	{
		if (!this.disposed)
		{
			// Set first so repeat calls and the finalizer do nothing; errors during cleanup are
			// swallowed.
			this.disposed = true;

			try
			{
				this.CloseStream();
				this.DeleteFile();
			}
			catch
			{
			}
		}
	}

	public string Detach()
	{
		string output = this.Path();
		this.CloseStream();
		// Clearing the path keeps Dispose from deleting the file the caller now owns. A later Path
		// call makes a new name.
		this.path = null;
		return output;
	}

	public string Path()
	{
		if (this.path == null)
		{
			this.path = CreateUniqueName(this.extension);
		}

		return this.path;
	}

	public void SetPath(string tempfilename)
	{
		this.path = tempfilename;
	}

	public string Uri()
	{
		if (this.uri == null)
		{
			// Cached on the first call, so a later SetPath does not change it.
			this.uri = new System.Uri(this.Path()).AbsoluteUri;
		}

		return this.uri;
	}

	public FileStream Open()
	{
		if (this.stream == null)
		{
			// OpenOrCreate keeps existing content rather than truncating it.
			this.stream = new FileStream(this.Path(), FileMode.OpenOrCreate, FileAccess.ReadWrite);
		}

		return this.stream;
	}

	public bool TryOpen()
	{
		FileStream fs = null;

		try
		{
			fs = this.Open();
		}
		catch
		{
		}

		return (fs != null);
	}

	public void CloseStream()
	{
		if (this.stream != null)
		{
			try
			{
				this.stream.Close();
			}
			catch (Exception)
			{
			}

			this.stream = null;
		}
	}

	private void DeleteFile()
	{
		if (this.path != null)
		{
			DeleteFile(this.path);
			this.path = null;
		}
	}

	public static void DeleteFile(string filetodelete)
	{
		try
		{
			FileHelper.TryDeleteFile(filetodelete);
		}
		catch (Exception)
		{
		}
	}

	private static string CreateUniqueName(string filetype)
	{
		string tempdir = GetTempDirectory();
		string newfile = null;
		int timer = 1000;

		do
		{
			try
			{
				// Up to 1000 tries, sleeping 80 ms whenever the GUID name already exists.
				while (timer-- > 0)
				{
					newfile = tempdir + Guid.NewGuid().ToString() + filetype;

					if (!File.Exists(newfile))
					{
						return newfile;
					}

					Thread.Sleep(80);
				}
			}
			catch
			{
				// Each exception costs 99 tries besides the one used, so about ten failures end
				// the loop. The last name built, or a fresh unchecked one, is then returned.
				if (timer <= 99)
				{
					break;
				}

				timer -= 99;
				Thread.Sleep(80);
			}
		}
		while (timer > 0);

		if (newfile == null)
		{
			newfile = tempdir + System.Guid.NewGuid().ToString() + filetype;
		}

		return newfile;
	}

	internal static string GetTempDirectory()
	{
		lock (typeof(TempFile))
		{
			if (string.IsNullOrEmpty(tempDirectory))
			{
				tempDirectory = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "wg");
			}

			try
			{
				if (!Directory.Exists(tempDirectory))
				{
					Directory.CreateDirectory(tempDirectory);
				}
			}
			catch (Exception)
			{
				// If creation fails, the system temp path replaces the directory for all later
				// calls.
				tempDirectory = System.IO.Path.GetTempPath();
			}

			return tempDirectory;
		}
	}

	internal static void CleanupOldFiles()
	{
		try
		{
			if (cleanupPending)
			{
				try
				{
					DateTime yesterday = DateTime.Now.Subtract(TimeSpan.FromDays(1));
					DeleteOlderThan(GetTempDirectory(), yesterday);
				}
				catch (Exception)
				{
				}
				finally
				{
					// Cleared even when the sweep fails, so it runs at most once per process.
					cleanupPending = false;
				}
			}
		}
		catch
		{
		}
	}

	private static void DeleteOlderThan(string mydir, DateTime asOf)
	{
		try
		{
			if (!Directory.Exists(mydir))
			{
				return;
			}

			string[] files = Directory.GetFiles(mydir);
			string[] dirs;
			int a;

			for (a = 0; a < files.Length; ++a)
			{
				try
				{
					if (IsTempName(files[a]))
					{
						if (File.GetCreationTime(files[a]) < asOf)
						{
							File.Delete(files[a]);
						}
					}
				}
				catch
				{
				}
			}

			dirs = Directory.GetDirectories(mydir);

			for (a = 0; a < dirs.Length; ++a)
			{
				try
				{
					if (IsTempName(dirs[a]) && Directory.GetCreationTime(dirs[a]) < asOf && Directory.GetLastWriteTime(dirs[a]) < asOf)
					{
						string container = Guid.NewGuid().ToString();
						DirectoryInfo di = new DirectoryInfo(dirs[a]);
						di.MoveTo(System.IO.Path.Combine(di.Parent.FullName, container));
						di.Delete(true);
					}
				}
				catch
				{
				}
			}
		}
		catch
		{
		}
	}

	private static bool IsTempName(string rootname)
	{
		string filename = System.IO.Path.GetFileName(rootname);

		// Example: a 36-character GUID name plus an extension passes; "report.docx" fails.
		if (filename.Length > 30 && filename.Contains("-"))
		{
			return true;
		}
		else
		{
			return false;
		}
	}
}
