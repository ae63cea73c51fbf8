using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

/// <summary>
/// Static helpers for scanning, splitting and joining strings; scanners take the position by ref
/// and leave it just past what they consumed.
/// </summary>
internal static class StringUtil
{
    /// <summary>
    /// returns true iff the string has zero length or contains only spaces.
    /// </summary>
    public static bool IsAllSpaces(string s)
    {
        if (string.IsNullOrEmpty(s)) { return true; }
        foreach (char c in s)
        {
            if (c != ' ') { return false; }
        }
        return true;
    }
    /// <summary>
    /// returns true iff the string has zero length or contains only whitespace.
    /// whitespace here includes spaces, nonbreaking spaces and a few other unicode space characters.
    /// </summary>
    public static bool IsAllWhitespace(string text)
    {
        if (string.IsNullOrEmpty(text)) { return true; }
        foreach (char c in text)
        {
            if (!IsWhitespaceChar(c)) { return false; }
        }
        return true;
    }

    /// <summary>
    /// Only the listed characters count here; tabs and line breaks are not whitespace for this
    /// test, unlike char.IsWhiteSpace used by the skip helpers below.
    /// </summary>
    public static bool IsWhitespaceChar(char c)
    {
        switch (c)
        {
            case ' ':
            case '\u00a0':
            case '\u2002':
            case '\u2003':
            case '\u2008':
            case '\u3000':
            // Zero width space counts too, so text made only of these characters is treated as
            // blank.
            case '\u200b':
                return true;
            default:
                return false;
        }
    }


    /// <summary>
    /// moves the position pointer forward as long as the specified
    /// predicate returns a true value; the position is left
    /// at the first character that doesn't pass.
    /// </summary>
    public static void SkipWhile(string s, ref int pos, Predicate<char> allows)
    {
        // A position already at or past the end is left unchanged.
        while (pos < s.Length)
        {
            if (!allows(s[pos]))
                break;
            pos++;
        }
    }


    public static void SkipWhitespace(string s, ref int pos)
    {
        while (pos < s.Length)
        {
            if (!char.IsWhiteSpace(s[pos])) { break; }
            pos++;
        }
    }
    public static void SkipWhitespaceAnd(string s, ref int pos, Predicate<char> allows2)
    {
        while (pos < s.Length)
        {
            // Stops only at a character that is neither whitespace nor accepted by the extra
            // predicate.
            if (!char.IsWhiteSpace(s[pos]) && !allows2(s[pos])) { break; }
            pos++;
        }
    }

    /// <summary>
    /// skip a single character if it's the specified character
    /// returns true if the position was moved
    /// </summary>
    public static bool TryConsumeChar(string s, ref int pos, char c)
    {
        if (pos < s.Length && s[pos] == c)
        {
            pos++;
            return true;
        }
        return false;
    }


    /// <summary>
    /// Returns the run up to the next whitespace character; the whitespace itself is not consumed.
    /// </summary>
    public static string ReadToken(string s, ref int pos)
    {
        return ReadUntil(s, ref pos, delegate(char c) { return char.IsWhiteSpace(c); });
    }
    /// <summary>
    /// Stops at the first non-letter, so for "abc1" at 0 this returns "abc" and leaves pos at 3.
    /// </summary>
    public static string ReadWord(string s, ref int pos)
    {
        return ReadUntil(s, ref pos, delegate(char c) { return !char.IsLetter(c); });
    }
    /// <summary>
    /// Returns null only when pos already starts at or past the end; if the first character is a
    /// terminator the result is an empty string and pos does not move.
    /// </summary>
    public static string ReadUntil(string s, ref int pos, Predicate<char> terminators)
    {
        if (pos >= s.Length) { return null; }
        int e = pos;

        while (pos < s.Length)
        {
            if (terminators(s[pos])) { break; }
            pos++;
        }

        return pos >= s.Length ? s.Substring(e) : s.Substring(e, pos - e);
    }

    public static double? ParseDouble(string s, ref int pos)
    {
        if (pos >= s.Length) return null;
        int e = pos;

        // Accepts an optional sign, digits, then at most one dot and more digits; no exponent is
        // read.
        if (s[pos] == '+' || s[pos] == '-') pos++;
        while (pos < s.Length)
        {
            if (!char.IsDigit(s[pos])) break;
            pos++;
        }

        if (pos < s.Length && s[pos] == '.') pos++;
        while (pos < s.Length)
        {
            if (!char.IsDigit(s[pos])) break;
            pos++;
        }

        // A lone sign or dot still moves pos, so double.Parse then throws a FormatException, for
        // example on "-" or ".".
        if (e == pos) return null;
        else return double.Parse(pos >= s.Length ? s.Substring(e) : s.Substring(e, pos - e), NumberStyles.Float, CultureInfo.InvariantCulture);
    }
    public static int? ParseInt(string s, ref int pos)
    {
        if (pos >= s.Length) return null;
        int e = pos;

        // A lone sign moves pos and then makes int.Parse throw; a digit run too long for int
        // throws OverflowException.
        if (s[pos] == '+' || s[pos] == '-') pos++;
        while (pos < s.Length)
        {
            if (!char.IsDigit(s[pos])) break;
            pos++;
        }

        if (e == pos) return null;
        else return int.Parse(pos >= s.Length ? s.Substring(e) : s.Substring(e, pos - e), NumberStyles.Integer, CultureInfo.InvariantCulture);
    }


    /// <summary>
    /// if the character is present, then returns it; otherwise, returns null.
    /// </summary>
    public static char? CharAt(string s, int p)
    {
        // A negative p is not checked and makes the indexer throw.
        return p < s.Length ? s[p] : (char?)null;
    }

    public static bool FindAnyOf(string s, char[] terminators, ref int pos)
    {
        // pos is changed only when a match is found; otherwise it keeps its old value.
        int end = s.IndexOfAny(terminators, pos);
        if (end < 0) { return false; }
        pos = end; return true;
    }
    public static bool FindText(string s, string terminators, ref int pos)
    {
        // string.IndexOf(string, int) compares using the current culture.
        int end = s.IndexOf(terminators, pos);
        if (end < 0) { return false; }
        pos = end; return true;
    }
    /// <summary>
    /// if we find a substring, then skip past it and return true.
    /// otherwise, just return false.
    /// </summary>
    public static bool SkipPast(string s, string text, ref int pos)
    {
        int index = s.IndexOf(text, pos);
        if (index < 0) { return false; }
        // pos ends after the match, so for "a=b" and "=" starting at 0 it becomes 2.
        pos = index + text.Length; return true;
    }

    /// <returns>s.Substring(start, end - start)</returns>
    public static string Slice(string s, int start, int end)
    {
        return s.Substring(start, end - start);
    }


    /// <summary>
    /// identical to the string.split function, except this one handles the separators as independent elements in the list.
    /// </summary>
    public static List<string> SplitEach(List<string> s, string separator)
    {
        // An empty separator would match at every position and never advance start, so it is
        // rejected.
        if (string.IsNullOrEmpty(separator)) { throw new ArgumentException(); }

        List<string> parts = new List<string>();
        foreach (string m in s)
        {
            int start = 0;

            while (true)
            {
                int index = m.IndexOf(separator, start);
                if (index < 0)
                {
                    parts.Add(m.Substring(start));
                    break;
                }

                // Empty pieces are kept, so "a,,b" split on "," gives "a", ",", "", ",", "b".
                parts.Add(m.Substring(start, index - start));

                parts.Add(separator);
                start = index + separator.Length;
            }
        }
        return parts;
    }
    /// <summary>
    /// same as string.split, except that the resulting string array will contain separate listing for the separator/terminator pairs.
    /// </summary>
    public static List<string> SplitBetween(List<string> s, string separator, string terminator)
    {
        if (string.IsNullOrEmpty(separator) || string.IsNullOrEmpty(terminator)) { throw new ArgumentException(); }

        List<string> parts = new List<string>();
        foreach (string m in s)
        {
            int start = 0;

            while (true)
            {
                int index = m.IndexOf(separator, start);
                // A separator with no terminator after it leaves the rest of the string as one
                // plain piece.
                int end = index >= 0 ? m.IndexOf(terminator, index + separator.Length) : -1;
                if (end < 0)
                {
                    parts.Add(m.Substring(start));
                    break;
                }
                else
                {
                    end += terminator.Length;

                    // Unlike SplitEach, empty text between pairs is dropped; "x[a]y" with "[" and
                    // "]" gives "x", "[a]", "y".
                    if (index > start) { parts.Add(m.Substring(start, index - start)); }
                    if (end > index) { parts.Add(m.Substring(index, end - index)); }
                    start = end;
                }
            }
        }

        return parts;
    }

    /// <summary>
    /// a string parsing tool. creates every substring between the separators.
    /// an empty separator returns the whole string as the only element.
    /// </summary>
    public static List<string> Split(string s, string separator)
    {
        if (s == null || separator == null)
            throw new ArgumentNullException();

        List<string> parts = new List<string>();

        // Without this guard an empty separator would loop forever.
        if (separator.Length == 0)
        {
            parts.Add(s);
            return parts;
        }

        int start = 0;

        while (true)
        {
            int index = s.IndexOf(separator, start);

            if (index < 0)
            {
                parts.Add(s.Substring(start));
                break;
            }

            parts.Add(s.Substring(start, index - start));

            start = index + separator.Length;
        }

        return parts;
    }

    public static string JoinWith(List<string> parts, char? separator)
    {
        StringBuilder sb = new StringBuilder();
        foreach (string m in parts)
        {
            if (!string.IsNullOrEmpty(m))
            {
                // A separator is never doubled: none is added when the built text already ends
                // with it, and null or empty parts are skipped.
                if (separator.HasValue && sb.Length > 0 && sb[sb.Length - 1] != separator.Value) { sb.Append(separator.Value); }
                sb.Append(m);
            }
        }
        return sb.ToString();
    }


    /// <summary>
    /// if the first character in the string is a space, then it returns a
    /// substring skipping that first character.
    /// </summary>
    public static string TrimLeadingSpace(string s)
    {
        char c = ' ';
        if (s != null && s.Length > 0 && s[0] == c) { return s.Substring(1); }
        return s;
    }
    /// <summary>
    /// if the final character in the string is a space, then it returns a
    /// substring removing that character.
    /// </summary>
    public static string TrimTrailingSpace(string s)
    {
        char c = ' ';
        if (s != null && s.Length > 0 && s[s.Length - 1] == c) { return s.Substring(0, s.Length - 1); }
        return s;
    }
}
