/*
 * Parses and evaluates one of twelve keyword operations, in the same shape as PathCommand but with
 * argument rules per keyword. A keyword may need two required children, one optional child, one
 * required child, or one child parsed by SwitchParser. Keywords not named in a branch take no
 * argument. Resolve handles five keywords and returns EmptyResult for the rest, including some
 * that parsed arguments.
 */
using System;

sealed class PathOperation : FieldBase
{
	private PathOperation(string value) : base(value)
	{
	}

	public static PathOperation Parse(SourceCursor context)
	{
		int position = context.Position();
		string text = TreeNode.MatchAny(context, new string[]
		{
			StringTable.cin(301764679),
			StringTable.cin(301764656),
			StringTable.cin(301764650),
			StringTable.cin(301764635),
			StringTable.cin(301764622),
			StringTable.cin(301765115),
			StringTable.cin(301765098),
			StringTable.cin(301765083),
			StringTable.cin(301765064),
			StringTable.cin(301765053),
			StringTable.cin(301765040),
			StringTable.cin(301765034)
		});
		if (text == null)
		{
			return null;
		}
		PathOperation operation = new PathOperation(text);
		if (operation.GetText() == StringTable.cin(301764656))
		{
			// The second child is tried only if the first succeeded, by short-circuit evaluation.
			if (operation.TryAddChild(AlternativeMatcher.Parse(context)) && operation.TryAddChild(AlternativeMatcher.Parse(context)))
			{
				return operation;
			}
		}
		else if (operation.GetText() == StringTable.cin(301764635))
		{
			if (operation.TryAddOptionalChild(AlternativeMatcher.Parse(context)))
			{
				return operation;
			}
		}
		else if (operation.GetText() == StringTable.cin(301765115))
		{
			if (operation.TryAddChild(AlternativeMatcher.Parse(context)))
			{
				return operation;
			}
		}
		else if (operation.GetText() == StringTable.cin(301765053) || operation.GetText() == StringTable.cin(301765034))
		{
			if (operation.TryAddChild(SwitchParser.Parse(context)))
			{
				return operation;
			}
		}
		else if (operation.GetText() == StringTable.cin(301765040))
		{
			if (operation.TryAddChild(AlternativeMatcher.Parse(context)) && operation.TryAddChild(AlternativeMatcher.Parse(context)))
			{
				return operation;
			}
		}
		else
		{
			return operation;
		}
		// Unlike PathCommand, this rewinds the cursor before the message is pushed.
		context.SetPosition(position);
		context.PushContext(StringTable.cin(301765017) + operation.GetText().ToUpperInvariant() + StringTable.cin(301787168));
		return null;
	}

	public override StyleValue Resolve(EvalContext context)
	{
		// The saved selector state is put back in the finally block, whichever branch returns.
		FieldState saved = this.CopyWithChildTexts(context.selector);
		try
		{
			string text = this.GetText().ToUpperInvariant();
			if (text == StringTable.cin(301764679))
			{
				return context.styleSheet.EvaluateQuotedList(context);
			}
			if (text == StringTable.cin(301764635))
			{
				return StyleValue.Create(context);
			}
			if (text == StringTable.cin(301764622))
			{
				return context.styleSheet.EvaluateFormattedValue(context);
			}
			if (text == StringTable.cin(301765115))
			{
				// This passes the original-case text, not the upper-cased copy used for the
				// comparison.
				return context.styleSheet.EvaluateNamedValue(context, this.GetText());
			}
			if (text == StringTable.cin(301765040))
			{
				// With zero or one tag names nothing is set, and the null value is still returned.
				if (context.selector.tagNames.Count > 1)
				{
					context.styleSheet.SetValue(context.selector.tagNames[0], context.selector.tagNames[1]);
				}
				return StyleValue.CreateNull();
			}
			return context.styleSheet.EmptyResult(context);
		}
		finally
		{
			this.CopyChildTexts(context.selector, saved);
		}
	}
}
