/*
 * Opens a zip archive through a native handle after normalizing the path and checking that the
 * file exists. It throws FileNotFoundException or ZipException on failure. The finalizer and
 * Dispose both go through DisposeResources, which calls Close while the disposed flag is false.
 */
using System;
using System.IO;
using BelnoNo.b2xtranslator.ZipUtils;

internal sealed partial class NativeZipReader : ZipReader, IDisposable
{
  private nint handle;
  private bool disposed;

  internal NativeZipReader(string path)
  {
    string fullPath = PathUtils.NormalizePath(path);
    if (!File.Exists(fullPath))
      throw new FileNotFoundException(StringTable.cin(301777878) + path);
    handle = PathUtils.UnzOpen(fullPath);
    if (handle == IntPtr.Zero)
      throw new ZipException(StringTable.cin(301777851) + path);
  }

  ~NativeZipReader()
  {
    DisposeResources(false);
  }

  public override void Dispose()
  {
    DisposeResources(true);
    // Dispose has already released the handle, so the finalizer does not need to run.
    GC.SuppressFinalize(this);
  }

  public void DisposeResources(bool disposing)
  {
    if (!disposed)
      Close();
  }
}
