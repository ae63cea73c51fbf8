using System;
using System.Linq;
using System.Text;
using System.Threading;
using System.Diagnostics;
using System.Collections.Generic;
using WebAlvetor.WordGlue4.Rendering;
using WebAlvetor.WordGlue4.Utilities;

namespace WebAlvetor.WordGlue4.Layout
{
  [DebuggerDisplay("({ID > 0 ? ID : -1}) {Summary,nq}")]
  public abstract partial class Frame
  {
    public Rect Bounds;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Frame parent;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    CascadingStyleStore styleStore;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    StyleReader styleLink;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Frame forwardContinuation;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Frame backwardContinuation;

    string baseUri;
    string identityTag;
    int reflowCount = 0;
    Frame originalSelf;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    LinkedListNode<Frame> siblingNode;

    string extraSummary;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private protected List<FrameAnnotation> annotations = null;

    static long nextId = 0;

    /// <summary>
    /// Unique id for each frame, small numbers are a sign of trouble.
    /// </summary>
    public readonly long ID = int.MinValue;

    protected abstract Frame NewSelf();

    internal abstract LayoutAction ReflowSelf(ReflowState state);

    private protected abstract LayoutAction HandleChildReflow(ReflowState state, LinkedListNode<Frame> node);

    private LinkedList<Frame> children = new LinkedList<Frame>();

    FrameLayoutState layoutState = new FrameLayoutState();

    int lineNumber = -1;

    /// <summary>
    /// This shared container is built without an id.
    /// </summary>
    internal static readonly Frame DummyContainer2 = new NullFrame(NullFrame.NullFrameKind.DummyContainer, false);

    public Frame() : this(true, null, null) { }

    /// <summary>
    /// A null store or cache means this frame gets new ones of its own. Passing existing ones makes
    /// this frame share them with another frame.
    /// </summary>
    private protected Frame(bool assignId, CascadingStyleStore store, StyleReader cache)
    {
      this.styleStore = store == null ? new CascadingStyleStore(this) : store;
      this.styleLink = cache == null ? new StyleReader(this) : cache;
      if (assignId)
      {
        // Ids start at 0 because Increment returns the new value and one is subtracted. TrackAll
        // resets the counter, so ids repeat after it is called.
        this.ID = Interlocked.Increment(ref nextId) - 1L;
        WeakArray<Frame> all = All;
        // When tracking is on, the frame is registered in the weak array under its id. The array
        // holds only weak references, so it does not keep the frame alive.
        if (all != null) all[this.ID] = this;
        if (Options.BreakOnFrameCreationID == this.ID)
        {
          Options.BreakOnFrameCreationID = -1L;
          Debugger.Break();
        }
      }
    }

    public LinkedList<Frame> Children => this.children;

    private protected FrameLayoutState GetLayoutState() => this.layoutState;
    
    private protected void SetLayoutState(FrameLayoutState state) => this.layoutState = state;

    public System.IO.Stream GetOriginalXml(DocumentFrame doc)
    {
      PackageReader loader = doc.ReflowState.layoutContext.Source;
      Frame frame = this;
      while (frame != null && string.IsNullOrEmpty(frame.BaseUri)) frame = frame.Parent;
      return loader.OpenAbsolute(frame.BaseUri);
    }

    /// <summary>
    /// LineNumber identifies where a frame originated. In markup, this is line number, for dynamically generated content, it's an identifier unique to the chunk of pdl.
    /// </summary>
    public int LineNumber { get => lineNumber; set => lineNumber = value; }

    public string BaseUri { get => baseUri; set => baseUri = value; }

    internal string GetIdentityTag() => this.identityTag;

    internal void SetIdentityTag(string value) => this.identityTag = value;

    public int ReflowCount { get => this.reflowCount; set => this.reflowCount = value; }

    /// <summary>
    /// Utility method that passes this frame, and all children, to a delegate (including page and section headers and footers)
    /// </summary>
    /// <param name="action"></param>
    public virtual void Scan(Action<Frame> action)
    {
      action(this);
      foreach (Frame child in Children)
      {
        child.Scan(action);

        // A page's header and footer frames are not children, so they are visited separately after
        // the page's own subtree, and labelled as they are visited.
        if (child is PageFrame)
        {
          if (((PageFrame)child).GetFirstFrame() != null)
          {
            ((PageFrame)child).GetFirstFrame().SetExtraSummary("ActualHeader");
            ((PageFrame)child).GetFirstFrame().Scan(action);
          }
          if (((PageFrame)child).GetContinuationFrame() != null)
          {
            ((PageFrame)child).GetContinuationFrame().SetExtraSummary("ActualFooter");
            ((PageFrame)child).GetContinuationFrame().Scan(action);
          }
        }


        // A section's header and footer frames live in its style store rather than in Children.
        // Each of the six kinds is visited when it is present.
        if (child is SectionFrame)
        {
          foreach (PropertyKey property in new PropertyKey[] { PropertyKey.HeaderDefault, PropertyKey.HeaderFirstPage, PropertyKey.HeaderEvenPage, PropertyKey.FooterDefault, PropertyKey.FooterFirstPage, PropertyKey.FooterEvenPage })
          {
            Frame headerFooter = null;
            if (((SectionFrame)child).StyleStore.TryGetValue(property, ref headerFooter))
            {
              headerFooter.SetExtraSummary($"{property}{ResourceStrings.GetString(-1833369860)}");
              headerFooter.Scan(action);
            }
          }
        }
      }
    }

    /// <summary>
    /// When debugging, it's useful to have a list of all created Frames so we can dump that to xml. This weak list enables us to have that without stashing references
    /// to objects that will otherwise get GC'd. TrackAll() enables this facility, or you can assign your own WeakArray for more control.
    /// </summary>
    public static WeakArray<Frame> All { get; set; } = null;

    public static void TrackAll(bool enabled)
    {
      // Turning tracking on or off always restarts id numbering at 0.
      All = !enabled ? null : new WeakArray<Frame>();
      nextId = 0L;
    }

    /// <summary>
    /// !Calls virtual NewSelf. DONT CALL THIS. Only clone a Frame to differentiate it when it's a container, i.e. don't call all over the place.
    /// </summary>
    /// <returns></returns>
    internal virtual Frame CloneFrame()
    {
      // The clone shares the layout state object with this frame, but it gets its own copies of
      // the style values. Children are cloned deeply and appended in order. The continuation links
      // are not copied.
      Frame clone = NewSelf();
      clone.StyleStore.CopyFrom(StyleStore);
      clone.StyleStore.blocksInherit = StyleStore.blocksInherit;
      clone.Bounds = Bounds;
      clone.SetLayoutState(GetLayoutState());
      DiagnosticsUtil.Log(string.Format(ResourceStrings.GetString(-1833369876), ID, clone.ID));
      foreach (Frame child in Children)
      {
        Frame childClone = child.CloneFrame();
        clone.AppendChild(childClone);
      }
      return clone;
    }

    protected virtual void PostCloneSelf()
    {
    }

    public Inset Margins { get => FrameTreeHelpers.GetNegatedMarginInset(this); set => FrameTreeHelpers.SetMarginInset(this, value); }

    public Inset Padding { get => FrameTreeHelpers.GetPaddingInset(this); }

    /// <summary>
    /// If this frame was split across lines, is there a Frame after it?
    /// </summary>
    /// <returns></returns>
    internal Frame GetForwardContinuation() => this.forwardContinuation;

    private void SetForwardContinuation(Frame frame) => this.forwardContinuation = frame;

    /// <summary>
    /// If this frame was split across lines, is there a Frame before it?
    /// </summary>
    /// <returns></returns>
    internal Frame GetBackwardContinuation() => this.backwardContinuation;

    private void SetBackwardContinuation(Frame frame) => this.backwardContinuation = frame;

    protected static void SeverContinuationChainBackwards(Frame b)
    {
      if (b.GetBackwardContinuation() != null)
      {
        b.GetBackwardContinuation().SetForwardContinuation(null);
        b.SetBackwardContinuation(null);
      }

      // Only the first-child line is followed downward, because the start of a split frame is its
      // leftmost descendants. Later children keep their links.
      if (b.Children.Count > 0) SeverContinuationChainBackwards(b.Children.First.Value);
    }

    protected static void SeverContinuationChainForwards(Frame a)
    {
      if (a.GetForwardContinuation() != null)
      {
        a.GetForwardContinuation().SetBackwardContinuation(null);
        a.SetForwardContinuation(null);
      }

      // The forward link of a split frame sits on its last child, so that line is followed downward.
      if (a.Children.Count > 0) SeverContinuationChainForwards(a.Children.Last.Value);
    }

    /// <summary>
    /// Call after reflow of a frame, to point at the newly reflowing frame.
    /// </summary>
    internal void UnlinkContinuation()
    {
      // simple guard down for error conditions..
      if (GetForwardContinuation() == null)
        return;

      // equivalent of push down this, then have it pop its self off
      FrameTreeHelpers.MoveRemainingChildren(GetForwardContinuation().Children.First, this);
      if (GetForwardContinuation().Parent != null)
        GetForwardContinuation().Parent.RemoveChild(GetForwardContinuation());

      GetForwardContinuation().SetBackwardContinuation(null);
      if (GetForwardContinuation().GetForwardContinuation() != null)
      {
        this.SetForwardContinuation(GetForwardContinuation().GetForwardContinuation());
        GetForwardContinuation().SetBackwardContinuation(this);
      }
      else
      {
        SetForwardContinuation(null);
      }
    }

    internal virtual string DescribeSelf() => FrameTreeHelpers.GetPlainText(this);

    public Frame Parent => this.parent;

    void SetParent(Frame newParent)
    {
      if (Options.BreakOnAdoptionID == ID)
      {
        Debugger.Break();
      }
      this.parent = newParent;
      // Linking the style stores lets a child's cascade inherit from its new parent's store.
      // Setting the parent to null leaves the old store link in place.
      if (this.parent != null && this.styleStore != null)
        this.styleStore.Parent = this.parent.styleStore;
    }

    /// <summary>
    /// Used by Clone to hang onto the root of the clone.
    /// </summary>
    public Frame OriginalSelf { get => this.originalSelf; set => this.originalSelf = value; }

    internal virtual bool IsPseudoRun() => false;

    /// <summary>
    /// Only the parent pointer is set. The frame is not added to Children and gets no sibling node,
    /// so the sibling lookups would fail on it.
    /// </summary>
    protected void PseudoAdopt(Frame f) => f.parent = this;

    internal LinkedListNode<Frame> GetSiblingNode() => this.siblingNode;

    private void SetSiblingNode(LinkedListNode<Frame> node) => this.siblingNode = node;

    /// <summary>
    /// Utility method for implementations. Finds a Frame after this one in Parent. Nulls.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    internal T FindNextOfType<T>() where T : Frame
    {
      // The caller must make sure this frame is attached through AttachChild or Adopt. If there is
      // no sibling node, this throws.
      for (LinkedListNode<Frame> node = this.GetSiblingNode().Next; node != null; node = node.Next)
      {
        if (node.Value is T) return (T)node.Value;
      }
      return null;
    }

    /// <summary>
    /// Utility method for implementations. Finds a Frame before this one in Parent. Nulls.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    internal T FindPreviousOfType<T>() where T : Frame
    {
      for (LinkedListNode<Frame> node = this.GetSiblingNode().Previous; node != null; node = node.Previous)
      {
        if (node.Value is T) return (T)node.Value;
      }
      return null;
    }

    /// <summary>
    /// Utility method for implementations. Finds a frame before this one in Parent. Nulls.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    internal T PreviousOfType<T>() where T : Frame => this.GetSiblingNode().Previous != null && this.GetSiblingNode().Previous.Value is T ? (T)this.GetSiblingNode().Previous.Value : null;

    /// <summary>
    /// Utility method for implementations. Finds a frame after this one in Parent. Nulls.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    internal T NextOfType<T>() where T : Frame => this.GetSiblingNode().Next != null && this.GetSiblingNode().Next.Value is T ? (T)this.GetSiblingNode().Next.Value : null;

    /// <summary>
    /// Get our StyleStore, the store of CSS properties pertaining to this frame only. These will be used to calculate the actual style properties used (the CSS cascade).
    /// </summary>
    public CascadingStyleStore StyleStore
    {
      get => this.styleStore;
      set
      {
        // Assigning the same store again is ignored, so the style cache is rebuilt only when the
        // store really changes.
        if (value == this.styleStore) return; // there is a LOT of code that calls us over and over and would spend a LOT of extra time making duplicates.. we just won't let it..
        this.styleStore = value;
        // A new store invalidates the cached text styles, so a fresh cache bound to this frame
        // replaces the old one.
        this.styleLink = new StyleReader(this);
      }
    }

    internal StyleReader GetStyleLink() => this.styleLink;

    internal void SetStyleLink(StyleReader value) => this.styleLink = value;

    /// <summary>
    /// Utility method for implementations. Adds a frame to the end of Children.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    internal T CreateChild<T>() where T : Frame, new()
    {
      T child = new T();
      this.AppendChild(child);
      return child;
    }

    /// <summary>
    /// If supplied with something interesting, it's included in its Summary()
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public virtual string Summary => this.GetType().Name + (GetExtraSummary() == null ? string.Empty : "[" + GetExtraSummary() + ResourceStrings.GetString(-1833348401));

    internal string GetExtraSummary() => this.extraSummary;
    internal void SetExtraSummary(string value) => this.extraSummary = value;

    internal string DumpFromRoot()
    {
      Frame top = this;
      while (top.Parent != null) top = top.Parent;
      return top.DumpSummaryTree();
    }

    internal string DumpAncestry()
    {
      Stack<string> stack = new Stack<string>();
      for (Frame frame = this; frame != null; frame = frame.Parent)
      {
        stack.Push(ResourceStrings.GetString(-1833348409) + frame.ID.ToString() + ResourceStrings.GetString(-1833348401) + frame.Summary);
      }
      StringBuilder b = new StringBuilder();
      int spaces = 0;
      foreach (string s in stack)
      {
        b.Append(' ', spaces * 2).AppendLine(s);
        spaces++;
      }
      return b.ToString();
    }
    

    IEnumerable<KeyValuePair<string, int>> EnumerateSummaryTree()
    {
      yield return new KeyValuePair<string, int>(ResourceStrings.GetString(-1833348409) + ID.ToString() + ResourceStrings.GetString(-1833369893) + Summary, 0);
      foreach (Frame child in Children)
      {
        foreach (KeyValuePair<string, int> entry in child.EnumerateSummaryTree()) yield return new KeyValuePair<string, int>(entry.Key, entry.Value + 1);
      }
    }

    /// <summary>
    /// Yields every Frame in this Frame, along with it's indent level.
    /// </summary>
    /// <returns></returns>
    IEnumerable<KeyValuePair<string, int>> EnumerateLabelTree()
    {
      string label = null;
      string description = null;
      // This check is not part of the else-if chain below. A cell that also meets a later test
      // would have its label replaced.
      if (this is TableCellFrame)
        label = "Table cell";
      if (this is TableRowFrame)
        label = "Table row";
      else if (this is TabFrame)
        label = "tab";
      else if (this is OneShotFrame)
        label = "LINE";
      else if (this is NullFrame)
      {
        NullFrame.NullFrameKind kind = ((NullFrame)this).kind;
        label = kind.ToString();
      }
      else if (this is TextRunFrame)
      {
        TextRunFrame run = (TextRunFrame)this;
        // Run labels are checked in order of priority: first-pass, then locked, then pseudo.
        if (run.isFirstPass)
          label = "Hyphen";
        else if (run.isLocked)
          label = "Space";
        else if (run.IsPseudoRun())
          label = "Break";
        description = run.DescribeSelf();
      }

      // An unlabelled clone shows the id of its original, so clones can be matched back to where
      // they came from.
      if (label == null)
        label = this.OriginalSelf == null ? this.ID.ToString() : this.OriginalSelf.ID.ToString();

      if (description != null)
        label += " (TOSTRING): " + description;

      yield return new KeyValuePair<string, int>(label, 0);
      foreach (Frame child in this.Children)
      {
        foreach (KeyValuePair<string, int> entry in child.EnumerateLabelTree())
        {
          yield return new KeyValuePair<string, int>(entry.Key, entry.Value + 1);
        }
      }
    }

    internal string DumpSummaryTree()
    {
      StringBuilder sb = new StringBuilder();
      foreach (KeyValuePair<string, int> entry in EnumerateSummaryTree())
      {
        sb.Append(' ', entry.Value * 2);
        sb.AppendLine(entry.Key);
      }
      return sb.ToString();
    }

    internal string DumpLabelTree()
    {
      StringBuilder sb = new StringBuilder();
      foreach (KeyValuePair<string, int> entry in EnumerateLabelTree())
      {
        sb.Append(' ', entry.Value * 2);
        sb.AppendLine(entry.Key);
      }
      return sb.ToString();
    }

    private protected LayoutAction InsertReflow(Frame frame, LinkedListNode<Frame> node)
    {
      // The frame takes a copy of this frame's style store but shares the same StyleReader
      // instance rather than a copy.
      FrameTreeHelpers.MoveRemainingChildren(node, frame);
      frame.StyleStore.CopyFrom(this.StyleStore);
      frame.SetStyleLink(this.GetStyleLink());
      return LayoutAction.CreateInsert(this, this.Parent.InsertChildAfter(this.GetSiblingNode(), frame));
    }

    private protected LayoutAction RemoveReflow()
    {
      // The result is built before removal because removing this frame detaches its sibling node,
      // and Next can no longer be followed after that.
      LayoutAction r = this.GetSiblingNode().Next != null ? LayoutAction.CreateContinue(this, this.GetSiblingNode().Next) : LayoutAction.CreateNone(this);
      if (this.Parent != null)
        this.Parent.RemoveChild(this);
      return r;
    }

    private protected LayoutAction ReflowInsertBefore(Frame frame, LinkedListNode<Frame> node)
    {
      // Without a forward continuation, the frame is inserted as a new continuation of this one.
      // Otherwise the node's content is handed to the existing continuation through FrameTreeHelpers.MoveTrailingSiblings,
      // and nothing new is inserted.
      if (this.GetForwardContinuation() == null)
        return this.ReflowInsertAsContinuation(frame, node);
      
      if (Options.TrackFrameReflows)
        this.ResetReflowCounts(node);
      FrameTreeHelpers.MoveTrailingSiblings(node, this.GetForwardContinuation());
      return LayoutAction.CreateNone(this);
    }

    /// <summary>
    /// The ordering of steps matters here: the new frame is spliced between this frame and its old
    /// forward continuation, A-&gt;C becoming A-&gt;frame-&gt;C. InsertReflow requires this frame
    /// to have a parent, because the new frame becomes its next sibling.
    /// </summary>
    private protected LayoutAction ReflowInsertAsContinuation(Frame frame, LinkedListNode<Frame> node)
    {
      if (Options.TrackFrameReflows)
        this.ResetReflowCounts(node);
      LayoutAction result = this.InsertReflow(frame, node);
      if (this.GetForwardContinuation() != null)
      {
        frame.SetForwardContinuation(this.GetForwardContinuation());
        this.GetForwardContinuation().SetBackwardContinuation(frame);
      }
      this.SetForwardContinuation(frame);
      frame.SetBackwardContinuation(this);
      return result;
    }

    private void ResetReflowCounts(LinkedListNode<Frame> start)
    {
      for (LinkedListNode<Frame> node = start; node != null; node = node.Next)
      {
        if (node.Value != null)
          node.Value.Scan(frame => frame.ReflowCount = 0);
      }
    }

    private protected LayoutAction ReflowChildren(ReflowState state)
    {
      return ReflowChildrenWhere(state, null);
    }

    private protected LayoutAction ReflowChildrenWhere(ReflowState state, Predicate<Frame> filter)
    {
      state.layoutContext.CheckDeadline();

      // The budget is one pass per child plus MaximumFrameReflow extra passes, so a parent with 10
      // children and a maximum of 50 may run the loop 60 times before giving up. The document
      // frame is exempt from this guard.
      int count = Children.Count + state.options.MaximumFrameReflow; // A for each Frame, should be Ok. Be "flexible" for exclusion sets (floats)
      LinkedListNode<Frame> node = this.Children.First;
      while (node != null)
      {
        // Guard to catch runaway reflow
        if (!(this is DocumentFrame))
        {
          if ((count--) <= 0)
          {
            if (state.options.ReflowErrorAction != default(ErrorAction))
              throw new Exception("batshit crazy reflow count. this is a bug.");
            else if (Logs.Warning != null)
              Logs.Warning.AppendLine($"{ResourceStrings.GetString(-1833369776)}{state.footnoteCount}{ResourceStrings.GetString(-1833369739)}");
            return LayoutAction.CreateNone(this);
          }
        }

        if (filter != null && !filter(node.Value))
        {
          node = node.Next;
          continue;
        }

        // A child that meets the FrameTreeHelpers.IsFloatingFrame test reflows on a cloned state chain, but only
        // while state.pending.LineIndex is zero. Otherwise it shares the caller's state, so its changes
        // to that state are seen by later siblings.
        bool isolate = FrameTreeHelpers.IsFloatingFrame(node.Value) && state.pending.LineIndex == 0;
        LayoutAction childResult = node.Value.Reflow(isolate ? ReflowState.CloneChain(state) : state);

        if (isolate && FrameTreeHelpers.IsTextFrame(node.Value))
          state.flags.AddFrame(node.Value);

        switch (childResult.Kind)
        {
          // When a child returns code 3, the loop resumes at the node the child hands back instead
          // of moving to the next sibling. That node may be earlier or later in the list.
          case (ActionKind)3: // Medialized (common continuation path)
            node = childResult.Node;
            continue;
          case (ActionKind)2: // Split
            LayoutAction splitResult = this.HandleChildReflow(state, node);
            switch (splitResult.Kind)
            {
              case (ActionKind)4: // Fatal
                return splitResult;
              // The node is not advanced here, so the same node is reflowed again. If
              // HandleChildReflow moved that node's frame to another parent, this frame stops with
              // its own result and leaves the rest to the new parent.
              case (ActionKind)0: // Remove
                // ‼ This may cause a lot of inefficient reflow passes if the parent frame is processing the
                // remove again.  "not df.Parent.Children.Contains(df)".  To address, these may need to be
                // truncated off at the point of call, which would cause a complete failure if we exceeded
                // the minimum display width.
                if (!(node.Value.Parent == this))
                  return LayoutAction.CreateNone(this);

                continue;
              case (ActionKind)1: // Backup
                return splitResult;
              case (ActionKind)2: // Invalidate
                return splitResult;
            }
            break;
          case (ActionKind)1: // Backup
            // For code 1, HandleChildReflow gets the node named by the child's result, not the
            // node that was just reflowed.
            LayoutAction backupResult = this.HandleChildReflow(state, childResult.Node);

            switch (backupResult.Kind)
            {
              case (ActionKind)0: // Remove (continue with current node)
                break;
              case (ActionKind)1: // Backup
                return backupResult;
              case (ActionKind)2: // Invalidate
                return backupResult;
              // Code 4 from the handler ends this loop as if every child were done, and the normal
              // result below is returned.
              case (ActionKind)4: // Backup is actually reflow completion request
                node = null;
                continue;
            }
            break;
          case (ActionKind)0: // Continue
            break;
        }
        node = node.Next;
      }
      return LayoutAction.CreateNone(this);
    }

    static void UnlinkAndRemove(Frame frame)
    {
      // This bridges the neighbours around the frame, so B<-frame->C becomes B->C. The caller must
      // make sure the frame has a parent, because it is removed from that parent without a null
      // check.
      if (frame.GetBackwardContinuation() != null)
        frame.GetBackwardContinuation().SetForwardContinuation(frame.GetForwardContinuation());

      if (frame.GetForwardContinuation() != null)
        frame.GetForwardContinuation().SetBackwardContinuation(frame.GetBackwardContinuation());

      frame.SetForwardContinuation(null);
      frame.SetBackwardContinuation(null);
      frame.Parent.RemoveChild(frame);
    }

    /// <summary>
    /// How the frame reflows into available space
    /// </summary>
    internal LayoutAction Reflow(ReflowState state)
    {
      // footnoteCount is incremented on every frame reflow and serves as the running pass count.
      // The level override limit and the BreakAtTimeFrame window are both measured against it.
      state.footnoteCount++;
      state.CurrentFrame = this;

      // Once the count passes the override limit, every later frame returns at once without
      // calling ReflowSelf. A snapshot of the state chain is kept first, but only if tracking is
      // on and no snapshot exists yet.
      if (state.GetLevelOverride() is int limit && state.footnoteCount > limit)
      {
        LayoutAction.LogMessage(ResourceStrings.GetString(-1833369625), null);
        if (state.options.TrackReflowState && state.Current == null)
          state.Current = ReflowState.CloneChain(state);
        return LayoutAction.CreateNone(this);
      }


      if (Logs.Reflow != null)
        state.TraceFrame(this, state);

      // Annotations are cleared on every reflow, so DrawAnnotations reads false until
      // BuildAnnotations is called again.
      this.annotations = null; // Frame debugging markers, erase on reflow to clear when a frame is re-"dirtied"
      bool childlessStart = this.Children.Count == 0;
      bool shouldBreak = false;
      // The break window is the half-open range [BreakAtTimeFrame, BreakAtTimeFrame +
      // BreakAtTimeSpan). For example, with 100 and 5 the break fires for counts 100 to 105, and
      // the option is reset to -1 at 105.
      if (Options.BreakAtTimeFrame >= 0 && state.footnoteCount >= Options.BreakAtTimeFrame)
      {
        int end = Options.BreakAtTimeFrame + Options.BreakAtTimeSpan;
        if (state.footnoteCount >= end)
          Options.BreakAtTimeFrame = -1;
        shouldBreak = true;
      }
      if (Options.BreakOnFrameReflowID == this.ID)
      {
        Options.BreakOnFrameReflowID = -1L;
        shouldBreak = true;
      }
      if (shouldBreak)
      {
        if (state.options.TrackReflowState && state.Current == null)
          state.Current = ReflowState.CloneChain(state);

        Debugger.Break();
      }

      if (Options.TrackFrameReflows)
        this.ReflowCount++;
      
      LayoutAction result = this.ReflowSelf(state);

      // canBreak only ever turns from true to false here, never the other way. It is cleared by an
      // attached frame that meets FrameTreeHelpers.IsVisibleFrame but not FrameTreeHelpers.CanSelectFrame.
      if (state.canBreak && this.Parent != null && FrameTreeHelpers.IsVisibleFrame(this) && !FrameTreeHelpers.CanSelectFrame(this))
        state.canBreak = false;

      bool childlessEnd = this.Children.Count == 0;
      // This runs only when this reflow left a frame that had children with none. A frame that
      // started empty is never removed here.
      if (!childlessStart && childlessEnd)
        // Special logic to cause continuation of a LineFrame which medializes all it's children so they're all Floats on continuation
        // We don't want to media where the entire Line is erased because the first frame came out empty.
        if (!GetLayoutState().KeepWhenEmpty && this.Parent != null && this.GetSiblingNode() != null)
        {
          LinkedListNode<Frame> next = this.GetSiblingNode().Next;
          UnlinkAndRemove(this);
          if (result.Kind == (ActionKind)0)
            return LayoutAction.CreateContinue(this, next);
        }
      
      return result;
    }

    internal void RemoveChild(Frame frame)
    {
      Children.Remove(frame);
      frame.SetParent(null);
    }

    internal void RemoveLastChild(Frame frame)
    {
      // The last child is always the one removed, whatever frame is passed. This throws when
      // Children is empty.
      Children.Last.Value.SetParent(null);
      Children.RemoveLast();
    }

    /// <summary>
    /// Takes ownership of the frame held by the node, removing it from any other parent.
    /// </summary>
    /// <param name="node"></param>
    public void Adopt(LinkedListNode<Frame> node)
    {
      Frame df = node.Value;
      // A frame has only one parent at a time. It is first detached from any other parent, which
      // removes it from that parent's list.
      if (df.Parent != null && df.Parent != this)
        df.Parent.RemoveChild(df);
      df.SetParent(this);
      df.SetSiblingNode(node);
    }

    private LinkedListNode<Frame> AttachChild(Frame frame, LinkedListNode<Frame> node)
    {
      if (frame.Parent != null && frame.Parent != this)
        frame.Parent.RemoveChild(frame);
      frame.SetParent(this);
      // When no node is supplied, the sibling node is found by a linear search of Children.
      if (node != null)
        frame.SetSiblingNode(node);
      else
        frame.SetSiblingNode(this.Children.Find(frame));
      return frame.GetSiblingNode();
    }

    internal LinkedListNode<Frame> InsertChildBefore(LinkedListNode<Frame> node, Frame frame) => this.AttachChild(frame, this.Children.AddBefore(node, frame));

    internal LinkedListNode<Frame> InsertChildBeforeFrame(Frame existing, Frame frame) => this.InsertChildBefore(this.Children.Find(existing), frame);

    internal LinkedListNode<Frame> InsertChildAfter(LinkedListNode<Frame> node, Frame frame) => this.AttachChild(frame, this.Children.AddAfter(node, frame));

    internal LinkedListNode<Frame> InsertChildAfterFrame(Frame existing, Frame frame) => this.InsertChildAfter(this.Children.Find(existing), frame);

    internal LinkedListNode<Frame> AppendChild(Frame frame) => this.AttachChild(frame, this.Children.AddLast(frame));

    internal LinkedListNode<Frame> PrependChild(Frame frame) => this.AttachChild(frame, this.Children.AddFirst(frame));

    private protected void RenderChildren(IRenderingContext context, RenderContext renderContext)
    {
      // Only the children that FrameTreeHelpers.EnumerateChildrenOfKind yields for the current layer mode are rendered.
      foreach (Frame child in FrameTreeHelpers.EnumerateChildrenOfKind(this, renderContext.LayerMode))  // limit rendering to visible portion
        child.Render(context, renderContext);
    }

    private protected virtual void RenderSelf(IRenderingContext context, RenderContext renderContext)
    {
      this.RenderChildren(context, renderContext);
    }

    internal void Render(IRenderingContext context, RenderContext renderContext)
    {
      if (Options.BreakOnFrameRenderID == this.ID)
      {
        Options.BreakOnFrameRenderID = -1L;
        Debugger.Break();
      }  
      
      // When reflow tracking is on, frames that were never reflowed since their counts were reset
      // are skipped entirely, overlays included.
      if (Options.TrackFrameReflows && this.ReflowCount == 0) return;
      context.FrameStart(this);
      this.RenderSelf(context, renderContext);
      context.FrameEnd(this);

      if (renderContext.Options.DrawTypes != null || this.annotations != null)
      {
        this.DrawDebugOverlays(context, renderContext);
      }
    }

    public bool DrawAnnotations
    {
      get => this.annotations != null;
      set
      {
        if (value)
        {
          this.BuildAnnotations();
        }
        else
          this.annotations = null;
      }
    }

    internal virtual void BuildAnnotations()
    {
      this.annotations = new List<FrameAnnotation>();
      this.annotations.Add(new FrameAnnotation(this, this.Bounds, $"{this.ID} {this.GetType().Name}", FrameAnnotation.AnnotationKind.Border));

      var margins = this.Margins;
      // Margin and padding outlines are drawn by growing the frame's bounds by each inset, and
      // only when that inset is non-empty.
      if (!margins.IsEmpty) this.annotations.Add(new FrameAnnotation(this, this.Bounds + margins, null, FrameAnnotation.AnnotationKind.Dashed));

      var padding = this.Padding;
      if (!padding.IsEmpty) this.annotations.Add(new FrameAnnotation(this, this.Bounds + padding, null, FrameAnnotation.AnnotationKind.Dashed));

      Rect? clip = null;
      if (this is LineFrame) clip = ((LineFrame)this).GetClip();
      if (this is ColumnFrame) clip = ((ColumnFrame)this).clipRect;
      if (clip.HasValue)
        this.annotations.Add(new FrameAnnotation(this, clip.Value, null, FrameAnnotation.AnnotationKind.Dashed));
    }

    internal struct FrameAnnotation
    {
      public readonly Frame owner;
      public readonly Rect bounds;
      public readonly string text;
      public readonly AnnotationKind kind;

      public FrameAnnotation(Frame owner, Rect bounds, string text, AnnotationKind kind)
      {
        this.owner = owner;
        this.bounds = bounds;
        this.text = text;
        this.kind = kind;
      }

      internal enum AnnotationKind
      {
        Border = 0,
        Dashed = 1,
        FormField = 2
      }
    }

    internal void DrawDebugOverlays(IRenderingContext context, RenderContext renderContext)
    {
      var drawType = renderContext.Options.DrawTypes != null && renderContext.Options.DrawTypes.Contains(this.GetType().Name);
      bool drawAnnotations = false;
      bool drawBorders = false;
      if (annotations != null)
      {
        Frame.FrameAnnotation[] items = annotations.ToArray();
        foreach (Frame.FrameAnnotation annotation in items)
        {
          if (annotation.kind == FrameAnnotation.AnnotationKind.Border) drawBorders = true;
          else drawAnnotations = true;
          // This stops at the first annotation, so only that annotation's kind is used to set the
          // drawing flags.
          if (drawAnnotations | drawBorders) break;
        }
      }
      if (!drawType && !drawAnnotations && !drawBorders) return;

      if (drawType | drawAnnotations)
      {
        var font = new Font("Courier New", 5);
        // The colour is seeded from the id, so the same frame is drawn in the same colour on every
        // render.
        var brush = DiagnosticsUtil.CreateRandomBrush((int)ID);
        var pen = new Pen(brush.Color, 1.0);
        if (drawType)
        {
          context.DrawRectangle(null, pen, this.Bounds);
          context.DrawText(new TextRun($"{ID} {Summary}", brush, font), Bounds.Position + new Point(0, -font.Size));
        }
        if (drawAnnotations)
        {
          foreach (Frame.FrameAnnotation annotation in this.annotations)
          {
            // Border and dashed annotations are skipped here because the borders pass below draws
            // them.
            if (annotation.kind == FrameAnnotation.AnnotationKind.Border || annotation.kind == FrameAnnotation.AnnotationKind.Dashed) continue;
            // Form-field annotations are never clipped, so their outline can show outside their
            // bounds.
            bool clip = renderContext.Options.ClippingEnabled && annotation.kind != FrameAnnotation.AnnotationKind.FormField;
            if (clip)
              context.PushClip(annotation.bounds);

            if (renderContext.Options.ClippingOutlines)
              context.DrawRectangle(null, new Pen(Color.Chocolate, 2), annotation.bounds);

            context.DrawRectangle(null, pen, annotation.bounds);
            if (annotation.text != null)
              context.DrawText(new TextRun(annotation.text, brush, font), annotation.bounds.TopLeft);

            if (clip)
              context.PopClip();
          }
        }
      }
      if (drawBorders)
      {
        int colorIndex = 0;
        Color[] colors = new Color[4] { Color.Green, Color.Blue, Color.Brown, Color.Magenta };
        var redPen = new Pen(Color.Red, 1.0);
        var redBrush = new Brush(Color.Red);
        var largeFont = new Font("Courier New", 18);
        foreach (Frame.FrameAnnotation annotation in this.annotations)
        {
          // Dashed outlines take their colours in turn from the four-colour list. For example, the
          // fifth dashed outline of a frame is green again.
          if (!(annotation.kind == FrameAnnotation.AnnotationKind.Border || annotation.kind == FrameAnnotation.AnnotationKind.Dashed)) continue;
          if (annotation.kind == FrameAnnotation.AnnotationKind.Border)
          {
            context.DrawRectangle(null, redPen, annotation.bounds);
            context.DrawLine(redPen, annotation.bounds.TopLeft, annotation.bounds.TopLeft + new Point(0, -5));
            context.DrawLine(redPen, annotation.bounds.TopLeft, annotation.bounds.TopLeft + new Point(-5, 0));
            context.DrawLine(redPen, annotation.bounds.BottomLeft, annotation.bounds.BottomLeft + new Point(0, 5));
            context.DrawLine(redPen, annotation.bounds.BottomLeft, annotation.bounds.BottomLeft + new Point(-5, 0));
            context.DrawLine(redPen, annotation.bounds.TopRight, annotation.bounds.TopRight + new Point(0, -5));
            context.DrawLine(redPen, annotation.bounds.TopRight, annotation.bounds.TopRight + new Point(5, 0));
            context.DrawLine(redPen, annotation.bounds.BottomRight, annotation.bounds.BottomRight + new Point(0, 5));
            context.DrawLine(redPen, annotation.bounds.BottomRight, annotation.bounds.BottomRight + new Point(5, 0));
          }
          else
            context.DrawRectangle(null, new Pen(colors[(colorIndex++ % colors.Length)], 0.5), annotation.bounds);

          if (annotation.text != null)
            context.DrawText(new TextRun(annotation.text, redBrush, largeFont), annotation.bounds.BottomLeft + new Point(redPen.Width, redPen.Width));
        }
      }
    }
  }
}
