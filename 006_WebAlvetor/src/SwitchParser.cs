/*
 * Evaluates a binary comparison node taken from a parsed formula. Parse reuses
 * FormulaNode.ParseExpression and keeps its first child only when that child is a SwitchParser;
 * otherwise it rewinds. Resolve evaluates both children and then compares their values according
 * to the operator text held in this node.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using ArrayOfstring = string[];
using ArrayOfint = int[];

sealed class SwitchParser : TreeNode
{
	public SwitchParser()
	{
	}

	public SwitchParser(string text, TreeNode a, TreeNode b) : base(text, a, b)
	{
	}

	public static SwitchParser Parse(SourceCursor a)
	{
		int startpos = a.Position();
		FormulaNode parsed = FormulaNode.ParseExpression(a);
		SwitchParser result = (parsed != null && parsed.GetChildren().Count > 0) ? parsed.GetChildren()[0] as SwitchParser : null;
		if (result != null)
		{
			return result;
		}
		a.SetPosition(startpos);
		return null;
	}

	public override StyleValue Resolve(EvalContext a)
	{
		StyleValue left = GetChildren()[0].Resolve(a);
		// The right child is evaluated only after the left one yields a Value. If either fails, an
		// empty result with its own message is returned.
		if (left.Kind != ResultCode.Value)
		{
			return StyleValue.CreateEmpty(a, ResourceStrings.GetString(-1833391916));
		}
		StyleValue right = GetChildren()[1].Resolve(a);
		if (right.Kind != ResultCode.Value)
		{
			return StyleValue.CreateEmpty(a, ResourceStrings.GetString(-1833391896));
		}
		string text = GetText();
		// The first two operators compare the raw strings, so "2.0" and "2" count as unequal.
		if (text == ResourceStrings.GetString(-1833391937))
		{
			return StyleValue.Create(a, left.Value == right.Value);
		}
		if (text == ResourceStrings.GetString(-1833391961))
		{
			return StyleValue.Create(a, left.Value != right.Value);
		}
		// A '.' in either value switches both sides to double. Otherwise both sides must parse as
		// int; for example, "2" against "10" compares 2 < 10 numerically. A side that does not
		// parse gives an empty result.
		if (left.Value.Contains(".") || right.Value.Contains("."))
		{
			double? num = left.AsDouble();
			double? num2 = right.AsDouble();
			if (num == null || num2 == null)
			{
				return StyleValue.CreateEmpty(a, ResourceStrings.GetString(-1833391954));
			}
			text = GetText();
			if (text == ResourceStrings.GetString(-1833391851))
			{
				return StyleValue.Create(a, num.Value > num2.Value);
			}
			if (text == ResourceStrings.GetString(-1833391843))
			{
				return StyleValue.Create(a, num.Value < num2.Value);
			}
			if (text == ResourceStrings.GetString(-1833391867))
			{
				return StyleValue.Create(a, num.Value >= num2.Value);
			}
			if (text == ResourceStrings.GetString(-1833391860))
			{
				return StyleValue.Create(a, num.Value <= num2.Value);
			}
		}
		else
		{
			int? num3 = left.AsInt();
			int? num4 = right.AsInt();
			if (num3 == null || num4 == null)
			{
				return StyleValue.CreateEmpty(a, ResourceStrings.GetString(-1833391817));
			}
			text = GetText();
			if (text == ResourceStrings.GetString(-1833391851))
			{
				return StyleValue.Create(a, num3.Value > num4.Value);
			}
			if (text == ResourceStrings.GetString(-1833391843))
			{
				return StyleValue.Create(a, num3.Value < num4.Value);
			}
			if (text == ResourceStrings.GetString(-1833391867))
			{
				return StyleValue.Create(a, num3.Value >= num4.Value);
			}
			if (text == ResourceStrings.GetString(-1833391860))
			{
				return StyleValue.Create(a, num3.Value <= num4.Value);
			}
		}
		// Operator text that matches none of the checks falls through to EmptyResult.
		return a.styleSheet.EmptyResult(a);
	}
}
