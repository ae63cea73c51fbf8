using System;
using System.Collections.Generic;

sealed class NestedScopeNode : TreeNode
{
	private NestedScopeNode(TreeNode content) : base(content)
	{
	}
	/// <summary>
	/// Needs a content node; the sequence of scope entries that follows it is optional.
	/// </summary>
	public static NestedScopeNode TryParseScope(SourceCursor cursor)
	{
		int start = cursor.Position();
		ContentBase content = ContentBase.eho(cursor);
		if (content == null)
		{
			cursor.SetPosition(start);
			return null;
		}
		NestedScopeNode node = new NestedScopeNode(content);
		node.TryAddOptionalChild(ParsedSequence.ReadSequence(cursor));
		return node;
	}
	/// <summary>
	/// Evaluates the content inside a fresh name scope and then puts the caller's scope back.
	/// </summary>
	public override EvalResult Resolve(ReflowContext context)
	{
		ContentBase content = (ContentBase)GetChildren()[0];
		ParsedSequence sequence = GetChildren().Count > 1 ? GetChildren()[1] as ParsedSequence : null;
		NameList saved = EnterScope(sequence, context.Locator);
		// An exception here skips RestoreScope and leaves the new scope in place.
		EvalResult result = content.ehp(context);
		RestoreScope(context.Locator, saved);
		return result;
	}
	private NameList EnterScope(ParsedSequence sequence, NameList names)
	{
		// The copy keeps the old collections so they can be restored afterward.
		NameList saved = new NameList(names);
		names.cco = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		names.ccq = new List<string>();
		names.ccr = new List<string>();
		if (sequence != null)
		{
			foreach (TreeNode child in sequence.GetChildren())
			{
				TokenReader token = child as TokenReader;
				if (token != null)
				{
					// Keys are stored with a "Math." prefix and looked up without regard to case;
					// a later duplicate key overwrites the earlier one.
					string key = "Math." + token.GetText();
					ValueReader valueNode = token.GetChildren().Count > 0 ? token.GetChildren()[0] as ValueReader : null;
					string value = valueNode != null ? valueNode.GetText() : string.Empty;
					names.cco[key] = value;
				}
				FormatProbe probe = child as FormatProbe;
				if (probe != null)
				{
					TreeNode probeChild = probe.GetChildren().Count > 0 ? probe.GetChildren()[0] : null;
					// A probe with no child leaves probeChild null, and this line then throws.
					up pathNode = probeChild.GetChildren().Count > 0 ? probeChild.GetChildren()[0] as up : null;
					if (probeChild is LeafNode)
					{
						string leafPath = pathNode != null ? pathNode.GetText() : string.Empty;
						if (!names.ccq.Contains(leafPath))
						{
							names.ccq.Add(leafPath);
						}
					}
					else if (probeChild is XmlProbe)
					{
						string xmlPath = pathNode != null ? pathNode.GetText() : string.Empty;
						// ccs is not replaced when the scope is entered or restored, so XML paths
						// build up across scopes.
						if (!names.ccs.Contains(xmlPath))
						{
							names.ccs.Add(xmlPath);
						}
					}
					else if (probeChild is CsvProbe)
					{
						string csvPath = pathNode != null ? pathNode.GetText() : string.Empty;
						if (!names.ccr.Contains(csvPath))
						{
							names.ccr.Add(csvPath);
						}
					}
				}
			}
		}
		return saved;
	}
	/// <summary>
	/// Only cco, ccq and ccr are restored.
	/// </summary>
	private void RestoreScope(NameList names, NameList saved)
	{
		names.cco = saved.cco;
		names.ccq = saved.ccq;
		names.ccr = saved.ccr;
	}
}
