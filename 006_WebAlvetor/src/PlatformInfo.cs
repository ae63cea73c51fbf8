/*
 * Reports the pointer width and operating system of the running process, picks between 32-bit and
 * 64-bit values, and resolves a data directory, creating it when absent.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.IO;

using WebAlvetor.WordGlue4.Core;

static class PlatformInfo
{
    public static int GetPointerBits()
    {
        // Any pointer size other than 4 bytes is reported as 64, so this returns only 32 or 64.
        if (IntPtr.Size != 4) { return 64; }
        return 32;
    }

    public static HostPlatform GetPlatform()
    {
        if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows)) { return HostPlatform.Windows; }
        if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux)) { return HostPlatform.Linux; }
        if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX)) { return HostPlatform.OSX; }
        if (RuntimeInformation.IsOSPlatform(OSPlatform.FreeBSD)) { return HostPlatform.FreeBSD; }
        return HostPlatform.Other;
    }

    public static T SelectByPointerSize<T>(T value32, T value64)
    {
        switch (GetPointerBits())
        {
            case 32: return value32;
            case 64: return value64;
        }
        throw new Exception(ResourceStrings.GetString(-1833391514));
    }

    static string EnsureDirectory(string directory)
    {
        // The existence check and creation run inside a using block for a named Mutex constructed
        // with initial ownership requested.
        using (Mutex mutex = new Mutex(true, ResourceStrings.GetString(-1833391613)))
        {
            if (!Directory.Exists(directory)) { Directory.CreateDirectory(directory); }
        }
        return directory;
    }

    public static string GetDataDirectory()
    {
        // On the default platform the configured data directory is used; otherwise a named
        // subfolder of the system temp path.
        if (PlatformKeys.IsDefaultPlatform)
        {
            return EnsureDirectory(ConfigurationSection.Current.DataDirectory);
        }
        else
        {
            return EnsureDirectory(Path.Combine(Path.GetTempPath(), ResourceStrings.GetString(-1833391546)));
        }
    }
}
