/*
 * Wraps file-system operations so that failures come back as the exception instead of being
 * thrown, with null meaning success. Writes go through a temporary sibling file that then replaces
 * the target. A failed write or read deletes the target file.
 */
using System;
using System.IO;

internal static class FileOps
{
    /// <returns>the exception encountered, if any</returns>
    public static Exception DeleteFile(string path)
    {
        Exception error = null;
        try
        {
            // A missing file is not an error, so the method returns null.
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }
        catch (Exception ex)
        {
            error = ex;
        }
        return error;
    }
    /// <param name="recursive">true to remove directories, subdirectories, and files in path</param>
    /// <returns>the exception encountered, if any</returns>
    public static Exception DeleteDirectory(string path, bool recursive)
    {
        Exception error = null;
        try
        {
            if (Directory.Exists(path))
            {
                Directory.Delete(path, recursive);
            }
        }
        catch (Exception ex)
        {
            error = ex;
        }
        return error;
    }

    /// <returns>the exception encountered, if any</returns>
    public static Exception CopyFile(string source, string destination, bool overwrite)
    {
        try
        {
            File.Copy(source, destination, overwrite);
        }
        catch (Exception e) { return e; }
        return null;
    }

    public static string GetTempFolder(string name)
    {
        string folder = Path.Combine(Path.GetTempPath(), name);

        if (!Directory.Exists(folder))
        {
            // The re-check under the lock keeps two callers in this process from both creating the
            // folder.
            lock (typeof(FileOps))
            {
                if (!Directory.Exists(folder))
                {
                    Directory.CreateDirectory(folder);
                }
            }
        }

        return folder;
    }


    /// <returns>a copy of the filename parameter but with invalid character replaced by underscores.</returns>
    public static string SanitizeFileName(string name)
    {
        // Characters in both the invalid path set and the invalid file name set become
        // underscores, one replacement pass per character.
        foreach (char c in Path.GetInvalidPathChars())
        {
            name = name.Replace(c, '_');
        }
        foreach (char c in Path.GetInvalidFileNameChars())
        {
            name = name.Replace(c, '_');
        }
        return name;
    }


    public static Exception WriteFileAtomically(string path, Action<Stream> write)
    {
        // The temporary file sits next to the target, with a suffix from the string table appended
        // to the path.
        string t = path + StringTable.cin(301729389);
        try
        {
            // Clears any temporary file left by an earlier failed write. The returned exception is
            // ignored here.
            DeleteFile(t);
            using (FileStream f = new FileStream(t, FileMode.Create, FileAccess.ReadWrite, FileShare.None))
            {
                write(f);
            }
            // File.Move does not overwrite an existing destination, so the old target is removed
            // first.
            if (File.Exists(path)) { File.Delete(path); }
            File.Move(t, path);
            // Clearing t tells the catch block that the temporary file has already been moved into
            // place.
            t = null;
        }
        catch (Exception g)
        {
            if (t != null) { DeleteFile(t); }
            // After any failure the target is deleted as well. Callers then find no file at all,
            // instead of an old or partial one.
            DeleteFile(path);
            return g;
        }
        return null;
    }
    public static Exception ReadFile(string path, Action<Stream> read)
    {
        try
        {
            // If the file is missing, read is never called and the method returns null.
            if (File.Exists(path))
            {
                using (Stream s = File.Open(path, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    read(s);
                }
            }
        }
        catch (Exception e)
        {
            // Exceptions thrown by the read callback also land here and delete the file.
            DeleteFile(path);
            return e; 
        }
        return null;
    }


    public static Exception GetLatestWriteTime(string folder, ref DateTime latest)
    {
        // If an exception occurs later, latest keeps whatever maximum had been reached so far.
        latest = DateTime.MinValue;
        try
        {
            DirectoryInfo t = new DirectoryInfo(folder);
            latest = t.LastWriteTime;
            // Only files directly in the folder count. The result is the largest of the folder's
            // write time and each file's write and creation times.
            foreach (string m in Directory.GetFiles(folder))
            {
                FileInfo f = new FileInfo(m);
                if (f.LastWriteTime > latest)
                {
                    latest = f.LastWriteTime;
                }
                if (f.CreationTime > latest)
                {
                    latest = f.CreationTime;
                }
            }
        }
        catch (Exception e) { return e; }
        return null;
    }
}
