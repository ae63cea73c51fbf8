/*
 * Recycles NullFrame objects through a stack: Rent pops a returned frame or else makes a new
 * dummy-container frame, and Return clears a frame's children before pushing it back.
 */
using System.Collections.Generic;



using WebAlvetor.WordGlue4.Layout;

sealed class NullFramePool
{
    readonly Stack<NullFrame> frames;

    public NullFramePool()
    {
        frames = new Stack<NullFrame>();
    }

    public NullFrame Rent()
    {
        if (frames.Count > 0)
        {
            NullFrame nullFrame = frames.Pop();
            return nullFrame;
        }

        return new NullFrame(NullFrame.NullFrameKind.DummyContainer, false);
    }

    public void Return(NullFrame frame)
    {
        frame.Children.Clear();
        frames.Push(frame);
    }
}
