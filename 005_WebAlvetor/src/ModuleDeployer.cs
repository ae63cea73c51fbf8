using System;
using System.IO;

/// <summary>
/// Class to encapsulate writing the native platform library to the application folder and loading it
/// </summary>
internal static class ModuleDeployer
{

    // Checks if the byte arrays are identical
    private static bool ByteArrayCompare(byte[] a1, byte[] a2)
    {
        // Checking lengths first also keeps the loop from indexing past the end of a2.
        if (a1.Length != a2.Length)
            return false;

        for (int i = 0; i < a1.Length; i++)
            if (a1[i] != a2[i])
                return false;

        return true;
    }

    /// <summary>
    /// Saves the native platform library in the application folder and loads it.
    /// </summary>
    /// <param name="Filename">Name reported when the library cannot be loaded</param>
    /// <param name="oemData">Binary data for the library file</param>
    public static void DeployModule(string Filename, byte[] oemData)
    {
        // The file name comes from the platform name. Filename only appears in error messages.
        var Path = System.IO.Path.Combine(RuntimeHelpers.GetAppFolder(), PlatformPaths.PlatformLibraryName);

        using (var mutex = new System.Threading.Mutex(false, "WriteAndRegisterOem"))
        {
            try { mutex.WaitOne(); } catch (System.Threading.AbandonedMutexException) { }
            try
            {
            if (File.Exists(Path))
            {
                using (var oldFile = new FileStream(Path, FileMode.Open, FileAccess.Read))
                {
                    // An existing file with identical bytes is loaded as is and not rewritten.
                    if (ByteArrayCompare(File.ReadAllBytes(Path), oemData))
                    {
                        var name = NativeLibraryLoader.LoadLibraryHandle(Path);
                        // A zero handle means the load failed.
                        if (name == IntPtr.Zero)
                            throw new Exception("Unable to register: " + Filename);
                        return; //All is done, same file exists
                    }
                }
            }

            // FileMode.Create truncates an existing file, so a shorter library leaves no stale
            // trailing bytes.
            using (var SaveOem = new FileStream(Path, FileMode.Create, FileAccess.ReadWrite))
                SaveOem.Write(oemData, 0, oemData.Length);

            // Load the native library
            if (NativeLibraryLoader.LoadLibraryHandle(Path) == IntPtr.Zero)
                throw new Exception("Unable to register: " + Filename);

            }
            finally
            {
                mutex.ReleaseMutex();
            }
        }
    }


}
