/*
 * Drives a streaming XML parse from a table of per-element factories, keyed by the parent
 * element's name and the element's own name. Parse keeps a stack of ParseFrame objects. The stack
 * starts with a root frame whose name is null, so top-level elements are looked up with a null
 * parent. A matched element's factory returns an ActionOutcome: its Kind steers the reader, and
 * its optional Handler runs once the element's text is collected. Unmatched elements are skipped
 * along with their whole subtree, and text is appended to the innermost open matched element.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;

#nullable disable
internal sealed partial class ActionResult<T0>
{
    /// <summary>
    /// Maps a (parent name, element name) pair to the factory for that element; a null lookup
    /// result means the element and its subtree are skipped.
    /// </summary>
    private readonly DefinitionMap<string, ActionResult<T0>.ActionFactory> definitions;

    public ActionResult(DefinitionMap<string, ActionResult<T0>.ActionFactory> definitions) => this.definitions = definitions;

    public void Parse(Stream input, T0 state)
    {
        using (XmlTextReader xmlTextReader = new XmlTextReader(input))
        {
            // With no resolver, the reader fetches no external DTDs or entities while parsing.
            xmlTextReader.XmlResolver = null;
            ActionResult<T0>.ActionFactory factory;
            Stack<ActionResult<T0>.ParseFrame> stack = new Stack<ActionResult<T0>.ParseFrame>();
            ActionResult<T0>.ActionOutcome outcome = (ActionResult<T0>.ActionOutcome) null;
            ActionResult<T0>.ParseFrame frame;
            // These two flags decide how the next pass advances: skip the current element's
            // subtree, or handle the current node again without reading.
            bool skipSubtree = false;
            bool reprocessNode = false;
            // When set, holds the depth of an element being captured; deeper elements and end tags
            // are passed over until its own end tag.
            int? captureDepth = new int?();
            frame = new ActionResult<T0>.ParseFrame();
            frame.ElementName = (string) null;
            stack.Push(frame);
            // Counts matched elements in document order from 0; unmatched elements don't consume a
            // number.
            int ordinal = 0;
            while (true)
            {
                if (skipSubtree)
                {
                    xmlTextReader.Skip();
                    skipSubtree = false;
                    if (xmlTextReader.EOF)
                        return;
                }
                else if (reprocessNode)
                {
                    reprocessNode = false;
                }
                else if (!xmlTextReader.Read())
                    return;
                switch (xmlTextReader.NodeType)
                {
                    case XmlNodeType.Element:
                        // Inside a capture, nested elements are passed over without any lookup.
                        if (captureDepth.HasValue && xmlTextReader.Depth > captureDepth.Value)
                            continue;
                        frame = new ActionResult<T0>.ParseFrame();
                        frame.Node.cjd = xmlTextReader;
                        frame.ElementName = xmlTextReader.Name;
                        factory = this.definitions.Lookup(stack.Peek().ElementName, frame.ElementName);
                        if (factory != null)
                        {
                            frame.Ordinal = ordinal++;
                            outcome = factory(state, frame.Node);
                        }
                        // Only a matched element with content gets a frame on the stack; an empty
                        // element has no end tag that would pop it.
                        if (!xmlTextReader.IsEmptyElement && factory != null)
                            stack.Push(frame);
                        if (factory == null)
                        {
                            if (!xmlTextReader.IsEmptyElement)
                                skipSubtree = true;
                            continue;
                        }
                        if (outcome.Handler != null)
                        {
                            // An empty element has no text, so its handler runs at once with an
                            // empty builder.
                            frame.Node.cjc = new System.Text.StringBuilder();
                            if (xmlTextReader.IsEmptyElement)
                            {
                                outcome.Handler(state, frame.Node);
                            }
                            else
                            {
                                // Otherwise the handler waits on the frame until the matching end
                                // tag pops it.
                                frame.EndHandler = outcome.Handler;
                                frame.Node.cjd = xmlTextReader;
                            }
                        }
                        switch (outcome.Kind)
                        {
                            // SkipContent falls through to the end-element handling below, which
                            // pops the top frame and runs its end handler; the next pass then
                            // handles this same node again without reading.
                            case ActionResult<T0>.FlowKind.SkipContent:
                                reprocessNode = true;
                                break;
                            case ActionResult<T0>.FlowKind.Capture:
                                // Capture on an empty element has nothing to gather.
                                if (xmlTextReader.IsEmptyElement)
                                    continue;
                                if (outcome.Handler == null)
                                {
                                    stack.Pop();
                                    skipSubtree = true;
                                    continue;
                                }
                                // Records this element's depth: text one level below it is kept,
                                // and everything deeper is ignored.
                                captureDepth = new int?(xmlTextReader.Depth);
                                continue;
                            default:
                                continue;
                        }
                        break;
                    case XmlNodeType.Text:
                    case XmlNodeType.SignificantWhitespace:
                        // While capturing, only text directly inside the captured element (depth +
                        // 1) is kept; text inside nested elements is dropped.
                        if (captureDepth.HasValue && xmlTextReader.Depth > captureDepth.Value + 1)
                            continue;
                        SourceToken node = stack.Peek().Node;
                        if (node.cjc == null)
                            node.cjc = new System.Text.StringBuilder();
                        // Unless xml:space is preserve, spaces, tabs, CR and LF are trimmed from
                        // both ends of each text node before it is appended.
                        string str = xmlTextReader.XmlSpace == XmlSpace.Preserve ? xmlTextReader.Value : xmlTextReader.Value.Trim(' ', '\r', '\n', '\t');
                        node.cjc.Append(str);
                        continue;
                    case XmlNodeType.EndElement:
                        break;
                    default:
                        continue;
                }
                // End tags of nested elements inside a capture are ignored, since those elements
                // pushed no frames.
                if (captureDepth.HasValue && xmlTextReader.Depth > captureDepth.Value)
                    continue;
                frame = stack.Pop();
                if (frame.EndHandler != null)
                    frame.EndHandler(state, frame.Node);
                // Only the captured element's own end tag passes the depth check above, so
                // reaching here ends any capture.
                captureDepth = new int?();
            }
        }
    }

    /// <summary>
    /// Returned by an ActionFactory: Kind picks how the parser continues past the element, and
    /// Handler, when not null, receives the element's node with its collected text.
    /// </summary>
    public sealed class ActionOutcome
    {
        public readonly ActionResult<T0>.FlowKind Kind;
        public readonly Callbacks.NodeAction<T0, SourceToken> Handler;

        public ActionOutcome(ActionResult<T0>.FlowKind kind)
        {
            this.Kind = kind;
            this.Handler = (Callbacks.NodeAction<T0, SourceToken>) null;
        }

        public ActionOutcome(ActionResult<T0>.FlowKind kind, Callbacks.NodeAction<T0, SourceToken> handler)
        {
            this.Kind = kind;
            this.Handler = handler;
        }
    }

    /// <summary>
    /// Holds the state of one open element: the name used as the parent key for its children, the
    /// handler to run at its end tag, and the node that collects its text.
    /// </summary>
    private sealed class ParseFrame
    {
        public string ElementName;
        public Callbacks.NodeAction<T0, SourceToken> EndHandler;
        public int Ordinal;
        public readonly SourceToken Node = new SourceToken();

        public ParseFrame()
        {
        }

        public string Describe() => this.ElementName != null ? StringTable.cin( 301786527) + this.ElementName + StringTable.cin( 301786535) : StringTable.cin( 301762650);
    }

    /// <summary>
    /// Called when a matched element starts, with the caller's state and the element's node; its
    /// result decides skipping, capture and the end handler.
    /// </summary>
    public delegate ActionResult<T0>.ActionOutcome ActionFactory(T0 p0, SourceToken p1);
}
