using WebAlvetor.WordGlue4.Rendering;

internal static class MappingTables {
    /// <summary>
    /// Built once when the class is first used.
    /// </summary>
    public static LookupTable<string, ElementProcessor<LayoutContext>.CachedStyleEntry> Mappings = CreateMappings();
    private static LookupTable<string, ElementProcessor<LayoutContext>.CachedStyleEntry> CreateMappings() {
        LookupTable<string, ElementProcessor<LayoutContext>.CachedStyleEntry> table = new LookupTable<string, ElementProcessor<LayoutContext>.CachedStyleEntry>();
        table.Add(StringTable.Get(-1932983284), ConverterFactory.Create());
        table.Add(StringTable.Get(-1932983284), StringTable.Get(-1932920916), ConverterFactory.Create());
        table.Add(StringTable.Get(-1932920916), StringTable.Get(-1932983234), ConverterFactory.Create());
        table.Add(StringTable.Get(-1932920916), StringTable.Get(-1932983250), ConverterFactory.Create());
        table.Add(StringTable.Get(-1932920916), StringTable.Get(-1932983079), ConverterFactory.Create());
        table.Add(StringTable.Get(-1932920916), StringTable.Get(-1932983049), ConverterFactory.Create());
        table.Add(StringTable.Get(-1932920916), StringTable.Get(-1932983069), ConverterFactory.Create());
        return table;
    }
} // class MappingTables
