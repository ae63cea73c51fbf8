/*
 * Builds, once during static initialization, a lookup with one key mapped to the shared Continue
 * entry. The pair made of that key and a second key maps to its own CreateBlock result.
 */
#nullable disable

internal static class ShapeConverterRegistry
{
	public static PairKeyedMap<string, Cache<ConverterBase>.CacheEntry> Converters = CreateConverters();

	private static PairKeyedMap<string, Cache<ConverterBase>.CacheEntry> CreateConverters()
	{
		PairKeyedMap<string, Cache<ConverterBase>.CacheEntry> map = new PairKeyedMap<string, Cache<ConverterBase>.CacheEntry>();
		map.Add(ResourceStrings.GetString(-1833354657), ShapeDefaultsHolder.Default ?? (ShapeDefaultsHolder.Default = FrameDirectives.Continue));
		map.Add(ResourceStrings.GetString(-1833354657), ResourceStrings.GetString(-1833354637), FrameDirectives.CreateBlock());
		return map;
	}

	/// <summary>
	/// Null until CreateConverters first stores FrameDirectives.Continue here.
	/// </summary>
	private static class ShapeDefaultsHolder
	{
		public static Cache<ConverterBase>.CacheEntry Default;
	}
}
