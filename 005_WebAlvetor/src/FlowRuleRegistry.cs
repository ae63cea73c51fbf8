internal static class FlowRuleRegistry
{
	/// <summary>
	/// Built once when the class is first used; later changes to the map are shared by all callers.
	/// </summary>
	public static DefinitionMap<string, ActionResult<Element2>.ActionFactory> Rules = CreateRules();

	private static DefinitionMap<string, ActionResult<Element2>.ActionFactory> CreateRules()
	{
		DefinitionMap<string, ActionResult<Element2>.ActionFactory> rules = new DefinitionMap<string, ActionResult<Element2>.ActionFactory>();
		rules.eoh("*font-weight:bold", FrameBindings.ElementBlock());
		// The same key appears both alone and paired with "*margin:auto", so both forms map to an
		// element block.
		rules.eoh("*font-weight:bold", "*margin:auto", FrameBindings.ElementBlock());
		rules.eoh("*margin:auto", StringTable.cin(301750516), FrameBindings.ElementBlock());
		rules.eoh("*margin:auto", StringTable.cin(301750500), FrameBindings.ElementBlock());
		rules.eoh("*margin:auto", StringTable.cin(301750483), FrameBindings.ElementBlock());
		rules.eoh("*margin:auto", StringTable.cin(301750461), FrameBindings.ElementBlock());
		rules.eoh("*margin:auto", StringTable.cin(301750441), FrameBindings.ElementBlock());
		return rules;
	}
}
