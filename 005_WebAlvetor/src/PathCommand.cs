/*
 * Parses and evaluates one of six keyword commands. Parse tries the keywords at the cursor and
 * reads any argument the keyword needs. On failure it records a message and rewinds the cursor so
 * another parser can try. Resolve picks a result by the upper-cased text while the child texts are
 * swapped into the selector.
 */
using System;

sealed class PathCommand : FieldBase
{
	private PathCommand(string value) : base(value)
	{
	}

	public static PathCommand Parse(SourceCursor context)
	{
		int position = context.Position();
		string text = TreeNode.MatchAny(context, new string[]
		{
			StringTable.cin(301764975),
			StringTable.cin(301764893),
			StringTable.cin(301788510),
			StringTable.cin(301764886),
			StringTable.cin(301764868),
			StringTable.cin(301766385)
		});
		if (text == null)
		{
			return null;
		}
		PathCommand command = new PathCommand(text);
		// These four keywords take no argument and succeed at once.
		if (command.GetText() == StringTable.cin(301764893) || command.GetText() == StringTable.cin(301788510) || command.GetText() == StringTable.cin(301764886) || command.GetText() == StringTable.cin(301764868))
		{
			return command;
		}
		if (command.GetText() == StringTable.cin(301764975))
		{
			if (command.TryAddOptionalChild(AlternativeMatcher.Parse(context)))
			{
				return command;
			}
		}
		else if (command.GetText() == StringTable.cin(301766385) && command.TrySetText(TreeNode.ReadToken(context)) && command.TryAddOptionalChild(AlternativeMatcher.Parse(context)))
		{
			// Here the stored text has become the token read after the keyword, not the keyword
			// itself, and that token is what Resolve later compares.
			return command;
		}
		context.PushContext(StringTable.cin(301766379) + command.GetText().ToUpperInvariant() + StringTable.cin(301787168));
		context.SetPosition(position);
		return null;
	}

	public override StyleValue Resolve(EvalContext context)
	{
		// The finally block restores the selector's child texts even if evaluation throws.
		FieldState saved = this.CopyWithChildTexts(context.selector);
		try
		{
			string text = this.GetText().ToUpperInvariant();
			if (!(text == StringTable.cin(301764975)))
			{
				if (!(text == StringTable.cin(301764893)))
				{
					if (!(text == StringTable.cin(301764886)))
					{
						return context.styleSheet.EmptyResult(context);
					}
					return StyleValue.Create(context, context.reflowState.sectionState.rowCount);
				}
				return context.styleSheet.RegisterRefresh(context);
			}
			return context.styleSheet.Fields.CreateNumbered(context);
		}
		finally
		{
			this.CopyChildTexts(context.selector, saved);
		}
	}
}
