namespace WebAlvetor.WordGlue4.Core
{
  /// <summary>
  /// The library's settings; RuntimeHelpers.GetCacheDirectory reads the data directory (hjv) on
  /// Windows. Where the original read it from lies in the hidden strings, so it starts as the
  /// system temp path.
  /// </summary>
  internal sealed class ConfigurationSection
  {
    public static readonly ConfigurationSection fyr = new ConfigurationSection();

    public string hjv = System.IO.Path.GetTempPath();
  }
}
