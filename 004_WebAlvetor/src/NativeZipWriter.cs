/*
 * A write-only ZipWriter stream that puts entries into an archive through a native handle from
 * ZipNative. Callers create it with a file name, call AddEntry before writing each entry's bytes
 * with Write, and finish with Close. AddEntry closes any entry still open, and _entryOpen records
 * whether one is. Read and Position throw, while Seek, Length, SetLength and Flush do nothing or
 * return zero.
 */
using System;
using System.IO;
using BelnoNo.b2xtranslator.ZipUtils;

internal sealed class NativeZipWriter : ZipWriter
{
    private nint _handle;
    private bool _entryOpen;

    internal NativeZipWriter(string fileName)
    {
        Filename = fileName;
        string nativeName = ZipNative.eza(fileName);
        // A zero handle means the archive was not opened, and the code then tries creating and
        // deleting the file itself. Every path through the try ends in ZipCreationException,
        // carrying either the file error's message or the message of the exception thrown inside
        // the try.
        _handle = ZipNative.dje_zNRKQAVMSXRHUKYQ_ejd(nativeName, 0);
        if (_handle == IntPtr.Zero)
        {
            try
            {
                using (FileStream probe = File.Create(fileName))
                {
                    probe.WriteByte(0);
                }
                File.Delete(fileName);
                throw new ZipCreationException();
            }
            catch (Exception ex)
            {
                throw new ZipCreationException(ex.Message);
            }
        }
        _entryOpen = false;
    }

    public override void AddEntry(string relativePath)
    {
        string nativeName = ZipNative.eza(relativePath);
        NativeTimedRecord info = default;
        // Each entry is stamped with the local time at which AddEntry runs.
        info.dje_z2N8X9KQL_ejd = (DateTimeFields)DateTime.Now;
        if (_entryOpen)
        {
            ZipNative.dje_z4KQD9UY4ZK2Q8J2U6248A_ejd(_handle);
            _entryOpen = false;
        }
        // A negative result throws and leaves _entryOpen false, so the failed entry is not closed
        // later.
        int result = ZipNative.dje_z4UHC8K2QF8WWXCC79ARGW_ejd(_handle, nativeName, out info, null, 0u, null, 0u, string.Empty, 8, -1);
        if (result < 0)
        {
            throw new ZipException(StringTable.dtg(-1932943598) + relativePath + StringTable.dtg(-1932944227) + result.ToString());
        }
        _entryOpen = true;
    }

    public override void Close()
    {
        if (_handle != IntPtr.Zero)
        {
            int result;
            if (_entryOpen)
            {
                result = ZipNative.dje_z4KQD9UY4ZK2Q8J2U6248A_ejd(_handle);
                if (result != 0)
                {
                    throw new ZipException(StringTable.dtg(-1932943580) + result.ToString());
                }
                _entryOpen = false;
            }
            result = ZipNative.dje_zHDKKSGZ2SARWR92_ejd(_handle, string.Empty);
            // The handle is cleared before the result check, so a later Close does nothing even
            // when closing the archive threw.
            _handle = IntPtr.Zero;
            if (result != 0)
            {
                throw new ZipException(StringTable.dtg(-1932943370) + result.ToString());
            }
        }
    }

    public override int Read(byte[] buffer, int offset, int count)
    {
        throw new ZipException(StringTable.dtg(-1932943483));
    }

    public override void Write(byte[] buffer, int offset, int count)
    {
        int result;
        if (offset != 0)
        {
            // A non-zero offset copies count bytes into a fresh array, because the native call
            // reads from the buffer's start. For example, offset 10 with count 4 sends bytes
            // 10–13.
            byte[] chunk = new byte[count];
            Array.Copy(buffer, offset, chunk, 0, count);
            result = ZipNative.dje_zMDZ4EXBQL9SMFL2JGENDR_ejd(_handle, chunk, (uint)count);
        }
        else
        {
            result = ZipNative.dje_zMDZ4EXBQL9SMFL2JGENDR_ejd(_handle, buffer, (uint)count);
        }
        if (result < 0)
        {
            throw new ZipException(StringTable.dtg(-1932943448) + result.ToString());
        }
    }

    public override long Seek(long offset, SeekOrigin origin)
    {
        return 0L;
    }

    public override void SetLength(long value)
    {
    }

    public override void Flush()
    {
    }

    public override long Position
    {
        get { throw new ZipException(StringTable.dtg(-1932943750)); }
        set { throw new ZipException(StringTable.dtg(-1932943750)); }
    }

    public override long Length
    {
        get { return 0L; }
    }

    public override bool CanRead
    {
        get { return false; }
    }

    public override bool CanWrite
    {
        get { return true; }
    }

    public override bool CanSeek
    {
        get { return false; }
    }
}
