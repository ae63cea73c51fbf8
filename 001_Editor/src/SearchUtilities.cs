/*
 * Searches, replaces once or replaces all in a string, with whole-word, case and wrap-around
 * options. Replace and ReplaceAll both use Find, selections are (start, length) tuples, and the
 * edited text comes back through the ref parameter.
 */
using System;
using System.IO.Compression;
using System.Windows.Forms;

namespace Editor
{
	static class SearchUtilities
	{
		public static int Find(string txt, int pos, string search, bool matchWord, bool matchCase, bool wrapAround)
		{
			int p = Find(txt, pos, search, matchWord, matchCase);
			// A miss after pos is retried once from the start of the text.
			if (p == -1 && wrapAround)
				p = Find(txt, 0, search, matchWord, matchCase);
			return p;
		}

		public static int Find(string txt, int pos, string search, bool matchWord, bool matchCase)
		{
			if (search.Length == 0) 
				return -1;
			StringComparison comp = matchCase ? StringComparison.CurrentCulture : StringComparison.CurrentCultureIgnoreCase;
			while (true)
			{
				pos = txt.IndexOf(search, pos, comp);

				if (pos == -1)
					break;

				if (!matchWord)
					break;

				// Whole-word means no letter or digit directly before or after the match; "cat" in
				// "concat" fails because 'n' precedes it.
				bool wsBefore = pos == 0 ? false : char.IsLetterOrDigit(txt[pos - 1]);
				bool wsAfter = pos + search.Length >= txt.Length ? false : char.IsLetterOrDigit(txt[pos + search.Length]);

				if (wsBefore || wsAfter)
				{
					// A rejected match resumes one character later, so overlapping occurrences are
					// still tried.
					pos = pos + 1;
					continue;
				}
				break;
			}

			return pos;
		}

		public static int Replace(ref string txt, Tuple<int, int> sel, string search, string replace, bool matchWord, bool matchCase, bool wrapAround)
		{
			StringComparison comp = matchCase ? StringComparison.CurrentCulture : StringComparison.CurrentCultureIgnoreCase;
			// Replaces only when the selected text equals search under the chosen case rule, then
			// finds the next match after the selection.
			if (txt.Substring(sel.Item1, sel.Item2).Equals(search, comp))
			{
				txt = txt.Substring(0, sel.Item1) + replace + txt.Substring(sel.Item1 + sel.Item2);
				// The search goes on after the replacement.
				sel = new Tuple<int, int>(sel.Item1, replace.Length);
			}
			return SearchUtilities.Find(txt, sel.Item1 + sel.Item2, search, matchWord, matchCase, wrapAround);
		}

		public static Tuple<int, int> ReplaceAll(ref string txt, Tuple<int, int> sel, string search, string replace, bool matchWord, bool matchCase, bool wrapAround)
		{
			if (search.Length == 0) return sel;

			int pos = 0, offset = 0;
			while (true)
			{
				pos = SearchUtilities.Find(txt, pos, search, matchWord, matchCase);
				if (pos < 0) break;
				txt = txt.Substring(0, pos) + replace + txt.Substring(pos + search.Length);
				// Only replacements before the selection start move it, by the length
				// difference each.
				if (pos - offset < sel.Item1)
					offset += replace.Length - search.Length;
				// Resuming after the inserted text stops a replacement that contains search from
				// being matched again.
				pos += replace.Length;
			}
			return new Tuple<int, int>(sel.Item1 + offset, sel.Item2);
		}
	}
}
