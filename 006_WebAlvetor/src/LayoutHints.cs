/*
 * Placeholder shape that adds only a public weight and enabled flag.
 */
#pragma warning disable
using System.Collections.Concurrent;
using WebAlvetor.WordGlue4;
using WebAlvetor.WordGlue4.Layout;
using WebAlvetor.WordGlue4.Rendering;
internal sealed class LayoutHints : PlaceholderShape
{
	public double weight;

	public bool enabled;

	public LayoutHints()
	{
	}
}
