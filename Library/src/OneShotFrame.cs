using WebAlvetor.WordGlue4.Layout;

// The two members of OneShotFrame missing from every copy (005 Rich.cs, 004 DelegatingFrame,
// 006 ContinuationFrame, whose bbj() is the same call). Nothing shows what they did beyond the one
// flag the frame has; nothing in the build reads that flag yet, so this is the plainest reading.
sealed partial class OneShotFrame
{
	/// <summary>
	/// Called once the placeholder stands in its parent: marks it.
	/// </summary>
	internal void Activate()
	{
		this.IsReflowed = true;
	}

	/// <summary>
	/// A clone starts unmarked until it is placed and activated itself.
	/// </summary>
	internal void ResetAfterClone()
	{
		this.IsReflowed = false;
	}
}
