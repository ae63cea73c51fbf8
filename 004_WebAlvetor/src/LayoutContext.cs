/*
 * Holds the mutable state of one layout pass over a document: style stores, font and language,
 * lookup maps, and stacks of frames, text builders and text runs. Frames form a tree through
 * FrameStack. PushFrame attaches a new frame as a child of the current top and then makes it the
 * top, and PopFrame returns to the parent. FrameStack must already hold a root frame before
 * PushFrame or CurrentFrame is called, because both read its top.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using WebAlvetor.WordGlue4.Layout;

internal sealed class LayoutContext
{
    public readonly Document Owner;
    public CascadingStyleStore Styles;
    public SectionKind Resources;
    public string Name;
    public string Source;
    public string FileUriPath;

    /// <summary>
    /// Backs GetStyleStore and SetStyleStore, and is separate from the public Styles field.
    /// </summary>
    private CascadingStyleStore styleStore;

    public Uri BaseUri;
    public Dictionary<string, string> PrimaryMap;
    public Dictionary<string, string> SecondaryMap;
    public Dictionary<string, string> TertiaryMap;
    private FontDescriptor font;
    private string language;
    private Frame pendingFrame;
    public readonly List<Frame> Frames = new List<Frame>();
    public readonly Stack<WebAlvetor.WordGlue4.Rendering.ScopeMode> StateStack = new Stack<WebAlvetor.WordGlue4.Rendering.ScopeMode>();
    public readonly Stack<StringBuilder> TextBuilders = new Stack<StringBuilder>();
    public Dictionary<long, TextRunFrame?> TextRunFrames = [];
    public readonly Stack<TextRunFrame?> PendingTextRuns = [];
    public List<string> Words = [];
    public readonly Stack<int> IndexStack = [];
    public readonly Stack<Frame> FrameStack = [];
    public readonly FeatureToggle Tracker = new FeatureToggle();
    public readonly FontSettings Registry = new FontSettings();
    public readonly Dictionary<Frame, string> FrameNames = [];
    public readonly Dictionary<string, string> Attributes = [];
    public readonly StyleRegistry Pool = new StyleRegistry();
    public readonly Dictionary<string, List<string>> ClassNames = [];
    public readonly Dictionary<DigitConverter.IntPair<int, int>, ElementProperties> CellMap = [];
    public readonly Dictionary<int, BoxContext> ItemsById = [];
    public readonly Dictionary<int, BoxContext> ItemsByKey = [];
    public readonly BorderStyles Cache = new BorderStyles();
    public Dictionary<string, MetaFrame> Entries = [];
    public NullFramePool Metrics = new NullFramePool();
    public LayoutContext(Document owner)
    {
        Owner = owner;
    }

    public CascadingStyleStore GetStyleStore()
    {
        return styleStore;
    }

    public void SetStyleStore(CascadingStyleStore value)
    {
        styleStore = value;
    }

    public Lookup.LookupResult ResolveResource(string name)
    {
        if (name == null)
        {
            return null;
        }

        // Names are resolved relative to BaseUri through the owning document's archive resolver. A
        // null name returns null without calling the resolver.
        return Owner.Options.ArchiveResolver.Resolve(BaseUri, name);
    }

    public Frame CurrentFrame()
    {
        // Stack.Peek throws InvalidOperationException when FrameStack is empty.
        return FrameStack.Peek();
    }

    public Frame PopFrame()
    {
        var justPopped = FrameStack.Pop();
        // Breaks into an attached debugger when the popped frame's ID equals the configured
        // option, which allows stopping at one specific frame.
        if (justPopped.ID == WebAlvetor.WordGlue4.Options.BreakOnFramePopID)
        {
            Debugger.Break();
        }

        return justPopped;
    }

    public void PushFrame(Frame value)
    {
        // The deadline is checked before the frame is linked, so a throw here leaves both the
        // frame tree and FrameStack unchanged.
        Owner.ThrowIfPastDeadline();
        CurrentFrame().AddChild(value);

        FrameStack.Push(value);
    }

    public string CurrentFrameName()
    {
        return CurrentFrame().GetName();
    }

    public FontDescriptor GetFont()
    {
        return font;
    }

    public void SetFont(FontDescriptor value)
    {
        font = value;
    }

    public string GetLanguage()
    {
        return language;
    }

    public void SetLanguage(string value)
    {
        language = value;
    }

    public Frame GetPendingFrame()
    {
        return pendingFrame;
    }

    public void SetPendingFrame(Frame value)
    {
        pendingFrame = value;
    }
}
