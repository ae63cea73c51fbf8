/// <summary>
/// Parses one of six fixed keywords, each ending in a space, and resolves it through the style
/// sheet: four keywords pick a date evaluator, while FOB, FUNC and any other text give an empty
/// result.
/// </summary>
sealed class FieldNode : FieldBase
{
	private FieldNode(string keyword) : base(keyword)
	{
	}
	public static FieldNode TryParseField(SourceCursor cursor)
	{
		int start = cursor.Position();
		string keyword = TreeNode.MatchAny(cursor, new string[] {"EMB ", "FDP ", "FOB ", "FUNC ", "LBL ", "LIM "});
		if (keyword == null)
		{
			// On no match the cursor is rewound, so the caller can try another rule from the same
			// place.
			cursor.SetPosition(start);
			return null;
		}
		return new FieldNode(keyword);
	}
	public override StyleValue Resolve(EvalContext context)
	{
		string keyword = GetText().ToUpperInvariant();
		if (keyword == "EMB ")
		{
			return context.styleSheet.EvaluateCreatedDate(context);
		}
		else if (keyword == "FDP ")
		{
			return context.styleSheet.EvaluateDateString(context);
		}
		else if (keyword == "LBL ")
		{
			return context.styleSheet.EvaluateModifiedDate(context);
		}
		else if (keyword == "LIM ")
		{
			return context.styleSheet.EvaluateCurrentDate(context);
		}
		return context.styleSheet.EmptyResult(context);
	}
}
