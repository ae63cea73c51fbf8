static class HandlerRegistry
{
	/// <summary>
	/// Built once when the type initializes; the same key is registered both on its own and
	/// together with a sub-key.
	/// </summary>
	public static DefinitionMap<string, ActionResult<Element2>.ActionFactory> Handlers = HandlerRegistry.CreateHandlers();

	private static DefinitionMap<string, ActionResult<Element2>.ActionFactory> CreateHandlers()
	{
		DefinitionMap<string, ActionResult<Element2>.ActionFactory> map = new DefinitionMap<string, ActionResult<Element2>.ActionFactory>();
		map.eoh(StringTable.cin(301823731), new ActionResult<Element2>.ActionFactory(FrameBindings.WrapAttributeAction));
		map.eoh(StringTable.cin(301823731), StringTable.cin(301823711), FrameBindings.ElementBlock());
		return map;
	}
}
