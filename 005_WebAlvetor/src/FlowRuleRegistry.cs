/// <summary>
/// Builds one shared map from rule keys to cache entries during static initialization, each entry a
/// fresh block from FrameDirectives.CreateBlock. Keys are either the single string
/// "*font-weight:bold" or pairs, where "*margin:auto" is paired with five strings looked up in the
/// table.
/// </summary>
internal static class FlowRuleRegistry
{
	public static PairKeyedMap<string, Cache<ConverterBase>.CacheEntry> Rules = CreateRules();

	private static PairKeyedMap<string, Cache<ConverterBase>.CacheEntry> CreateRules()
	{
		PairKeyedMap<string, Cache<ConverterBase>.CacheEntry> rules = new PairKeyedMap<string, Cache<ConverterBase>.CacheEntry>();
		rules.Add("*font-weight:bold", FrameDirectives.CreateBlock());
		rules.Add("*font-weight:bold", "*margin:auto", FrameDirectives.CreateBlock());
		rules.Add("*margin:auto", StringTable.cin(301750516), FrameDirectives.CreateBlock());
		rules.Add("*margin:auto", StringTable.cin(301750500), FrameDirectives.CreateBlock());
		rules.Add("*margin:auto", StringTable.cin(301750483), FrameDirectives.CreateBlock());
		rules.Add("*margin:auto", StringTable.cin(301750461), FrameDirectives.CreateBlock());
		rules.Add("*margin:auto", StringTable.cin(301750441), FrameDirectives.CreateBlock());
		return rules;
	}
}
