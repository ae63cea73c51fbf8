/// <summary>
/// A formula field node of the field expression tree.
/// </summary>
internal sealed class FormulaField : FieldBase
{
	/// <summary>
	/// Initializes a new instance of the <see cref="T:FormulaField"/> class.
	/// </summary>
	/// <param name="val">The value.</param>
	private FormulaField (string val) : base (val)
	{
	}
	/// <summary>
	/// Parses the specified context.
	/// </summary>
	/// <param name="ctx">The context.</param>
	/// <returns></returns>
	public static FormulaField Parse (TextCursor ctx)
	{
		// Reads a function keyword, then the arguments its kind needs. If they are missing, the
		// cursor is rewound, a checkpoint message is pushed and null is returned.
		var start = ctx.GetPosition ();
		var e = Oneof (ctx, new string[] { ResourceStrings.GetString (-1833378567), ResourceStrings.GetString (-1833378582), ResourceStrings.GetString (-1833378668), ResourceStrings.GetString (-1833378683), ResourceStrings.GetString (-1833378640), ResourceStrings.GetString (-1833378651), ResourceStrings.GetString (-1833378476), ResourceStrings.GetString (-1833378491), ResourceStrings.GetString (-1833378446), ResourceStrings.GetString (-1833378433), ResourceStrings.GetString (-1833378454), ResourceStrings.GetString (-1833378540) });
		if (e == null)
			return null;
		var element = new FormulaField (e);
		if (element.GetValue () == ResourceStrings.GetString (-1833378582))
		{
			if (element.AddChild (AlternativeMatcher.Parse (ctx)) && element.AddChild (AlternativeMatcher.Parse (ctx)))
				return element;
		}
		else if (element.GetValue () == ResourceStrings.GetString (-1833378683))
		{
			if (element.AddChildAllowNull (AlternativeMatcher.Parse (ctx)))
				return element;
		}
		else if (element.GetValue () == ResourceStrings.GetString (-1833378651))
		{
			if (element.AddChild (AlternativeMatcher.Parse (ctx)))
				return element;
		}
		else if (element.GetValue () == ResourceStrings.GetString (-1833378433) || element.GetValue () == ResourceStrings.GetString (-1833378540))
		{
			if (element.AddChild (SwitchParser.Parse (ctx)))
				return element;
		}
		else if (element.GetValue () == ResourceStrings.GetString (-1833378454))
		{
			if (element.AddChild (AlternativeMatcher.Parse (ctx)) && element.AddChild (AlternativeMatcher.Parse (ctx)))
				return element;
		}
		else
			return element;
		ctx.SetPosition (start);
		ctx.PushCheckpoint (ResourceStrings.GetString (-1833378557) + element.GetValue ().ToUpperInvariant () + ResourceStrings.GetString (-1833393002));
		return null;
	}
	/// <summary>
	/// Evaluate
	/// </summary>
	/// <param name="context"></param>
	/// <returns></returns>
	public override StyleValue Evaluate (EvalContext context)
	{
		// The child values are exposed as bookmarks during evaluation and restored afterwards,
		// even if evaluation throws.
		FieldState saved = SaveState (context.State);
		try
		{
			string name = GetValue ().ToUpperInvariant ();
			if (name == ResourceStrings.GetString (-1833378567))
				return context.Engine.EvaluateCount (context);
			if (name == ResourceStrings.GetString (-1833378683))
				return StyleValue.Create (context);
			if (name == ResourceStrings.GetString (-1833378640))
				return context.Engine.EvaluateSum (context);
			if (name == ResourceStrings.GetString (-1833378651))
				return context.Engine.EvaluateNamed (context, GetValue ());
			if (name == ResourceStrings.GetString (-1833378454))
			{
				// Assigns only when at least two arguments are present. The result is always null.
				if (context.State.bookmarks.Count > 1)
					context.Engine.Assign (context.State.bookmarks [0], context.State.bookmarks [1]);
				return StyleValue.CreateNull ();
			}
			return context.Engine.EvaluateDefault (context);
		}
		finally
		{
			RestoreState (context.State, saved);
		}
	}
}
