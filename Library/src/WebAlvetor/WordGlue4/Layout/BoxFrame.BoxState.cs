namespace WebAlvetor.WordGlue4.Layout
{
	public sealed partial class BoxFrame
	{
		/// <summary>
		/// What the box is (Normal holds an image, Shape stands in for a converted shape) and how it
		/// goes on when it splits: Intermediate halts, Continued inserts a copy before the node,
		/// Terminator ends. The split path throws for the other states.
		/// </summary>
		internal enum BoxState
		{
			Normal,
			Shape,
			Intermediate,
			Continued,
			Terminator
		}
	}
}
