internal static partial class RuntimeHelpers
{
  /// <summary>
  /// The folder the application runs from, where ModuleDeployer writes the native library.
  /// </summary>
  public static string GetAppFolder()
  {
    return System.AppDomain.CurrentDomain.BaseDirectory;
  }
}
