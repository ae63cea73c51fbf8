/// <summary>
/// Parses one alternative at the cursor, trying a reference via ReferenceParser first and then a
/// plain token. The cursor is rewound before each try, and null is returned when neither matches.
/// Resolving uses the reference child when there is one, and otherwise turns the stored text into a
/// value.
/// </summary>
internal sealed class AlternativeMatcher : TreeNode {
	//--- Constructors ---
	private AlternativeMatcher() {}

	//--- Methods ---
	public static AlternativeMatcher Parse(SourceCursor cursor) {
		int position = cursor.Position();
		cursor.SetPosition(position);
		AlternativeMatcher withChild = new AlternativeMatcher();
		if (withChild.TryAddChild(ReferenceParser.Parse(cursor))) {
			return withChild;
		}
		cursor.SetPosition(position);
		AlternativeMatcher withValue = new AlternativeMatcher();
		if (withValue.TrySetText(TreeNode.ReadToken(cursor))) {
			return withValue;
		}
		cursor.SetPosition(position);
		return null;
	}
	public override StyleValue Resolve(EvalContext context) {
		if (GetChildren().Count == 0) {
			return StyleValue.Create(context, GetText());
		}
		return GetChildren()[0].Resolve(context);
	}
}
