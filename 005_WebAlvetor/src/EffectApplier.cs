/*
 * Adds an offset filter to the chain only when a shadow is set.
 */
using WebAlvetor.WordGlue4.Rendering;

internal sealed class EffectApplier
{
	public ShadowOffset shadow;

	public void AddShadow(FilterChain chain)
	{
		if (this.shadow != null)
		{
			chain.filters.Add(new ShapeOffset(this.shadow.offsetX, this.shadow.offsetY));
		}
	}
}
