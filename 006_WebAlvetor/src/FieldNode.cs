using System.Collections.Generic;
using System.Text;

/// <summary>
/// An abstract base class for the nodes of a parsed field expression.
/// </summary>
internal abstract class FieldNode
{
	private List<FieldNode> children;
	private string value;

	//====================================================================
	#region Construction
	/// <summary>
	/// Initializes a new instance of the <see cref="T:FieldNode"/> class.
	/// </summary>
	public FieldNode ()
	{
		children = new List<FieldNode> ();
	}
	/// <summary>
	/// Initializes a new instance of the <see cref="T:FieldNode"/> class.
	/// </summary>
	/// <param name="child">The child.</param>
	public FieldNode (FieldNode child)
	{
		children = new List<FieldNode> ();
		GetChildren ().Add (child);
		SetValue (null);
	}
	/// <summary>
	/// Initializes a new instance of the <see cref="T:FieldNode"/> class.
	/// </summary>
	/// <param name="val">The value.</param>
	public FieldNode (string val)
	{
		children = new List<FieldNode> ();
		SetValue (val);
	}
	/// <summary>
	/// Initializes a new instance of the <see cref="T:FieldNode"/> class.
	/// </summary>
	/// <param name="value">The value.</param>
	/// <param name="child1">The child1.</param>
	/// <param name="child2">The child2.</param>
	public FieldNode (string value, FieldNode child1, FieldNode child2)
	{
		children = new List<FieldNode> ();
		SetValue (value);
		GetChildren ().Add (child1);
		GetChildren ().Add (child2);
	}
	#endregion
	//====================================================================

	//====================================================================
	#region Properties
	/// <summary>
	/// Gets the children.
	/// </summary>
	/// <returns>The children.</returns>
	public List<FieldNode> GetChildren ()
	{
		return children;
	}
	/// <summary>
	/// Gets the value.
	/// </summary>
	/// <returns>The value.</returns>
	public string GetValue ()
	{
		return value;
	}
	/// <summary>
	/// Sets the value.
	/// </summary>
	/// <param name="val">The value.</param>
	public void SetValue (string val)
	{
		value = val;
	}
	#endregion
	//====================================================================

	//====================================================================
	#region Methods
	/// <summary>
	/// ToTreeString
	/// </summary>
	/// <returns></returns>
	public string ToTreeString ()
	{
		return AppendTree (0, new StringBuilder ()).ToString ();
	}
	private StringBuilder AppendTree (int level, StringBuilder str)
	{
		str.Append (new string (' ', 3 * level));
		str.Append (GetType ().Name.Replace (ResourceStrings.GetString (-1833392096), string.Empty));
		if (GetValue () != null)
			str.Append (ResourceStrings.GetString (-1833392083) + GetValue () + ResourceStrings.GetString (-1833349099));
		str.AppendLine ();
		foreach (var child in GetChildren ())
			child.AppendTree (level + 1, str);
		return str;
	}
	/// <summary>
	/// SaveState
	/// </summary>
	/// <param name="locContext"></param>
	/// <returns></returns>
	protected FieldState SaveState (FieldState locContext)
	{
		FieldState lReturn = new FieldState (locContext);
		locContext.bookmarks = new List<string> ();
		foreach (var element in GetChildren ())
			locContext.bookmarks.Add (element.GetValue ());
		return lReturn;
	}
	/// <summary>
	/// RestoreState
	/// </summary>
	/// <param name="context"></param>
	/// <param name="cachedState"></param>
	protected void RestoreState (FieldState context, FieldState cachedState)
	{
		context.bookmarks = cachedState.bookmarks;
	}
	/// <summary>
	/// SkipWhitespace
	/// </summary>
	/// <param name="ctx"></param>
	protected static  void SkipWhitespace (TextCursor ctx)
	{
		// Characters at or below space count as whitespace along with Unicode whitespace. Stops at
		// the end of the source.
		while (ctx.GetPosition () >= 0 && ctx.GetSource ().Length > ctx.GetPosition () && (ctx.GetSource ()[ctx.GetPosition ()] <= ' ' || char.IsWhiteSpace (ctx.GetSource () [ctx.GetPosition ()])))
			ctx.SetPosition (ctx.GetPosition () + 1);
	}
	/// <summary>
	/// PeekChar
	/// </summary>
	/// <param name="ctx"></param>
	/// <returns></returns>
	protected static char PeekChar (TextCursor ctx)
	{
		// Returns '\0' when the position is outside the source, and does not advance.
		if (ctx.GetPosition () < 0 || ctx.GetPosition () >= ctx.GetSource ().Length)
			return '\0';
		return ctx.GetSource () [ctx.GetPosition ()];
	}
	/// <summary>
	/// Oneof
	/// </summary>
	/// <param name="ctx"></param>
	/// <param name="array"></param>
	/// <returns></returns>
	protected static string Oneof (TextCursor ctx, string[] array)
	{
		return Oneof (ctx, array, true);
	}
	/// <summary>
	/// Oneof
	/// </summary>
	/// <param name="ctx"></param>
	/// <param name="array"></param>
	/// <param name="check_literal"></param>
	/// <returns></returns>
	protected static string Oneof (TextCursor ctx, string[] array, bool check_literal)
	{
		int start = ctx.GetPosition ();
		foreach (string item in array)
		{
			if (Match (ctx, item, check_literal))
			{
				// With literal checking, a match followed by a letter is a longer word. The cursor
				// is then rewound and the next candidate tried, so a word does not match a prefix
				// of it.
				if (!check_literal || !IsLetter (ctx))
					return item;
				ctx.SetPosition (start);
			}
		}
		return null;
	}
	/// <summary>
	/// Match
	/// </summary>
	/// <param name="ctx"></param>
	/// <param name="match"></param>
	/// <returns></returns>
	protected static bool Match (TextCursor ctx, string match)
	{
		return Match (ctx, match, false);
	}
	/// <summary>
	/// Match
	/// </summary>
	/// <param name="ctx"></param>
	/// <param name="match"></param>
	/// <param name="check_literal"></param>
	/// <returns></returns>
	protected static bool Match (TextCursor ctx, string match, bool check_literal)
	{
		SkipWhitespace (ctx);
		// Whitespace is skipped even when the match fails, so the cursor can move forward on a
		// false return.
		if (ctx.GetPosition () + match.Length > ctx.GetSource ().Length)
			return false;
		string test = ctx.GetSource ().Substring (ctx.GetPosition (), match.Length);
		var comparison = check_literal ? System.StringComparison.InvariantCultureIgnoreCase : System.StringComparison.InvariantCulture;
		if (!string.Equals (test, match, comparison))
			return false;
		ctx.SetPosition (ctx.GetPosition () + match.Length);
		return true;
	}
	/// <summary>
	/// FindBalancedEnd
	/// </summary>
	/// <param name="ctx"></param>
	/// <param name="first"></param>
	/// <param name="last"></param>
	/// <returns></returns>
	protected static int FindBalancedEnd (TextCursor ctx, char first, char last)
	{
		SkipWhitespace (ctx);
		int count = 0;
		int length = 0;
		bool inString = false;
		// A backslash skips the next character. Brackets inside double quotes are ignored. Returns
		// the length through the bracket that brings the count back to zero, or 0 if none does.
		for (int x = ctx.GetPosition (); x < ctx.GetSource ().Length; x++)
			if (ctx.GetSource () [x] == '\\')
				x++;
			else if (ctx.GetSource () [x] == '"')
				inString = !inString;
			else if (!inString)
			{
				if (ctx.GetSource ()[x] == first)
					count++;
				else if (ctx.GetSource ()[x] == last)
					count--;
				// This is checked after every character outside quotes, so the scan must start on
				// the opening character, or it stops at once with length 1.
				if (count == 0)
				{
					length = x - ctx.GetPosition () + 1;
					break;
				}
			}
		return length;
	}
	/// <summary>
	/// IsValidChar
	/// </summary>
	/// <param name="ctx"></param>
	/// <returns></returns>
	protected static bool IsValidChar (TextCursor ctx)
	{
		if (ctx.GetPosition () < 0 || ctx.GetPosition () >= ctx.GetSource ().Length)
			return false;
		char c = ctx.GetSource () [ctx.GetPosition ()];
		// Accepts the character ranges allowed in XML. The test above 0x10000 can never hold for a
		// single char.
		if (c >= 0x20 && c <= 0xd7ff)
			return true;
		if (c < 0x20)
		{
			if (c == '\t' || c == '\r' || c == '\n')
				return true;
			return false;
		}
		if (c >= 0xe000 && c <= 0xfffd)
			return true;
		if (c >= 0x10000 && c <= 0x10ffff)
			return true;
		return false;
	}
	/// <summary>
	/// IsLetter
	/// </summary>
	/// <param name="ctx"></param>
	/// <returns></returns>
	protected static bool IsLetter (TextCursor ctx)
	{
		if (ctx.GetPosition () < 0 || ctx.GetPosition () >= ctx.GetSource ().Length)
			return false;
		char c = ctx.GetSource () [ctx.GetPosition ()];
		return (c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z');
	}
	/// <summary>
	/// IsDigitAt
	/// </summary>
	/// <param name="ctx"></param>
	/// <returns></returns>
	protected static bool IsDigitAt (TextCursor ctx)
	{
		if (ctx.GetPosition () < 0 || ctx.GetPosition () >= ctx.GetSource ().Length)
			return false;
		return char.IsDigit (ctx.GetSource () [ctx.GetPosition ()]);
	}
	/// <summary>
	/// ReadQuoted
	/// </summary>
	/// <param name="ctx"></param>
	/// <returns></returns>
	protected static string ReadQuoted (TextCursor ctx)
	{
		SkipWhitespace (ctx);
		if (ctx.GetPosition () < 0 || ctx.GetPosition () >= ctx.GetSource ().Length)
			return null;
		char delim = ctx.GetSource () [ctx.GetPosition ()];
		if (delim == '\\')
			return null;
		// Quoted text ends at the matching quote. Unquoted text ends at whitespace. Inside, only
		// escaped quotes and backslashes are kept, and other escaped characters are dropped.
		bool delimited = (delim == '\"' || delim == '\'');
		if (delimited)
			ctx.SetPosition (ctx.GetPosition () + 1);
		var sb = new StringBuilder ();
		while (IsValidChar (ctx))
		{
			if (delimited && ctx.GetSource () [ctx.GetPosition ()] == delim)
			{
				ctx.SetPosition (ctx.GetPosition () + 1);
				break;
			}
			else if (!delimited && char.IsWhiteSpace (ctx.GetSource () [ctx.GetPosition ()]))
				break;
			else if (ctx.GetSource () [ctx.GetPosition ()] == '\\' && ctx.GetPosition () + 1 < ctx.GetSource ().Length)
			{
				ctx.SetPosition (ctx.GetPosition () + 1);
				var next = ctx.GetSource () [ctx.GetPosition ()];
				if (next == '\"' || next == '\\' || next == delim)
				{
					sb.Append (ctx.GetSource () [ctx.GetPosition ()]);
					ctx.SetPosition (ctx.GetPosition () + 1);
				}
			}
			else
			{
				sb.Append (ctx.GetSource () [ctx.GetPosition ()]);
				ctx.SetPosition (ctx.GetPosition () + 1);
			}
		}
		return sb.ToString ();
	}
	/// <summary>
	/// ReadLetters
	/// </summary>
	/// <param name="ctx"></param>
	/// <returns></returns>
	protected static string ReadLetters (TextCursor ctx)
	{
		SkipWhitespace (ctx);
		if (!IsLetter (ctx))
			return null;
		var sb = new StringBuilder ();
		while (IsLetter (ctx))
		{
			sb.Append (ctx.GetSource () [ctx.GetPosition ()]);
			ctx.SetPosition (ctx.GetPosition () + 1);
		}
		return sb.ToString ();
	}
	/// <summary>
	/// ReadNumber
	/// </summary>
	/// <param name="ctx"></param>
	/// <returns></returns>
	public static string ReadNumber (TextCursor ctx)
	{
		// Reads digits with at most one decimal point, so "12.5" and ".5" are read but not signs
		// or exponents. Returns null when nothing was read.
		SkipWhitespace (ctx);
		if (ctx.GetPosition () < 0 || ctx.GetPosition () >= ctx.GetSource ().Length)
			return null;
		int start = ctx.GetPosition ();
		while (IsDigitAt (ctx))
			ctx.SetPosition (ctx.GetPosition () + 1);
		if (ctx.GetPosition () < ctx.GetSource ().Length && ctx.GetSource () [ctx.GetPosition ()] == '.')
			ctx.SetPosition (ctx.GetPosition () + 1);
		while (IsDigitAt (ctx))
			ctx.SetPosition (ctx.GetPosition () + 1);
		if (ctx.GetPosition () == start)
			return null;
		return ctx.GetSource ().Substring (start, ctx.GetPosition () - start);
	}
	/// <summary>
	/// IsInsideQuotes
	/// </summary>
	/// <param name="data"></param>
	/// <param name="end"></param>
	/// <returns></returns>
	public static bool IsInsideQuotes (string data, int end)
	{
		bool quoted = false;
		// Counts unescaped double quotes before end. An odd count means end falls inside a quoted
		// string.
		for (int x = 0; x < end; x++)
			switch (data[x])
			{
				case '\"':
					quoted = !quoted;
					break;
				case '\\':
					if (x < data.Length - 1 && data [x + 1] == '\"')
						x++;
					break;
			}
		return quoted;
	}
	/// <summary>
	/// AddChild
	/// </summary>
	/// <param name="child"></param>
	/// <returns></returns>
	protected bool AddChild (FieldNode child)
	{
		if (child == null)
			return false;
		GetChildren ().Add (child);
		return true;
	}
	/// <summary>
	/// AddChildAllowNull
	/// </summary>
	/// <param name="child"></param>
	/// <returns></returns>
	protected bool AddChildAllowNull (FieldNode child)
	{
		// A missing optional argument still counts as success.
		if (child == null)
			return true;
		GetChildren ().Add (child);
		return true;
	}
	/// <summary>
	/// SetValueIfNotNull
	/// </summary>
	/// <param name="value"></param>
	/// <returns></returns>
	protected bool SetValueIfNotNull (string value)
	{
		if (value == null)
			return false;
		SetValue (value);
		return true;
	}
	/// <summary>
	/// Evaluate
	/// </summary>
	/// <param name="context"></param>
	/// <returns></returns>
	public virtual StyleValue Evaluate (EvalContext context)
	{
		return StyleValue.CreateAuto ();
	}
	#endregion
	//====================================================================
}
