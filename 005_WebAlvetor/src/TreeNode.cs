using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

/// <summary>
/// A parser's representation of a keyword with or without a value. This matches this:
/// 
/// keyword ('=' | ':') (value | '"' + value + '"')...
/// 
/// A keyword may have zero or multiple values
/// </summary>
internal abstract class TreeNode
{
	// As the keyword is parsed, values are extracted
	private List<TreeNode> values;
	// ... and the keyword itself
	private string keyword;
	/// <summary> Default constructor</summary>
	public TreeNode()
	{
		// The list is created before anything else so GetChildren never returns null; the keyword
		// stays null until set.
		SetValues(new List<TreeNode>());
	}
	/// <summary> Constructor for a TreeNode with a single value and no keyword</summary>
	/// <param name="value">The value</param>
	public TreeNode(TreeNode value)
	{
		SetValues(new List<TreeNode>());
		GetChildren().Add(value);
		// A value-only node carries a null keyword, which Format uses to skip the quoted text.
		SetText(null);
	}
	/// <summary> Constructor for a TreeNode with a keyword and no values</summary>
	/// <param name="keyword">The keyword</param>
	public TreeNode(string keyword)
	{
		SetValues(new List<TreeNode>());
		SetText(keyword);
	}

	/// <summary> Constructor for simple TreeNode (keyword and two values)</summary>
	/// <param name="keyword">The keyword</param>
	/// <param name="first">The first value</param>
	/// <param name="second">The second value</param>
	public TreeNode(string keyword, TreeNode first, TreeNode second)
	{
		SetValues(new List<TreeNode>());
		SetText(keyword);
		GetChildren().Add(first);
		GetChildren().Add(second);
	}
	/// <summary> The values</summary>
	/// <returns> The list of TreeNodes
	/// </returns>
	public List<TreeNode> GetChildren()
	{
		return values;
	}
	private void SetValues(List<TreeNode> newValues)
	{
		this.values = newValues;
	}
	/// <summary> The keyword</summary>
	/// <returns> The keyword
	/// </returns>
	public string GetText()
	{
		return keyword;
	}
	/// <summary> The keyword</summary>
	/// <param name="newKeyword">The keyword
	/// </param>
	public void SetText(string newKeyword)
	{
		this.keyword = newKeyword;
	}
	/// <summary>
	/// A debug aid - formats the hierarchy to a string
	/// </summary>
	public string ToTreeString()
	{
		return this.Format(0, new StringBuilder()).ToString();
	}
	/// <summary>
	/// A debug aid - formats the hierarchy to a string buffer as an indented hierarchy structure
	/// </summary>
	private StringBuilder Format(int level, StringBuilder buffer)
	{
		buffer.Append(new String(' ', level * 3));
		// The type name is shortened by removing "+KeywordValue" so nested parser classes print
		// compactly.
		buffer.Append(GetType().Name.Replace("+KeywordValue", String.Empty));
		if (GetText() != null)
		{
			buffer.Append("(\"" + GetText() + "\")");
		}
		buffer.AppendLine();
		foreach (TreeNode child in GetChildren())
		{
			child.Format(level + 1, buffer);
		}
		return buffer;
	}
	/// <summary>
	/// Returns a copy of the given list, then refills the given list with the texts of the children
	/// </summary>
	protected FieldState CopyWithChildTexts(FieldState names)
	{
		// The copy is taken before the list is replaced, so the caller keeps the old names while
		// the given list gets the child texts.
		FieldState copy = new FieldState(names);
		// A fresh list is assigned rather than clearing the old one, so the returned copy is not
		// emptied if it shares that list.
		names.tagNames = new List<string>();
		foreach (TreeNode child in GetChildren())
		{
			names.tagNames.Add(child.GetText());
		}
		return copy;
	}
	/// <summary>
	/// Gives the target the names of the source
	/// </summary>
	protected void CopyChildTexts(FieldState target, FieldState source)
	{
		// The list is shared, not copied, so later changes through either object show in both.
		target.tagNames = source.tagNames;
	}
	/// <summary>
	/// Moves the current position past any whitespace or control characters
	/// </summary>
	protected static void SkipWhitespace(SourceCursor state)
	{
		// Anything at or below space counts as whitespace, which also skips control characters
		// such as tab and NUL.
		while (state.Position() >= 0 && state.Position() < state.Source().Length && (state.Source()[state.Position()] <= ' ' || Char.IsWhiteSpace(state.Source()[state.Position()])))
		{
			state.SetPosition(state.Position() + 1);
		}
	}
	/// <summary>
	/// Returns the character at the current position, or '\0' if there is none
	/// </summary>
	protected static char PeekChar(SourceCursor state)
	{
		if (state.Position() < 0 || state.Position() >= state.Source().Length)
		{
			return '\0';
		}
		return state.Source()[state.Position()];
	}
	/// <summary>
	/// Tests a string at the current location. Will consume any whitespace, it matches, will
	/// consume the string. If case insensitive, the returned string will be that found in the
	/// stream
	/// </summary>
	protected static string MatchAny(SourceCursor state, string[] tests)
	{
		return MatchAny(state, tests, true);
	}

	/// <summary>
	/// Tests a string at the current location. Will consume any whitespace, it matches, will
	/// consume the string. If case insensitive, a match followed by a letter is rejected
	/// </summary>
	protected static string MatchAny(SourceCursor state, string[] tests, bool ignoreCase)
	{
		int preTest = state.Position();
		foreach (string test in tests)
		{
			if (Match(state, test, ignoreCase))
			{
				// With case folding, a match followed by a letter is a prefix of a longer word,
				// e.g. "in" against "inline", and is rejected.
				if (!ignoreCase || !IsAsciiLetter(state))
				{
					return test;
				}
				// The position is rewound so the next candidate is tested from the same place;
				// skipped whitespace is consumed again by Match.
				state.SetPosition(preTest);
			}
		}
		return null;
	}
	/// <summary> Tests a string at the current location. Will consume any whitespace, it matches, will
	/// consume the string</summary>
	protected static bool Match(SourceCursor state, string test)
	{
		return Match(state, test, false);
	}
	/// <summary> Tests a string at the current location. Will consume any whitespace, it matches, will
	/// consume the string</summary>
	protected static bool Match(SourceCursor state, string test, bool ignoreCase)
	{
		SkipWhitespace(state);

		// This check keeps Substring from running past the end of the source.
		if (state.Position() + test.Length > state.Source().Length)
		{
			return false;
		}

		// Whitespace is consumed before the comparison, so a failed match still leaves the cursor
		// past it.
		string local = state.Source().Substring(state.Position(), test.Length);
		StringComparison comparison = ignoreCase ? StringComparison.InvariantCultureIgnoreCase : StringComparison.InvariantCulture;
		if (!String.Equals(local, test, comparison))
		{
			return false;
		}
		state.SetPosition(state.Position() + test.Length);

		return true;
	}
	/// <summary>
	/// Searches for the next matching pair of character starting at the current position.
	/// </summary>
	/// <param name="open">The character that starts a scope</param>
	/// <param name="close">The character that ends a scope</param>
	/// <returns>The distance between the current position and the end of the nesting scope</returns>
	protected static int ScanBalanced(SourceCursor state, char open, char close)
	{
		SkipWhitespace(state);

		int nested = 0;
		int counted = 0;
		bool inquote = false;

		for (int index = state.Position(); index < state.Source().Length; index++)
		{
			// Avoid escaped characters
			if (state.Source()[index] == '\\')
			{
				// The character after a backslash is skipped, so an escaped quote or bracket
				// neither toggles quoting nor changes the depth.
				index++;
			}
			else
			{
				// Strings can contain anything
				if (state.Source()[index] == '"')
				{
					inquote = !inquote;
				}
				else
				{

					if (!inquote)
					{
						if (state.Source()[index] == open)
						{
							nested++;
						}
						else
						{
							if (state.Source()[index] == close)
							{
								nested--;
							}
						}
						// Depth is tested after every unquoted character, so a first character
						// that is not the open character stops the scan with a count of 1.
						if (nested == 0)
						{
							// The count includes both brackets: for "(a)" starting at the '(' this
							// gives 3.
							counted = (index - state.Position()) + 1;
							break;
						}
					}
				}
			}
		}
		// Zero means no balanced scope was found before the end of the source.
		return counted;
	}
	/// <summary>
	/// Tests if the character at the current position is a legal XML character
	/// http://www.w3.org/TR/REC-xml/#charsets
	/// </summary>
	protected static bool IsTextChar(SourceCursor state)
	{
		if (state.Position() < 0 || state.Position() >= state.Source().Length)
		{
			return false;
		}
		char test = state.Source()[state.Position()];
		if (test >= 0x20 && test <= 0xd7ff)
		{
			return true;
		}
		if (test < 0x20)
		{
			return
				test == 0x9 ||
				test == 0xA ||
				test == 0xD;
		}
		if (test >= 0xe000 && test <= 0xfffd)
		{
			return true;
		}
		// A C# char is a single UTF-16 unit and never exceeds 0xFFFF, so this range never matches;
		// surrogate halves fall through to false.
		if (test >= 0x10000 && test <= 0x10ffff)
		{
			return true;
		}
		return false;
	}

	protected static bool IsAsciiLetter(SourceCursor state)
	{
		if (state.Position() < 0 || state.Position() >= state.Source().Length)
		{
			return false;
		}
		return
			state.Source()[state.Position()] >= 'a' && state.Source()[state.Position()] <= 'z'
				||
				state.Source()[state.Position()] >= 'A' && state.Source()[state.Position()] <= 'Z';
	}

	protected static bool IsDigitAt(SourceCursor state)
	{
		if (state.Position() < 0 || state.Position() >= state.Source().Length)
		{
			return false;
		}
		return Char.IsDigit(state.Source()[state.Position()]);
	}

	protected static string ReadToken(SourceCursor state)
	{
		SkipWhitespace(state);
		if (state.Position() < 0 || state.Position() >= state.Source().Length)
		{
			return null;
		}
		char testFirst = state.Source()[state.Position()];
		// Strings may not start with a backslash
		if (testFirst == '\\')
		{
			// A leading backslash makes the token unreadable, which the caller sees as null, the
			// same as end of input.
			return null;
		}
		// Strings may be quoted with either " or '
		bool quote = testFirst == '\x22' || testFirst == '\x27';
		if (quote)
		{
			state.SetPosition(state.Position() + 1);
		}
		StringBuilder value = new StringBuilder();
		while (IsTextChar(state))
		{
			// A closing quote of the same kind as the opening one ends the token and is consumed,
			// not appended.
			if (quote && (state.Source())[state.Position()] == testFirst)
			{
				state.SetPosition(state.Position() + 1);
				break;
			}
			else
			{
				// Whitespace cannot appear in an unquoted string
				if (!quote && Char.IsWhiteSpace(state.Source()[state.Position()]))
				{
					break;
				}
				else
				{
					// Slashes are only allowed to escape quotes or double slashes

					if (
							((state.Source())[state.Position()] == '\\')
							&&
							(state.Position() + 1 < state.Source().Length)
						)
					{
						// An escaped double quote, backslash or opening character (the opening quote
						// of a quoted token) is kept; for any other character only the backslash is
						// dropped, and the character is read on the next pass.
						state.SetPosition(state.Position() + 1);
						char escape = (state.Source())[state.Position()];
						if (
							escape == '\x22'
							||
							escape == '\\'
							||
							escape == testFirst)
						{
							value.Append((state.Source())[state.Position()]);
							state.SetPosition(state.Position() + 1);
						}
					}
					else
					{
						value.Append((state.Source())[state.Position()]);
						state.SetPosition(state.Position() + 1);
					}
				}
			}
		}
		// An unterminated quoted token ends at the first character IsTextChar rejects, or at the
		// end of the source.
		return value.ToString();
	}

	protected static string ReadLetters(SourceCursor state)
	{
		SkipWhitespace(state);
		if (!IsAsciiLetter(state))
		{
			return null;
		}
		StringBuilder value = new StringBuilder();
		while (IsAsciiLetter(state))
		{
			value.Append(state.Source()[state.Position()]);
			state.SetPosition(state.Position() + 1);
		}
		return value.ToString();
	}

	// Parses away anything that matches the pattern [0-9]*.?[0-9]*
	public static string ReadNumber(SourceCursor state)
	{
		SkipWhitespace(state);
		if (state.Position() < 0 || state.Position() >= state.Source().Length)
		{
			return null;
		}
		int origin = state.Position();

		while (state.Position() < state.Source().Length)
		{
			if (!Char.IsDigit(state.Source()[state.Position()]))
			{
				break;
			}
			state.SetPosition(state.Position() + 1);
		}

		// At most one decimal point is consumed, so "1.2.3" yields "1.2".
		if (state.Position() < state.Source().Length && state.Source()[state.Position()] == '.')
		{
			state.SetPosition(state.Position() + 1);
		}

		while (state.Position() < state.Source().Length)
		{
			if (!Char.IsDigit(state.Source()[state.Position()]))
			{
				break;
			}
			state.SetPosition(state.Position() + 1);
		}

		// A lone "." passes this check and is returned as a number, since the position moved past
		// it.
		if (state.Position() == origin)
		{
			return null;
		}

		return state.Source().Substring(origin, state.Position() - origin);
	}
	/// <summary>
	/// Evaluates whether a particular location in the string is within a string literal
	/// </summary>
	public static bool IsInsideQuotes(string src, int index)
	{
		bool inquot = false;
		for (int i = 0; i < index; i++)
		{
			switch (src[i])
			{
				case '\x22':
					inquot = !inquot;
					break;
				case '\\':
					// Only an escaped double quote is skipped; a backslash before anything else is
					// ignored.
					if (i < src.Length - 1 && src[i + 1] == '\x22')
					{
						i++;
					}
					break;
			}
		}
		return inquot;
	}

	/// <summary>
	/// If the child is not null, adds it to the values and returns true. Otherwise, does
	/// nothing and returns false
	/// </summary>
	protected bool TryAddChild(TreeNode test)
	{
		if (test == null)
		{
			return false;
		}
		GetChildren().Add(test);
		return true;
	}

	protected bool TryAddOptionalChild(TreeNode test)
	{
		if (test == null)
		{
			// The result is always true: an optional child that is missing is not a failure.
			return true;
		}
		GetChildren().Add(test);
		return true;
	}
	/// <summary>
	/// Gives this element a keyword if the given one is not null
	/// </summary>
	protected bool TrySetText(string defkey)
	{
		if (defkey == null)
		{
			return false;
		}
		SetText(defkey);
		return true;
	}

	/// <summary>
	/// Generic resolve method; by default gives an empty result
	/// </summary>
	public virtual StyleValue Resolve(EvalContext context)
	{
		return StyleValue.CreateAuto();
	}

}
