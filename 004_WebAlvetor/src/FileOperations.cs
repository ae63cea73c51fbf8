/*
 * File-system helpers that report failure by returning the caught exception, and null on success,
 * instead of throwing. TryWriteFileAtomically writes through a temporary sibling file and moves it
 * into place. TryReadFile deletes a file it fails to read. Callers must check the returned value
 * to learn of any error.
 */
using System;
using System.IO;

internal static class FileOperations
{
    /// <summary>
    /// A missing file counts as success and returns null.
    /// </summary>
    public static Exception TryDeleteFile(string a)
    {
        Exception result = null;
        try
        {
            if (File.Exists(a))
            {
                File.Delete(a);
            }
        }
        catch (Exception ex)
        {
            result = ex;
        }
        return result;
    }
    /// <summary>
    /// b is passed to Directory.Delete as the recursive flag, so with false a non-empty directory
    /// fails and its exception is returned.
    /// </summary>
    public static Exception TryDeleteDirectory(string a, bool b)
    {
        Exception result = null;
        try
        {
            if (Directory.Exists(a))
            {
                Directory.Delete(a, b);
            }
        }
        catch (Exception ex)
        {
            result = ex;
        }
        return result;
    }
    /// <summary>
    /// c is the overwrite flag. With false, an existing destination yields an IOException as the
    /// return value.
    /// </summary>
    public static Exception TryCopyFile(string a, string b, bool c)
    {
        try
        {
            File.Copy(a, b, c);
        }
        catch (Exception result)
        {
            return result;
        }
        return null;
    }
    public static string GetTempSubdirectory(string a)
    {
        string fullPath = Path.Combine(Path.GetTempPath(), a);
        // The check before the lock skips locking once the directory exists. The check inside the
        // lock stops a second thread from creating it again.
        if (!Directory.Exists(fullPath))
        {
            lock (typeof(FileOperations))
            {
                if (!Directory.Exists(fullPath))
                {
                    Directory.CreateDirectory(fullPath);
                }
            }
        }
        return fullPath;
    }
    /// <summary>
    /// Each character in either invalid set becomes '_', so the result keeps the input's length.
    /// </summary>
    public static string SanitizeFileName(string a)
    {
        char[] invalidPathChars = Path.GetInvalidPathChars();
        foreach (char c in invalidPathChars)
        {
            a = a.Replace(c, '_');
        }
        invalidPathChars = Path.GetInvalidFileNameChars();
        foreach (char c2 in invalidPathChars)
        {
            a = a.Replace(c2, '_');
        }
        return a;
    }
    public static Exception TryWriteFileAtomically(string a, Action<Stream> b)
    {
        // The temporary path is the target path plus a table suffix, so it lies in the same
        // directory.
        string text = a + StringTable.dtg(-1932960209);
        try
        {
            // This removes a temporary file left by an earlier failed write.
            TryDeleteFile(text);
            using (FileStream fileStream = new FileStream(text, FileMode.Create, FileAccess.ReadWrite, FileShare.None))
            {
                b(fileStream);
            }
            // The target is deleted first, because File.Move fails when the destination exists.
            if (File.Exists(a))
            {
                File.Delete(a);
            }
            File.Move(text, a);
            // Clearing text marks the move as done, so the catch does not delete the temporary
            // path again.
            text = null;
        }
        catch (Exception result)
        {
            if (text != null)
            {
                TryDeleteFile(text);
            }
            // On any failure the target is removed as well, so callers find either a fully written
            // file or none.
            TryDeleteFile(a);
            return result;
        }
        return null;
    }
    /// <summary>
    /// A missing file returns null without calling b.
    /// </summary>
    public static Exception TryReadFile(string a, Action<Stream> b)
    {
        try
        {
            if (File.Exists(a))
            {
                using Stream arg = File.Open(a, FileMode.Open, FileAccess.Read, FileShare.Read);
                b(arg);
            }
        }
        catch (Exception result)
        {
            // Any failure, including one thrown by b, deletes the file, so a later read finds no
            // file instead of the same bad one.
            TryDeleteFile(a);
            return result;
        }
        return null;
    }
    /// <summary>
    /// b becomes the latest of the directory's write time and the write and creation times of its
    /// top-level files. Files in subdirectories are not scanned. If scanning fails, b keeps the
    /// value reached so far.
    /// </summary>
    public static Exception TryGetLastModified(string a, ref DateTime b)
    {
        b = DateTime.MinValue;
        try
        {
            DirectoryInfo directoryInfo = new DirectoryInfo(a);
            b = directoryInfo.LastWriteTime;
            string[] files = Directory.GetFiles(a);
            foreach (string file in files)
            {
                FileInfo fileInfo = new FileInfo(file);
                if (fileInfo.LastWriteTime > b)
                {
                    b = fileInfo.LastWriteTime;
                }
                if (fileInfo.CreationTime > b)
                {
                    b = fileInfo.CreationTime;
                }
            }
        }
        catch (Exception result)
        {
            return result;
        }
        return null;
    }
}
