internal static class DefaultRegistry
{
  /// <summary>
  /// Built once, when the class is first used.
  /// </summary>
  public static DefinitionMap<string, ActionResult<Element2>.ActionFactory> Registry = CreateRegistry();

  /// <summary>
  /// Maps element names to handler factories; entries with two names register one name under
  /// another.
  /// </summary>
  private static DefinitionMap<string, ActionResult<Element2>.ActionFactory> CreateRegistry()
  {
    DefinitionMap<string, ActionResult<Element2>.ActionFactory> map = new DefinitionMap<string, ActionResult<Element2>.ActionFactory>();
    map.eoh(StringTable.cin(301750646), GetDefaultFactory());
    // The default factory is one shared instance, so every default entry refers to the same
    // delegate.
    map.eoh(StringTable.cin(301750646), StringTable.cin(301750628), GetDefaultFactory());
    map.eoh(StringTable.cin(301750628), StringTable.cin(301750610), GetDefaultFactory());
    // These entries bind to the element block handler instead of the default.
    map.eoh(StringTable.cin(301750610), StringTable.cin(301750591), FrameBindings.ElementBlock());
    map.eoh(StringTable.cin(301750610), StringTable.cin(301750569), FrameBindings.ElementBlock());
    map.eoh(StringTable.cin(301750591), StringTable.cin(301750555), FrameBindings.ElementBlock());
    map.eoh(StringTable.cin(301750591), StringTable.cin(301750537), FrameBindings.ElementBlock());
    map.eoh(StringTable.cin(301750591), StringTable.cin(301750530), FrameBindings.ElementBlock());
    map.eoh(StringTable.cin(301750569), StringTable.cin(301750555), FrameBindings.ElementBlock());
    map.eoh(StringTable.cin(301750569), StringTable.cin(301750537), FrameBindings.ElementBlock());
    map.eoh(StringTable.cin(301750569), StringTable.cin(301750530), FrameBindings.ElementBlock());
    return map;
  }

  /// <summary>
  /// Lazily creates the default factory and caches it.
  /// </summary>
  private static ActionResult<Element2>.ActionFactory GetDefaultFactory()
  {
    if (SharedState.Default == null)
      SharedState.Default = new ActionResult<Element2>.ActionFactory(FrameBindings.Proceed);
    return SharedState.Default;
  }

  private static class SharedState
  {
    public static ActionResult<Element2>.ActionFactory Default;
  }
}
