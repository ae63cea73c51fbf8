internal static partial class RuntimeHelpers
{
  public static int GetPointerSize()
  {
    return System.IntPtr.Size != 4 ? 64 : 32;
  }

  public static Platform GetPlatform()
  {
    // Platforms are tested in the order Windows, Linux, macOS, then FreeBSD, which is checked
    // through an OSPlatform created from its name; the first match is returned, and no match
    // yields Unknown.
    return System.Runtime.InteropServices.RuntimeInformation.IsOSPlatform(System.Runtime.InteropServices.OSPlatform.Windows) ? Platform.Windows : (System.Runtime.InteropServices.RuntimeInformation.IsOSPlatform(System.Runtime.InteropServices.OSPlatform.Linux) ? Platform.Linux : (System.Runtime.InteropServices.RuntimeInformation.IsOSPlatform(System.Runtime.InteropServices.OSPlatform.OSX) ? Platform.OSX : (System.Runtime.InteropServices.RuntimeInformation.IsOSPlatform(System.Runtime.InteropServices.OSPlatform.Create("FREEBSD")) ? Platform.FreeBSD : Platform.Unknown)));
  }

  /// <summary>
  /// Chooses between two values by process bitness; for example, a process with a 4-byte IntPtr
  /// gets value32.
  /// </summary>
  public static T SelectByPointerSize<T>(T value32, T value64)
  {
    switch (RuntimeHelpers.GetPointerSize())
    {
      case 32:
        return value32;
      case 64:
        return value64;
      default:
        throw new System.Exception(StringTable.cin(301786796));
    }
  }

  private static string EnsureDirectory(string path)
  {
    using (new System.Threading.Mutex(true, StringTable.cin(301786769)))
    {
      if (!System.IO.Directory.Exists(path))
        System.IO.Directory.CreateDirectory(path);
    }
    return path;
  }

  public static string GetCacheDirectory()
  {
    // On Windows the directory comes from the configuration section; elsewhere it is a fixed-named
    // subfolder of the system temp path. Either way, the directory exists before the path is
    // returned.
    return PlatformPaths.IsWindowsPlatform ? RuntimeHelpers.EnsureDirectory(WebAlvetor.WordGlue4.Core.ConfigurationSection.fyr.hjv) : RuntimeHelpers.EnsureDirectory(System.IO.Path.Combine(System.IO.Path.GetTempPath(), StringTable.cin(301786828)));
  }
}
