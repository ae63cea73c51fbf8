static partial class RectGeometry
{
	/// <summary>
	/// Separating-line test: the rects intersect unless the line of an edge of either one has all
	/// of one rect on one side and all of the other on the other side. Rects that only share an
	/// edge are separated by that edge's line, so they do not intersect.
	/// </summary>
	private static bool Intersects(WebAlvetor.WordGlue4.Rect rect, WebAlvetor.WordGlue4.Rect exclude)
	{
		RectPair pair = new RectPair();
		pair.First = rect;
		pair.Second = exclude;
		return !System.Array.Exists(GetEdges(rect), pair.Separates) && !System.Array.Exists(GetEdges(exclude), pair.Separates);
	}
}
