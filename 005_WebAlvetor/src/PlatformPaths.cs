/// <summary>
/// Decides once, at type initialization, whether the process runs on Windows, then picks a
/// platform-specific library prefix and suffix from the string table and joins them into a library
/// name.
/// </summary>
internal static class PlatformPaths
{
  public static readonly bool IsWindowsPlatform = RuntimeHelpers.GetPlatform() == Platform.Windows;
  public static readonly string PlatformLibraryPrefix = IsWindowsPlatform ? StringTable.cin(301786643) : StringTable.cin(301786657);
  public static readonly string PlatformLibrarySuffix = IsWindowsPlatform ? StringTable.cin(301787130) : StringTable.cin(301786624);
  public static readonly string PlatformLibraryName = PlatformLibraryPrefix + PlatformLibrarySuffix;
}
