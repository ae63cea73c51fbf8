/*
 * Represents one decision of the layout pass as an immutable pair: a FrameAction and, for Advance,
 * Resume and Descend, the frame's linked-list node. Instances come only from the static factory
 * methods, since both constructors are private. Each factory writes an indented trace line to
 * Logs.Layout when that log is enabled. It does this through Write, which keeps a running step
 * counter and the frame's nesting depth in static fields shared by all calls.
 */
using System.Collections.Generic;
using WebAlvetor.WordGlue4;
using WebAlvetor.WordGlue4.Layout;
using WebAlvetor.WordGlue4.Utilities;

internal sealed class LayoutStep {
    public readonly FrameAction Action;
    public readonly LinkedListNode<Frame> Node;

    static int _indent;
    static int _depth;

    LayoutStep() {
    }

    LayoutStep(FrameAction action, LinkedListNode<Frame> node) {
        Action = action;
        Node = node;
    }

    public static LayoutStep Nothing(Frame frame) {
        if (Logs.Layout != null) {
            Write("New   ", frame);
        }
        return new LayoutStep(FrameAction.None, null);
    }

    public static LayoutStep Halt(Frame frame) {
        if (Logs.Layout != null) {
            Write("Push  ", frame);
        }
        return new LayoutStep(FrameAction.Halt, null);
    }

    public static LayoutStep Advance(Frame frame, LinkedListNode<Frame> node) {
        if (Logs.Layout != null) {
            Write("Save  ", frame);
        }
        return new LayoutStep(FrameAction.Advance, node);
    }

    public static LayoutStep Resume(Frame frame, LinkedListNode<Frame> node) {
        if (Logs.Layout != null) {
            Write("ReLayout", frame);
        }
        // A null node turns a resume request into a plain None step.
        if (node == null) {
            return new LayoutStep(FrameAction.None, null);
        }
        return new LayoutStep(FrameAction.Resume, node);
    }

    public static LayoutStep Descend(Frame frame) {
        if (Logs.Layout != null) {
            Write("Back  ", frame);
        }
        // The node is taken from the frame itself rather than passed in.
        return new LayoutStep(FrameAction.Descend, frame.GetListNode());
    }

    public static void Log(string type, Frame frame) {
        if (Logs.Layout != null) {
            Write(type, frame);
        }
    }

    /// <summary>
    /// Callers must check Logs.Layout first, because Write dereferences it.
    /// </summary>
    static void Write(string type, Frame frame) {
        Log log = Logs.Layout;
        // An empty log buffer marks a new trace, so the header is written and both counters
        // restart.
        if (log.StringBuilder.Length == 0) {
            log.AppendText("Captures:\r\n");
            _indent = 0;
            _depth = 0;
        }
        _indent++;
        if (frame != null) {
            _depth = 0;
            // Depth counts the frame plus each ancestor, so a frame without a parent is indented
            // one space; a null frame keeps the previous depth.
            Frame parent = frame;
            while (parent != null) {
                parent = parent.Parent;
                _depth++;
            }
        }
        log.Append(new string(' ', _depth));
        if (frame != null) {
            string rect = frame.Bounds.ToString();
            log.AppendText(string.Format("{0,3} {1} | ref:{2}  {3}  {4}\r\n", _indent, type, frame.ID, rect, frame.Summary));
        }
        else {
            log.AppendText(string.Format("{0,3} {1}\r\n", _indent, type));
        }
    }
}
