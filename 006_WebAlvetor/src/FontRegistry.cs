/// <summary>
/// Builds, once at type initialization, a static PairKeyedMap from element names to cache entries
/// that each come from FrameDirectives.CreateBlock; one entry is keyed by the single name
/// AutoShape, the others by pairs whose first name is AutoShape or wordprocessingShape.
/// </summary>
internal static class FontRegistry
{
	public static PairKeyedMap<string, Cache<ConverterBase>.CacheEntry> registry = CreateRegistry();

	private static PairKeyedMap<string, Cache<ConverterBase>.CacheEntry> CreateRegistry()
	{
		PairKeyedMap<string, Cache<ConverterBase>.CacheEntry> map = new PairKeyedMap<string, Cache<ConverterBase>.CacheEntry>();
		map.Add("AutoShape", FrameDirectives.CreateBlock());
		map.Add("AutoShape", "wordprocessingShape", FrameDirectives.CreateBlock());
		map.Add("wordprocessingShape", "hsLayoutCell", FrameDirectives.CreateBlock());
		map.Add("wordprocessingShape", "table", FrameDirectives.CreateBlock());
		map.Add("wordprocessingShape", "cell", FrameDirectives.CreateBlock());
		map.Add("wordprocessingShape", "comment", FrameDirectives.CreateBlock());
		map.Add("wordprocessingShape", "endnote", FrameDirectives.CreateBlock());
		return map;
	}
}
