/*
 * Carries the cursor and constraint for one level of reflow, plus references to state that every
 * level shares. The root constructor connects the document, source, options and field resolver.
 * The child constructor links to a parent and takes over its shared references. With clone set, it
 * also copies the cursor-related values. CloneChain copies a whole parent chain, and layoutData
 * stores extra data per frame, created on demand.
 */
namespace WebAlvetor.WordGlue4.Layout
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;

    using WebAlvetor.WordGlue4.Rendering;

    public sealed class ReflowState : IDisposable
    {
        private ReflowState? parent;
        private string? notes;
        public Point Cursor;
        public Rect Constraint;
        internal double spaceAfter;
        internal double startCursorY;
        internal bool hasPendingBreak;
        internal bool isFirstLine;
        internal bool isSuppressed;
        internal readonly DocumentSource source;
        internal readonly Options options;
        internal int footnoteCount;
        private int? levelOverride;
        internal Document layoutContext;
        internal bool canBreak = true;
        /// <summary>
        /// Starts at the zero break context.
        /// </summary>
        internal BreakContext continuation = BreakContext.AtZero();
        internal readonly CascadingStyleStore headerFooterStyles = new CascadingStyleStore();
        internal FrameObstacles flags = new FrameObstacles();
        internal readonly FieldResolver fieldResolver = new FieldResolver();
        internal readonly ResourceHolder pageMetrics = new ResourceHolder();
        internal readonly InstancePool<TableLayout> tableCache = new InstancePool<TableLayout>();
        internal readonly Dictionary<TableFrame, TableLayout> tableLayouts = new Dictionary<TableFrame, TableLayout>();
        internal readonly System.Diagnostics.Stopwatch stopwatch = Stopwatch.StartNew();
        internal readonly LayoutState pending = new LayoutState();
        internal readonly SectionState sectionState = new SectionState();
        internal readonly DocumentModel listNumbering = new DocumentModel();
        internal readonly Dictionary<Type, int> typeCounts = new Dictionary<Type, int>();
        internal Dictionary<Frame, ReflowData> layoutData = new Dictionary<Frame, ReflowData>();

        private ReflowState() { }

        internal ReflowState(Document context, DocumentSource documentSource, Dictionary<long, TextRunFrame> sourceIdToObjectMap, Options options)
        {
            // The section counters and the list numbering use the same DocumentModel, and its
            // fallback fonts come from the document buffer.
            sectionState.counters.Document = listNumbering;
            listNumbering.Resources.FallbackFonts = context.Buffer;
            fieldResolver.FilePath = context.Name;
            fieldResolver.SetCustomDate(options.FieldDateTime);
            fieldResolver.SetTextRuns(sourceIdToObjectMap);
            layoutContext = context;
            this.source = documentSource;
            this.options = options;
        }

        internal ReflowState(ReflowState state, string notes)
            : this(state, notes, false) { }
        /// <summary>
        /// Without clone, the cursor and constraint keep their default values and canBreak starts
        /// true. footnoteCount, levelOverride, headerFooterStyles, typeCounts and the stopwatch are
        /// never taken from the parent, so they always start fresh.
        /// </summary>
        internal ReflowState(ReflowState state, string notes, bool clone)
        {
            SetParent(state);
            SetNotes(notes);
            if (clone)
            {
                Cursor = state.Cursor;
                Constraint = state.Constraint;
                spaceAfter = state.spaceAfter;
                startCursorY = state.startCursorY;
                canBreak = state.canBreak;
                hasPendingBreak = state.hasPendingBreak;
            }
            // These references are shared with the parent, so a change made through a child is
            // seen by the parent too.
            layoutData = state.layoutData;
            flags = state.flags;
            fieldResolver = state.fieldResolver;
            pageMetrics = state.pageMetrics;
            tableCache = state.tableCache;
            tableLayouts = state.tableLayouts;
            pending = state.pending;
            sectionState = state.sectionState;
            listNumbering = state.listNumbering;
            layoutContext = state.layoutContext;
            source = state.source;
            options = state.options;
        }
        public ReflowState? Parent
        {
            get
            {
                return parent;
            }
        }
        private void SetParent(ReflowState value)
        {
            parent = value;
        }

        public string? Notes
        {
            get
            {
                return notes;
            }
        }

        private void SetNotes(string value)
        {
            notes = value;
        }
        public ReflowState? Current
        {
            get;
            set;
        }
        public Frame? CurrentFrame
        {
            get;
            set;
        }
        internal int? GetLevelOverride()
        {
            return levelOverride;
        }

        internal void SetLevelOverride(int? value)
        {
            levelOverride = value;
        }

        /// <summary>
        /// Counts frames per type and logs a line indented two spaces per tree depth, followed by
        /// the frame summary and the given state's cursor.
        /// </summary>
        internal void TraceFrame(Frame frame, ReflowState node)
        {
            Type
                type = frame.GetType();
            if (typeCounts.TryGetValue(type, out int count))
            {
                typeCounts[type] = count + 1;
            }
            else
            {
                typeCounts.Add(type, 1);
            }
            string
                output = new string(' ', FrameTreeHelpers.GetDepth(frame) * 2) + frame.Summary + ResourceStrings.GetString(-1833370679) + node.Cursor;
            Logs.Reflow.AppendLine(output);
        }

        public void Dispose()
        {
            // Child states share listNumbering, so disposing any state in a chain disposes the
            // same numbering model.
            listNumbering.Dispose();
        }

        /// <summary>
        /// Returns null when no entry exists and createNew is false, and also when the stored entry
        /// is not a T. layoutData is shared along the chain, so every state sees entries added by
        /// any other.
        /// </summary>
        internal T? GetOrAddData<T>(Frame frame, bool createNew) where T : ReflowData, new()
        {
            if (!this.layoutData.TryGetValue(frame, out ReflowData? extended))
            {
                if (!createNew)
                {
                    return null;
                }
                T
                 extensionCreated = new T();
                this.layoutData[frame] = extensionCreated;
                return extensionCreated;
            }
            else
            {
                return extended as T;
            }
        }

        /// <summary>
        /// Copies each state from source up to the root, with cursor values duplicated and shared
        /// references kept. The copies are then relinked so A→B→C becomes A'→B'→C'.
        /// </summary>
        internal static ReflowState? CloneChain(ReflowState? source)
        {
            if (source == null)
            {
                return null;
            }
            List<ReflowState>
                list = new List<ReflowState>();
            while (source != null)
            {
                list.Add(new ReflowState(source, source.Notes, true));
                source = source.Parent;
            }
            for (int i = 0; i < list.Count - 1; i++)
            {
                list[i].SetParent(list[i + 1]);
            }
            // Each copy's constructor set its parent to the original state it copied. After
            // relinking, only the last copy still points at the original root, so it is cleared
            // here.
            list[list.Count - 1].parent = null;
            return list[0];
        }
    }
}
