using System;
using System.IO;

internal sealed class TempFileCopy : IDisposable {
    private String tempPath;

    public TempFileCopy(string sourcePath) {
        // A random name keeps the source extension, so the type can still be told from the
        // extension.
        this.tempPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + Path.GetExtension(sourcePath));
        File.Copy(sourcePath, this.tempPath);
        // The read-only flag is cleared so the copy can be changed or deleted later.
        File.SetAttributes(this.tempPath, File.GetAttributes(this.tempPath) & ~FileAttributes.ReadOnly);
    }

    /// <summary>
    /// Deletion goes through TryDeleteFile, so a failed delete does not throw out of Dispose.
    /// </summary>
    public void Dispose() {
        FileHelper.TryDeleteFile(this.tempPath);
    }

    public string GetTempCopyPath() {
        return this.tempPath;
    }
} // class
