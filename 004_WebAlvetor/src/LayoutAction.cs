/*
 * Describes the next step of a layout pass as an ActionKind plus an optional frame list node, and
 * can trace each decision to Logs.Layout. Each factory writes a trace line only when that log
 * exists, so nothing is written otherwise. WriteLog indents entries by the frame's depth and
 * numbers them with a static counter that restarts whenever the log buffer is empty.
 */
using System.Collections.Generic;
using System.Text;

using WebAlvetor.WordGlue4;
using WebAlvetor.WordGlue4.Layout;
using WebAlvetor.WordGlue4.Utilities;

internal sealed class LayoutAction
{
    public readonly ActionKind Kind;
    public readonly LinkedListNode<Frame> Node;

    /// <summary>
    /// Static, so numbering and indentation are shared by every caller writing to the layout log.
    /// </summary>
    private static int counter;
    private static int depth;

    private LayoutAction()
    {
    }

    private LayoutAction(ActionKind a, LinkedListNode<Frame> b)
    {
        Kind = a;
        Node = b;
    }

    public static LayoutAction CreateNone(Frame a)
    {
        if (Logs.Layout != null)
        {
            WriteLog(StringTable.dtg(-1932923041), a);
        }
        return new LayoutAction(ActionKind.None, null);
    }

    public static LayoutAction CreateHalt(Frame a)
    {
        if (Logs.Layout != null)
        {
            WriteLog(StringTable.dtg(-1932923068), a);
        }
        return new LayoutAction(ActionKind.Halt, null);
    }

    public static LayoutAction CreateInsert(Frame a, LinkedListNode<Frame> b)
    {
        if (Logs.Layout != null)
        {
            WriteLog(StringTable.dtg(-1932923019), a);
        }
        return new LayoutAction(ActionKind.Insert, b);
    }

    public static LayoutAction CreateContinue(Frame a, LinkedListNode<Frame> b)
    {
        if (Logs.Layout != null)
        {
            WriteLog(StringTable.dtg(-1932923034), a);
        }
        // A Continue with no node degrades to None, so a Continue action never carries a null
        // Node.
        if (b == null)
        {
            return new LayoutAction(ActionKind.None, null);
        }
        return new LayoutAction(ActionKind.Continue, b);
    }

    public static LayoutAction CreateDescend(Frame a)
    {
        if (Logs.Layout != null)
        {
            WriteLog(StringTable.dtg(-1932923029), a);
        }
        // The node carried is the frame's sibling node, not the frame itself.
        return new LayoutAction(ActionKind.Descend, a.GetSiblingNode());
    }

    public static void LogMessage(string a, Frame b)
    {
        if (Logs.Layout != null)
        {
            WriteLog(a, b);
        }
    }

    private static void WriteLog(string a, Frame b)
    {
        Log layout = Logs.Layout;
        // An empty buffer means a fresh log, so a header is written and numbering restarts at one.
        if (layout.StringBuilder.Length == 0)
        {
            layout.AppendLine(StringTable.dtg(-1932923132));
            counter = 0;
            depth = 0;
        }
        counter++;
        if (b != null)
        {
            // Depth counts the frame and all its ancestors. A frame with a parent and a
            // grandparent gives 3, and so 3 spaces of indent.
            depth = 0;
            for (Frame parent = b; parent != null; parent = parent.Parent)
            {
                depth++;
            }
        }
        // With a null frame, depth is not recomputed, so the entry keeps the indent of the
        // previous frame-bearing entry.
        layout.AppendText(new string(' ', depth));
        if (b != null)
        {
            string text = b.Bounds.ToString();
            layout.AppendLine(counter + StringTable.dtg(-1933015190) + a + StringTable.dtg(-1932923102) + b.ID + StringTable.dtg(-1932948248) + text + StringTable.dtg(-1933015190) + b.Summary);
        }
        else
        {
            layout.AppendLine(counter + StringTable.dtg(-1933015190) + a + StringTable.dtg(-1932922921));
        }
    }
}
