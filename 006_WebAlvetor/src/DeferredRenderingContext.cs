/*
 * Records drawing calls as delegates so that a block of drawing can be played back later onto
 * another IRenderingContext at a chosen position. Each drawing and clip method captures its
 * arguments in a closure and passes it to Record, which appends it or inserts it according to
 * insertIndex. Replay sets the shared offset and context fields and then runs the delegates in
 * order, so every recorded call reads the values of the current replay. Bitmaps cloned at record
 * time are tracked and released by Dispose, which therefore belongs after the last Replay.
 */
#pragma warning disable
using System;
using System.Collections.Generic;
using WebAlvetor.WordGlue4;
using WebAlvetor.WordGlue4.Layout;
using WebAlvetor.WordGlue4.Rendering;

internal sealed class DeferredRenderingContext : IRenderingContext, IDisposable
{
	private Point offset;

	private RenderContext context;

	public Pen currentPen;

	/// <summary>
	/// While this is above the action count (int.MaxValue by default), Record appends. A smaller
	/// value makes each call insert at that index and advance it, so a run of calls keeps its call
	/// order at that point: with 5 actions and insertIndex 2, two calls land at 2 and 3 and
	/// insertIndex ends at 4.
	/// </summary>
	public int insertIndex = int.MaxValue;

	private readonly List<Action<IRenderingContext>> actions = new List<Action<IRenderingContext>>();

	private readonly List<IDisposable> disposables = new List<IDisposable>();

	/// <summary>
	/// A null value gives default(T) and nothing is tracked, so Dispose only sees real clones.
	/// </summary>
	private T CloneTracked<T>(T value) where T : IDisposable, ICloneable
	{
		if (value == null)
		{
			return default(T);
		}
		T copy = (T)value.Clone();
		disposables.Add(copy);
		return copy;
	}

	private TextRun CopyTextRun(TextRun textRun)
	{
		return new TextRun(textRun.Text, textRun.Widths, textRun.Brush, textRun.Font, textRun.CharSpacing, textRun.CharScale);
	}

	public void DrawLine(Pen? pen, Point start, Point end)
	{
		Record(delegate(IRenderingContext target)
		{
			target.DrawLine(pen, start + offset, end + offset);
		});
	}

	public void DrawRectangle(Brush? brush, Pen? pen, Rect bounds)
	{
		Record(delegate(IRenderingContext target)
		{
			target.DrawRectangle(brush, pen, bounds + offset);
		});
	}

	public void DrawEllipse(Brush? brush, Pen? pen, Rect bounds)
	{
		Record(delegate(IRenderingContext target)
		{
			target.DrawEllipse(brush, pen, bounds + offset);
		});
	}

	public void DrawPath(Brush? brush, Pen? pen, GraphicsPath path)
	{
		currentPen = pen;
		// The same path object is shifted in place for the replay and shifted back afterwards, so
		// its coordinates match the recorded ones after each replay.
		Record(delegate(IRenderingContext target)
		{
			if (!offset.IsZero)
			{
				path.Translate(offset);
			}
			target.DrawPath(brush, pen, path);
			if (!offset.IsZero)
			{
				path.Translate(-offset);
			}
		});
	}

	public void DrawText(TextRun textRun, Point location)
	{
		// A new TextRun is built from the caller's run at record time, so the recorded call does
		// not hold the caller's TextRun object.
		TextRun copy = CopyTextRun(textRun);
		Record(delegate(IRenderingContext target)
		{
			target.DrawText(copy, location + offset);
		});
	}

	public void DrawImage(ImageSource image, Rect bounds)
	{
		Record(delegate(IRenderingContext target)
		{
			// The bitmap is loaded at replay time from the RenderContext given to Replay; the
			// parameterless Replay passes null, so this image is skipped there. FitSize and
			// CenterOn fit and centre the bitmap in bounds, and the clip keeps it inside them.
			Bitmap bitmap = ((context != null) ? BorderRendering.LoadBitmap(image, context) : null);
			if (bitmap != null)
			{
				Size size = GeometryUtil.FitSize(new Size(bitmap.Width, bitmap.Height), bounds.Size);
				Rect dest = GeometryUtil.CenterOn(new Rect(default(Point), size), bounds);
				target.PushClip(bounds + offset);
				target.DrawImage(bitmap, dest + offset);
				target.PopClip();
			}
		});
	}

	public void DrawImage(Bitmap image, Rect bounds)
	{
		// The bitmap is cloned at record time and the clone is disposed with this context.
		Bitmap copy = CloneTracked(image);
		Record(delegate(IRenderingContext target)
		{
			target.DrawImage(copy, bounds + offset);
		});
	}

	public void PushClip(Rect clipRect)
	{
		Record(delegate(IRenderingContext target)
		{
			// Clip rectangles are replayed with the offset, like the shapes.
			target.PushClip(clipRect + offset);
		});
	}

	public void PopClip()
	{
		Record(delegate(IRenderingContext target)
		{
			target.PopClip();
		});
	}

	/// <summary>
	/// Frame boundaries are not recorded, so a replay carries no FrameStart or FrameEnd calls.
	/// </summary>
	public void FrameStart(Frame frame)
	{
	}

	public void FrameEnd(Frame frame)
	{
	}

	/// <summary>
	/// offset and context stay set to this replay's values until the next Replay call.
	/// </summary>
	public void Replay(IRenderingContext target, Point location, RenderContext renderContext)
	{
		offset = location;
		context = renderContext;
		foreach (Action<IRenderingContext> item in actions)
		{
			item(target);
		}
	}

	public void Replay(IRenderingContext target)
	{
		Replay(target, new Point(0.0, 0.0), (RenderContext)null);
	}

	/// <summary>
	/// Recorded DrawImage actions still hold these clones, so Replay must not run after Dispose.
	/// </summary>
	public void Dispose()
	{
		foreach (IDisposable item in disposables)
		{
			item.Dispose();
		}
	}

	private void Record(Action<IRenderingContext> action)
	{
		if (insertIndex > actions.Count)
		{
			actions.Add(action);
		}
		else
		{
			actions.Insert(insertIndex++, action);
		}
	}
}
