/*
 * Appends filters to a chain in a fixed order, choosing which ones from the emit mode and from
 * which settings are non-null. ImageMerger is added at least three times, with the conditional
 * filters placed between those merges.
 */
using BelnoNo.b2xtranslator.OfficeDrawing;

sealed class SectionLayoutBuilder
{
	public LayoutHints Heading;

	public HeaderSet Caption;

	public BlurSettings Footnote;

	public LineMetrics Preamble;

	public GradientFillStyle Appendix;

	public BlurEffect Body;

	public ShapeRenderState Trailer;

	public InnerShadowEffect Summary;

	public enum EmitMode
	{
		Header, Footer, Footnote
	}

	public void EmitContent(FilterChain chain, EmitMode mode)
	{
		if (mode == EmitMode.Header)
		{
			if (Caption != null)
				chain.filters.Add(new NoOpVisitor());
			if (Preamble != null)
				chain.filters.Add(new NoOpVisitor());
		}

		chain.filters.Add(new ImageMerger());

		// The else branch runs in Footnote mode or whenever Body is null.
		if (mode != EmitMode.Footnote && Body != null)
			chain.filters.Add(new NoOpVisitor());
		else
		{
			if (Summary != null)
				chain.filters.Add(new NoOpVisitor());
			if (Heading != null)
				chain.filters.Add(new NoOpVisitor());
			if (Footnote != null)
				chain.filters.Add(new NoOpVisitor());
			if (Appendix != null)
			{
				// Appendix adds an extra merge followed by a ShadowEffect built from the gradient
				// fill.
				chain.filters.Add(new ImageMerger());
				chain.filters.Add(new ShadowEffect(Appendix));
			}
		}

		chain.filters.Add(new ImageMerger());

		if (Trailer != null)
			chain.filters.Add(new NoOpVisitor());
		chain.filters.Add(new ImageMerger());
	}
}
