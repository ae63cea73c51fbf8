using WebAlvetor.WordGlue4.Rendering;

/// <summary>
/// Builds a shared table once, when the type is initialized, that maps one single key and six key
/// pairs to entries from FrameDirectives.CreateBlock.
/// </summary>
internal static class MappingTables {
    public static PairKeyedMap<string, Cache<ConverterBase>.CacheEntry> Mappings = CreateMappings();
    private static PairKeyedMap<string, Cache<ConverterBase>.CacheEntry> CreateMappings() {
        PairKeyedMap<string, Cache<ConverterBase>.CacheEntry> table = new PairKeyedMap<string, Cache<ConverterBase>.CacheEntry>();
        // Each Add calls CreateBlock again, so every key or pair gets its own entry. The first key
        // appears both alone and as the first half of a pair, and the second key heads the five
        // remaining pairs.
        table.Add(StringTable.Get(-1932983284), FrameDirectives.CreateBlock());
        table.Add(StringTable.Get(-1932983284), StringTable.Get(-1932920916), FrameDirectives.CreateBlock());
        table.Add(StringTable.Get(-1932920916), StringTable.Get(-1932983234), FrameDirectives.CreateBlock());
        table.Add(StringTable.Get(-1932920916), StringTable.Get(-1932983250), FrameDirectives.CreateBlock());
        table.Add(StringTable.Get(-1932920916), StringTable.Get(-1932983079), FrameDirectives.CreateBlock());
        table.Add(StringTable.Get(-1932920916), StringTable.Get(-1932983049), FrameDirectives.CreateBlock());
        table.Add(StringTable.Get(-1932920916), StringTable.Get(-1932983069), FrameDirectives.CreateBlock());
        return table;
    }
} // class MappingTables
