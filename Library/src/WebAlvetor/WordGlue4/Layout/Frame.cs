using System.Collections.Generic;

namespace WebAlvetor.WordGlue4.Layout
{
  public abstract partial class Frame
  {
    /// <summary>
    /// Readies a copy taken from a section's header or footer store (it is no child of the page):
    /// CloneFrame does not call PostCloneSelf, so it is called here on the copy and everything in
    /// it.
    /// </summary>
    internal void AfterChildlessRetrieval()
    {
      this.Scan(frame => frame.PostCloneSelf());
    }
  }

  internal static class FrameNodeExtensions
  {
    /// <summary>
    /// The frame held by the node, as the type the caller knows it to be; throws if it is not.
    /// </summary>
    internal static T ValueAs<T>(this LinkedListNode<Frame> node) where T : Frame
    {
      return (T)node.Value;
    }
  }
}
