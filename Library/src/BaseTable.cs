using Rules = PairKeyedMap<string, Cache<ConverterBase>.CacheEntry>;

internal static partial class BaseTable
{
  /// <summary>
  /// The entries of the common and field tables stand in no copy of the source (their element
  /// names are among the hidden strings), so both tables are empty: the tables built on them hold
  /// only their own entries.
  /// </summary>
  private static Rules CreateCommonRules()
  {
    return new Rules();
  }

  private static Rules CreateFieldRules()
  {
    return new Rules();
  }
}
