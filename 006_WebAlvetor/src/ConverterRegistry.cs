/*
 * Builds, once during static initialization, a lookup from single string keys and string pairs to
 * converter cache entries. The pairs chain: each pair's second key is the first key of later
 * pairs. One root key leads through two pairs to a key that pairs with two keys, and each of those
 * pairs with the same three keys. The first three entries share one default entry, and every other
 * pair gets its own CreateBlock result.
 */
#nullable disable

internal static class ConverterRegistry
{
	/// <summary>
	/// Public, static and assignable. It is filled by CreateConverters when the type is first
	/// initialized.
	/// </summary>
	public static PairKeyedMap<string, Cache<ConverterBase>.CacheEntry> Converters = CreateConverters();

	private static PairKeyedMap<string, Cache<ConverterBase>.CacheEntry> CreateConverters()
	{
		PairKeyedMap<string, Cache<ConverterBase>.CacheEntry> map = new PairKeyedMap<string, Cache<ConverterBase>.CacheEntry>();
		// The first use stores FrameDirectives.Continue in DefaultHolder.Default. This entry and
		// the next two then hold that same stored object.
		map.Add(ResourceStrings.GetString(-1833429830), DefaultHolder.Default ?? (DefaultHolder.Default = FrameDirectives.Continue));
		map.Add(ResourceStrings.GetString(-1833429830), ResourceStrings.GetString(-1833429848), DefaultHolder.Default ?? (DefaultHolder.Default = FrameDirectives.Continue));
		map.Add(ResourceStrings.GetString(-1833429848), ResourceStrings.GetString(-1833429666), DefaultHolder.Default ?? (DefaultHolder.Default = FrameDirectives.Continue));
		// CreateBlock is called once for each of the eight remaining pairs, so those entries don't
		// go through DefaultHolder.
		map.Add(ResourceStrings.GetString(-1833429666), ResourceStrings.GetString(-1833429645), FrameDirectives.CreateBlock());
		map.Add(ResourceStrings.GetString(-1833429666), ResourceStrings.GetString(-1833429659), FrameDirectives.CreateBlock());
		map.Add(ResourceStrings.GetString(-1833429645), ResourceStrings.GetString(-1833429737), FrameDirectives.CreateBlock());
		map.Add(ResourceStrings.GetString(-1833429645), ResourceStrings.GetString(-1833429755), FrameDirectives.CreateBlock());
		map.Add(ResourceStrings.GetString(-1833429645), ResourceStrings.GetString(-1833429746), FrameDirectives.CreateBlock());
		map.Add(ResourceStrings.GetString(-1833429659), ResourceStrings.GetString(-1833429737), FrameDirectives.CreateBlock());
		map.Add(ResourceStrings.GetString(-1833429659), ResourceStrings.GetString(-1833429755), FrameDirectives.CreateBlock());
		map.Add(ResourceStrings.GetString(-1833429659), ResourceStrings.GetString(-1833429746), FrameDirectives.CreateBlock());
		return map;
	}

	/// <summary>
	/// Null until CreateConverters first assigns it. After that it holds the entry shared by the
	/// Continue mappings.
	/// </summary>
	private static class DefaultHolder
	{
		public static Cache<ConverterBase>.CacheEntry Default;
	}
}
