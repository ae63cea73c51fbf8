/// <summary>
/// Immutable bundle of a content node, its reflow state, layout frame and name-list locator, set
/// once by the constructor.
/// </summary>
internal sealed class ReflowContext
{
	public readonly ContentNode Content;

	public readonly NameList Locator;

	public readonly WebAlvetor.WordGlue4.Layout.Frame LayoutFrame;

	public readonly WebAlvetor.WordGlue4.Layout.ReflowState ReflowInfo;

	public ReflowContext(ContentNode content, WebAlvetor.WordGlue4.Layout.ReflowState reflowInfo, WebAlvetor.WordGlue4.Layout.Frame layoutFrame, NameList locator)
	{
		Content = content;
		Locator = locator;
		ReflowInfo = reflowInfo;
		LayoutFrame = layoutFrame;
	}
}
