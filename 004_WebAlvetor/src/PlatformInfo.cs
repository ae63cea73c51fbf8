/*
 * Reports process and platform facts: pointer width from IntPtr.Size, and the OS from
 * RuntimeInformation, with Unknown for anything unmatched. It also returns a working directory,
 * creating it if needed, either from configuration when AppFlags.bmf is set or under the system
 * temp path.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;

internal static class PlatformInfo
{
    public static int GetPointerWidth()
    {
        // Any IntPtr size other than 4 bytes is reported as 64.
        if (IntPtr.Size != 4)
        {
            return 64;
        }
        return 32;
    }

    public static OperatingSystem GetPlatform()
    {
        if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
        {
            return OperatingSystem.Windows;
        }
        if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
        {
            return OperatingSystem.Linux;
        }
        if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX))
        {
            return OperatingSystem.OSX;
        }
        if (RuntimeInformation.IsOSPlatform(OSPlatform.FreeBSD))
        {
            return OperatingSystem.FreeBSD;
        }
        return OperatingSystem.Unknown;
    }

    /// <summary>
    /// Returns a in a 32-bit process and b in a 64-bit one.
    /// </summary>
    public static T SelectByPointerWidth<T>(T a, T b)
    {
        return GetPointerWidth() switch
        {
            32 => a,
            64 => b,
            _ => throw new Exception(StringTable.dtg(-1932936864)),
        };
    }

    private static string EnsureDirectory(string a)
    {
        // Directory creation happens inside a block that holds a named Mutex, and the Mutex is
        // disposed when the block exits.
        using (new Mutex(initiallyOwned: true, StringTable.dtg(-1932936955)))
        {
            if (!Directory.Exists(a))
            {
                Directory.CreateDirectory(a);
            }
            return a;
        }
    }

    public static string GetWorkingDirectory()
    {
        if (AppFlags.bmf)
        {
            return EnsureDirectory(WebAlvetor.WordGlue4.Core.ConfigurationSection.fzb.hkf);
        }
        // Without the flag, the directory is a fixed subfolder of Path.GetTempPath.
        return EnsureDirectory(Path.Combine(Path.GetTempPath(), StringTable.dtg(-1932936896)));
    }
}
