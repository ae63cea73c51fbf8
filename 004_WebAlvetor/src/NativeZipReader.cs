/*
 * Reads entries of a ZIP archive through a native handle. The constructor opens the handle,
 * GetEntry reads one whole entry into memory and returns it as a MemoryStream, and Close releases
 * the handle. Dispose and the finalizer both reach Close through Release. The handle is the only
 * state shared between these calls, and each native call in GetEntry needs it to be open.
 */
using System;
using System.IO;
using BelnoNo.b2xtranslator.ZipUtils;

internal sealed class NativeZipReader : ZipReader, IDisposable
{
    private IntPtr _archive;
    private bool _isDisposed;

    internal NativeZipReader(string fileName)
    {
        string filePath = ZipNative.NormalizePath(fileName);

        if (!File.Exists(filePath))
        {
            throw new FileNotFoundException("Unable to find the ZIP archive: " + fileName);
        }

        this._archive = ZipNative.OpenArchive(filePath);
        // A zero handle means the native open failed.
        if (this._archive == IntPtr.Zero)
        {
            throw new ZipException("Unable to read the ZIP architecture: " + fileName);
        }
    }

    ~NativeZipReader()
    {
        Release(false);
    }

    public override void Dispose()
    {
        Release(true);
        GC.SuppressFinalize(this);
    }

    public void Release(bool disposing)
    {
        if (!_isDisposed)
        {
            Close();
        }
    }

    public override void Close()
    {
        if (_archive != IntPtr.Zero)
        {
            int result = ZipNative.CloseArchive(_archive);
            // The handle is cleared before the result is checked, so a later Close or the
            // finalizer will not close it again even after this call throws.
            _archive = IntPtr.Zero;

            if (result != 0)
            {
                throw new ZipException("Unable to close archive - error code: " + result.ToString());
            }
        }
    }

    public override Stream GetEntry(string entryName)
    {
        string entryFilename = ZipNative.NormalizePath(entryName);

        if (ZipNative.LocateName(_archive, entryFilename, 0) != 0)
        {
            throw new ZipEntryNotFoundException("Entry not found: " + entryName);
        }

        ZipStat statistics = default(ZipStat);
        // StatEntry and OpenEntry take only the archive handle, so they rely on the entry selected
        // by the LocateName call above. These calls must stay in this order.
        int result = ZipNative.StatEntry(_archive, out statistics, null, UIntPtr.Zero, null, UIntPtr.Zero, null, UIntPtr.Zero);

        if (result != 0)
        {
            throw new ZipException("Entry stat error: " + entryName + " - Error code: " + result.ToString());
        }

        result = ZipNative.OpenEntry(_archive);

        if (result != 0)
        {
            throw new ZipException("Entry open error: " + entryName + " - Error code: " + result.ToString());
        }

        byte[] buffer = new byte[statistics.Size.ToUInt64()];
        int length = 0;

        if ((length = ZipNative.ReadEntry(_archive, buffer, (uint)statistics.Size)) < 0)
        {
            throw new ZipException("Invalid response returned for entry: " + entryName + " - Error code: " + length.ToString());
        }

        result = ZipNative.CloseEntry(_archive);

        if (result != 0)
        {
            throw new ZipException("Entry close error: " + entryName + " - Error code: " + result.ToString());
        }

        // Only the bytes actually read are exposed: if a 100-byte entry returns 60 bytes, the
        // stream's length is 60.
        return new MemoryStream(buffer, 0, length);
    }
}
