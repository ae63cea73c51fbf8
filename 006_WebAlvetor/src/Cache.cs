/*
 * Streams an XML document once and fires callbacks on a target from rules keyed by parent element
 * name and element name. Matched open elements sit on a stack, each owning a ParseState that
 * collects its text, while unmatched elements are skipped with their whole subtree. A rule's
 * RuleResult decides whether Dispatch keeps descending, gathers only the element's text, or closes
 * at once, and it may supply a handler that is run with the text when the element ends.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

internal sealed partial class Cache<T0>
{
	/// <summary>
	/// Returned by a rule: how Dispatch continues inside the matched element, plus an optional
	/// handler that gets the gathered text when the element closes, or at once if the element is
	/// empty.
	/// </summary>
	public sealed class RuleResult
	{
		public readonly RuleOutcome mode;

		public readonly SeqHelpers.Callback2<T0, ParseState> contentHandler;

		public RuleResult(RuleOutcome outcome)
		{
			mode = outcome;
			contentHandler = null;
		}

		public RuleResult(RuleOutcome outcome, SeqHelpers.Callback2<T0, ParseState> handler)
		{
			mode = outcome;
			contentHandler = handler;
		}
	}

	public delegate RuleResult CacheEntry(T0 p0, ParseState p1);

	/// <summary>
	/// Stack entry for a matched open element; the root entry's null name means top-level rules are
	/// looked up with a null parent.
	/// </summary>
	private sealed class PathNode
	{
		public string elementName;

		public SeqHelpers.Callback2<T0, ParseState> handler;

		public readonly ParseState context = new ParseState();

		public int order;

		public string FormatName()
		{
			if (elementName != null)
			{
				return ResourceStrings.GetString(-1833391843) + elementName + ResourceStrings.GetString(-1833391851);
			}
			return ResourceStrings.GetString(-1833384925);
		}
	}

	private readonly PairKeyedMap<string, CacheEntry> rules;

	public Cache(PairKeyedMap<string, CacheEntry> ruleMap)
	{
		rules = ruleMap;
	}

	public void Dispatch(Stream stream, T0 target)
	{
		using XmlTextReader xmlReader = new XmlTextReader(stream);
		xmlReader.DtdProcessing = DtdProcessing.Ignore;
		xmlReader.XmlResolver = null;
		Stack<PathNode> stack = new Stack<PathNode>();
		RuleResult result = null;
		PathNode node = new PathNode();
		node.elementName = null;
		stack.Push(node);
		bool skipSubtree = false;
		bool reuseCurrent = false;
		int? captureDepth = null;
		int order = 0;
		while (true)
		{
			// After Skip the reader already sits on the node past the skipped subtree, so that
			// node is handled on this pass without calling Read.
			if (skipSubtree)
			{
				xmlReader.Skip();
				skipSubtree = false;
				if (xmlReader.EOF)
				{
					return;
				}
			}
			else if (reuseCurrent)
			{
				reuseCurrent = false;
			}
			else if (!xmlReader.Read())
			{
				return;
			}
			XmlNodeType nodeType = xmlReader.NodeType;
			if (nodeType == XmlNodeType.Element)
			{
				if (captureDepth.HasValue && xmlReader.Depth > captureDepth.Value)
				{
					continue;
				}
				node = new PathNode();
				node.context.Reader = xmlReader;
				node.elementName = xmlReader.Name;
				CacheEntry rule = rules.Find(stack.Peek().elementName, node.elementName);
				if (rule != null)
				{
					node.order = order++;
					result = rule(target, node.context);
				}
				if (!xmlReader.IsEmptyElement && rule != null)
				{
					stack.Push(node);
				}
				if (rule == null)
				{
					if (!xmlReader.IsEmptyElement)
					{
						skipSubtree = true;
					}
					continue;
				}
				if (result.contentHandler != null)
				{
					node.context.Text = new StringBuilder();
					if (xmlReader.IsEmptyElement)
					{
						result.contentHandler(target, node.context);
					}
					else
					{
						node.handler = result.contentHandler;
						node.context.Reader = xmlReader;
					}
				}
				if (result.mode == RuleOutcome.TextOnly)
				{
					if (xmlReader.IsEmptyElement)
					{
						continue;
					}
					if (result.contentHandler == null)
					{
						stack.Pop();
						skipSubtree = true;
						continue;
					}
					// Text-gathering mode: nested elements and their end tags are ignored until
					// this element's own end tag clears captureDepth.
					captureDepth = xmlReader.Depth;
					continue;
				}
				if (result.mode != RuleOutcome.Close)
				{
					continue;
				}
				// A Close outcome runs the closing step below for this element immediately, and
				// the current reader node is handled again on the next pass without a Read.
				reuseCurrent = true;
			}
			else if (nodeType == XmlNodeType.Text || nodeType == XmlNodeType.SignificantWhitespace)
			{
				// Only text directly inside the capturing element counts, one level below it;
				// deeper text is dropped.
				if (captureDepth.HasValue && xmlReader.Depth > captureDepth.Value + 1)
				{
					continue;
				}
				ParseState state = stack.Peek().context;
				if (state.Text == null)
				{
					state.Text = new StringBuilder();
				}
				// Trims spaces, tabs and line breaks unless xml:space is preserve.
				string value = (xmlReader.XmlSpace == XmlSpace.Preserve) ? xmlReader.Value : xmlReader.Value.Trim(' ', '\r', '\n', '\t');
				state.Text.Append(value);
				continue;
			}
			else if (nodeType != XmlNodeType.EndElement)
			{
				continue;
			}
			if (captureDepth.HasValue && xmlReader.Depth > captureDepth.Value)
			{
				continue;
			}
			PathNode closed = stack.Pop();
			if (closed.handler != null)
			{
				closed.handler(target, closed.context);
			}
			captureDepth = null;
		}
	}
}
