/*
 * Deletes a file if it exists and returns any exception raised instead of throwing it.
 */
using System;
using System.IO;

namespace Editor
{
	static class FileUtilities
	{
		public static Exception TryDelete(string path)
		{
			Exception ex = null;
			try { if (File.Exists(path)) File.Delete(path); }
			catch (Exception e) { ex = e; }
			return ex;
		}
	}
}
