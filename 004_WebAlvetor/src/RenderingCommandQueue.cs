/*
 * Records drawing calls as delegates instead of drawing them, then replays them in order onto
 * another rendering context. The offset and layout context are fields that each delegate reads
 * when it runs, not when it is recorded, so one recorded queue can be played at several positions.
 * InsertIndex lets callers splice new commands into the middle of the list. Clones made by Copy<T>
 * belong to the queue and are released by Dispose.
 */
#pragma warning disable CS1591
using System.Collections.Generic;
using System;
using WebAlvetor.WordGlue4.Rendering;

internal sealed partial class RenderingCommandQueue : WebAlvetor.WordGlue4.Rendering.IRenderingContext, System.IDisposable
{
    private WebAlvetor.WordGlue4.Point offset;

    private LayoutContext2 layoutContext;

    private readonly List<Action<WebAlvetor.WordGlue4.Rendering.IRenderingContext>> commands = new List<Action<WebAlvetor.WordGlue4.Rendering.IRenderingContext>>();

    private readonly List<IDisposable> disposables = new List<IDisposable>();

    /// <summary>
    /// The default int.MaxValue means append. When it is set to an index inside the list, each
    /// Enqueue inserts there and advances it. For example, with five commands and InsertIndex 2,
    /// two calls land at positions 2 and 3 and leave it at 4.
    /// </summary>
    public int InsertIndex = int.MaxValue;

    /// <summary>
    /// Only DrawPath updates this, at record time, to the pen passed in last.
    /// </summary>
    public WebAlvetor.WordGlue4.Rendering.Pen CurrentPen;

    private T Copy<T>(T a) where T : class, IDisposable, ICloneable
    {
        if (a == null)
        {
            return null;
        }

        // The clone is added to disposables, so the queue disposes it, not the caller.
        T val = (T)a.Clone();
        disposables.Add(val);
        return val;
    }

    private TextRun Copy(TextRun a)
    {
        return new TextRun(a.Text, a.Widths, a.Brush, a.Font, a.CharSpacing, a.CharScale);
    }

    public void DrawLine(WebAlvetor.WordGlue4.Rendering.Pen a, WebAlvetor.WordGlue4.Point b, WebAlvetor.WordGlue4.Point c)
    {
        Enqueue(delegate (WebAlvetor.WordGlue4.Rendering.IRenderingContext context)
        {
            context.DrawLine(a, b + offset, c + offset);
        });
    }

    public void DrawRectangle(WebAlvetor.WordGlue4.Rendering.Brush a, WebAlvetor.WordGlue4.Rendering.Pen b, WebAlvetor.WordGlue4.Rect c)
    {
        WebAlvetor.WordGlue4.Rendering.Brush a2 = a;
        WebAlvetor.WordGlue4.Rendering.Pen b2 = b;
        WebAlvetor.WordGlue4.Rect c2 = c;
        Enqueue(delegate (WebAlvetor.WordGlue4.Rendering.IRenderingContext context)
        {
            context.DrawRectangle(a2, b2, c2 + offset);
        });
    }

    public void DrawEllipse(WebAlvetor.WordGlue4.Rendering.Brush a, WebAlvetor.WordGlue4.Rendering.Pen b, WebAlvetor.WordGlue4.Rect c)
    {
        Enqueue(delegate (WebAlvetor.WordGlue4.Rendering.IRenderingContext context)
        {
            context.DrawEllipse(a, b, c + offset);
        });
    }

    public void DrawPath(WebAlvetor.WordGlue4.Rendering.Brush a, WebAlvetor.WordGlue4.Rendering.Pen b, WebAlvetor.WordGlue4.Rendering.GraphicsPath c)
    {
        CurrentPen = b;
        Enqueue(delegate (WebAlvetor.WordGlue4.Rendering.IRenderingContext context)
        {
            if (!offset.IsZero)
            {
                // The path is moved in place by the offset for the draw and moved back afterwards,
                // so the captured GraphicsPath keeps its recorded coordinates between playbacks.
                c.hgn(offset);
            }

            context.DrawPath(a, b, c);
            if (!offset.IsZero)
            {
                c.hgn(-offset);
            }
        });
    }

    public void DrawText(TextRun a, WebAlvetor.WordGlue4.Point b)
    {
        // The TextRun is rebuilt from the caller's run when the call is recorded, and the delegate
        // captures that new instance.
        TextRun textRun = Copy(a);
        Enqueue(delegate (WebAlvetor.WordGlue4.Rendering.IRenderingContext context)
        {
            context.DrawText(textRun, b + offset);
        });
    }

    public void DrawFittedImage(ContentSource a, WebAlvetor.WordGlue4.Rect b)
    {
        Enqueue(delegate (WebAlvetor.WordGlue4.Rendering.IRenderingContext context)
        {
            // The bitmap is looked up only at playback and only when a layout context is present.
            // The parameterless Playback passes null, so fitted images draw nothing there.
            WebAlvetor.WordGlue4.Rendering.Bitmap bitmap = ((layoutContext != null) ? BitmapCache.cap(a, layoutContext) : null);
            if (bitmap != null)
            {
                WebAlvetor.WordGlue4.Size size = SizeFitter.dvi(new WebAlvetor.WordGlue4.Size(bitmap.Width, bitmap.Height), b.Size);
                WebAlvetor.WordGlue4.Rect a3 = SizeFitter.dvj(new WebAlvetor.WordGlue4.Rect(default(WebAlvetor.WordGlue4.Point), size), b);
                // The fitted rectangle is placed within b, and drawing is clipped to b plus
                // offset, so nothing is drawn outside b.
                context.PushClip(b + offset);
                context.DrawImage(bitmap, a3 + offset);
                context.PopClip();
            }
        });
    }

    public void PushClip(WebAlvetor.WordGlue4.Rect a)
    {
        Enqueue(delegate (WebAlvetor.WordGlue4.Rendering.IRenderingContext context)
        {
            context.PushClip(a + offset);
        });
    }

    public void PopClip()
    {
        Enqueue((WebAlvetor.WordGlue4.Rendering.IRenderingContext context) => context.PopClip());
    }

    public void FrameStart(WebAlvetor.WordGlue4.Layout.Frame a)
    {
    }

    public void FrameEnd(WebAlvetor.WordGlue4.Layout.Frame a)
    {
    }

    public void Playback(WebAlvetor.WordGlue4.Rendering.IRenderingContext a, WebAlvetor.WordGlue4.Point b, LayoutContext2 c)
    {
        // These are set before the loop because every recorded delegate reads them while it runs.
        offset = b;
        layoutContext = c;
        foreach (Action<WebAlvetor.WordGlue4.Rendering.IRenderingContext> item in commands)
        {
            item(a);
        }
    }

    public void Playback(WebAlvetor.WordGlue4.Rendering.IRenderingContext a)
    {
        Playback(a, new WebAlvetor.WordGlue4.Point(0.0, 0.0), null);
    }

    public void Dispose()
    {
        foreach (IDisposable item in disposables)
        {
            item.Dispose();
        }
    }

    private void Enqueue(Action<WebAlvetor.WordGlue4.Rendering.IRenderingContext> a)
    {
        // An index past the end appends without advancing InsertIndex. An index equal to Count
        // inserts at the end and does advance it.
        if (InsertIndex > commands.Count)
        {
            commands.Add(a);
        }
        else
        {
            commands.Insert(InsertIndex++, a);
        }
    }
}
#pragma warning restore CS1591
