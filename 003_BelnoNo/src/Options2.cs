/// <summary>
/// A simple on/off option.
/// </summary>
internal sealed class Options2
{
  /// <summary>
  /// Whether the option is enabled.
  /// </summary>
  public bool Enabled;
}
