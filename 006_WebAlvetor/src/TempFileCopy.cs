/*
 * Copies a file to a randomly named temp file with the same extension and clears its read-only
 * flag. Dispose hands the copy to TempFileRegistry, which deletes it or keeps it for a later
 * retry.
 */
using System;
using System.IO;

internal sealed class TempFileCopy : System.IDisposable {
	//--- Fields ---
	private string path;

	//--- Constructors ---
	public TempFileCopy(string sourcePath) {
		this.path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + Path.GetExtension(sourcePath));
		File.Copy(sourcePath, path);
		File.SetAttributes(path, File.GetAttributes(path) & ~FileAttributes.ReadOnly);
	}

	//--- Methods ---
	public void Dispose() {
		TempFileRegistry.Register(path);
	}
	public string GetPath() {
		return path;
	}
}
