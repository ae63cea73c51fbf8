/*
 * Appends filters to a chain in a fixed order for one placement. Header and first-page-header
 * entries are added only for the document placement. A break follows, then either one Sections
 * entry or entries for watermarks, footnotes, endnotes and numbering. The chain ends with break,
 * comments, break. Each non-null part adds a NoOpVisitor, except Numbering, which adds a break and
 * a ListItemStart that carries its value.
 */
#nullable disable

internal sealed partial class PartAssembler
{
	public HeaderSet Headers;

	public InnerShadowEffect Watermarks;

	public GradientFillStyle Numbering;

	public EndnoteSet Endnotes;

	public LayoutHints Footnotes;

	public LineMetrics FirstPageHeader;

	public BlurEffect Sections;

	public ShapeRenderState Comments;

	public void AppendParts(FilterChain chain, PlacementKind placement)
	{
		if (placement == PlacementKind.Document)
		{
			if (Headers != null)
			{
				chain.filters.Add(new NoOpVisitor());
			}
			if (FirstPageHeader != null)
			{
				chain.filters.Add(new NoOpVisitor());
			}
		}
		chain.filters.Add(new ParagraphBreak());
		// The Sections entry replaces the per-part entries only when the placement isn't Section.
		// With placement Section, the else branch runs even when Sections is set.
		if (placement != PlacementKind.Section && Sections != null)
		{
			chain.filters.Add(new NoOpVisitor());
		}
		else
		{
			if (Watermarks != null)
			{
				chain.filters.Add(new NoOpVisitor());
			}
			if (Footnotes != null)
			{
				chain.filters.Add(new NoOpVisitor());
			}
			if (Endnotes != null)
			{
				chain.filters.Add(new NoOpVisitor());
			}
			if (Numbering != null)
			{
				chain.filters.Add(new ParagraphBreak());
				chain.filters.Add(new ListItemStart(Numbering));
			}
		}
		chain.filters.Add(new ParagraphBreak());
		if (Comments != null)
		{
			chain.filters.Add(new NoOpVisitor());
		}
		chain.filters.Add(new ParagraphBreak());
	}
}
