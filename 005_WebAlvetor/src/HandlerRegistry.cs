/// <summary>
/// Builds a shared map during type initialization with two entries. One sits under a single string
/// key and wraps FrameDirectives.Continue; the other sits under that key paired with a second and
/// holds the result of CreateBlock().
/// </summary>
static class HandlerRegistry
{
	public static PairKeyedMap<string, Cache<ConverterBase>.CacheEntry> Handlers = HandlerRegistry.CreateHandlers();

	private static PairKeyedMap<string, Cache<ConverterBase>.CacheEntry> CreateHandlers()
	{
		PairKeyedMap<string, Cache<ConverterBase>.CacheEntry> map = new PairKeyedMap<string, Cache<ConverterBase>.CacheEntry>();
		map.Add(StringTable.cin(301823731), new Cache<ConverterBase>.CacheEntry(FrameDirectives.Continue));
		map.Add(StringTable.cin(301823731), StringTable.cin(301823711), FrameDirectives.CreateBlock());
		return map;
	}
}
