/*
 * Builds a map of style entries keyed by single strings and by string pairs once, in the static
 * initializer, and exposes it combined with BaseTable.CommonRules as ShapeStyleMap. One root entry
 * uses FrameDirectives.Continue. Every pair entry gets the result of a separate
 * FrameDirectives.CreateBlock() call.
 */
using global::System;
using BelnoNo.b2xtranslator.StructuredStorage.Reader;

internal static class SettingsRegistry
{
    /// <summary>
    /// Public and not readonly, so other code can replace it. It is built by the type initializer
    /// before first access.
    /// </summary>
    public static PairKeyedMap<string, Cache<ConverterBase>.CacheEntry> ShapeStyleMap = BuildShapeStyleMap();

    private static PairKeyedMap<string, Cache<ConverterBase>.CacheEntry> BuildShapeStyleMap()
    {
        PairKeyedMap<string, Cache<ConverterBase>.CacheEntry> map = new PairKeyedMap<string, Cache<ConverterBase>.CacheEntry>();
        string rootKey = ResourceStrings.GetString(-1833429091);
        // Reuses the entry held in LazyHolder when present; otherwise it creates one with
        // FrameDirectives.Continue and stores it, so the root key maps to that stored instance.
        Cache<ConverterBase>.CacheEntry entry = LazyHolder.CachedStyle;
        if (entry == null)
        {
            entry = new Cache<ConverterBase>.CacheEntry(FrameDirectives.Continue);
            LazyHolder.CachedStyle = entry;
        }
        map.Add(rootKey, entry);
        // The keys form chains: the second key of one pair reappears as the first key of later
        // pairs, and one key is the second key under two different first keys. Edits must reuse
        // the same resource ids to keep these links.
        map.Add(ResourceStrings.GetString(-1833429091), ResourceStrings.GetString(-1833429105), FrameDirectives.CreateBlock());
        map.Add(ResourceStrings.GetString(-1833429105), ResourceStrings.GetString(-1833429085), FrameDirectives.CreateBlock());
        map.Add(ResourceStrings.GetString(-1833429105), ResourceStrings.GetString(-1833429928), FrameDirectives.CreateBlock());
        map.Add(ResourceStrings.GetString(-1833429105), ResourceStrings.GetString(-1833429948), FrameDirectives.CreateBlock());
        // Seven pairs share this first key, more than any other first key in the map.
        map.Add(ResourceStrings.GetString(-1833429928), ResourceStrings.GetString(-1833428426), FrameDirectives.CreateBlock());
        map.Add(ResourceStrings.GetString(-1833429928), ResourceStrings.GetString(-1833427550), FrameDirectives.CreateBlock());
        map.Add(ResourceStrings.GetString(-1833429928), ResourceStrings.GetString(-1833429893), FrameDirectives.CreateBlock());
        map.Add(ResourceStrings.GetString(-1833429928), ResourceStrings.GetString(-1833429914), FrameDirectives.CreateBlock());
        map.Add(ResourceStrings.GetString(-1833429928), ResourceStrings.GetString(-1833429994), FrameDirectives.CreateBlock());
        map.Add(ResourceStrings.GetString(-1833429928), ResourceStrings.GetString(-1833377404), FrameDirectives.CreateBlock());
        map.Add(ResourceStrings.GetString(-1833429928), ResourceStrings.GetString(-1833377384), FrameDirectives.CreateBlock());
        map.Add(ResourceStrings.GetString(-1833429091), ResourceStrings.GetString(-1833376183), FrameDirectives.CreateBlock());
        map.Add(ResourceStrings.GetString(-1833376183), ResourceStrings.GetString(-1833430012), FrameDirectives.CreateBlock());
        map.Add(ResourceStrings.GetString(-1833376183), ResourceStrings.GetString(-1833429958), FrameDirectives.CreateBlock());
        map.Add(ResourceStrings.GetString(-1833429958), ResourceStrings.GetString(-1833429928), FrameDirectives.CreateBlock());
        map.Add(ResourceStrings.GetString(-1833429958), ResourceStrings.GetString(-1833429970), FrameDirectives.CreateBlock());
        // The result combines BaseTable.CommonRules with these entries, in the array order
        // given.
        return new PairKeyedMap<string, Cache<ConverterBase>.CacheEntry>(new PairKeyedMap<string, Cache<ConverterBase>.CacheEntry>[] { BaseTable.CommonRules, map });
    }

    /// <summary>
    /// Keeps the root entry between builds; only BuildShapeStyleMap reads or writes it.
    /// </summary>
    private static class LazyHolder
    {
        public static Cache<ConverterBase>.CacheEntry CachedStyle;
    }
}
