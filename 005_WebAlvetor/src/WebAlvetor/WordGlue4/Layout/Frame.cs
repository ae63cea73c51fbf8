/*
 * Defines the abstract base node of a layout tree. Each frame owns an ordered linked list of
 * children, a parent pointer, a cascading style store chained to its parent's, and optional
 * forward and backward links to continuation frames that carry its content on past a split. Reflow
 * wraps each subclass's ReflowSelf with counters, budgets and debug breaks. ReflowChildren drives
 * the children through the LayoutStep actions they return, and the ReflowInsert helpers split a
 * frame by moving trailing children into a new or existing continuation. Tree edits go through the
 * Insert, Append, Prepend and Remove methods so that parent, list node and style parent stay in
 * step; Render then walks the tree, and debug helpers dump it as text or draw overlays.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using WebAlvetor.WordGlue4.Rendering;
using WebAlvetor.WordGlue4.Utilities;
using WebAlvetor.WordGlue4.Layout.__Loc;

namespace WebAlvetor.WordGlue4.Layout
{
	//
	// Frame class.
	//

	[DebuggerDisplay("({ID > 0 ? ID : -1}) {Summary,nq}")]
	public abstract class Frame
	{
		// Static statistics & logs.

		static long nextId = 0;

		/// <summary>
		/// Frames built without an ID keep Int32.MinValue; the others take IDs from the shared
		/// static nextId counter, so the first one after a reset gets 0.
		/// </summary>
		public readonly long ID = Int32.MinValue;

		// Members.

		public Rect Bounds;
		/// <summary>
		/// Children in layout order; each child also caches its own LinkedListNode here in
		/// listNode, which sibling lookups and splicing rely on.
		/// </summary>
		private LinkedList<Frame> children = new LinkedList<Frame>();
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Frame parent;
		/// <summary>
		/// Its Parent is linked to the parent frame's store whenever a parent is set, so style
		/// lookups cascade up the frame tree.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private CascadingStyleStore styleStore;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private FrameStyleReader frameStyle;
		/// <summary>
		/// Forward and backward continuation links form a doubly linked chain of frames sharing
		/// split content; each setter is private, so the chain is edited only by the helpers below.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Frame continuationForward;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Frame continuationBackward;
		private string baseUri;

		private string sourceUri;

		private int reflowCount;

		private ReflowPolicy reflowPolicy = new ReflowPolicy();

		/// <summary>
		/// Stays -1 until a caller assigns a line number.
		/// </summary>
		private int lineNumber = -1;

		private Frame originalSelf;
		/// <summary>
		/// Node holding this frame in its parent's Children list; it is null until the frame is
		/// adopted.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private LinkedListNode<Frame> listNode;

		/// <summary>
		/// Optional label appended to Summary in parentheses; Scan sets it on header, footer and
		/// page-attached frames.
		/// </summary>
		private string tag;

		/// <summary>
		/// Shared placeholder instance built once for the type.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal static readonly Frame EmptyFrame = new NullFrame(NullFrame.NullFrameKind.DummyContainer, false);

		/// <summary>
		/// Debug overlay shapes; Reflow clears them on every pass, so DrawAnnotations must be set
		/// again after a reflow to see them.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private protected List<FrameAnnotation> annotations;

		// Constructors.

		public Frame() : this(true, null, null)
		{
		}

		private protected Frame(bool createId, CascadingStyleStore store, FrameStyleReader style)
		{
			// A missing store or reader is created bound to this frame, so every frame ends up
			// with both.
			styleStore = store == null ? new CascadingStyleStore(this) : store;
			frameStyle = style == null ? new FrameStyleReader(this) : style;

			// Create an ID if desired or needed.

			if (createId)
			{
				// Interlocked.Increment returns the new value, so subtracting one hands out 0, 1,
				// 2… and keeps IDs unique across threads.
				ID = Interlocked.Increment(ref nextId) - 1;
				// When TrackAll is on, the frame is registered in a weak array indexed by its ID,
				// so it can be looked up without being kept alive.
				WeakArray<Frame> weaks = All;
				if (weaks != null)
				{
					weaks[ID] = this;
				}
				// Debug hook: breaks once when the chosen ID is created, then disarms itself by
				// setting the option to -1.
				if (Options.BreakOnFrameCreationID == ID)
				{
					Options.BreakOnFrameCreationID = -1;
					Debugger.Break();
				}
			}
		}

		/// <summary>
		/// Must return a new, empty frame of the concrete type; CloneFrame fills it in.
		/// </summary>
		protected abstract Frame NewSelf();

		internal abstract LayoutStep ReflowSelf(ReflowState state);

		/// <summary>
		/// Continues reflowing children from the given node onward; ReflowChildren calls it when a
		/// child's step asks for continuation.
		/// </summary>
		private protected abstract LayoutStep ReflowFrom(ReflowState state, LinkedListNode<Frame> node);

		public LinkedList<Frame> Children
		{
			get
			{
				return children;
			}
		}

		private void SetChildren(LinkedList<Frame> value)
		{
			children = value;
		}

		private protected ReflowPolicy GetReflowPolicy()
		{
			return reflowPolicy;
		}

		private protected void SetReflowPolicy(ReflowPolicy value)
		{
			reflowPolicy = value;
		}

		public Stream GetOriginalXml(DocumentFrame doc)
		{
			// Walks from this frame up through its ancestors and opens the XML at the nearest
			// non-empty BaseUri.
			PackageReader reader = doc.ReflowState.gpi.fjh;
			Frame frame = this;
			for (; frame != null; frame = frame.Parent)
			{
				if (!string.IsNullOrEmpty(frame.BaseUri))
				{
					break;
				}
			}
			return reader.OpenAbsolute(frame.BaseUri);
		}

		public int LineNumber
		{
			get
			{
				return lineNumber;
			}
			set
			{
				lineNumber = value;
			}
		}

		public string BaseUri
		{
			get
			{
				return baseUri;
			}
			set
			{
				baseUri = value;
			}
		}

		internal string GetSourceUri()
		{
			return sourceUri;
		}

		internal void SetSourceUri(string value)
		{
			sourceUri = value;
		}

		public int ReflowCount
		{
			get
			{
				return reflowCount;
			}
			set
			{
				reflowCount = value;
			}
		}

		public virtual void Scan(Action<Frame> action)
		{
			// Pre-order walk: the action sees this frame before its descendants.
			action(this);
			foreach (Frame child in Children)
			{
				child.Scan(action);
				// Frames reachable from a page through glk() and glm() are tagged and scanned
				// after that page's own subtree, so the action also reaches them.
				PageFrame page = child as PageFrame;
				if (page != null && page.glk() != null)
				{
					page.glk().SetTag(StringTable.cin(301773366));
					page.glk().Scan(action);
				}
				if (page != null && page.glm() != null)
				{
					page.glm().SetTag(StringTable.cin(301773349));
					page.glm().Scan(action);
				}
				SectionFrame section = child as SectionFrame;
				if (section != null)
				{
					// For a section, each of the six header and footer properties that gck
					// resolves to a frame gets tagged with the property name and scanned too.
					foreach (StyleProperty property in new StyleProperty[] { StyleProperty.HeaderDefault, StyleProperty.HeaderFirstPage, StyleProperty.HeaderEvenPage, StyleProperty.FooterDefault, StyleProperty.FooterFirstPage, StyleProperty.FooterEvenPage })
					{
						Frame headerFooter = null;
						if (section.StyleStore.gck<Frame>(property, ref headerFooter))
						{
							headerFooter.SetTag(string.Format(StringTable.cin(301773336), property));
							headerFooter.Scan(action);
						}
					}
				}
			}
		}

		public static WeakArray<Frame> All { get; set; } = null;

		public static void TrackAll(bool enabled)
		{
			// The ID counter restarts whether tracking is turned on or off, so IDs in a fresh
			// tracking array begin at 0 again.
			All = enabled ? new WeakArray<Frame>() : null;
			nextId = 0;
		}

		//
		// Clone method.
		//

		internal virtual Frame CloneFrame()
		{
			// Carries over style store contents, gat, Bounds and reflow policy, then clones
			// children recursively; continuation links, tag, URIs and line number are not copied.
			Frame frame = NewSelf();
			frame.StyleStore.gbi(StyleStore);
			frame.StyleStore.gat = this.StyleStore.gat;
			frame.Bounds = Bounds;
			frame.SetReflowPolicy(GetReflowPolicy());
			// Trace line pairs the source ID with the clone's ID.
			DebugTrace.dvh("OCLONE\t" + ID + "\t" + frame.ID);
			foreach (Frame child in Children)
			{
				Frame child2 = child.CloneFrame();
				frame.AppendChild(child2);
			}
			return frame;
		}

		protected virtual void PostCloneSelf()
		{
		}

		//
		// Margins & padding.
		//

		public Inset Margins
		{
			get
			{
				// Delegates to FrameTreeHelpers; BuildAnnotations adds this inset to Bounds to
				// draw the margin guide.
				return FrameTreeHelpers.GetNegatedMarginInset(this);
			}
			set
			{
				FrameTreeHelpers.SetMarginInset(this, value);
			}
		}

		public Inset Padding
		{
			get
			{
				return FrameTreeHelpers.GetPaddingInset(this);
			}
		}

		//
		// Document - forwards.
		//

		internal Frame GetContinuationForward()
		{
			return continuationForward;
		}

		private void SetContinuationForward(Frame value)
		{
			continuationForward = value;
		}

		//
		// Document - backwards.
		//

		internal Frame GetContinuationBackward()
		{
			return continuationBackward;
		}

		private void SetContinuationBackward(Frame value)
		{
			continuationBackward = value;
		}

		//
		// Continued function code.
		//

		protected static void SeverContinuationChainBackwards(Frame frame)
		{
			// Cuts the link to the previous continuation from both sides, then repeats on the
			// first child, so nested frames that began this split piece are cut too.
			if (frame.GetContinuationBackward() != null)
			{
				frame.GetContinuationBackward().SetContinuationForward(null);
				frame.SetContinuationBackward(null);
			}
			if (frame.Children.Count > 0)
			{
				SeverContinuationChainBackwards(frame.Children.First.Value);
			}
		}

		protected static void SeverContinuationChainForwards(Frame frame)
		{
			// Mirror of the backward case: cuts the link to the next continuation, then follows
			// the last child, whose content would carry on into that continuation.
			if (frame.GetContinuationForward() != null)
			{
				frame.GetContinuationForward().SetContinuationBackward(null);
				frame.SetContinuationForward(null);
			}
			if (frame.Children.Count > 0)
			{
				SeverContinuationChainForwards(frame.Children.Last.Value);
			}
		}

		// If we are creating a continuing frame we need this to undo the damage - this is the point at which we do the merge.

		internal void RemoveFromContinuation()
		{
			// Undoes a split by merging the next continuation back into this frame; with no
			// continuation there is nothing to merge.
			if (GetContinuationForward() == null)
			{
				return;
			}
			// The continuation's children move back first, before it is detached from its parent
			// and dropped from the chain.
			FrameTreeHelpers.MoveRemainingChildren<Frame>(GetContinuationForward().Children.First, this);
			if (GetContinuationForward().Parent != null)
			{
				GetContinuationForward().Parent.RemoveChild(GetContinuationForward());
			}
			GetContinuationForward().SetContinuationBackward(null);
			// Closes the gap: for a chain A→B→C where B is merged into A, A's forward link becomes
			// C and C's backward link becomes A.
			if (GetContinuationForward().GetContinuationForward() != null)
			{
				this.SetContinuationForward(GetContinuationForward().GetContinuationForward());
				GetContinuationForward().SetContinuationBackward(this);
				return;
			}
			this.SetContinuationForward(null);
		}

		//
		// Debugging.
		//

		internal virtual string DescribeLayout()
		{
			return FrameTreeHelpers.arx(this);
		}

		//
		// Convenience members for finding frames.
		//

		public Frame Parent
		{
			get
			{
				return parent;
			}
		}

		private void SetParent(Frame value)
		{
			// Debug hook: breaks whenever the chosen frame ID gets a new parent or loses its
			// parent.
			if (Options.BreakOnAdoptionID == ID)
			{
				Debugger.Break();
			}
			parent = value;
			// The style store follows the new parent so inherited values resolve through it;
			// setting a null parent leaves the store's Parent unchanged.
			if (parent != null && styleStore != null)
			{
				styleStore.Parent = parent.styleStore;
			}
		}

		public Frame OriginalSelf
		{
			get
			{
				return originalSelf;
			}
			set
			{
				originalSelf = value;
			}
		}

		internal virtual bool IsEndOfParagraph()
		{
			return false;
		}

		protected void PseudoAdopt(Frame f)
		{
			// Sets only the parent pointer: no list node, style-store link or debug break, and the
			// frame does not appear in Children.
			f.parent = this;
		}

		internal LinkedListNode<Frame> GetListNode()
		{
			return listNode;
		}

		private void SetListNode(LinkedListNode<Frame> value)
		{
			listNode = value;
		}

		internal T FindNextOfType<T>() where T : Frame
		{
			// Walks later siblings through the cached list node, so the frame must have been
			// adopted first; returns null when no sibling of type T follows.
			for (var node = this.GetListNode().Next; node != null; node = node.Next)
			{
				if (node.Value is T result) return result;
			}
			return default;
		}

		internal T FindPreviousOfType<T>() where T : Frame
		{
			for (var node = this.GetListNode().Previous; node != null; node = node.Previous)
			{
				if (node.Value is T result) return result;
			}
			return default;
		}

		internal T GetPreviousOfType<T>() where T : Frame
		{
			// Looks only at the adjacent sibling and returns null when it is missing or not of
			// type T, unlike the Find variants that keep searching.
			if (this.GetListNode().Previous == null) { return default; }
			return this.GetListNode().Previous.Value as T;
		}

		internal T GetNextOfType<T>() where T : Frame
		{
			if (this.GetListNode().Next == null) { return default; }
			return this.GetListNode().Next.Value as T;
		}

		public CascadingStyleStore StyleStore
		{
			get
			{
				return styleStore;
			}
			set
			{
				// Assigning the same store keeps the existing reader; a different store gets a
				// fresh FrameStyleReader bound to this frame.
				if (value == styleStore)
				{
					return;
				}
				styleStore = value;
				frameStyle = new FrameStyleReader(this);
			}
		}

		internal FrameStyleReader GetFrameStyle()
		{
			return frameStyle;
		}

		internal void SetFrameStyle(FrameStyleReader value)
		{
			frameStyle = value;
		}

		internal T AddNewChild<T>() where T : Frame, new()
		{
			// The new frame goes through AppendChild, so its parent, list node and style parent
			// are set before it is returned.
			var f = new T();
			AppendChild(f);
			return f;
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public virtual string Summary
		{
			get
			{
				// Yields "TypeName(tag)" when a tag is set and just the type name otherwise.
				return GetType().Name + ((GetTag() == null) ? string.Empty : "(") + GetTag() + ((GetTag() == null) ? string.Empty : ")");
			}
		}

		internal string GetTag()
		{
			return tag;
		}

		internal void SetTag(string value)
		{
			tag = value;
		}

		internal string GetRootDump()
		{
			Frame frame = this;
			// Climbs to the root and dumps the whole tree, not just this subtree.
			while (frame.Parent != null)
			{
				frame = frame.Parent;
			}
			return frame.GetSummaryTree();
		}

		internal string GetAncestryPath()
		{
			// Collected from this frame up to the root, so popping the stack prints the root first
			// and this frame last, indented two spaces per level.
			Stack<string> stack = new Stack<string>();
			for (Frame frame = this; frame != null; frame = frame.Parent)
			{
				stack.Push("(" + frame.ID.ToString() + ")" + frame.Summary);
			}
			StringBuilder stringBuilder = new StringBuilder();
			int depth = 0;
			foreach (string item in stack)
			{
				stringBuilder.Append(' ', depth * 2).AppendLine(item);
				depth++;
			}
			return stringBuilder.ToString();
		}

		private IEnumerable<KeyValuePair<string, int>> EnumerateSummaryTree()
		{
			// Yields (line, depth) pairs in pre-order; each level of recursion adds 1 to the
			// child's depth.
			yield return new KeyValuePair<string, int>("(" + ID.ToString() + ") " + Summary, 0);
			foreach (Frame child in Children)
			{
				foreach (KeyValuePair<string, int> item in child.EnumerateSummaryTree())
				{
					yield return new KeyValuePair<string, int>(item.Key, item.Value + 1);
				}
			}
		}

		private IEnumerable<KeyValuePair<string, int>> EnumerateTagTree()
		{
			string name = null;
			string layout = null;
			// Picks a readable name by frame kind; text runs also get their layout description
			// appended after " -> ".
			if (this is TableCellFrame)
			{
				name = "TableCellFrame";
			}
			if (this is TableRowFrame)
			{
				name = "TableRowFrame";
			}
			else if (this is TabFrame)
			{
				name = "TabFrame";
			}
			else if (this is OneShotFrame)
			{
				name = "SymbolFrame";
			}
			else if (this is NullFrame)
			{
				NullFrame.NullFrameKind kind = ((NullFrame)this).gky;
				name = kind.ToString();
			}
			else if (this is TextRunFrame)
			{
				TextRunFrame textFrame = (TextRunFrame)this;
				if (textFrame.gwj)
				{
					name = "EndOfLineFrame";
				}
				else if (textFrame.gwk)
				{
					name = "EndOfPageFrame";
				}
				else if (textFrame.IsEndOfParagraph())
				{
					name = "EndOfParagraphFrame";
				}
				layout = textFrame.DescribeLayout();
			}
			// Frames with no special name show the ID of OriginalSelf when one is set, else their
			// own ID.
			if (name == null)
			{
				name = ((OriginalSelf != null) ? OriginalSelf.ID.ToString() : ID.ToString());
			}
			if (layout != null)
			{
				name += " -> " + layout;
			}
			yield return new KeyValuePair<string, int>(name, 0);
			foreach (Frame child in Children)
			{
				foreach (KeyValuePair<string, int> item in child.EnumerateTagTree())
				{
					yield return new KeyValuePair<string, int>(item.Key, item.Value + 1);
				}
			}
		}

		internal string GetSummaryTree()
		{
			StringBuilder stringBuilder = new StringBuilder();
			foreach (KeyValuePair<string, int> item in EnumerateSummaryTree())
			{
				// Each depth level becomes two spaces of indentation.
				stringBuilder.Append(' ', item.Value * 2);
				stringBuilder.AppendLine(item.Key);
			}
			return stringBuilder.ToString();
		}

		internal string GetTagTree()
		{
			StringBuilder stringBuilder = new StringBuilder();
			foreach (KeyValuePair<string, int> item in EnumerateTagTree())
			{
				stringBuilder.Append(' ', item.Value * 2);
				stringBuilder.AppendLine(item.Key);
			}
			return stringBuilder.ToString();
		}

		private protected LayoutStep ReflowInsertAt(Frame toadopt, LinkedListNode<Frame> node)
		{
			// Hands node and every later child to the adopted frame, gives it this frame's style
			// store contents and style reader, and inserts it right after this frame in the
			// parent's list; Parent must be set.
			FrameTreeHelpers.MoveRemainingChildren<Frame>(node, toadopt);
			toadopt.StyleStore.gbi(this.StyleStore);
			toadopt.SetFrameStyle(this.GetFrameStyle());
			return LayoutStep.Advance(this, Parent.InsertAfter(GetListNode(), toadopt));
		}

		private protected LayoutStep ReflowRemoveSelf()
		{
			// The next sibling is read before removal because a removed LinkedListNode reports
			// Next as null.
			var result = GetListNode().Next != null ? LayoutStep.Resume(this, GetListNode().Next) : LayoutStep.Nothing(this);
			if (Parent != null)
			{
				Parent.RemoveChild(this);
			}
			return result;
		}

		private protected LayoutStep ReflowInsertContinuation(Frame continuation, LinkedListNode<Frame> node)
		{
			// With no existing continuation, a new one is created and linked in; otherwise the
			// children from node onward go to FrameTreeHelpers.MoveTrailingSiblings with the
			// existing continuation as target.
			if (GetContinuationForward() == null)
			{
				return ReflowInsertLinked(continuation, node);
			}
			// With reflow tracking on, the moved frames get their counts zeroed, and Render skips
			// them until they are reflowed again.
			if (Options.TrackFrameReflows)
			{
				ResetReflowCounts(node);
			}
			FrameTreeHelpers.MoveTrailingSiblings<Frame>(node, GetContinuationForward());
			return LayoutStep.Nothing(this);
		}

		private protected LayoutStep ReflowInsertLinked(Frame continuation, LinkedListNode<Frame> node)
		{
			if (Options.TrackFrameReflows)
			{
				ResetReflowCounts(node);
			}
			// Moves children first, then splices the continuation in after this frame: for A→C,
			// inserting B gives A→B→C, with each backward link set to match.
			LayoutStep step = ReflowInsertAt(continuation, node);
			if (GetContinuationForward() != null)
			{
				continuation.SetContinuationForward(GetContinuationForward());
				GetContinuationForward().SetContinuationBackward(continuation);
			}
			SetContinuationForward(continuation);
			continuation.SetContinuationBackward(this);
			return step;
		}

		private void ResetReflowCounts(LinkedListNode<Frame> start)
		{
			// Zeroes ReflowCount in every subtree from start to the end of the list, not only in
			// the start frame.
			for (LinkedListNode<Frame> linkedListNode = start; linkedListNode != null; linkedListNode = linkedListNode.Next)
			{
				linkedListNode.Value?.Scan(frame => frame.ReflowCount = 0);
			}
		}

		private protected LayoutStep ReflowChildren(ReflowState state)
		{
			return ReflowChildren(state, null);
		}

		private protected LayoutStep ReflowChildren(ReflowState state, Predicate<Frame> filter)
		{
			// Reflow budget: each loop pass spends one, including passes that revisit a node or
			// skip a filtered child. With 3 children and MaximumFrameReflow 10, passes 1–13 run
			// and the 14th stops; document frames are exempt.
			state.gpi.fjs();
			int remaining = Children.Count + state.gpe.MaximumFrameReflow;
			LinkedListNode<Frame> linkedListNode = Children.First;
			while (linkedListNode != null)
			{
				if (!(this is DocumentFrame))
				{
					if (remaining-- <= 0)
					{
						// When the budget runs out, the loop throws unless ReflowErrorAction is
						// Continue; in that case it logs a warning carrying state.gpf and stops
						// with Nothing.
						if (state.gpe.ReflowErrorAction != ReflowErrorAction.Continue)
						{
							throw new Exception(PrivateResources.GetString("ExceptionLayoutSWReflowed"));
						}
						if (Logs.Warning != null)
						{
							Logs.Warning.hji(string.Format(PrivateResources.GetString("LogDocumentSWTooManyReflows"), state.gpf));
						}
						return LayoutStep.Nothing(this);
					}
				}
				// Children rejected by the filter are skipped without reflowing but still spend
				// budget.
				if (filter != null && !filter(linkedListNode.Value))
				{
					linkedListNode = linkedListNode.Next;
				}
				else
				{
					// A floating frame reflows with the state returned by ReflowState.gpq instead
					// of the shared state when state.gpa.acc is 0; an isolated text frame is then
					// passed to state.gou.dwq.
					bool isolated = FrameTreeHelpers.IsFloatingFrame(linkedListNode.Value) && state.gpa.acc == 0;
					LayoutStep step = linkedListNode.Value.Reflow(isolated ? ReflowState.gpq(state) : state);
					if (isolated && FrameTreeHelpers.IsTextFrame(linkedListNode.Value))
					{
						state.gou.dwq(linkedListNode.Value);
					}
					LayoutStep next;
					switch (step.Action)
					{
					// Retry jumps to the node the step names and reflows it without advancing.
					case FrameAction.Retry:
						linkedListNode = step.Node;
						continue;
					// ContinueWith resumes reflow from the current node; a Nothing result reflows
					// the same child again while it still belongs to this frame, and returns
					// Nothing once it has moved elsewhere.
					case FrameAction.ContinueWith:
						next = ReflowFrom(state, linkedListNode);
						switch (next.Action)
						{
						case FrameAction.Stop:
							return next;
						case FrameAction.Nothing:
							if (linkedListNode.Value.Parent == this)
							{
								continue;
							}
							return LayoutStep.Nothing(this);
						case FrameAction.Continue:
							return next;
						case FrameAction.ContinueWith:
							return next;
						}
						break;
					// Continue resumes from the step's node; Nothing then advances past the
					// current child, Stop ends the loop, and Continue or ContinueWith pass
					// straight up to the caller.
					case FrameAction.Continue:
						next = ReflowFrom(state, step.Node);
						switch (next.Action)
						{
						case FrameAction.Nothing:
							break;
						case FrameAction.Continue:
							return next;
						case FrameAction.ContinueWith:
							return next;
						case FrameAction.Stop:
							linkedListNode = null;
							continue;
						}
						break;
					case FrameAction.Nothing:
						break;
					}
					// Any other outcome moves on to the next sibling.
					linkedListNode = linkedListNode.Next;
				}
			}
			return LayoutStep.Nothing(this);
		}

		//
		// Debugging - dumps the continuation chain.
		//

		private static string DumpContinuationChain(Frame start)
		{
			List<string> list = new List<string>();
			Frame frame = start;
			StringBuilder stringBuilder = new StringBuilder();
			// First line follows forward links, marking each hop "[->]" when the next frame's
			// backward link points back. For a chain 3→5→7 dumped from 5 it reads "5 [->] 7".
			stringBuilder.Append("{B) ");
			while (frame != null)
			{
				list.Add(frame.ID.ToString());
				if (frame.GetContinuationForward() == null)
				{
					break;
				}
				if (frame.GetContinuationForward().GetContinuationBackward() == frame)
				{
					list.Add("[->]");
				}
				else
				{
					list.Add(StringTable.cin(301763304));
				}
				frame = frame.GetContinuationForward();
			}
			stringBuilder.AppendLine(string.Join(" ", list.ToArray()));
			// Second line follows backward links and is reversed so it reads left to right; from 5
			// in the same chain it reads "3 <-] 5".
			stringBuilder.Append("{A) ");
			list.Clear();
			frame = start;
			while (frame != null)
			{
				list.Add(frame.ID.ToString());
				if (frame.GetContinuationBackward() == null)
				{
					break;
				}
				if (frame.GetContinuationBackward().GetContinuationForward() == frame)
				{
					list.Add("<-]");
				}
				else
				{
					list.Add(StringTable.cin(301763304));
				}
				frame = frame.GetContinuationBackward();
			}
			list.Reverse();
			stringBuilder.AppendLine(string.Join(" ", list.ToArray()));
			return stringBuilder.ToString();
		}

		private static void UnlinkFromContinuation(Frame frame)
		{
			// Joins the neighbours to each other so the chain skips this frame, then clears its
			// own links.
			if (frame.GetContinuationBackward() != null)
			{
				frame.GetContinuationBackward().SetContinuationForward(frame.GetContinuationForward());
			}
			if (frame.GetContinuationForward() != null)
			{
				frame.GetContinuationForward().SetContinuationBackward(frame.GetContinuationBackward());
			}
			frame.SetContinuationForward(null);
			frame.SetContinuationBackward(null);
			// Parent must be non-null here; the frame also leaves the tree.
			frame.Parent.RemoveChild(frame);
		}

		internal LayoutStep Reflow(ReflowState state)
		{
			bool acg = state.gpa.acg != null;
			// gpf counts every Reflow call on this state; the count drives the reflow limit and
			// the time-based breakpoints below.
			state.gpf++;
			state.CurrentFrame = this;
			// When gpm() gives a limit and the count is past it, the frame is not reflowed and
			// returns Nothing, with a snapshot saved into state.Current if reflow state tracking
			// is on.
			int? limit = state.gpm();
			if (limit.HasValue)
			{
				int count = state.gpf;
				int? limit2 = state.gpm();
				if (count > limit2.GetValueOrDefault() && limit2.HasValue)
				{
					LayoutStep.Log("TRACKREFS: UNFINISHED REFLOW", null);
					if (state.gpe.TrackReflowState && state.Current == null)
					{
						state.Current = ReflowState.gpq(state);
					}
					return LayoutStep.Nothing(this);
				}
			}
			if (Logs.Reflow != null)
			{
				state.gpo(this, state);
			}
			// Overlays built before this pass are discarded because the layout may change.
			annotations = null;

			// Recorded before ReflowSelf, so the code below can tell whether this pass emptied the
			// frame.
			bool hadNoChildren = this.Children.Count == 0;

			bool breakHere = false;

			// Breaks on each reflow from BreakAtTimeFrame through BreakAtTimeFrame +
			// BreakAtTimeSpan, then disarms. With 100 and 5, it breaks at counts 100 to 105
			// inclusive.
			if (Options.BreakAtTimeFrame >= 0 && state.gpf >= Options.BreakAtTimeFrame)
			{
				int end = Options.BreakAtTimeFrame + Options.BreakAtTimeSpan;
				if (state.gpf >= end)
				{
					Options.BreakAtTimeFrame = -1;
				}
				breakHere = true;
			}
			if (Options.BreakOnFrameReflowID == ID)
			{
				Options.BreakOnFrameReflowID = -1L;
				breakHere = true;
			}
			if (breakHere)
			{
				if (state.gpe.TrackReflowState && state.Current == null)
				{
					state.Current = ReflowState.gpq(state);
				}
				Debugger.Break();
			}
			if (Options.TrackFrameReflows)
			{
				ReflowCount++;
			}
			// The subclass does the real work; the steps after it only adjust state.goo and tidy
			// up frames left empty.
			LayoutStep result = ReflowSelf(state);
			// goo is cleared by the first frame with a parent that IsVisibleFrame accepts and aqn
			// rejects.
			if (state.goo && Parent != null && FrameTreeHelpers.IsVisibleFrame(this) && !FrameTreeHelpers.aqn(this))
			{
				state.goo = false;
			}
			bool hasNoChildren = this.Children.Count == 0;
			// A frame that had children and lost them all is removed from its continuation chain
			// and its parent, unless the reflow policy's bcz is set.
			if (!hadNoChildren && hasNoChildren && !this.GetReflowPolicy().bcz && Parent != null && this.GetListNode() != null)
			{
				// Captured before unlinking because removal detaches the node; a Nothing result
				// becomes Resume at that sibling, so the parent's loop still sees the frames that
				// followed.
				var next = this.GetListNode().Next;
				UnlinkFromContinuation(this);
				if (result.Action == FrameAction.Nothing)
				{
					return LayoutStep.Resume(this, next);
				}
			}
			return result;
		}

		internal void RemoveChild(Frame child)
		{
			// Removes the first list entry equal to child, then clears its parent; its list node
			// is not reset.
			Children.Remove(child);
			child.SetParent(null);
		}

		internal void RemoveLastChild(Frame child)
		{
			// Detaches whatever frame is last in Children.
			Children.Last.Value.SetParent(null);
			Children.RemoveLast();
		}
		public void Adopt(LinkedListNode<Frame> node)
		{
			// The node must already sit in this frame's Children; this method only records
			// ownership and removes the frame from a different previous parent.
			Frame value = node.Value;
			if (value.Parent != null && value.Parent != this)
			{
				value.Parent.RemoveChild(value);
			}
			value.SetParent(this);
			value.SetListNode(node);
		}
		private LinkedListNode<Frame> AdoptNode(Frame child, LinkedListNode<Frame> node)
		{
			// Every insert adds the child to this list first and then calls here, which takes it
			// out of any other parent's list before setting parent and node.
			if (child.Parent != null && child.Parent != this)
			{
				child.Parent.RemoveChild(child);
			}
			child.SetParent(this);
			// A null node falls back to a linear Children.Find for the child.
			if (node != null)
			{
				child.SetListNode(node);
			}
			else
			{
				child.SetListNode(Children.Find(child));
			}
			return child.GetListNode();
		}
		internal LinkedListNode<Frame> InsertBefore(LinkedListNode<Frame> node, Frame child)
		{
			return AdoptNode(child, Children.AddBefore(node, child));
		}
		internal LinkedListNode<Frame> InsertBefore(Frame sibling, Frame child)
		{
			// Sibling must be a child of this frame; otherwise Find returns null and AddBefore
			// throws.
			return InsertBefore(Children.Find(sibling), child);
		}
		internal LinkedListNode<Frame> InsertAfter(LinkedListNode<Frame> node, Frame child)
		{
			return AdoptNode(child, Children.AddAfter(node, child));
		}
		internal LinkedListNode<Frame> InsertAfter(Frame sibling, Frame child)
		{
			return InsertAfter(Children.Find(sibling), child);
		}
		internal LinkedListNode<Frame> AppendChild(Frame child)
		{
			// Appending keeps the child's style store chained to this frame's through SetParent.
			return AdoptNode(child, Children.AddLast(child));
		}
		internal LinkedListNode<Frame> PrependChild(Frame child)
		{
			return AdoptNode(child, Children.AddFirst(child));
		}

		private protected void RenderChildren(IRenderingContext renderer, LayoutContext layout)
		{
			// Only children that FrameTreeHelpers yields for layout.Target are rendered.
			foreach (Frame item in FrameTreeHelpers.EnumerateChildrenOfKind(this, layout.Target))
			{
				item.Render(renderer, layout);
			}
		}

		private protected virtual void RenderContent(IRenderingContext renderer, LayoutContext layout)
		{
			// Default content is just the children; subclasses override this to draw their own
			// content around them.
			this.RenderChildren(renderer, layout);
		}

		internal void Render(IRenderingContext renderer, LayoutContext layout)
		{
			// Debug hook: breaks once when the chosen frame ID renders, then disarms.
			if (Options.BreakOnFrameRenderID == ID)
			{
				Options.BreakOnFrameRenderID = -1L;
				Debugger.Break();
			}
			// With reflow tracking on, frames never reflowed since their count was reset are
			// skipped along with their subtree.
			if (Options.TrackFrameReflows && ReflowCount == 0)
			{
				return;
			}
			// FrameStart and FrameEnd bracket the frame's content, and the debug overlay is drawn
			// after FrameEnd, on top of it.
			renderer.FrameStart(this);
			this.RenderContent(renderer, layout);
			renderer.FrameEnd(this);
			if (layout.Options.DrawTypes != null || this.annotations != null)
			{
				this.DrawDebugOverlay(renderer, layout);
			}
		}

		public bool DrawAnnotations
		{
			get
			{
				return this.annotations != null;
			}
			set
			{
				// Setting true rebuilds the overlay list from the current bounds; false drops it.
				if (value)
				{
					this.BuildAnnotations();
				}
				else
				{
					this.annotations = null;
				}
			}
		}

		internal virtual void BuildAnnotations()
		{
			// The first entry is a Bounds shape labelled "(ID) TypeName"; margins, padding and
			// clip only add unlabelled Guide shapes when they are non-empty or present.
			this.annotations = new List<FrameAnnotation>();
			this.annotations.Add(new FrameAnnotation(this, Bounds, string.Format("({0}) {1}", ID, GetType().Name), FrameAnnotation.AnnotationKind.Bounds));
			Inset margins = Margins;
			if (!margins.IsEmpty)
			{
				this.annotations.Add(new FrameAnnotation(this, Bounds + margins, null, FrameAnnotation.AnnotationKind.Guide));
			}
			Inset padding = Padding;
			if (!padding.IsEmpty)
			{
				this.annotations.Add(new FrameAnnotation(this, Bounds + padding, null, FrameAnnotation.AnnotationKind.Guide));
			}
			Rect? clip = null;
			Rect? rect = (!(this is LineFrame)) ? ((Rect?)null) : ((LineFrame)this).GetClip();
			clip = rect;
			// A ColumnFrame's gdh replaces the LineFrame clip whenever it has a value.
			Rect? rect2 = (!(this is ColumnFrame)) ? ((Rect?)null) : ((ColumnFrame)this).gdh;
			clip = rect2 ?? clip;
			if (clip.HasValue)
			{
				this.annotations.Add(new FrameAnnotation(this, clip.Value, null, FrameAnnotation.AnnotationKind.Guide));
			}
		}

		internal void DrawDebugOverlay(IRenderingContext renderer, LayoutContext layout)
		{
			// Type outlines are drawn only for frames whose type name appears in DrawTypes.
			bool drawType = layout.Options.DrawTypes != null && layout.Options.DrawTypes.Contains(GetType().Name);
			bool hasDetails = false;
			bool hasBounds = false;
			// A single pass notes whether Bounds and non-Bounds annotations exist, and stops as
			// soon as both are found.
			if (this.annotations != null)
			{
				foreach (FrameAnnotation item in this.annotations)
				{
					if (item.kind == FrameAnnotation.AnnotationKind.Bounds)
					{
						hasBounds = true;
					}
					else
					{
						hasDetails = true;
					}
					if (hasBounds && hasDetails)
					{
						break;
					}
				}
			}
			// Nothing is drawn unless a type outline is wanted or annotations exist.
			if (!(drawType || hasDetails) && !hasBounds)
			{
				return;
			}
			// The type outline and label use a per-ID colour from DebugTrace.dvi; the label sits
			// one font size above the top-left corner.
			if (drawType | hasDetails)
			{
				Font font = new Font("Times New Roman", 5.0);
				Brush color = DebugTrace.dvi((int)ID);
				WebAlvetor.WordGlue4.Rendering.Pen pen = new WebAlvetor.WordGlue4.Rendering.Pen(color.Color, 1.0);
				if (drawType)
				{
					renderer.DrawRectangle(null, pen, Bounds);
					renderer.DrawText(new TextRun(string.Format("({0}) {1}", ID, Summary), color, font), Bounds.Position + new Point(0.0, 0.0 - font.Size));
				}
				if (hasDetails)
				{
					foreach (FrameAnnotation item in this.annotations)
					{
						// This pass draws only kinds other than Bounds and Guide, pushing a clip
						// to the shape when clipping is enabled and its kind is not Unclipped, and
						// popping it afterwards.
						if (item.kind != FrameAnnotation.AnnotationKind.Bounds && item.kind != FrameAnnotation.AnnotationKind.Guide)
						{
							bool clipped = layout.Options.ClippingEnabled && item.kind != FrameAnnotation.AnnotationKind.Unclipped;
							if (clipped)
							{
								renderer.PushClip(item.bounds);
							}
							if (layout.Options.ClippingOutlines)
							{
								renderer.DrawRectangle(null, new WebAlvetor.WordGlue4.Rendering.Pen(Color.Chocolate, 2.0), item.bounds);
							}
							renderer.DrawRectangle(null, pen, item.bounds);
							if (item.label != null)
							{
								renderer.DrawText(new TextRun(item.label, color, font), item.bounds.TopLeft);
							}
							if (clipped)
							{
								renderer.PopClip();
							}
						}
					}
				}
			}
			// Second pass draws Bounds and Guide shapes with their own pens, so they appear on top
			// of the detail shapes.
			if (hasBounds)
			{
				int colorIndex = 0;
				Color[] colors = new Color[4]
				{
					Color.Green,
					Color.Blue,
					Color.Brown,
					Color.Magenta
				};
				WebAlvetor.WordGlue4.Rendering.Pen boundsPen = new WebAlvetor.WordGlue4.Rendering.Pen(Color.Red, 1.0);
				WebAlvetor.WordGlue4.Rendering.Brush labelBrush = new WebAlvetor.WordGlue4.Rendering.Brush(Color.Red);
				WebAlvetor.WordGlue4.Rendering.Font labelFont = new WebAlvetor.WordGlue4.Rendering.Font("Times New Roman", 18.0);
				foreach (FrameAnnotation item2 in this.annotations)
				{
					if (item2.kind == FrameAnnotation.AnnotationKind.Bounds || item2.kind == FrameAnnotation.AnnotationKind.Guide)
					{
						// Bounds get a red rectangle plus two 5-unit ticks at each corner,
						// pointing outward from the box.
						if (item2.kind == FrameAnnotation.AnnotationKind.Bounds)
						{
							renderer.DrawRectangle(null, boundsPen, item2.bounds);
							renderer.DrawLine(boundsPen, item2.bounds.TopLeft, item2.bounds.TopLeft + new Point(0.0, -5.0));
							renderer.DrawLine(boundsPen, item2.bounds.TopLeft, item2.bounds.TopLeft + new Point(-5.0, 0.0));
							renderer.DrawLine(boundsPen, item2.bounds.BottomLeft, item2.bounds.BottomLeft + new Point(0.0, 5.0));
							renderer.DrawLine(boundsPen, item2.bounds.BottomLeft, item2.bounds.BottomLeft + new Point(-5.0, 0.0));
							renderer.DrawLine(boundsPen, item2.bounds.TopRight, item2.bounds.TopRight + new Point(0.0, -5.0));
							renderer.DrawLine(boundsPen, item2.bounds.TopRight, item2.bounds.TopRight + new Point(5.0, 0.0));
							renderer.DrawLine(boundsPen, item2.bounds.BottomRight, item2.bounds.BottomRight + new Point(0.0, 5.0));
							renderer.DrawLine(boundsPen, item2.bounds.BottomRight, item2.bounds.BottomRight + new Point(5.0, 0.0));
						}
						else
						{
							// Guides cycle through four colours in list order: the first is green,
							// the third brown, and the fifth wraps back to green.
							renderer.DrawRectangle(null, new WebAlvetor.WordGlue4.Rendering.Pen(colors[colorIndex++ % colors.Length], 0.5), item2.bounds);
						}
						if (item2.label != null)
						{
							// Labels sit just below the bottom-left corner, offset by the pen
							// width.
							renderer.DrawText(new TextRun(item2.label, labelBrush, labelFont), item2.bounds.BottomLeft + new Point(boundsPen.Width, boundsPen.Width));
						}
					}
				}
			}
		}

		/// <summary>
		/// One debug overlay shape: the frame that owns it, the rectangle, an optional label, and
		/// the kind that picks how DrawDebugOverlay draws it.
		/// </summary>
		internal struct FrameAnnotation
		{
			public readonly Frame owner;
			public readonly Rect bounds;
			public readonly string label;
			public readonly AnnotationKind kind;
			public FrameAnnotation(Frame owner, Rect bounds, string label, AnnotationKind kind)
			{
				this.owner = owner;
				this.bounds = bounds;
				this.label = label;
				this.kind = kind;
			}

			/// <summary>
			/// Bounds and Guide are drawn in the second overlay pass; other kinds, including
			/// Unclipped, go through the first pass, where Unclipped shapes are never clipped.
			/// </summary>
			internal enum AnnotationKind
			{
				Bounds = 0,
				Guide = 1,
				Unclipped = 2
			}
		}
	}
}
