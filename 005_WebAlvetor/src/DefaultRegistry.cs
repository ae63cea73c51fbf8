/// <summary>
/// Builds a registry from one key or a pair of keys to cache entries, created once when the class
/// is first used. The first three entries all receive one shared default entry, created lazily
/// around FrameDirectives.Continue. The remaining eight each get the result of a separate
/// FrameDirectives.CreateBlock call.
/// </summary>
internal static class DefaultRegistry
{
  public static PairKeyedMap<string, Cache<ConverterBase>.CacheEntry> Registry = CreateRegistry();

  private static PairKeyedMap<string, Cache<ConverterBase>.CacheEntry> CreateRegistry()
  {
    PairKeyedMap<string, Cache<ConverterBase>.CacheEntry> map = new PairKeyedMap<string, Cache<ConverterBase>.CacheEntry>();
    map.Add(StringTable.cin(301750646), GetDefaultFactory());
    map.Add(StringTable.cin(301750646), StringTable.cin(301750628), GetDefaultFactory());
    map.Add(StringTable.cin(301750628), StringTable.cin(301750610), GetDefaultFactory());
    map.Add(StringTable.cin(301750610), StringTable.cin(301750591), FrameDirectives.CreateBlock());
    map.Add(StringTable.cin(301750610), StringTable.cin(301750569), FrameDirectives.CreateBlock());
    map.Add(StringTable.cin(301750591), StringTable.cin(301750555), FrameDirectives.CreateBlock());
    map.Add(StringTable.cin(301750591), StringTable.cin(301750537), FrameDirectives.CreateBlock());
    map.Add(StringTable.cin(301750591), StringTable.cin(301750530), FrameDirectives.CreateBlock());
    map.Add(StringTable.cin(301750569), StringTable.cin(301750555), FrameDirectives.CreateBlock());
    map.Add(StringTable.cin(301750569), StringTable.cin(301750537), FrameDirectives.CreateBlock());
    map.Add(StringTable.cin(301750569), StringTable.cin(301750530), FrameDirectives.CreateBlock());
    return map;
  }

  /// <summary>
  /// Creates the default entry on the first call and returns that same instance on later calls, so
  /// every slot given it shares one object.
  /// </summary>
  private static Cache<ConverterBase>.CacheEntry GetDefaultFactory()
  {
    if (SharedState.Default == null)
      SharedState.Default = new Cache<ConverterBase>.CacheEntry(FrameDirectives.Continue);
    return SharedState.Default;
  }

  private static class SharedState
  {
    public static Cache<ConverterBase>.CacheEntry Default;
  }
}
