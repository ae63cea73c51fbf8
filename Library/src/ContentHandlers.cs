using WebAlvetor.WordGlue4.Layout;
using WebAlvetor.WordGlue4.Rendering;

// The bodies of the two lambdas of ContentHandlers whose closure classes stand in ContentHandlers.cs
// without them (the 004 copy, RtfControlHandlers, lacks them as well: RunState.HandleEnd,
// HandlerCache.Handle).
internal static partial class ContentHandlers
{
	private sealed partial class DelegateCache
	{
		/// <summary>
		/// The end action of the block CreateReflowHandler builds. Nothing shows what it did, and no
		/// rule table registers that block, so it adds nothing to the block's own pop.
		/// </summary>
		internal void cdl(ConverterBase a, ParseState b)
		{
		}
	}

	private sealed partial class FieldState
	{
		/// <summary>
		/// Runs when the element BeginField opened ends. The scope mode from before the field comes
		/// back (none when the stack was empty), and the run holding the field code leaves bzr and
		/// gets its reflow placeholder after the field result, as an end marker does in
		/// HandleFieldToken. The element stands in the paragraph, so the placeholder goes there.
		/// </summary>
		internal void cdo(ConverterBase a, ParseState b)
		{
			if (a.bzn.Count > 0)
			{
				a.bzn.Pop();
			}
			if (this.mode != null)
			{
				a.bzn.Push(this.mode.Value);
			}
			a.bzr.Pop();
			OneShotFrame oneShot = CreateReflowFrame(this.run);
			a.CurrentFrame().AppendChild(oneShot);
			oneShot.Activate();
		}
	}
}
