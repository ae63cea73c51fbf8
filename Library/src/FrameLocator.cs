using WebAlvetor.WordGlue4.Layout;

// The flag test of FrameLocator, missing from every copy (004 KeepChainFrames.HasKeepFlag, 005
// FrameWalker.HasFlag). As in the 004 copy's predicate class, a frame other than a paragraph (a table
// or a row) has the flag when one of its paragraphs has it.
internal static partial class FrameLocator
{
	private static bool HasPaginationFlag(Frame frame, ParagraphKeepFlags flag)
	{
		ParagraphFrame paragraph = frame as ParagraphFrame;
		if (paragraph != null)
		{
			return paragraph.StyleStore.ResolveFlag<ParagraphKeepFlags>(PropertyKey.ParagraphPagination, flag);
		}
		return FrameTreeHelpers.FindFirstBreadthFirst<ParagraphFrame>(p => HasPaginationFlag(p, flag), frame) != null;
	}
}
