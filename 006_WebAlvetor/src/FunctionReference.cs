/*
 * Reads a run of letters at the cursor as a field name, rewinding the cursor and returning null
 * when there are none. Resolving upper-cases the name with the invariant culture and compares it
 * with three resource strings to build the matching field value. Any other name yields the style
 * sheet's empty result for the original text.
 */
using System;

internal sealed class FunctionReference : FieldBase {
	//--- Constructors ---
	private FunctionReference(string name) : base(name) {}

	//--- Methods ---
	public static FunctionReference Create(SourceCursor cursor) {
		int position = cursor.Position();
		string name = TreeNode.ReadLetters(cursor);
		if (name == null) {
			cursor.SetPosition(position);
			return null;
		}
		return new FunctionReference(name);
	}
	public override StyleValue Resolve(EvalContext context) {
		string name = GetText().ToUpperInvariant();
		if (name == ResourceStrings.GetString(-1833378306)) {
			return context.styleSheet.Fields.CreateSymbol(context);
		}
		if (name == ResourceStrings.GetString(-1833378337)) {
			return context.styleSheet.Fields.CreateLowerAlpha(context);
		}
		if (name == ResourceStrings.GetString(-1833378324)) {
			return context.styleSheet.Fields.CreatePlain(context);
		}
		return context.styleSheet.EmptyResultFor(GetText());
	}
}
