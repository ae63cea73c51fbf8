using BelnoNo.b2xtranslator.OfficeDrawing;

sealed class SectionLayoutBuilder
{
	public ScaleOptions Heading;

	public DocumentPartContext Caption;

	public BlurSettings Footnote;

	public OffsetInfo Preamble;

	public AppendixBlock Appendix;

	public MeasuredItem Body;

	public BoxGeometry Trailer;

	public WeightedItem Summary;

	public enum EmitMode
	{
		Header, Footer, Footnote
	}

	/// <summary>
	/// The order of Filters is the order they run, so ImageMerger stages sit between the optional
	/// spacers to keep groups apart. The Body spacer replaces the Summary, Heading, Footnote and
	/// Appendix group unless mode is Footnote.
	/// </summary>
	public void EmitContent(FilterChain chain, EmitMode mode)
	{
		if (mode == EmitMode.Header)
		{
			if (Caption != null)
				chain.Filters.Add(new Spacer());
			if (Preamble != null)
				chain.Filters.Add(new Spacer());
		}

		chain.Filters.Add(new ImageMerger());

		if (mode != EmitMode.Footnote && Body != null)
			chain.Filters.Add(new Spacer());
		else
		{
			if (Summary != null)
				chain.Filters.Add(new Spacer());
			if (Heading != null)
				chain.Filters.Add(new Spacer());
			if (Footnote != null)
				chain.Filters.Add(new Spacer());
			// The merger is added before the shadow so the shadow applies to the merged result.
			if (Appendix != null)
			{
				chain.Filters.Add(new ImageMerger());
				chain.Filters.Add(new ShadowEffect(Appendix));
			}
		}

		chain.Filters.Add(new ImageMerger());

		if (Trailer != null)
			chain.Filters.Add(new Spacer());
		chain.Filters.Add(new ImageMerger());
	}
}
