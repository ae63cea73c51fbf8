/// <summary>
/// Mutable record of an index range, value text, enabled flag, optional span and parent format;
/// each instance owns its own inline and block CascadingStyleStore.
/// </summary>
sealed class ElementProperties
{
	public int StartIndex;
	public int EndIndex;
	public string Value;
	public bool IsEnabled;
	public int? Span;
	public NumberFormat Parent;
	public readonly WebAlvetor.WordGlue4.Layout.CascadingStyleStore InlineStyles = new WebAlvetor.WordGlue4.Layout.CascadingStyleStore();
	public readonly WebAlvetor.WordGlue4.Layout.CascadingStyleStore BlockStyles = new WebAlvetor.WordGlue4.Layout.CascadingStyleStore();
	public ElementProperties()
	{
	}
}
