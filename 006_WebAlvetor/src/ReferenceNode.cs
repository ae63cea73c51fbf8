/*
 * Parses and evaluates a keyword node. Parse matches one of a fixed list of keywords. Resolve
 * returns EvaluateNothing for BOPERAND and EmptyResult for every other keyword.
 */
using System;
using System.Text;
using ArrayOfstring = string[];
using ArrayOfint = int[];

sealed class ReferenceNode : FieldBase
{
	private ReferenceNode(string text) : base(text)
	{
	}

	public static ReferenceNode Parse(SourceCursor rs)
	{
		int startpos = rs.Position();
		string n = TreeNode.MatchAny(rs, new string[] { "SIND", ResourceStrings.GetString(-1833393987), "STRINGEQUAL", ResourceStrings.GetString(-1833394001), "EXACT", "BOPERAND", ResourceStrings.GetString(-1833393846) });
		if (n == null) return null;
		ReferenceNode sub = new ReferenceNode(n);
		// These four keywords, compared case-sensitively, stand alone. Any other match must be
		// followed by an AlternativeMatcher child; otherwise a message is pushed and the cursor is
		// rewound to startpos.
		if (sub.GetText() == "SIND" || sub.GetText() == "STRINGEQUAL" || sub.GetText() == "EXACT" || sub.GetText() == "BOPERAND")
		{
			return sub;
		}
		else
		{
			if (sub.TryAddChild(AlternativeMatcher.Parse(rs))) return sub;
			rs.PushContext("Evaluate expression " + sub.GetText().ToUpperInvariant() + " is not allowed. Please find correct instructions in the documentation. ");
			rs.SetPosition(startpos);
			return null;
		}
	}

	public override StyleValue Resolve(EvalContext a)
	{
		if (GetText().ToUpperInvariant() == "BOPERAND")
		{
			return a.styleSheet.EvaluateNothing(a);
		}
		return a.styleSheet.EmptyResult(a);
	}
}
