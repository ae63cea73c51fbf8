/*
 * Parses a field optionally followed by a sequence, then resolves the field inside a temporary
 * scope. The selector's attribute map and three name lists are swapped for fresh collections
 * filled from the sequence, the field is resolved, and the earlier collections are put back.
 * EnterScope must run before ResolveFirst, and RestoreScope after it with the state EnterScope
 * returned.
 */
using System;
using System.Collections.Generic;

sealed class NestedScopeNode : TreeNode
{
	private NestedScopeNode(TreeNode content) : base(content)
	{
	}
	public static NestedScopeNode TryParseScope(SourceCursor cursor)
	{
		int start = cursor.Position();
		FieldBase content = FieldBase.Create(cursor);
		if (content == null)
		{
			cursor.SetPosition(start);
			return null;
		}
		NestedScopeNode node = new NestedScopeNode(content);
		// The sequence is optional, so parsing succeeds with the field alone.
		node.TryAddOptionalChild(ParsedSequence.ReadSequence(cursor));
		return node;
	}
	public override StyleValue Resolve(EvalContext context)
	{
		FieldBase content = (FieldBase)GetChildren()[0];
		// A second child is used only if it is a ParsedSequence; otherwise EnterScope still starts
		// from empty collections.
		ParsedSequence sequence = GetChildren().Count > 1 ? GetChildren()[1] as ParsedSequence : null;
		FieldState saved = EnterScope(sequence, context.selector);
		StyleValue result = content.ResolveFirst(context);
		RestoreScope(context.selector, saved);
		return result;
	}
	private FieldState EnterScope(ParsedSequence sequence, FieldState names)
	{
		FieldState saved = new FieldState(names);
		// Keys compare case-insensitively, so "Math.Size" and "math.size" name the same entry, and
		// a repeated identifier overwrites the earlier value.
		names.attributeMap = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		names.classNames = new List<string>();
		names.styleRules = new List<string>();
		names.pseudoNames = new List<string>();
		if (sequence != null)
		{
			foreach (TreeNode child in sequence.GetChildren())
			{
				IdentifierNode token = child as IdentifierNode;
				if (token != null)
				{
					// An identifier size with value 12 is stored as Math.size = 12; without an
					// AlternativeMatcher child the value is the empty string.
					string key = "Math." + token.GetText();
					AlternativeMatcher valueNode = token.GetChildren().Count > 0 ? token.GetChildren()[0] as AlternativeMatcher : null;
					string value = valueNode != null ? valueNode.GetText() : string.Empty;
					names.attributeMap[key] = value;
				}
				FormatProbe probe = child as FormatProbe;
				if (probe != null)
				{
					// A probe's first child decides the list: LeafNode paths go to classNames,
					// XmlProbe paths to pseudoNames and CsvProbe paths to styleRules, each added
					// only once.
					TreeNode probeChild = probe.GetChildren().Count > 0 ? probe.GetChildren()[0] : null;
					CandidateReader pathNode = probeChild.GetChildren().Count > 0 ? probeChild.GetChildren()[0] as CandidateReader : null;
					if (probeChild is LeafNode)
					{
						string leafPath = pathNode != null ? pathNode.GetText() : string.Empty;
						if (!names.classNames.Contains(leafPath))
						{
							names.classNames.Add(leafPath);
						}
					}
					else if (probeChild is XmlProbe)
					{
						string xmlPath = pathNode != null ? pathNode.GetText() : string.Empty;
						// pseudoNames is replaced for the scope like the other lists.
						if (!names.pseudoNames.Contains(xmlPath))
						{
							names.pseudoNames.Add(xmlPath);
						}
					}
					else if (probeChild is CsvProbe)
					{
						string csvPath = pathNode != null ? pathNode.GetText() : string.Empty;
						if (!names.styleRules.Contains(csvPath))
						{
							names.styleRules.Add(csvPath);
						}
					}
				}
			}
		}
		return saved;
	}
	/// <summary>
	/// attributeMap, classNames, styleRules and pseudoNames are restored.
	/// </summary>
	private void RestoreScope(FieldState names, FieldState saved)
	{
		names.attributeMap = saved.attributeMap;
		names.classNames = saved.classNames;
		names.styleRules = saved.styleRules;
		names.pseudoNames = saved.pseudoNames;
	}
}
