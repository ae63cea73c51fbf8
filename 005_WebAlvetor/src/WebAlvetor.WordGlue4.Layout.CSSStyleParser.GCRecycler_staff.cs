/// <summary>
/// Recycles NullFrame objects on a stack: Rent pops the most recently returned frame or builds a
/// new one, and Return empties the frame's children before pushing it back.
/// </summary>
internal sealed class NullFramePool
{
  private System.Collections.Generic.Stack<WebAlvetor.WordGlue4.Layout.NullFrame> pool = new System.Collections.Generic.Stack<WebAlvetor.WordGlue4.Layout.NullFrame>();

  public WebAlvetor.WordGlue4.Layout.NullFrame Rent()
  {
    return this.pool.Count > 0 ? this.pool.Pop() : new WebAlvetor.WordGlue4.Layout.NullFrame(WebAlvetor.WordGlue4.Layout.NullFrame.aam.DummyContainer, false);
  }

  public void Return(WebAlvetor.WordGlue4.Layout.NullFrame frame)
  {
    frame.Children.Clear();
    this.pool.Push(frame);
  }
}
