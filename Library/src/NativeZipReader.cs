using System;
using BelnoNo.b2xtranslator.ZipUtils;

internal sealed partial class NativeZipReader
{
  /// <summary>
  /// The handle is cleared before the result is checked, so a failed close is never retried on
  /// the same handle.
  /// </summary>
  public void Close()
  {
    if (handle != IntPtr.Zero)
    {
      int result = PathUtils.UnzClose(handle);
      handle = IntPtr.Zero;
      if (result != 0)
        throw new ZipException("Unable to close archive - error code: " + result.ToString());
    }
  }
}
