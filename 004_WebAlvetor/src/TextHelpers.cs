/// <summary>
/// Provides static string helpers. The scanning methods share a cursor passed by ref: each advances
/// pos past what it matched and leaves it on the first character it did not take, so calls can be
/// chained over one string. The rest split, join and trim strings.
/// </summary>
static class TextHelpers
{
	/// <summary>
	/// Blank means null, empty, or made only of the plain space ' '; a tab or a no-break space
	/// makes the text non-blank.
	/// </summary>
	public static bool IsBlank( string text )
	{
		if ( string.IsNullOrEmpty( text ) )
			return true;

		foreach ( char c in text )
		{
			if ( c != ' ' )
				return false;
		}

		return true;
	}

	/// <summary>
	/// Uses the wider IsWhitespaceChar set, so no-break and zero-width spaces count as whitespace,
	/// but tabs and newlines do not.
	/// </summary>
	public static bool IsWhitespaceOnly( string text )
	{
		if ( string.IsNullOrEmpty( text ) )
			return true;

		foreach ( char c in text )
		{
			if ( !IsWhitespaceChar( c ) )
				return false;
		}

		return true;
	}

	/// <summary>
	/// Accepts space, no-break space, en space, em space, punctuation space, ideographic space and
	/// zero-width space. This set differs from char.IsWhiteSpace, which the Skip methods use.
	/// </summary>
	public static bool IsWhitespaceChar( char ch )
	{
	 return ch == ' ' || ch == '\u00a0' || ch == '\u2002' || ch == '\u2003' || ch == '\u2008' || ch == '\u3000' || ch == '\u200B';
	}

	/// <summary>
	/// Leaves pos on the first character the predicate rejects, or at text.Length.
	/// </summary>
	public static void SkipWhile( string text, ref int pos, System.Predicate<char> predicate )
	{
		while ( pos < text.Length )
		{
			if ( !predicate( text[ pos ] ) )
				break;

			pos++;
		}
	}

	public static void SkipWhitespace( string text, ref int pos )
	{
		while ( pos < text.Length )
		{
			if ( !char.IsWhiteSpace( text[ pos ] ) )
				break;

			pos++;
		}
	}

	/// <summary>
	/// Skips characters that are whitespace or that satisfy predicate.
	/// </summary>
	public static void SkipWhitespace( string text, ref int pos, System.Predicate<char> predicate )
	{
		while ( pos < text.Length )
		{
			if ( !char.IsWhiteSpace( text[ pos ] ) && !predicate( text[ pos ] ) )
				break;

			pos++;
		}
	}

	/// <summary>
	/// Moves past ch only when it is the character at pos.
	/// </summary>
	public static bool TryConsume( string text, ref int pos, char ch )
	{
		if ( pos < text.Length && text[ pos ] == ch )
		{
			pos++;
			return true;
		}

		return false;
	}

	public static string ReadToken( string text, ref int pos )
	{
		return ReadToken( text, ref pos, ch => char.IsWhiteSpace( ch ) );
	}

	/// <summary>
	/// Reads letters only: abc123 gives abc and leaves pos on the 1.
	/// </summary>
	public static string ReadWord( string text, ref int pos )
	{
		return ReadToken( text, ref pos, ch => !char.IsLetter( ch ) );
	}

	/// <summary>
	/// Returns null once pos is at or past the end. Otherwise it returns the text up to the first
	/// isEnd character, which is not consumed, so the result can be empty. Example: ReadToken on ab
	/// cd from 0 gives ab and leaves pos at 2.
	/// </summary>
	public static string ReadToken( string text, ref int pos, System.Predicate<char> isEnd )
	{
		if ( pos >= text.Length )
			return null;

		int start = pos;
		while ( pos < text.Length )
		{
			if ( isEnd( text[ pos ] ) )
				break;

			pos++;
		}

		if ( pos < text.Length )
			return text.Substring( start, pos - start );
		else
			return text.Substring( start );
	}

	/// <summary>
	/// Reads an optional sign, digits, an optional '.', then more digits, and parses them with the
	/// invariant culture. Exponents are not read, so 1e5 gives 1 with pos on the e. Returns null
	/// only when nothing was consumed; a lone sign or '.' is consumed, and then Double.Parse throws
	/// FormatException.
	/// </summary>
	public static double? ParseDouble( string text, ref int pos )
	{
		if ( pos >= text.Length )
			return null;

		int start = pos;

		if ( text[ pos ] == '+' || text[ pos ] == '-' )
			pos++;

		while ( pos < text.Length )
		{
			if ( !char.IsDigit( text[ pos ] ) )
				break;

			pos++;
		}

		if ( pos < text.Length && text[ pos ] == '.' )
			pos++;

		while ( pos < text.Length )
		{
			if ( !char.IsDigit( text[ pos ] ) )
				break;

			pos++;
		}

		if ( start == pos )
			return null;

		return System.Double.Parse( pos < text.Length ? text.Substring( start, pos - start ) : text.Substring( start ), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture );
	}

	/// <summary>
	/// Reads a sign and digits only. Values outside the Int32 range make Int32.Parse throw
	/// OverflowException, and a lone sign throws FormatException.
	/// </summary>
	public static int? ParseInt( string text, ref int pos )
	{
		if ( pos >= text.Length )
			return null;

		int start = pos;

		if ( text[ pos ] == '+' || text[ pos ] == '-' )
			pos++;

		while ( pos < text.Length )
		{
			if ( !char.IsDigit( text[ pos ] ) )
				break;

			pos++;
		}

		if ( start == pos )
			return null;

		return System.Int32.Parse( pos < text.Length ? text.Substring( start, pos - start ) : text.Substring( start ), System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture );
	}

	/// <summary>
	/// Returns null when index is at or past the end.
	/// </summary>
	public static char? CharAt( string text, int index )
	{
		if ( index < text.Length )
			return text[ index ];

		return null;
	}

	/// <summary>
	/// pos is left unchanged when no match is found.
	/// </summary>
	public static bool FindNext( string text, char[] chars, ref int pos )
	{
		int index = text.IndexOfAny( chars, pos );
		if ( index < 0 )
			return false;
		pos = index;
		return true;
	}

	public static bool FindNext( string text, string value, ref int pos )
	{
		int index = text.IndexOf( value, pos );
		if ( index < 0 )
			return false;
		pos = index;
		return true;
	}

	/// <summary>
	/// Unlike FindNext, moves pos past the match rather than onto it.
	/// </summary>
	public static bool FindNextAfter( string text, string value, ref int pos )
	{
		int index = text.IndexOf( value, pos );
		if ( index < 0 )
			return false;
		pos = index + value.Length;
		return true;
	}

	/// <summary>
	/// end is exclusive: Slice of hello from 1 to 3 gives el.
	/// </summary>
	public static string Slice( string text, int start, int end )
	{
		return text.Substring( start, end - start );
	}

	/// <summary>
	/// Each delimiter becomes its own entry and empty pieces are kept: a,b, split on a comma gives
	/// a, the comma, b, the comma, and an empty string. An empty delimiter is rejected because
	/// IndexOf would keep finding it at start without advancing.
	/// </summary>
	public static System.Collections.Generic.List<string> SplitKeepingDelimiters( System.Collections.Generic.List<string> parts, string delimiter )
	{
		if ( string.IsNullOrEmpty( delimiter ) )
			throw new System.ArgumentException();

		System.Collections.Generic.List<string> result = new System.Collections.Generic.List<string>();
		foreach ( string part in parts )
		{
			int start = 0;
			while ( true )
			{
				int index = part.IndexOf( delimiter, start );
				if ( index < 0 )
				{
					result.Add( part.Substring( start ) );
					break;
				}
				else
				{
					result.Add( part.Substring( start, index - start ) );
					result.Add( delimiter );
					start = index + delimiter.Length;
				}
			}
		}

		return result;
	}

	/// <summary>
	/// Keeps each open-to-close span whole, markers included, with the text between spans as
	/// separate entries; text after the last complete span, including an unmatched open, is added
	/// as one entry. Example: x[a]y[b gives x, [a], y[b. Empty text before a span is skipped, but
	/// the trailing remainder is added even when empty.
	/// </summary>
	public static System.Collections.Generic.List<string> SplitKeepingDelimiters( System.Collections.Generic.List<string> parts, string open, string close )
	{
		if ( string.IsNullOrEmpty( open ) || string.IsNullOrEmpty( close ) )
			throw new System.ArgumentException();

		System.Collections.Generic.List<string> result = new System.Collections.Generic.List<string>();
		foreach ( string part in parts )
		{
			int start = 0;
			while ( true )
			{
				int openIndex = part.IndexOf( open, start );
				int closeIndex = ( openIndex < 0 ) ? -1 : part.IndexOf( close, openIndex + open.Length );
				if ( closeIndex < 0 )
				{
					result.Add( part.Substring( start ) );
					break;
				}
				closeIndex += close.Length;

				if ( openIndex > start )
					result.Add( part.Substring( start, openIndex - start ) );

				if ( closeIndex > openIndex )
					result.Add( part.Substring( openIndex, closeIndex - openIndex ) );

				start = closeIndex;
			}
		}

		return result;
	}

	/// <summary>
	/// Empty pieces are kept: a,,b split on a comma gives a, an empty string, and b. An empty
	/// separator returns the whole text as one entry.
	/// </summary>
	public static System.Collections.Generic.List<string> SplitOn( string text, string separator )
	{
		if ( text == null || separator == null )
			throw new System.ArgumentNullException();

		System.Collections.Generic.List<string> result = new System.Collections.Generic.List<string>();
		if ( separator.Length == 0 )
		{
			result.Add( text );
			return result;
		}

		int start = 0;
		while ( true )
		{
			int index = text.IndexOf( separator, start );
			if ( index < 0 )
			{
				result.Add( text.Substring( start ) );
				break;
			}
			else
			{
				result.Add( text.Substring( start, index - start ) );
				start = index + separator.Length;
			}
		}

		return result;
	}

	/// <summary>
	/// Skips null and empty parts and adds the separator only when the text so far does not already
	/// end with it: a/, b and c joined with / give a/b/c. A null separator simply concatenates.
	/// </summary>
	public static string JoinWithSeparator( System.Collections.Generic.List<string> parts, char? separator )
	{
		System.Text.StringBuilder builder = new System.Text.StringBuilder();
		foreach ( string part in parts )
		{
			if ( string.IsNullOrEmpty( part ) )
				continue;

			if ( separator != null && builder.Length > 0 && builder[ builder.Length - 1 ] != separator.Value )
				builder.Append( separator.Value );
			builder.Append( part );
		}

		return builder.ToString();
	}

	/// <summary>
	/// Removes at most one space, so two leading spaces become one.
	/// </summary>
	public static string TrimLeadingSpace( string s )
	{
		char c = ' ';

		if ( s != null && s.Length > 0 && s[ 0 ] == c ) 
		{
			return s.Substring( 1 );
		}

		return s;
	}

	public static string TrimTrailingSpace( string s )
	{
		char c = ' ';

		if ( s != null && s.Length > 0 && s[ s.Length - 1 ] == c ) 
		{
			return s.Substring( 0, s.Length - 1 );
		}

		return s;
	}
}
