/*
 * Loads a native library or looks up an already loaded module. At each call it picks between the
 * runtime's NativeLibrary.Load and the kernel32 LoadLibrary and GetModuleHandle imports, depending
 * on whether ur.elw() returns nonzero.
 */
using System;
using System.Runtime.InteropServices;

internal static class NativeLoader
{
    public static IntPtr Load(string lib)
    {
        if (ur.elw() != 0)
        {
            return TryLoadLibrary(lib);
        }
        return Kernel32Imports.LoadLibrary(lib);
    }

    public static IntPtr GetModule(string lib)
    {
        // In this branch a module lookup goes through the same NativeLibrary.Load path as Load, so
        // it loads the library rather than only finding it.
        if (ur.elw() != 0)
        {
            return TryLoadLibrary(lib);
        }
        return Kernel32Imports.GetModuleHandle(lib);
    }

    /// <summary>
    /// Any exception from NativeLibrary.Load is swallowed, so a failure shows up only as
    /// IntPtr.Zero.
    /// </summary>
    private static IntPtr TryLoadLibrary(string path)
    {
        IntPtr result = IntPtr.Zero;
        try
        {
            return NativeLibrary.Load(path);
        }
        catch
        {
        }
        return result;
    }

    private static class Kernel32Imports
    {
        [DllImport("kernel32", EntryPoint = "LoadLibrary", SetLastError = true)]
        public static extern IntPtr LoadLibrary(string fileName);

        [DllImport("kernel32", EntryPoint = "GetModuleHandle")]
        public static extern IntPtr GetModuleHandle(string moduleName);
    }
}
