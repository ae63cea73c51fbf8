using Rules = PairKeyedMap<string, Cache<ConverterBase>.CacheEntry>;

/// <summary>
/// Builds the registry of handlers, combined with the common frame handlers.
/// </summary>
internal static class GraphBuilder
{
  /// <summary>
  /// The combined handler registry.
  /// </summary>
  public static Rules Graph = Build();

  /// <summary>
  /// Creates the registry: a root entry plus the parent/child links between the keys.
  /// </summary>
  private static Rules Build()
  {
    // The root key also appears as a parent below, so it is registered both alone and in links.
    const int rootKey = 1755478500;

    var links = new[]
    {
      new[] { 1755478500, 1755478418 },
      new[] { 1755478418, 1755478414 },
      new[] { 1755478418, 1755478439 },
      new[] { 1755478418, 1755478443 },
      new[] { 1755478439, 1755477529 },
      new[] { 1755478439, 1755477901 },
      new[] { 1755478439, 1755478086 },
      new[] { 1755478439, 1755478089 },
      new[] { 1755478439, 1755478137 },
      new[] { 1755478439, 1755476971 },
      new[] { 1755478439, 1755476967 },
      new[] { 1755478500, 1755483064 },
      new[] { 1755483064, 1755478123 },
      new[] { 1755483064, 1755478021 },
      new[] { 1755478021, 1755478439 },
      new[] { 1755478021, 1755478065 },
    };

    var registry = new Rules();
    // The root handler only continues; the group rules come from the links.
    registry.Add(StringTable.Get(rootKey), FrameDirectives.Continue);

    foreach (var link in links)
    {
      // Each link adds a child under its parent, with its own rule instance. A key can have more
      // than one parent, as one child appears under two.
      registry.Add(StringTable.Get(link[0]), StringTable.Get(link[1]), FrameDirectives.CreateBlock());
    }

    // The common frame handlers are listed before this registry.
    return new Rules(new Rules[] { BaseTable.CommonRules, registry });
  }
}
