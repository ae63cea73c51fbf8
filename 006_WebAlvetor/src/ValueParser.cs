/*
 * Converts attribute and style text into typed values for layout and rendering: measures, sizes,
 * points, angles, colours, enum kinds, number arrays, dash patterns and vector path geometry. Null
 * or unrecognized input falls back to a caller-supplied or fixed default, and most failures are
 * reported through Logs.Warning when that handler is set. ParseMeasure is the core numeric route:
 * ParsePoint and ParseSize split a pair and send each half to it, and ParseAngle shares its regex.
 * ParsePathData walks a command string with PathTokenizer and ReadNumber, appending entries to a
 * Rendering.GraphicsPath while tracking the current point and per-shape fill and stroke flags.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Color = System.Drawing.Color;
using Logs = WebAlvetor.WordGlue4.Logs;
using Point = WebAlvetor.WordGlue4.Point;
using Rect = WebAlvetor.WordGlue4.Rect;
using Rendering = WebAlvetor.WordGlue4.Rendering;
using Size = WebAlvetor.WordGlue4.Size;

internal static class ValueParser
{
	/// <summary>
	/// Keys whose values ParseStyleSet passes through UnquoteValue. The set has one entry and
	/// matches it case-insensitively, so the key's case in the style text does not matter.
	/// </summary>
	private static readonly HashSet<string> QuotedKeys = new HashSet<string>(new string[1] { ResourceStrings.GetString(-1833396249) }, StringComparer.InvariantCultureIgnoreCase);

	/// <summary>
	/// Shared by ParseMeasure and ParseAngle, which read group 1 as the number and group 2 as the
	/// unit suffix.
	/// </summary>
	private static Regex MeasurePattern = new Regex(ResourceStrings.GetString(-1833430620));

	/// <summary>
	/// Null text gives an empty FrameProperties, never null.
	/// </summary>
	public static FrameProperties ParseStyleSet(string? text)
	{
		FrameProperties properties = new FrameProperties();
		if (text == null)
		{
			return properties;
		}
		// Entries are split on every character of this resource string, with empty pieces dropped.
		// Each entry is then split again on the characters of a second string into key and value.
		char[] separator = ResourceStrings.GetString(-1833396925).ToCharArray();
		string[] entries = text.Split(separator, StringSplitOptions.RemoveEmptyEntries);
		foreach (string entry in entries)
		{
			char[] separator2 = ResourceStrings.GetString(-1833350867).ToCharArray();
			string[] parts = entry.Split(separator2, StringSplitOptions.RemoveEmptyEntries);
			// An entry without both a key and a value is skipped silently. Only the first two
			// parts are used, so anything after a second separator in the same entry is dropped.
			if (parts.Length < 2)
			{
				continue;
			}
			string key = parts[0].Trim();
			string value = parts[1].Trim();
			// The indexer assigns rather than adds, so a later entry with the same key overwrites
			// an earlier one.
			properties.Values[key] = (QuotedKeys.Contains(key) ? UnquoteValue(value) : value);
		}
		return properties;
	}

	public static string? UnquoteValue(string? text)
	{
		// A null default means null text comes back as null.
		return UnquoteValue(text, null);
	}

	public static string? UnquoteValue(string? text, string? defaultValue)
	{
		if (text == null)
		{
			return defaultValue;
		}
		// Trim removes any run of single or double quote characters from both ends, paired or not,
		// so the text 'a" becomes a.
		text = text.Trim('"', '\'');
		// The two replacements run in this order, so text produced by the first can be matched
		// again by the second.
		text = text.Replace(ResourceStrings.GetString(-1833371866), ResourceStrings.GetString(-1833349099));
		text = text.Replace(ResourceStrings.GetString(-1833376522), ResourceStrings.GetString(-1833394282));
		return text;
	}

	public static Color ParseColor(string? text, Color defaultValue)
	{
		if (text == null)
		{
			return defaultValue;
		}
		if (text.StartsWith(ResourceStrings.GetString(-1833396195)))
		{
			// TrimStart with a char array removes every leading character that appears anywhere in
			// the prefix string, repeatedly, not just one copy of the prefix.
			text = text.TrimStart(ResourceStrings.GetString(-1833396195).ToCharArray());
		}
		// Only the first non-empty piece is passed to RenderingConverter.ParseColor, and later
		// pieces are ignored. Text made of separators alone yields defaultValue.
		char[] separator = ResourceStrings.GetString(-1833394194).ToCharArray();
		string[] parts = text.Split(separator, StringSplitOptions.RemoveEmptyEntries);
		if (parts.Length == 0)
		{
			return defaultValue;
		}
		text = parts[0];
		return RenderingConverter.ParseColor(text, defaultValue);
	}

	/// <summary>
	/// The two public wrappers differ only in which kind the fallback keyword in ParseAnchorKind
	/// maps to.
	/// </summary>
	public static AnchorKind ParseColumnBoxKind(string text)
	{
		return ParseAnchorKind(text, AnchorKind.Column);
	}

	public static AnchorKind ParseParagraphBoxKind(string text)
	{
		return ParseAnchorKind(text, AnchorKind.Paragraph);
	}

	/// <summary>
	/// Compares the invariant-lowercased text against fixed strings. One keyword returns the
	/// caller's defaultKind. Unknown text is reported and yields AnchorKind.Margin, not
	/// defaultKind. Null text throws, because ToLowerInvariant is called on it.
	/// </summary>
	private static AnchorKind ParseAnchorKind(string text, AnchorKind defaultKind)
	{
		string lower = text.ToLowerInvariant();
		if (lower == ResourceStrings.GetString(-1833351403))
		{
			return AnchorKind.Page;
		}
		if (lower == ResourceStrings.GetString(-1833351394))
		{
			return AnchorKind.Column;
		}
		if (lower == ResourceStrings.GetString(-1833397987))
		{
			return AnchorKind.Margin;
		}
		if (lower == ResourceStrings.GetString(-1833372409))
		{
			return AnchorKind.Paragraph;
		}
		if (lower == ResourceStrings.GetString(-1833341713))
		{
			return AnchorKind.Line;
		}
		if (lower == ResourceStrings.GetString(-1833352186))
		{
			return AnchorKind.Character;
		}
		if (lower == ResourceStrings.GetString(-1833372681))
		{
			return AnchorKind.TopMarginArea;
		}
		if (lower == ResourceStrings.GetString(-1833372708))
		{
			return AnchorKind.BottomMarginArea;
		}
		if (lower == ResourceStrings.GetString(-1833431454))
		{
			return AnchorKind.LeftMargin;
		}
		if (lower == ResourceStrings.GetString(-1833431526))
		{
			return AnchorKind.RightMargin;
		}
		if (lower == ResourceStrings.GetString(-1833352395))
		{
			return defaultKind;
		}
		// Warnings are emitted only when Logs.Warning is set; otherwise unknown text is dropped
		// silently and the fallback is still returned.
		if (Logs.Warning != null)
		{
			Logs.Warning(ResourceStrings.GetString(-1833431501) + text + ResourceStrings.GetString(-1833429529));
		}
		return AnchorKind.Margin;
	}

	/// <summary>
	/// Ten keywords map onto three alignments, several of them to the same value. Unknown text is
	/// warned about and gives Top. Null text throws from ToLowerInvariant.
	/// </summary>
	public static VerticalAlignment ParseVerticalAlignment(string text)
	{
		string lower = text.ToLowerInvariant();
		if (lower == ResourceStrings.GetString(-1833341782))
		{
			return VerticalAlignment.Top;
		}
		if (lower == ResourceStrings.GetString(-1833398225))
		{
			return VerticalAlignment.Center;
		}
		if (lower == ResourceStrings.GetString(-1833341612))
		{
			return VerticalAlignment.Bottom;
		}
		if (lower == ResourceStrings.GetString(-1833398054))
		{
			return VerticalAlignment.Top;
		}
		if (lower == ResourceStrings.GetString(-1833398067))
		{
			return VerticalAlignment.Center;
		}
		if (lower == ResourceStrings.GetString(-1833398047))
		{
			return VerticalAlignment.Center;
		}
		if (lower == ResourceStrings.GetString(-1833398123))
		{
			return VerticalAlignment.Top;
		}
		if (lower == ResourceStrings.GetString(-1833398138))
		{
			return VerticalAlignment.Bottom;
		}
		if (lower == ResourceStrings.GetString(-1833398084))
		{
			return VerticalAlignment.Top;
		}
		if (lower == ResourceStrings.GetString(-1833397930))
		{
			return VerticalAlignment.Bottom;
		}
		if (Logs.Warning != null)
		{
			Logs.Warning(ResourceStrings.GetString(-1833431336) + text + ResourceStrings.GetString(-1833429529));
		}
		return VerticalAlignment.Top;
	}

	public static Point ParsePoint(string text)
	{
		return ParsePoint(text, default(Point));
	}

	/// <summary>
	/// Requires exactly two non-empty pieces; any other count warns and returns defaultValue. Each
	/// coordinate goes through ParseMeasure(string), so a bare number is scaled by 1/12700, and a
	/// piece that fails to parse becomes 0 rather than defaultValue.
	/// </summary>
	public static Point ParsePoint(string? text, Point defaultValue)
	{
		if (text == null)
		{
			return defaultValue;
		}
		char[] separator = ResourceStrings.GetString(-1833395781).ToCharArray();
		string[] parts = text.Split(separator, StringSplitOptions.RemoveEmptyEntries);
		if (parts.Length != 2)
		{
			if (Logs.Warning != null)
			{
				Logs.Warning(ResourceStrings.GetString(-1833431303));
			}
			return defaultValue;
		}
		return new Point
		{
			X = ParseMeasure(parts[0]),
			Y = ParseMeasure(parts[1])
		};
	}

	/// <summary>
	/// Points are separated by the same characters ParseStyleSet uses between entries. A malformed
	/// point becomes default(Point) after a warning instead of being dropped, so array indices
	/// follow the input order. Null text gives null.
	/// </summary>
	public static Point[] ParsePoints(string? text)
	{
		if (text == null)
		{
			return null;
		}
		char[] separator = ResourceStrings.GetString(-1833396925).ToCharArray();
		string[] parts = text.Split(separator, StringSplitOptions.RemoveEmptyEntries);
		Point[] points = new Point[parts.Length];
		for (int i = 0; i < parts.Length; i++)
		{
			points[i] = ParsePoint(parts[i], default(Point));
		}
		return points;
	}

	public static Size ParseSize(string text)
	{
		return ParseSize(text, default(Size));
	}

	public static Size ParseSize(string text, Size defaultValue)
	{
		// 7.874015748031496E-05 is 1/12700. Unitless numbers in both dimensions are multiplied by
		// it, so 12700 gives 1.0.
		double num = 7.874015748031496E-05;
		return ParseSize(text, new Size(num, num), defaultValue);
	}

	/// <summary>
	/// Each half goes to ParseMeasure with its own axis scale and a fallback of 0. A bad half
	/// therefore yields 0 for that dimension while the other half still parses; only a wrong piece
	/// count returns defaultValue.
	/// </summary>
	public static Size ParseSize(string? text, Size unitScale, Size defaultValue)
	{
		if (text == null)
		{
			return defaultValue;
		}
		char[] separator = ResourceStrings.GetString(-1833395781).ToCharArray();
		string[] parts = text.Split(separator, StringSplitOptions.RemoveEmptyEntries);
		if (parts.Length != 2)
		{
			if (Logs.Warning != null)
			{
				Logs.Warning(ResourceStrings.GetString(-1833431422));
			}
			return defaultValue;
		}
		return new Size
		{
			Width = ParseMeasure(parts[0], unitScale.Width, 0.0),
			Height = ParseMeasure(parts[1], unitScale.Height, 0.0)
		};
	}

	public static double ParseDimension(string? text)
	{
		return ParseDimension(text, 0.0);
	}

	/// <summary>
	/// Resolution order: null gives defaultValue, one exact keyword gives 0, then the two suffix
	/// forms are tried, then a plain number. A suffix is removed by cutting off only the last
	/// character.
	/// </summary>
	public static double ParseDimension(string? text, double defaultValue)
	{
		if (text == null)
		{
			return defaultValue;
		}
		if (text == ResourceStrings.GetString(-1833349869))
		{
			return 0.0;
		}
		double value = defaultValue;
		// A number with this suffix is divided by 100, so 50 with it gives 0.5.
		if (text.EndsWith(ResourceStrings.GetString(-1833396370)) && AttributeReader.TryParseDouble(text.Substring(0, text.Length - 1), out value))
		{
			return value / 100.0;
		}
		// With this suffix the number is divided by 65536, so 32768 gives 0.5.
		if (text.EndsWith(ResourceStrings.GetString(-1833396033)) && AttributeReader.TryParseDouble(text.Substring(0, text.Length - 1), out value))
		{
			return value / 65536.0;
		}
		if (AttributeReader.TryParseDouble(text, out value))
		{
			return value;
		}
		// If every form fails, this warns and returns defaultValue. The out value left by the
		// failed TryParseDouble is not used.
		if (Logs.Warning != null)
		{
			Logs.Warning(ResourceStrings.GetString(-1833431380) + text + ResourceStrings.GetString(-1833431204));
		}
		return defaultValue;
	}

	/// <summary>
	/// Unlike the other overloads, null here is reported as a warning before 0 is returned.
	/// </summary>
	public static double ParseMeasure(string? text)
	{
		if (text == null)
		{
			if (Logs.Warning != null)
			{
				Logs.Warning(ResourceStrings.GetString(-1833431219));
			}
			return 0.0;
		}
		return ParseMeasure(text, 0.0);
	}

	public static double ParseMeasure(string? text, double defaultValue)
	{
		// Uses the same 1/12700 scale for unitless numbers as ParseSize.
		return ParseMeasure(text, 7.874015748031496E-05, defaultValue);
	}

	/// <summary>
	/// Null and empty text both give defaultValue without a warning. One exact keyword gives 0
	/// regardless of defaultValue.
	/// </summary>
	public static double ParseMeasure(string? text, double unitScale, double defaultValue)
	{
		if (text == null)
		{
			return defaultValue;
		}
		if (text == string.Empty)
		{
			return defaultValue;
		}
		if (text == ResourceStrings.GetString(-1833349869))
		{
			return 0.0;
		}
		double value = defaultValue;
		Match match = MeasurePattern.Match(text);
		if (match.Groups.Count != 3)
		{
			if (Logs.Warning != null)
			{
				Logs.Warning(ResourceStrings.GetString(-1833431200) + text);
			}
			return defaultValue;
		}
		// If the captured number does not parse, the whole measure falls back to defaultValue with
		// a warning.
		if (!AttributeReader.TryParseDouble(match.Groups[1].Value, out value))
		{
			if (Logs.Warning != null)
			{
				Logs.Warning(ResourceStrings.GetString(-1833431200) + text);
			}
			return defaultValue;
		}
		// The unit is compared lowercased, so suffix case does not matter.
		string unit = match.Groups[2].Value.ToLowerInvariant();
		if (unit == string.Empty)
		{
			// Unitless values are scaled by the caller's unitScale. With the default 1/12700,
			// 25400 becomes 2.0.
			value *= unitScale;
		}
		else if (unit == ResourceStrings.GetString(-1833430458))
		{
			// With this unit, 2 becomes 144.
			value *= 72.0;
		}
		else if (unit == ResourceStrings.GetString(-1833388090))
		{
			// With this unit, 10 becomes 28.34645669291339.
			value *= 2.834645669291339;
		}
		else if (unit != ResourceStrings.GetString(-1833397209))
		{
			// One further unit is accepted without scaling. Any other unit is warned about, but
			// the number is still returned unscaled rather than replaced by defaultValue.
			if (Logs.Warning != null)
			{
				Logs.Warning(ResourceStrings.GetString(-1833431270) + text);
			}
		}
		return value;
	}

	/// <summary>
	/// Follows the same steps as ParseMeasure's three-argument overload, except that empty text
	/// goes on to the regex instead of returning defaultValue, and the units differ.
	/// </summary>
	public static double ParseAngle(string? text, double defaultValue)
	{
		if (text == null)
		{
			return defaultValue;
		}
		if (text == ResourceStrings.GetString(-1833349869))
		{
			return 0.0;
		}
		double value = defaultValue;
		Match match = MeasurePattern.Match(text);
		if (match.Groups.Count != 3)
		{
			if (Logs.Warning != null)
			{
				Logs.Warning(ResourceStrings.GetString(-1833431239) + text);
			}
			return defaultValue;
		}
		if (!AttributeReader.TryParseDouble(match.Groups[1].Value, out value))
		{
			if (Logs.Warning != null)
			{
				Logs.Warning(ResourceStrings.GetString(-1833431239) + text);
			}
			return defaultValue;
		}
		string unit = match.Groups[2].Value.ToLowerInvariant();
		// A bare number, or one with this unit, is returned as is.
		if (unit == string.Empty || unit == ResourceStrings.GetString(-1833431082))
		{
			return value;
		}
		if (unit == ResourceStrings.GetString(-1833431249))
		{
			// The factor is 1/65536, so 5898240 becomes 90.
			value *= 1.52587890625E-05;
		}
		else if (unit == ResourceStrings.GetString(-1833375147))
		{
			// 57.29577951308232 is 180/π, so 3.141592653589793 becomes 180.
			value *= 57.29577951308232;
		}
		else if (Logs.Warning != null)
		{
			// An unknown unit is warned about and the unscaled number is returned.
			Logs.Warning(ResourceStrings.GetString(-1833431270) + text);
		}
		return value;
	}

	/// <summary>
	/// Two keywords map to true and two to false, matched case-insensitively with the invariant
	/// culture. Other text warns and gives defaultValue; null gives defaultValue without a warning.
	/// </summary>
	public static bool ParseBool(string? text, bool defaultValue)
	{
		if (text != null)
		{
			if (text.Equals(ResourceStrings.GetString(-1833351334), StringComparison.InvariantCultureIgnoreCase))
			{
				return true;
			}
			if (text.Equals(ResourceStrings.GetString(-1833396033), StringComparison.InvariantCultureIgnoreCase))
			{
				return false;
			}
			if (text.Equals(ResourceStrings.GetString(-1833334002), StringComparison.InvariantCultureIgnoreCase))
			{
				return true;
			}
			if (text.Equals(ResourceStrings.GetString(-1833348832), StringComparison.InvariantCultureIgnoreCase))
			{
				return false;
			}
			if (Logs.Warning != null)
			{
				Logs.Warning(ResourceStrings.GetString(-1833431104) + text);
			}
		}
		return defaultValue;
	}

	public static double ParseDoubleOrDefault(string text, double defaultValue)
	{
		// Blank or whitespace-only text gives defaultValue silently, so empty pieces kept by
		// SplitDoubles raise no warnings.
		if (string.IsNullOrWhiteSpace(text))
		{
			return defaultValue;
		}
		if (text == ResourceStrings.GetString(-1833349869))
		{
			return 0.0;
		}
		double value = defaultValue;
		if (!AttributeReader.TryParseDouble(text, out value))
		{
			if (Logs.Warning != null)
			{
				Logs.Warning(ResourceStrings.GetString(-1833431041) + text);
			}
			return defaultValue;
		}
		return value;
	}

	/// <summary>
	/// When separators contains this resource string, empty pieces are removed; otherwise they are
	/// kept and each becomes defaultValue. The result has max(pieces, minimumCount) elements: three
	/// pieces with minimumCount 5 give the three parsed values followed by two copies of
	/// defaultValue. Null text gives null.
	/// </summary>
	public static double[]? SplitDoubles(string? text, string separators, double defaultValue, int minimumCount)
	{
		if (text == null)
		{
			return null;
		}
		StringSplitOptions options = ((separators.Contains(ResourceStrings.GetString(-1833394194)) ? StringSplitOptions.RemoveEmptyEntries : StringSplitOptions.None));
		char[] separator = separators.ToCharArray();
		string[] parts = text.Split(separator, options);
		double[] values = new double[Math.Max(parts.Length, minimumCount)];
		for (int i = 0; i < parts.Length; i++)
		{
			values[i] = ParseDoubleOrDefault(parts[i], defaultValue);
		}
		for (int j = parts.Length; j < minimumCount; j++)
		{
			values[j] = defaultValue;
		}
		return values;
	}

	public static double[]? ParseDoubleArrayMin2(string? text, string separators, double defaultValue)
	{
		// Null only for null text; otherwise SplitDoubles pads the result to at least two values.
		double[] values = SplitDoubles(text, separators, defaultValue, 2);
		if (values == null || values.Length < 2)
		{
			return null;
		}
		return values;
	}

	/// <summary>
	/// Uses the same splitting rule as SplitDoubles but adds no padding. A piece for which
	/// AttributeReader.ParseInt returns null becomes defaultValue.
	/// </summary>
	public static int[]? ParseIntArray(string? text, string separators, int defaultValue)
	{
		if (text == null)
		{
			return null;
		}
		StringSplitOptions options = ((separators.Contains(ResourceStrings.GetString(-1833394194)) ? StringSplitOptions.RemoveEmptyEntries : StringSplitOptions.None));
		char[] separator = separators.ToCharArray();
		string[] parts = text.Split(separator, options);
		int[] values = new int[parts.Length];
		for (int i = 0; i < parts.Length; i++)
		{
			values[i] = AttributeReader.ParseInt(parts[i]) ?? defaultValue;
		}
		return values;
	}

	/// <summary>
	/// Null or blank input gives an empty path. The text is lowercased first, so command letters
	/// are case-insensitive. The current point starts at the origin and is what relative, corner
	/// and quadratic commands build on. The noFill and noStroke flags collect until the next end
	/// command.
	/// </summary>
	public static Rendering.GraphicsPath ParsePathData(string? path, bool forStroke, bool forFill)
	{
		bool warned = false;
		bool noFill = false;
		bool noStroke = false;
		Rendering.GraphicsPath graphicsPath = new Rendering.GraphicsPath();
		if (string.IsNullOrWhiteSpace(path))
		{
			return graphicsPath;
		}
		Point current = default(Point);
		path = path.ToLowerInvariant();
		int position = 0;
		int subpathStart = 0;
		// A command whose letter is in this set is one character long. Any other letter is read
		// together with the following character as a two-character command.
		HashSet<char> singleLetterCommands = new HashSet<char> { 'm', 'l', 'c', 'x', 'e', 't', 'r', 'v' };
		while (position < path.Length)
		{
			PathTokenizer.bzu(path, ref position);
			if (position >= path.Length)
			{
				break;
			}
			string command = path[position].ToString();
			if (!singleLetterCommands.Contains(path[position++]))
			{
				command += path[position++];
			}
			if (command == "l" || command == "m" || command == "r" || command == "t")
			{
				// Each pass reads one coordinate pair, and a pass that consumes no characters ends
				// the command. A missing second coordinate reads as 0 through ReadNumber.
				while (true)
				{
					PathTokenizer.bzu(path, ref position);
					int start = position;
					double x = ReadNumber(path, ref position);
					double y = ReadNumber(path, ref position);
					if (start == position)
					{
						break;
					}
					// Two of the four commands add Move entries and take a single pair; the other
					// two add a Line for every pair. The command that appears in both this test
					// and the next is a relative move.
					Rendering.GraphicsPath.EntryType entryType = ((command == ResourceStrings.GetString(-1833396869) || command == ResourceStrings.GetString(-1833351334)) ? Rendering.GraphicsPath.EntryType.Move : Rendering.GraphicsPath.EntryType.Line);
					// Relative commands add the pair to the current point: from (10,5), a relative
					// pair 3 4 gives (13,9).
					current = ((command == ResourceStrings.GetString(-1833349735) || command == ResourceStrings.GetString(-1833351334)) ? new Point(x + current.X, y + current.Y) : new Point(x, y));
					graphicsPath.AddEntry(entryType, current);
					PathTokenizer.bzu(path, ref position);
					if (entryType == Rendering.GraphicsPath.EntryType.Move)
					{
						break;
					}
					// The loop stops when the next character is a letter, or when caa returns
					// null, since null falls back to a letter here.
					char? next = PathTokenizer.caa(path, position);
					if (char.IsLetter(next ?? 'a'))
					{
						break;
					}
				}
			}
			else if (command == "c" || command == "v")
			{
				bool relative = command == ResourceStrings.GetString(-1833338444);
				while (true)
				{
					PathTokenizer.bzu(path, ref position);
					int start = position;
					double x1 = ReadNumber(path, ref position);
					double y1 = ReadNumber(path, ref position);
					double x2 = ReadNumber(path, ref position);
					double y2 = ReadNumber(path, ref position);
					double x3 = ReadNumber(path, ref position);
					double y3 = ReadNumber(path, ref position);
					if (start == position)
					{
						break;
					}
					// Both control points are computed from the current point before it is
					// replaced by the end point. From (10,10), relative values 1 1 2 2 3 3 give
					// controls (11,11) and (12,12) and end (13,13).
					Point control1 = (relative ? new Point(x1 + current.X, y1 + current.Y) : new Point(x1, y1));
					Point control2 = (relative ? new Point(x2 + current.X, y2 + current.Y) : new Point(x2, y2));
					current = (relative ? new Point(x3 + current.X, y3 + current.Y) : new Point(x3, y3));
					graphicsPath.AddEntry(Rendering.GraphicsPath.EntryType.Curve, control1, control2, current);
					PathTokenizer.bzu(path, ref position);
					char? next = PathTokenizer.caa(path, position);
					if (char.IsLetter(next ?? 'a'))
					{
						break;
					}
				}
			}
			else if (command == "x")
			{
				graphicsPath.AddEntry(Rendering.GraphicsPath.EntryType.CloseSubpath);
			}
			else if (command == "e")
			{
				// An end command closes a group of subpaths. If the path is built only for
				// stroking and a no-stroke flag was seen since the last end, or only for filling
				// with a no-fill flag, every entry added since then becomes NoOp in place, so
				// entry counts and subpathStart stay valid. Flags then reset and the current point
				// returns to the origin.
				if ((forStroke && noStroke && !forFill) || (forFill && noFill && !forStroke))
				{
					for (int i = subpathStart; i < graphicsPath.Entries.Count; i++)
					{
						graphicsPath.Entries[i].Type = Rendering.GraphicsPath.EntryType.NoOp;
					}
				}
				subpathStart = graphicsPath.Entries.Count;
				noFill = (noStroke = false);
				current = default(Point);
			}
			else if (command == ResourceStrings.GetString(-1833431148) || command == ResourceStrings.GetString(-1833431137))
			{
				// For both corner-curve commands, each pair runs from the previous current point
				// to the new one. index counts pairs within this command, and the boolean records
				// which of the two commands it was.
				int index = 0;
				while (true)
				{
					PathTokenizer.bzu(path, ref position);
					int start = position;
					double x = ReadNumber(path, ref position);
					double y = ReadNumber(path, ref position);
					if (start == position)
					{
						break;
					}
					Point previous = current;
					current = new Point(x, y);
					graphicsPath.AddCornerCurve(previous, current, index++, command == ResourceStrings.GetString(-1833431148));
					char? next = PathTokenizer.caa(path, position);
					if (char.IsLetter(next ?? 'a'))
					{
						break;
					}
				}
			}
			else if (command == ResourceStrings.GetString(-1833431162))
			{
				// Taken before any points are added, to tell whether the path was empty when this
				// command began.
				Point? lastPoint = graphicsPath.LastPoint();
				List<Point> points = new List<Point>();
				while (true)
				{
					PathTokenizer.bzu(path, ref position);
					int start = position;
					double x = ReadNumber(path, ref position);
					double y = ReadNumber(path, ref position);
					if (start == position)
					{
						break;
					}
					points.Add(new Point(x, y));
					char? next = PathTokenizer.caa(path, position);
					if (char.IsLetter(next ?? 'a'))
					{
						break;
					}
				}
				// Fewer than two points adds nothing and leaves the current point unchanged.
				if (points.Count < 2)
				{
					continue;
				}
				// On an empty path the curves start at the last point and are closed afterwards,
				// forming a closed shape.
				if (!lastPoint.HasValue)
				{
					graphicsPath.AddEntry(Rendering.GraphicsPath.EntryType.Move, points[points.Count - 1]);
				}
				// Every point is a control point. Each curve ends halfway to the next point,
				// except the final one, which ends on its own control point: A, B, C give curves
				// ending at the midpoint of A and B, the midpoint of B and C, and C.
				for (int k = 0; k < points.Count; k++)
				{
					Point end = ((k == points.Count - 1) ? points[k] : ((points[k] + points[k + 1]) / 2.0));
					graphicsPath.AddQuadraticCurve(points[k], end);
				}
				if (!lastPoint.HasValue)
				{
					graphicsPath.AddEntry(Rendering.GraphicsPath.EntryType.CloseSubpath);
				}
				current = graphicsPath.LastPoint() ?? default(Point);
			}
			else if (command == ResourceStrings.GetString(-1833431119) || command == ResourceStrings.GetString(-1833431112))
			{
				// Each pass reads a centre, width, height, start angle and end angle. The radii
				// passed to AddArc are half the width and height.
				int arcIndex = 0;
				while (true)
				{
					PathTokenizer.bzu(path, ref position);
					int start = position;
					double centerX = ReadNumber(path, ref position);
					double centerY = ReadNumber(path, ref position);
					double width = ReadNumber(path, ref position);
					double height = ReadNumber(path, ref position);
					double startAngle = ReadNumber(path, ref position);
					double endAngle = ReadNumber(path, ref position);
					if (start == position)
					{
						break;
					}
					// One command always joins arcs with a Line. The other joins only its first
					// arc that way and starts each later arc with a Move.
					Rendering.GraphicsPath.EntryType entryType = ((command == ResourceStrings.GetString(-1833431119) || arcIndex == 0) ? Rendering.GraphicsPath.EntryType.Line : Rendering.GraphicsPath.EntryType.Move);
					// Angles are normalized as clockwise so the end exceeds the start: 300 to 30
					// becomes 300 to 390.
					NormalizeArcAngles(ref startAngle, ref endAngle, true);
					graphicsPath.AddArc(startAngle, endAngle, centerX, centerY, width / 2.0, height / 2.0, 0.0, entryType);
					current = graphicsPath.LastPoint() ?? default(Point);
					PathTokenizer.bzu(path, ref position);
					char? next = PathTokenizer.caa(path, position);
					if (char.IsLetter(next ?? 'a'))
					{
						break;
					}
					arcIndex++;
				}
			}
			else if (command == ResourceStrings.GetString(-1833431133) || command == ResourceStrings.GetString(-1833431126) || command == ResourceStrings.GetString(-1833431979) || command == ResourceStrings.GetString(-1833431972))
			{
				int arcIndex = 0;
				while (true)
				{
					PathTokenizer.bzu(path, ref position);
					int start = position;
					double left = ReadNumber(path, ref position);
					double top = ReadNumber(path, ref position);
					double right = ReadNumber(path, ref position);
					double bottom = ReadNumber(path, ref position);
					double startX = ReadNumber(path, ref position);
					double startY = ReadNumber(path, ref position);
					double endX = ReadNumber(path, ref position);
					double endY = ReadNumber(path, ref position);
					if (start == position)
					{
						break;
					}
					// Each pass reads a bounding box, then a start point and an end point. Left 0,
					// top 0, right 100, bottom 100 gives centre (50,50) and radii 50.
					Rect rect = new Rect(left, top, right - left, bottom - top);
					double radiusX = rect.Width / 2.0;
					double radiusY = rect.Height / 2.0;
					double centerX = left + radiusX;
					double centerY = top + radiusY;
					// Atan2 returns radians, and multiplying by 180/π gives degrees. In that box,
					// start point (100,50) gives 0 and end point (50,100) gives 90.
					double startAngle = Math.Atan2(startY - centerY, startX - centerX) * 57.29577951308232;
					double endAngle = Math.Atan2(endY - centerY, endX - centerX) * 57.29577951308232;
					// Commands whose second letter is r start their first arc with a Move; others
					// join with a Line. An empty path always starts with a Move.
					Rendering.GraphicsPath.EntryType? entryType = ((command[1] == 'r' && arcIndex == 0) ? Rendering.GraphicsPath.EntryType.Move : Rendering.GraphicsPath.EntryType.Line);
					if (!graphicsPath.LastPoint().HasValue)
					{
						entryType = Rendering.GraphicsPath.EntryType.Move;
					}
					// Commands starting with w are normalized as clockwise, the rest as
					// counter-clockwise.
					NormalizeArcAngles(ref startAngle, ref endAngle, command[0] == 'w');
					graphicsPath.AddArc(startAngle, endAngle, centerX, centerY, radiusX, radiusY, 0.0, entryType);
					current = graphicsPath.LastPoint() ?? default(Point);
					PathTokenizer.bzu(path, ref position);
					char? next = PathTokenizer.caa(path, position);
					if (char.IsLetter(next ?? 'a'))
					{
						break;
					}
					arcIndex++;
				}
			}
			else if (command == ResourceStrings.GetString(-1833431993))
			{
				// These two flags take effect only at the next end command.
				noFill = true;
			}
			else if (command == ResourceStrings.GetString(-1833431986))
			{
				noStroke = true;
			}
			else if (!warned && Logs.Warning != null)
			{
				// Only the first unrecognized command in a call is reported, together with the
				// whole lowercased path.
				Logs.Warning(ResourceStrings.GetString(-1833431943) + command + ResourceStrings.GetString(-1833432045) + path);
				warned = true;
			}
		}
		return graphicsPath;
	}

	private static double ReadNumber(string text, ref int position)
	{
		// A missing number reads as 0. A single comma after the number is consumed, with
		// PathTokenizer.bzu called before and after it.
		double num = PathTokenizer.bzy(text, ref position) ?? 0.0;
		PathTokenizer.bzu(text, ref position);
		if (PathTokenizer.bzv(text, ref position, ','))
		{
			PathTokenizer.bzu(text, ref position);
		}
		return num;
	}

	/// <summary>
	/// Blank text gives null. Named presets give fixed patterns, and one preset gives null.
	/// Anything else is split into numbers, with unparseable entries becoming 0. Every element is
	/// then raised to at least minimum: with minimum 0.5, the pattern 2,2,0,2 becomes 2,2,0.5,2.
	/// </summary>
	public static double[]? ParseDashArray(string? text, double minimum)
	{
		if (string.IsNullOrWhiteSpace(text))
		{
			return null;
		}
		double[] array = null;
		string key = text.ToLowerInvariant();
		if (key == ResourceStrings.GetString(-1833342057))
		{
			array = null;
		}
		else if (key == ResourceStrings.GetString(-1833432055))
		{
			array = new double[2] { 2.0, 2.0 };
		}
		else if (key == ResourceStrings.GetString(-1833432007))
		{
			array = new double[2] { 0.0, 1.0 };
		}
		else if (key == ResourceStrings.GetString(-1833431849))
		{
			array = new double[4] { 2.0, 2.0, 0.0, 2.0 };
		}
		else if (key == ResourceStrings.GetString(-1833431864))
		{
			array = new double[6] { 2.0, 2.0, 0.0, 2.0, 0.0, 2.0 };
		}
		else if (key == ResourceStrings.GetString(-1833399986))
		{
			array = new double[2] { 1.0, 2.0 };
		}
		else if (key == ResourceStrings.GetString(-1833399995))
		{
			array = new double[2] { 4.0, 1.0 };
		}
		else if (key == ResourceStrings.GetString(-1833432026))
		{
			array = new double[2] { 8.0, 1.0 };
		}
		else if (key == ResourceStrings.GetString(-1833431810))
		{
			array = new double[4] { 4.0, 2.0, 1.0, 2.0 };
		}
		else if (key == ResourceStrings.GetString(-1833431828))
		{
			array = new double[4] { 8.0, 2.0, 1.0, 2.0 };
		}
		else if (key == ResourceStrings.GetString(-1833431906))
		{
			array = new double[6] { 8.0, 2.0, 1.0, 2.0, 1.0, 2.0 };
		}
		else
		{
			// A minimumCount of 0 means the array has exactly as many elements as pieces.
			array = SplitDoubles(text, ResourceStrings.GetString(-1833394194), 0.0, 0);
		}
		if (array != null)
		{
			for (int i = 0; i < array.Length; i++)
			{
				array[i] = Math.Max(array[i], minimum);
			}
		}
		return array;
	}

	/// <summary>
	/// Blank text and one keyword give None; five other keywords map to cap shapes. Unknown text
	/// warns and gives None.
	/// </summary>
	public static Rendering.LineCap ParseLineCap(string? text)
	{
		if (string.IsNullOrWhiteSpace(text))
		{
			return Rendering.LineCap.None;
		}
		string lower = text.ToLowerInvariant();
		if (lower == ResourceStrings.GetString(-1833340857))
		{
			return Rendering.LineCap.None;
		}
		if (lower == ResourceStrings.GetString(-1833397628))
		{
			return Rendering.LineCap.ClosedArrow;
		}
		if (lower == ResourceStrings.GetString(-1833397584))
		{
			return Rendering.LineCap.Arrowhead;
		}
		if (lower == ResourceStrings.GetString(-1833397570))
		{
			return Rendering.LineCap.Diamond;
		}
		if (lower == ResourceStrings.GetString(-1833396980))
		{
			return Rendering.LineCap.Circle;
		}
		if (lower == ResourceStrings.GetString(-1833397588))
		{
			return Rendering.LineCap.OpenArrow;
		}
		if (Logs.Warning != null)
		{
			Logs.Warning(ResourceStrings.GetString(-1833431883) + text + ResourceStrings.GetString(-1833429529));
		}
		return Rendering.LineCap.None;
	}

	/// <summary>
	/// Blank text gives 1.0, and three keywords give 0.5, 1.0 and 2.0. Unknown text warns and gives
	/// 1.0. ParseArrowLength shares the middle keyword and behaves the same way with its own small
	/// and large keywords.
	/// </summary>
	public static double ParseArrowSize(string? text)
	{
		if (string.IsNullOrWhiteSpace(text))
		{
			return 1.0;
		}
		string lower = text.ToLowerInvariant();
		if (lower == ResourceStrings.GetString(-1833397560))
		{
			return 0.5;
		}
		if (lower == ResourceStrings.GetString(-1833397513))
		{
			return 1.0;
		}
		if (lower == ResourceStrings.GetString(-1833397534))
		{
			return 2.0;
		}
		if (Logs.Warning != null)
		{
			Logs.Warning(ResourceStrings.GetString(-1833431891) + text + ResourceStrings.GetString(-1833429529));
		}
		return 1.0;
	}

	public static double ParseArrowLength(string? text)
	{
		if (string.IsNullOrWhiteSpace(text))
		{
			return 1.0;
		}
		string lower = text.ToLowerInvariant();
		if (lower == ResourceStrings.GetString(-1833397521))
		{
			return 0.5;
		}
		if (lower == ResourceStrings.GetString(-1833397513))
		{
			return 1.0;
		}
		if (lower == ResourceStrings.GetString(-1833397605))
		{
			return 2.0;
		}
		if (Logs.Warning != null)
		{
			Logs.Warning(ResourceStrings.GetString(-1833431738) + text + ResourceStrings.GetString(-1833429529));
		}
		return 1.0;
	}

	/// <summary>
	/// Two different keywords both give Italic. Unknown text warns and gives Regular; null text
	/// throws from ToLowerInvariant.
	/// </summary>
	public static Rendering.FontStyle ParseFontStyle(string text)
	{
		string lower = text.ToLowerInvariant();
		if (lower == ResourceStrings.GetString(-1833431710))
		{
			return Rendering.FontStyle.Regular;
		}
		if (lower == ResourceStrings.GetString(-1833431791))
		{
			return Rendering.FontStyle.Italic;
		}
		if (lower == ResourceStrings.GetString(-1833397171))
		{
			return Rendering.FontStyle.Italic;
		}
		if (Logs.Warning != null)
		{
			Logs.Warning(ResourceStrings.GetString(-1833431777) + text);
		}
		return Rendering.FontStyle.Regular;
	}

	/// <summary>
	/// The keyword shared with ParseFontStyle and ParseFontWeight gives Regular, and one other
	/// keyword gives SmallCaps.
	/// </summary>
	public static Rendering.FontStyle ParseFontVariant(string text)
	{
		string lower = text.ToLowerInvariant();
		if (lower == ResourceStrings.GetString(-1833431710))
		{
			return Rendering.FontStyle.Regular;
		}
		if (lower == ResourceStrings.GetString(-1833431751))
		{
			return Rendering.FontStyle.SmallCaps;
		}
		if (Logs.Warning != null)
		{
			Logs.Warning(ResourceStrings.GetString(-1833431768) + text);
		}
		return Rendering.FontStyle.Regular;
	}

	/// <summary>
	/// Four keywords give 400, 700, 500 and 300. Otherwise the original text, not the lowercased
	/// copy, is read as an integer and returned unchanged, so 650 gives 650. Unreadable text warns
	/// and gives 400.
	/// </summary>
	public static int ParseFontWeight(string text)
	{
		string lower = text.ToLowerInvariant();
		if (lower == ResourceStrings.GetString(-1833431710))
		{
			return 400;
		}
		if (lower == ResourceStrings.GetString(-1833397142))
		{
			return 700;
		}
		if (lower == ResourceStrings.GetString(-1833431612))
		{
			return 500;
		}
		if (lower == ResourceStrings.GetString(-1833431565))
		{
			return 300;
		}
		int? num = AttributeReader.ParseInt(text);
		if (!num.HasValue)
		{
			if (Logs.Warning != null)
			{
				Logs.Warning(ResourceStrings.GetString(-1833431583) + text);
			}
			return 400;
		}
		return num.Value;
	}

	/// <summary>
	/// Reports whether x and whether y appear, ignoring case and spaces. Scanning stops after a
	/// warning at the first other character, so x y gives (true, true) while xzy gives (true,
	/// false).
	/// </summary>
	public static Tuple<bool, bool> ParseAxisFlags(string? text)
	{
		bool item = false;
		bool item2 = false;
		if (text != null)
		{
			string lower = text.ToLowerInvariant();
			for (int i = 0; i < lower.Length; i++)
			{
				char c = lower[i];
				item |= c == 'x';
				item2 |= c == 'y';
				if (c != 'x' && c != 'y' && c != ' ')
				{
					if (Logs.Warning != null)
					{
						Logs.Warning(ResourceStrings.GetString(-1833431654) + text + ResourceStrings.GetString(-1833429529));
					}
					break;
				}
			}
		}
		return new Tuple<bool, bool>(item, item2);
	}

	/// <summary>
	/// When clockwise is true and start is not below end, 360 is added to end, so 90 and 90 become
	/// 90 and 450, a full turn. When clockwise is false and start is below end, both go to
	/// DictionaryMerger.Swap and 360 is added to endAngle. In the remaining cases the angles are
	/// left unchanged.
	/// </summary>
	public static void NormalizeArcAngles(ref double startAngle, ref double endAngle, bool clockwise)
	{
		if (!clockwise)
		{
			if (startAngle < endAngle)
			{
				DictionaryMerger.Swap(ref startAngle, ref endAngle);
				endAngle += 360.0;
			}
		}
		else if (!(startAngle < endAngle))
		{
			endAngle += 360.0;
		}
	}

	/// <summary>
	/// Null and one keyword give Auto; this is the same keyword that makes ParseDashArray return
	/// null. Five keywords map to named styles. Unknown text warns and gives Auto.
	/// </summary>
	public static StrokeStyle ParseStrokeStyle(string? text)
	{
		if (text == null)
		{
			return StrokeStyle.Auto;
		}
		string lower = text.ToLowerInvariant();
		if (lower == ResourceStrings.GetString(-1833342057))
		{
			return StrokeStyle.Auto;
		}
		if (lower == ResourceStrings.GetString(-1833396788))
		{
			return StrokeStyle.Multiplay;
		}
		if (lower == ResourceStrings.GetString(-1833431631))
		{
			return StrokeStyle.Simplex;
		}
		if (lower == ResourceStrings.GetString(-1833396951))
		{
			return StrokeStyle.Triplex;
		}
		if (lower == ResourceStrings.GetString(-1833396782))
		{
			return StrokeStyle.Complex;
		}
		if (lower == ResourceStrings.GetString(-1833396800))
		{
			return StrokeStyle.Duplex;
		}
		if (Logs.Warning != null)
		{
			Logs.Warning(ResourceStrings.GetString(-1833431644) + text + ResourceStrings.GetString(-1833429529));
		}
		return StrokeStyle.Auto;
	}
}
