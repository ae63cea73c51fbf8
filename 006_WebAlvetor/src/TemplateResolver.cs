/*
 * Expands equation tokens in a template string into integers. ExpandTemplate caches the
 * BookmarkStart value of each PROPERTIES child of Source, finds tokens with PathTokenizer using
 * '@' and '#' as markers, and writes each token's value wrapped in slashes. EvaluateValue and
 * EvaluateFunction recurse through the cached formulas and collect problems in errors, which are
 * logged once, without duplicates, at the end. OwnedHandle disposes a wrapped object unless
 * Release hands it off. FileReference.Parse reads a keyword, a quoted value and an optional child.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using WebAlvetor.WordGlue4;
using ArrayOfstring = string[];
using ArrayOfint = int[];

sealed class TemplateResolver
{
	public NamedFrame Source;
	public int[] Values; //Table cell adjusted width
	public Point Position;
	public Size PageSize = new Size(1000d, 1000d);
	public bool IsVisible;
	public bool IsPrinted;
	private List<string> errors = new List<string>();
	private List<string> frameValues;

	public string ExpandTemplate(string a)
	{
		// Frame values load only once per instance, so later changes to Source are not seen;
		// errors are cleared on each call.
		LoadFrameValues();
		errors.Clear();

		StringBuilder sb = new StringBuilder();
		int position = 0;

		while (true)
		{
			int end = position;
			// The loop ends when cab returns false. Otherwise the text before end is copied, end
			// steps past the marker, and bzz moves it over the token. A value such as 250 is then
			// written as /250/.
			if (!PathTokenizer.cab(a, new char[] { '@', '#' }, ref end)) break;
			sb.Append(a.Substring(position, end - position));

			position = end;
			end++;
			PathTokenizer.bzz(a, ref end);

			string v = a.Substring(position, end - position);
			int n = EvaluateValue(v, 0);

			sb.Append("/");
			sb.Append(n);
			sb.Append("/");

			position = end;
		}
		if (errors.Count > 0)
		{
			StringBuilder sbe = new StringBuilder();
			sbe.Append($"Errors occurred while evaluating equationds in {a}. ");

			HashSet<string> dedupe = new HashSet<string>();
			foreach (string s in errors)
			{
				if (!dedupe.Contains(s))
				{
					dedupe.Add(s);
					sbe.Append("/");
					sbe.Append(s);
				}
			}
			if (Logs.Warning != null) Logs.Warning.hjk(sbe.ToString());
		}
		if (sb.Length == 0) return a;

		sb.Append(a.Substring(position));
		return sb.ToString();
	}
	private void LoadFrameValues()
	{
		if (frameValues != null) return;
		frameValues = new List<string>();
		if (Source == null) return;

		foreach (NamedFrame property in Source.Children)
		{
			// The index of each entry kept here is what '@n' refers to. A missing BookmarkStart is
			// stored as an empty string so the indexes stay aligned.
			if (property.Name != "PROPERTIES") continue;
			string ss = property.GetValue("BookmarkStart");
			frameValues.Add(ss ?? string.Empty);
		}
	}
	public int EvaluateValue(string a, int b)
	{
		// b counts nesting depth, and each '@' level adds 2 (here and in EvaluateFunction). About
		// 50 nested references therefore pass before this limit returns 0.
		if (b > 100) { errors.Add("Recursive equation not supported"); return 0; }
		if (a == null) { errors.Add("Null equation"); return 0; }
		if (string.IsNullOrWhiteSpace(a)) { errors.Add("Empty equation"); return 0; }
		a = a.ToLowerInvariant();

		int ret = 0;
		// Text that does not start with '@' or '#' is matched against fixed keywords, which return
		// at once. For example, page-width gives PageSize.Width rounded (1000 by default), and
		// page-number gives Position.X + Width/2, so 100 + 500 = 600. Anything else must parse as
		// an int.
		if (a[0] == '@' || a[0] == '#')
		{
			int position = 1;
			int? n = PathTokenizer.bzz(a, ref position);
			if (n == null) { errors.Add($"Function '{a}' not recognized."); return 0; }
			if (a[0] == '@') ret = EvaluateFunction(n.Value, b + 1);
			else if (a[0] == '#')
			{
				// '#n' reads Values[n] only when 0 <= n < Values.Length. Null Values or an index
				// out of range logs an error and yields 0.
				if (Values != null && !(n < 0) && !(n >= Values.Length)) ret = Values[n.Value];
				else errors.Add("ERROR: Table-column referenced out of scope!");
			}
		}

		else if (a == "page-width") return (int)Math.Round(PageSize.Width);
		else if (a == "page-height") return (int)Math.Round(PageSize.Height);

		else if (a == "page-number") return (int)Math.Round(Position.X + PageSize.Width / 2);
		else if (a == "page-count") return (int)Math.Round(Position.Y + PageSize.Height / 2);

		else if (a == "section-count") return 0;
		else if (a == "section-page") return 0;

		else if (a == "merge-horizontal") return IsVisible ? 1 : 0;
		else if (a == "merge-vertical") return IsPrinted ? 1 : 0;
		else if (a == "image-depth") return 0;

		else if (a == "image-layers") return 0;
		else if (a == "image-height") return 0;
		else if (a == "image-width") return 0;
		else if (a == "rich-depth") return 0;
		else if (a == "rich-layers") return 0;
		else if (a == "rich-height") return 0;

		else
		{
			int? n = XmlValueParser.ParseInt(a);
			if (n == null) errors.Add($"Function '{a}' not recognized.");
			else ret = n.Value;
		}
		return ret;
	}
	private int EvaluateFunction(int id, int b)
	{
		// frameValues is filled by ExpandTemplate, so '@' references assume ExpandTemplate has run
		// on this instance. A bad index logs an error and returns 0.
		if (id < 0 || id >= frameValues.Count)
		{
			errors.Add("Bookmark does not exist. ");
			return 0;
		}
		string bookmart = frameValues[id];

		int pos = 0;
		int tot = b + 1;
		// The bookmark text is read in four alternating bzu and bzw steps, giving the operator n1
		// and the operands s1, v2 and v3.
		PathTokenizer.bzu(bookmart, ref pos);
		string n1 = PathTokenizer.bzw(bookmart, ref pos);
		PathTokenizer.bzu(bookmart, ref pos);
		string s1 = PathTokenizer.bzw(bookmart, ref pos);
		PathTokenizer.bzu(bookmart, ref pos);
		string v2 = PathTokenizer.bzw(bookmart, ref pos);
		PathTokenizer.bzu(bookmart, ref pos);
		string v3 = PathTokenizer.bzw(bookmart, ref pos);
		string s1n = n1.ToLowerInvariant();
		if (s1n == ResourceStrings.GetString(-1833349299)) return EvaluateValue(s1, tot);
		switch (s1n)
		{
			case "abs": return Math.Abs(EvaluateValue(s1, tot));
			case "avg": return (EvaluateValue(s1, tot) + EvaluateValue(v2, tot)) / 2;
			case "max": return Math.Max(EvaluateValue(s1, tot), EvaluateValue(v2, tot));
			case "min": return Math.Min(EvaluateValue(s1, tot), EvaluateValue(v2, tot));
			case "if": return EvaluateValue(s1, tot) > 0 ? EvaluateValue(v2, tot) : EvaluateValue(v3, tot);
			// mul and div share one formula, s1*v2/v3 rounded to even: mul 10 3 4 gives 7.5, which
			// rounds to 8. A zero v3 makes the quotient infinite or NaN, and C# leaves its
			// conversion to int unspecified.
			case "mul":
			case "div": return (int)Math.Round((double)EvaluateValue(s1, tot) * EvaluateValue(v2, tot) / EvaluateValue(v3, tot));
			case "sum": return EvaluateValue(s1, tot) + EvaluateValue(v2, tot) - EvaluateValue(v3, tot);
			case "sqrt": return (int)(Math.Sqrt(EvaluateValue(s1, tot)));
			// For example, operands 3, 4 and 0 give floor(sqrt(25)) = 5.
			case "mod": return (int)Math.Floor(Math.Sqrt(Math.Pow(EvaluateValue(s1, tot), 2) + Math.Pow(EvaluateValue(v2, tot), 2) + Math.Pow(EvaluateValue(v3, tot), 2)));
			// atan2 scales its radians by 180/π and then by 65536, and cos, sin and ellipsehyangle
			// undo that scaling, so angles count 65536ths of a degree. For example, s1=1 and v2=1
			// give 45*65536 = 2949120.
			case "atan2": return (int)Math.Floor(Math.Atan2(EvaluateValue(v2, tot), EvaluateValue(s1, tot)) * 57.29577951308232 * 65536d);
			case "cos": return (int)Math.Floor(EvaluateValue(s1, tot) * Math.Cos(EvaluateValue(v2, tot) * 1.52587890625e-05 * 0.017453292519943295));
			case "sin": return (int)Math.Floor(EvaluateValue(s1, tot) * Math.Sin(EvaluateValue(v2, tot) * 1.52587890625e-05 * 0.017453292519943295));
			case "addatan2": return (int)Math.Floor(EvaluateValue(s1, tot) * Math.Cos(Math.Atan2(EvaluateValue(v3, tot), EvaluateValue(v2, tot))));
			case "sinatan2": return (int)Math.Floor(EvaluateValue(s1, tot) * Math.Sin(Math.Atan2(EvaluateValue(v3, tot), EvaluateValue(v2, tot))));
			case "sumangle": return (int)Math.Round(EvaluateValue(s1, tot) + EvaluateValue(v2, tot) * 65536d - EvaluateValue(v3, tot) * 65536d);
			case "ellipseangle": return (int)(Math.Floor(EvaluateValue(v3, tot) * Math.Sqrt(1 - Math.Pow((double)EvaluateValue(s1, tot) / EvaluateValue(v2, tot), 2))));
			case "ellipsehyangle": return (int)Math.Floor(EvaluateValue(s1, tot) * Math.Tan(EvaluateValue(v2, tot) * 1.52587890625e-05 * 0.017453292519943295));
		}
		errors.Add($"Function '{n1}' not recognized.");
		return 0;
	}

}

sealed class OwnedHandle<T0> : IDisposable where T0 : class, IDisposable
{
	private T0 value;

	public OwnedHandle(T0 obj)
	{
		value = obj;
	}

	/// <summary>
	/// Hands the object to the caller and clears the field, so Dispose no longer disposes it; a
	/// second call returns null.
	/// </summary>
	public T0 Release()
	{
		T0 result = value;
		value = null;
		return result;
	}

	public void Dispose()
	{
		if (value != null)
		{
			value.Dispose();
		}
	}
}

sealed class FileReference : FieldNode
{
	private FileReference()
	{
	}

	public static FileReference Parse(TextCursor rs)
	{
		int startpos = rs.GetPosition();
		FileReference sub = new FileReference();
		// Every part must succeed: the bao keyword, a non-null quoted value, and a value that does
		// not start with KW, KH or KP. Any failure rewinds to startpos.
		if (FieldNode.bao(rs, ResourceStrings.GetString(-1833354652)) && sub.SetValueIfNotNull(FieldNode.ReadQuoted(rs)) && !sub.GetValue().StartsWith("KW") && !sub.GetValue().StartsWith("KH") && !sub.GetValue().StartsWith("KP"))
		{
			FieldNode.SkipWhitespace(rs);
			// A child is attempted only when the next character is not a backslash, and a null
			// result is accepted.
			if (FieldNode.PeekChar(rs) != '\\')
			{
				sub.AddChildAllowNull(AlternativeMatcher.Parse(rs));
			}
			return sub;
		}
		rs.SetPosition(startpos);
		return null;
	}
}
