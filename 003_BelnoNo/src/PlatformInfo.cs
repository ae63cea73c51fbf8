/// <summary>
/// Answers platform questions for the process. Bitness comes from IntPtr.Size, with 4 giving 32 and
/// anything else 64, and SelectByBitness returns the first argument for 32 and the second for 64.
/// GetPlatformKind maps Unix and the MonoUnix constant to Unix, MacOSX to MacOSX, and every other
/// platform to Windows. GetWorkingDirectory uses a configured path when te.epq is set, and
/// otherwise a fixed folder under the temp path. It creates the folder if absent, inside a named
/// Mutex requested with initial ownership.
/// </summary>
internal static class PlatformInfo
{
    private const System.PlatformID MonoUnix = (System.PlatformID)128;

    public static int GetProcessBitness()
    {
        if (System.IntPtr.Size != 4)
        {
            return 64;
        }

        return 32;
    }

    public static PlatformKind GetPlatformKind()
    {
        switch (System.Environment.OSVersion.Platform)
        {
            case System.PlatformID.Unix:
            case MonoUnix:
                return PlatformKind.Unix;
            case System.PlatformID.MacOSX:
                return PlatformKind.MacOSX;
            default:
                return PlatformKind.Windows;
        }
    }

    public static T SelectByBitness<T>(T value32, T value64)
    {
        switch (GetProcessBitness())
        {
            case 32:
                return value32;
            case 64:
                return value64;
            default:
                throw new System.Exception(StringTable.ajq(1755498447));
        }
    }

    private static string EnsureDirectory(string path)
    {
        using (new System.Threading.Mutex(true, StringTable.ajq(1755498468)))
        {
            if (!System.IO.Directory.Exists(path))
            {
                System.IO.Directory.CreateDirectory(path);
            }
        }

        return path;
    }

    public static string GetWorkingDirectory()
    {
        if (te.epq)
        {
            return EnsureDirectory(WebAlvetor.WordGlue4.Core.ConfigurationSection.gfo.hqz);
        }

        return EnsureDirectory(System.IO.Path.Combine(System.IO.Path.GetTempPath(), StringTable.ajq(1755498287)));
    }
}
