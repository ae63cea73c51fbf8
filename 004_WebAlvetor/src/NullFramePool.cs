/*
 * Recycles NullFrame objects: Rent pops the most recently returned frame or makes a new
 * DummyContainer frame, and Return clears a frame's children before pooling it.
 */
using System.Collections.Generic;
using WebAlvetor.WordGlue4.Layout;

internal sealed class NullFramePool {
    private Stack<NullFrame> pool = new Stack<NullFrame>();

    public NullFramePool() { }

    public NullFrame Rent() {
        if (this.pool.Count > 0) { return this.pool.Pop(); }
        return new NullFrame(NullFrame.FrameKind.DummyContainer, false);
    }
    public void Return(NullFrame frame) {
        frame.Children.Clear();
        this.pool.Push(frame);
    }
} // class NullFramePool
