/// <summary>
/// Builds, once at type initialization, a map of string keys to action factories. The root key
/// "shape type" gets a shared default factory wrapping FrameBindings.Proceed, and each later entry
/// passes two keys with a fresh FrameBindings.ElementBlock() factory. The result is a new
/// DefinitionMap layered over ParserMappings.BaseStyles and this local map, in that order.
/// </summary>
static class MappingRegistry
{
	public static DefinitionMap<string, ActionResult<Element2>.ActionFactory> Mappings = CreateMappings();
	private static DefinitionMap<string, ActionResult<Element2>.ActionFactory> CreateMappings()
	{
		DefinitionMap<string, ActionResult<Element2>.ActionFactory> map = new DefinitionMap<string, ActionResult<Element2>.ActionFactory>();
		// target and map are the same object, so the root entry and the paired entries land in one
		// map.
		DefinitionMap<string, ActionResult<Element2>.ActionFactory> target = map;
		string rootKey = "shape type";
		ActionResult<Element2>.ActionFactory rootFactory;
		// The default factory is created only while SharedDefaults.Default is still null and is
		// then reused, so any later build gets the same delegate instance.
		if ((rootFactory = SharedDefaults.Default) == null)
		{
			SharedDefaults.Default = rootFactory = new ActionResult<Element2>.ActionFactory(FrameBindings.Proceed);
		}
		target.eoh(rootKey, rootFactory);
		map.eoh("shape type", "path", FrameBindings.ElementBlock());
		map.eoh("path", "winding", FrameBindings.ElementBlock());
		map.eoh("path", "polyline", FrameBindings.ElementBlock());
		map.eoh("path", "simple", FrameBindings.ElementBlock());
		map.eoh("polyline", "ccw", FrameBindings.ElementBlock());
		map.eoh("polyline", "cw", FrameBindings.ElementBlock());
		map.eoh("polyline", "autocw", FrameBindings.ElementBlock());
		map.eoh("polyline", "autoccw", FrameBindings.ElementBlock());
		map.eoh("polyline", "fromext", FrameBindings.ElementBlock());
		map.eoh("polyline", "fromsd", FrameBindings.ElementBlock());
		map.eoh("polyline", "fromsdorccw", FrameBindings.ElementBlock());
		map.eoh("shape type", "text", FrameBindings.ElementBlock());
		map.eoh("text", "top", FrameBindings.ElementBlock());
		map.eoh("text", "middle", FrameBindings.ElementBlock());
		map.eoh("middle", "polyline", FrameBindings.ElementBlock());
		map.eoh("middle", "left", FrameBindings.ElementBlock());
		return new DefinitionMap<string, ActionResult<Element2>.ActionFactory>(new DefinitionMap<string, ActionResult<Element2>.ActionFactory>[] {ParserMappings.BaseStyles, map});
	}
	private static class SharedDefaults
	{
		public static ActionResult<Element2>.ActionFactory Default;
	}
}
