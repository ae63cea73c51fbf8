namespace WebAlvetor.WordGlue4.Layout
{
    /// <summary>
    /// Per-frame layout state. KeepWhenEmpty keeps a frame that ends a reflow empty in its parent
    /// (table cells set it); otherwise such a frame is unlinked.
    /// </summary>
    internal sealed class FrameLayoutState
    {
        public bool KeepWhenEmpty;
    }
}
