/*
 * Carries the state of one render: resources, title, options, line index, properties, a stopwatch,
 * cancellation and finish flags, and a deadline. Dispose releases every registered disposable and
 * then the ResourceTracker.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.WordGlue4.Utilities;

internal sealed class RenderSession : IDisposable
{
    public readonly Dictionary<string, byte[]> Resources = new Dictionary<string, byte[]>();

    public string Title;

    public PackagePartStreams Options;

    public readonly BucketIndex<string> Lines = new BucketIndex<string>();

    public int? Number;

    public readonly List<IDisposable> Disposables = new List<IDisposable>();

    /// <summary>
    /// Starts timing as soon as the session object is constructed.
    /// </summary>
    public System.Diagnostics.Stopwatch Clock = System.Diagnostics.Stopwatch.StartNew();

    public Dictionary<string, string> Properties = new Dictionary<string, string>();

    public ResourceTracker Writer = new ResourceTracker();

    private bool cancelled;

    private bool finished;

    /// <summary>
    /// DateTime.MaxValue means no deadline, so ThrowIfPastDeadline never throws until SetDeadline
    /// is called.
    /// </summary>
    private DateTime deadline = DateTime.MaxValue;

    public DateTime GetDeadline()
    {
        return deadline;
    }

    public void SetDeadline(DateTime a)
    {
        deadline = a;
    }

    /// <summary>
    /// Compares against local DateTime.Now, so the deadline must be given in local time.
    /// </summary>
    public void ThrowIfPastDeadline()
    {
        if (DateTime.Now > GetDeadline())
        {
            throw new TimeoutException();
        }
    }

    public bool IsCancelled()
    {
        return cancelled;
    }

    public void SetCancelled(bool a)
    {
        cancelled = a;
    }

    public bool IsFinished()
    {
        return finished;
    }

    public void SetFinished(bool a)
    {
        finished = a;
    }

    /// <summary>
    /// Disposes the entries of Disposables in list order, then Writer. An exception from one entry
    /// skips the rest, including Writer.
    /// </summary>
    public void Dispose()
    {
        foreach (IDisposable item in Disposables)
        {
            item.Dispose();
        }
        Writer.Dispose();
    }
}
