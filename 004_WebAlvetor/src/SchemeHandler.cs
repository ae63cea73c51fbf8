/*
 * Parses one of three keywords at the cursor and evaluates it later. One keyword must be followed
 * by a formula child, one must be followed by an alternative child, and one stands alone. When the
 * required child fails to parse, Create2 pushes a message naming the upper-cased keyword, rewinds
 * the cursor and returns null.
 */
using System;

internal sealed class SchemeHandler : FieldBase
{
	private SchemeHandler(string name) : base(name)
	{
	}

	public static SchemeHandler Create2(SourceCursor cursor)
	{
		int position = cursor.Position();
		string name = TreeNode.MatchAny(cursor, new string[]
		{
			StringTable.dtg(-1932936263)
		}, false);
		if (name == null)
		{
			name = TreeNode.MatchAny(cursor, new string[]
			{
				StringTable.dtg(-1932937714),
				StringTable.dtg(-1932937680)
			});
		}
		if (name == null)
		{
			return null;
		}
		SchemeHandler handler = new SchemeHandler(name);
		if (handler.GetText() == StringTable.dtg(-1932936263) && handler.TryAddChild(FormulaNode.Parse(cursor)))
		{
			return handler;
		}
		if (handler.GetText() == StringTable.dtg(-1932937714))
		{
			return handler;
		}
		if (handler.GetText() == StringTable.dtg(-1932937680) && handler.TryAddChild(AlternativeMatcher.Parse(cursor)))
		{
			return handler;
		}
		cursor.PushContext(StringTable.dtg(-1932937693) + handler.GetText().ToUpperInvariant() + StringTable.dtg(-1932937328));
		cursor.SetPosition(position);
		return null;
	}

	public override StyleValue Resolve(EvalContext context)
	{
		// Child texts are saved and restored in finally, even when evaluation throws; only the
		// formula keyword resolves through its child.
		FieldState saved = this.CopyWithChildTexts(context.selector);
		try
		{
			if (this.GetText().ToUpperInvariant() == StringTable.dtg(-1932936263))
			{
				return ((FormulaNode)this.GetChildren()[0]).Resolve(context);
			}
			return context.styleSheet.EmptyResult(context);
		}
		finally
		{
			this.CopyChildTexts(context.selector, saved);
		}
	}
}
