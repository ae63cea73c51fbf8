static partial class RectGeometry
{
	/// <summary>
	/// Edges in the order top, left, bottom, right.
	/// </summary>
	private static LineSegment2[] GetEdges(WebAlvetor.WordGlue4.Rect rect) => new LineSegment2[]
	{
		new LineSegment2(rect.TopLeft, rect.TopRight),
		new LineSegment2(rect.TopLeft, rect.BottomLeft),
		new LineSegment2(rect.BottomLeft, rect.BottomRight),
		new LineSegment2(rect.TopRight, rect.BottomRight),
	};

	/// <summary>
	/// Corners in the order top-left, top-right, bottom-left, bottom-right.
	/// </summary>
	private static WebAlvetor.WordGlue4.Point[] GetCorners(WebAlvetor.WordGlue4.Rect rect) => new WebAlvetor.WordGlue4.Point[]
	{
		rect.TopLeft,
		rect.TopRight,
		rect.BottomLeft,
		rect.BottomRight,
	};

	/// <summary>
	/// Cross product of the segment direction and the vector to v: its sign tells which side of the
	/// infinite line v lies on, and 0 means on the line. For start (0,0), end (10,0) and v (5,3),
	/// it gives 10*3 - 0*5 = 30.
	/// </summary>
	private static double SideOf(LineSegment2 lineseg, WebAlvetor.WordGlue4.Point v)
	{
		double a = lineseg.Start.X;
		double b = lineseg.Start.Y;
		double u = lineseg.End.X;
		double w = lineseg.End.Y;
		double x = v.X;
		double y = v.Y;
		return (u - a) * (y - b) - (w - b) * (x - a);
	}

	/// <summary>
	/// Left and top edges count as inside, right and bottom edges do not.
	/// </summary>
	public static bool Contains(WebAlvetor.WordGlue4.Point p, WebAlvetor.WordGlue4.Rect r) => p.X >= r.Left && p.X < r.Right && p.Y >= r.Top && p.Y < r.Bottom;

	/// <summary>
	/// Same half-open test with no lower bound on X.
	/// </summary>
	public static bool ContainsIgnoringLeft(WebAlvetor.WordGlue4.Point p, WebAlvetor.WordGlue4.Rect r) => p.X < r.Right && p.Y >= r.Top && p.Y < r.Bottom;

	/// <summary>
	/// Same test with no upper bound on X; a point on the right edge counts as inside.
	/// </summary>
	public static bool ContainsIgnoringRight(WebAlvetor.WordGlue4.Point p, WebAlvetor.WordGlue4.Rect r) => p.X >= r.Left && p.Y >= r.Top && p.Y < r.Bottom;

	private static double Sign(double val) {
		if (val < 0)
		{
			return -1;
		}
		else if (val > 0)
		{
			return 1;
		}
		return 0;
	}

	private sealed class LineSegment2
	{
		public readonly WebAlvetor.WordGlue4.Point Start;

		public readonly WebAlvetor.WordGlue4.Point End;

		public LineSegment2(WebAlvetor.WordGlue4.Point start, WebAlvetor.WordGlue4.Point end)
		{
			this.Start = start;
			this.End = end;
		}
	}

	/// <summary>
	/// Pairs two rectangles so one segment can be tested as a divider between them.
	/// </summary>
	private sealed class RectPair
	{
		public WebAlvetor.WordGlue4.Rect First;

		public WebAlvetor.WordGlue4.Rect Second;

		internal bool Separates(LineSegment2 lineseg) => LineSeparates(lineseg, First, Second);
	}

	/// <summary>
	/// Returns true only when all corners of rect fall on one side of the line, all corners of
	/// exclude fall on one side, and those sides differ. Corners exactly on the line are ignored;
	/// if both rectangles lie wholly on the line, both scores stay 0 and the result is false.
	/// </summary>
	private static bool LineSeparates(LineSegment2 lineseg, WebAlvetor.WordGlue4.Rect rect, WebAlvetor.WordGlue4.Rect exclude)
	{
		// a point is outise a polygon if every line segment is on the same side
		// we can filter out points which are the same side of our line, otherwise we compare all the results
		double score = 0;
		foreach (WebAlvetor.WordGlue4.Point pt in GetCorners(rect))
		{
			double val = Sign(SideOf(lineseg, pt));
			if (val != 0)
			{
				// A corner on the opposite side of the line from an earlier corner means the line
				// crosses this rectangle.
				if (val != score && score != 0)
				{
					return false;
				}
				score = val;
			}
		}
		double score2 = 0;
		foreach (WebAlvetor.WordGlue4.Point pt2 in GetCorners(exclude))
		{
			double val = Sign(SideOf(lineseg, pt2));
			if (val != 0)
			{
				if (val != score2 && score2 != 0)
				{
					return false;
				}
				score2 = val;
			}
		}
		return score != score2;
	}

	/// <summary>
	/// Swaps X with Y and Width with Height, mirroring the rectangle across the diagonal.
	/// </summary>
	public static WebAlvetor.WordGlue4.Rect Transpose(WebAlvetor.WordGlue4.Rect rect) => new WebAlvetor.WordGlue4.Rect(rect.Y, rect.X, rect.Height, rect.Width);

	/// <summary>
	/// Removes each rectangle in all from rect by horizontal cuts only; every piece keeps the full
	/// Y and Height of the piece it came from. Subtracting Left 30 to Right 60 from X 0, Width 100
	/// leaves the pieces 0 to 30 and 60 to 100. Overlapping pieces that match none of the cases
	/// below, such as one lying horizontally within ex, are dropped.
	/// </summary>
	public static System.Collections.Generic.List<WebAlvetor.WordGlue4.Rect> SubtractAll(WebAlvetor.WordGlue4.Rect rect, System.Collections.Generic.IEnumerable<WebAlvetor.WordGlue4.Rect> all)
	{
		System.Collections.Generic.Stack<WebAlvetor.WordGlue4.Rect> inplay = new System.Collections.Generic.Stack<WebAlvetor.WordGlue4.Rect>();
		System.Collections.Generic.Stack<WebAlvetor.WordGlue4.Rect> next = new System.Collections.Generic.Stack<WebAlvetor.WordGlue4.Rect>();
		inplay.Push(rect);
		foreach (WebAlvetor.WordGlue4.Rect ex in all)
		{
			while (inplay.Count > 0)
			{
				WebAlvetor.WordGlue4.Rect rt = inplay.Pop();
				// if it doesnt intersect add it to the potential output pile
				if (!Intersects(rt, ex))
				{
					next.Push(rt);
				}
				// sometimes we get are in the middle and take a slice off one side
				else if (ex.Left <= rt.Left && rt.Left <= ex.Right && rt.Right > ex.Right)
				{
					next.Push(new WebAlvetor.WordGlue4.Rect(ex.Right, rt.Y, rt.Right - ex.Right, rt.Height));
				}
				// sometimes we are bigger and split in two
				else if (rt.Left < ex.Left && rt.Right > ex.Right)
				{
					next.Push(new WebAlvetor.WordGlue4.Rect(rt.Left, rt.Y, ex.Left - rt.Left, rt.Height));
					next.Push(new WebAlvetor.WordGlue4.Rect(ex.Right, rt.Y, rt.Right - ex.Right, rt.Height));
				}
				// other times we are on the left and our right hangs over
				else if (rt.Left < ex.Left && ex.Left <= rt.Right && rt.Right <= ex.Right)
				{
					next.Push(new WebAlvetor.WordGlue4.Rect(rt.Left, rt.Y, ex.Left - rt.Left, rt.Height));
				}
			}
			// The while loop has emptied inplay, so after the swap next starts empty and the
			// surviving pieces are processed against the following rectangle.
			SeqHelpers.Swap(ref inplay, ref next);
		}
		// With no rectangles to subtract, the list holds only rect.
		return new System.Collections.Generic.List<WebAlvetor.WordGlue4.Rect>(inplay);
	}
}
