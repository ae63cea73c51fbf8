/*
 * Turns attribute and style text into typed values for layout and drawing: key/value property
 * sets, colors, anchor and alignment enums, points, sizes, lengths, angles, flags, number lists,
 * dash patterns, font settings and vector paths. Point and size parsing rely on ParseDimension,
 * which splits text with the shared UnitRegex and scales the number by its unit. ParsePath reads
 * command tokens and their numbers through ReadNumber and builds a GraphicsPath, using
 * NormalizeAngles to set arc direction. The two static fields are only read after they are built,
 * and every warning is guarded by a null check on Logs.Warning. Most parsers return the caller's
 * default for null input and log a warning for text they do not recognize.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using WebAlvetor.WordGlue4;
using WebAlvetor.WordGlue4.Rendering;
using Color = System.Drawing.Color;

internal static partial class CssValueParser
{
    /// <summary>
    /// Keys whose values ParseProperties passes through Unquote. The comparer ignores case, so a
    /// key matches whatever its capitalization.
    /// </summary>
    private static readonly HashSet<string> FontArguments = new HashSet<string>(new[] { StringTable.cin(301783883) }, StringComparer.InvariantCultureIgnoreCase);
    /// <summary>
    /// Pattern shared by ParseDimension and ParseAngle. Both read capture group 1 as the number and
    /// group 2 as the unit text, which they lowercase before comparing.
    /// </summary>
    private static Regex UnitRegex = new Regex(StringTable.cin(301744744));

    /// <summary>
    /// Null input gives an empty FrameProperties rather than null, so callers can read Values
    /// without a null check.
    /// </summary>
    public static FrameProperties ParseProperties(string input)
    {
        FrameProperties properties = new FrameProperties();
        if (input == null)
        {
            return properties;
        }
        // Each token is a key/value pair; a token without both is skipped. A repeated key keeps
        // the last value; only listed font keys are unquoted.
        foreach (var token in input.Split(StringTable.cin(301783535).ToCharArray(), StringSplitOptions.RemoveEmptyEntries))
        {
            // Only the first two pieces are used. A token that splits into three or more pieces
            // keeps its first value, and everything after the second separator is dropped.
            var pair = token.Split(StringTable.cin(301794689).ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            if (pair.Length < 2)
            {
                continue;
            }
            var key = pair[0].Trim();
            var value = pair[1].Trim();
            properties.Values[key] = FontArguments.Contains(key) ? Unquote(value) : value;
        }
        return properties;
    }

    /// <summary>
    /// Returns null for null input, because it passes a null default to the two-argument form.
    /// </summary>
    public static string Unquote(string input)
    {
        return Unquote(input, null);
    }

    public static string Unquote(string input, string defaultValue)
    {
        if (input == null)
        {
            return defaultValue;
        }
        // Trim removes any run of leading and trailing single or double quotes, not only a matched
        // pair. For example, 'Arial" becomes Arial.
        input = input.Trim(new char[] { '"', '\'' });
        // The two replacements run in this order, so the second one sees the output of the first.
        input = input.Replace(StringTable.cin(301775101), StringTable.cin(301800633));
        input = input.Replace(StringTable.cin(301771210), StringTable.cin(301781818));
        return input;
    }

    public static Color ParseColor(string text, Color defaultValue)
    {
        if (text == null)
        {
            return defaultValue;
        }
        // TrimStart with a character array removes every leading character found in that string,
        // repeated ones included, not just one copy of the prefix.
        if (text.StartsWith(StringTable.cin(301782193)))
        {
            text = text.TrimStart(StringTable.cin(301782193).ToCharArray());
        }
        // Only the piece before the first separator reaches ColorConversion, and the rest of the
        // text is ignored. Text made only of separators leaves no piece, so the default is
        // returned.
        var parts = text.Split(StringTable.cin(301781826).ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0)
        {
            return defaultValue;
        }
        text = parts[0];
        return ColorConversion.ParseColor(text, (Color?)defaultValue);
    }

    /// <summary>
    /// Differs from ParseParagraphUnit only in the value returned for the one keyword that means
    /// use the caller's default.
    /// </summary>
    public static PositionReference ParseColumnUnit(string text)
    {
        return ParseAnchorPoint(text, PositionReference.Column);
    }

    public static PositionReference ParseParagraphUnit(string text)
    {
        return ParseAnchorPoint(text, PositionReference.Paragraph);
    }

    /// <summary>
    /// Compares the lowercased text exactly against fixed keywords, so text must not be null. One
    /// keyword returns defaultValue, while unrecognized text is logged and gives Margin, not
    /// defaultValue.
    /// </summary>
    private static PositionReference ParseAnchorPoint(string text, PositionReference defaultValue)
    {
        string lower = text.ToLowerInvariant();
        if (lower == StringTable.cin(301796281)) { return PositionReference.Page; }
        if (lower == StringTable.cin(301796274)) { return PositionReference.Column; }
        if (lower == StringTable.cin(301784497)) { return PositionReference.Margin; }
        if (lower == StringTable.cin(301775131)) { return PositionReference.Paragraph; }
        if (lower == StringTable.cin(301801539)) { return PositionReference.Line; }
        if (lower == StringTable.cin(301795498)) { return PositionReference.Character; }
        if (lower == StringTable.cin(301776075)) { return PositionReference.TopMarginArea; }
        if (lower == StringTable.cin(301776096)) { return PositionReference.BottomMarginArea; }
        if (lower == StringTable.cin(301744686)) { return PositionReference.LeftMargin; }
        if (lower == StringTable.cin(301744662)) { return PositionReference.RightMargin; }
        if (lower == StringTable.cin(301797273)) { return defaultValue; }
        if (Logs.Warning != null) { Logs.Warning.AppendIfChanged(StringTable.cin(301745151) + text + StringTable.cin(301751979)); }
        return PositionReference.Margin;
    }

    /// <summary>
    /// Ten keywords map onto three alignments, several of them as synonyms. Unrecognized text is
    /// logged and gives Top. Text must not be null.
    /// </summary>
    public static VerticalAlignment ParseVerticalAlign(string text)
    {
        string lower = text.ToLowerInvariant();
        if (lower == StringTable.cin(301801478)) { return VerticalAlignment.Top; }
        if (lower == StringTable.cin(301784195)) { return VerticalAlignment.Center; }
        if (lower == StringTable.cin(301801976)) { return VerticalAlignment.Bottom; }
        if (lower == StringTable.cin(301784182)) { return VerticalAlignment.Top; }
        if (lower == StringTable.cin(301784161)) { return VerticalAlignment.Center; }
        if (lower == StringTable.cin(301784141)) { return VerticalAlignment.Center; }
        if (lower == StringTable.cin(301784121)) { return VerticalAlignment.Top; }
        if (lower == StringTable.cin(301784106)) { return VerticalAlignment.Bottom; }
        if (lower == StringTable.cin(301784080)) { return VerticalAlignment.Top; }
        if (lower == StringTable.cin(301784570)) { return VerticalAlignment.Bottom; }
        if (Logs.Warning != null) { Logs.Warning.AppendIfChanged(StringTable.cin(301745108) + text + StringTable.cin(301751979)); }
        return VerticalAlignment.Top;
    }

    public static Point ParsePoint(string text)
    {
        return ParsePoint(text, default(Point));
    }

    /// <summary>
    /// Expects exactly two pieces. Each goes through the one-argument ParseDimension, so unitless
    /// numbers get the default unit scale and unparseable pieces become 0.
    /// </summary>
    public static Point ParsePoint(string text, Point defaultValue)
    {
        if (text == null)
        {
            return defaultValue;
        }
        string[] parts = text.Split(StringTable.cin(301782295).ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
        // Missing and extra pieces alike give a logged warning and the default point.
        if (parts.Length != 2)
        {
            if (Logs.Warning != null) { Logs.Warning.AppendIfChanged(StringTable.cin(301745077)); }
            return defaultValue;
        }
        Point result = new Point();
        result.X = ParseDimension(parts[0]);
        result.Y = ParseDimension(parts[1]);
        return result;
    }

    /// <summary>
    /// Uses the same token separator as ParseProperties. A malformed entry becomes a default Point
    /// instead of being dropped, so the array length equals the number of non-empty pieces. Null
    /// text gives null here, not an empty array.
    /// </summary>
    public static Point[] ParsePoints(string text)
    {
        if (text == null)
        {
            return null;
        }
        string[] parts = text.Split(StringTable.cin(301783535).ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
        var points = new Point[parts.Length];
        for (int i = 0; i < parts.Length; ++i)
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
        // Uses the same factor ParseDimension applies by default, so unitless sizes and unitless
        // single dimensions scale alike.
        return ParseSize(text, new Size(7.874015748031496e-05, 7.874015748031496e-05), defaultValue);
    }

    /// <summary>
    /// unitScale applies per axis to unitless numbers only. For example, with a Width scale of 2,
    /// "10" gives a width of 20. An unparseable piece gives 0 for that axis instead of
    /// defaultValue.
    /// </summary>
    public static Size ParseSize(string text, Size unitScale, Size defaultValue)
    {
        if (text == null)
        {
            return defaultValue;
        }
        string[] parts = text.Split(StringTable.cin(301782295).ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length != 2)
        {
            if (Logs.Warning != null) { Logs.Warning.AppendIfChanged(StringTable.cin(301745038)); }
            return defaultValue;
        }
        Size result = new Size();
        result.Width = ParseDimension(parts[0], unitScale.Width, 0);
        result.Height = ParseDimension(parts[1], unitScale.Height, 0);
        return result;
    }

    public static double ParseLength(string text)
    {
        return ParseLength(text, 0);
    }

    public static double ParseLength(string text, double defaultValue)
    {
        if (text == null)
        {
            return defaultValue;
        }
        // One keyword means zero and skips number parsing.
        if (text == StringTable.cin(301793727))
        {
            return 0;
        }
        double result = defaultValue;
        // Each suffix test removes only the last character before parsing. If the text ends with
        // the first suffix and the rest parses to 50, the result is 0.5.
        if (text.EndsWith(StringTable.cin(301784002)) && XmlHelpers.TryParseDouble(text.Substring(0, text.Length - 1), out result))
        {
            return result / 100;
        }
        // If the text ends with the second suffix and the rest is 131072, the result is 131072 /
        // 65536 = 2. If the remaining text does not parse, control falls through to a plain parse
        // of the whole text.
        if (text.EndsWith(StringTable.cin(301782035)) && XmlHelpers.TryParseDouble(text.Substring(0, text.Length - 1), out result))
        {
            return result / 65536;
        }
        if (XmlHelpers.TryParseDouble(text, out result))
        {
            return result;
        }
        // Reached only when no form parsed. The default is returned explicitly, because a failed
        // TryParseDouble overwrites result.
        if (Logs.Warning != null) { Logs.Warning.AppendIfChanged(StringTable.cin(301744992) + text + StringTable.cin(301744976)); }
        return defaultValue;
    }

    /// <summary>
    /// Unlike the other overloads, this one logs a warning for null before returning 0.
    /// </summary>
    public static double ParseDimension(string text)
    {
        if (text == null)
        {
            if (Logs.Warning != null) { Logs.Warning.AppendIfChanged(StringTable.cin(301744961)); }
            return 0;
        }
        return ParseDimension(text, 0);
    }

    public static double ParseDimension(string text, double defaultValue)
    {
        return ParseDimension(text, 7.874015748031496e-05, defaultValue);
    }

    /// <summary>
    /// Steps in order: null or empty text gives the default, the zero keyword gives 0, and
    /// otherwise the regex splits number from unit. The number is then scaled by the unit. For
    /// example, "3" with unitScale 2 gives 6, and "3" with the first named unit gives 216.
    /// </summary>
    public static double ParseDimension(string text, double unitScale, double defaultValue)
    {
        if (text == null)
        {
            return defaultValue;
        }
        if (text == string.Empty)
        {
            return defaultValue;
        }
        if (text == StringTable.cin(301793727))
        {
            return 0;
        }
        double value = defaultValue;
        Match match = UnitRegex.Match(text);
        if (match.Groups.Count != 3)
        {
            if (Logs.Warning != null) { Logs.Warning.AppendIfChanged(StringTable.cin(301744940) + text); }
            return defaultValue;
        }
        if (!XmlHelpers.TryParseDouble(match.Groups[1].Value, out value))
        {
            if (Logs.Warning != null) { Logs.Warning.AppendIfChanged(StringTable.cin(301744940) + text); }
            return defaultValue;
        }
        string unit = match.Groups[2].Value.ToLowerInvariant();
        // A bare number is taken to be in the caller's unit and is multiplied by unitScale.
        if (unit == string.Empty)
        {
            value *= unitScale;
        }
        else if (unit == StringTable.cin(301751882))
        {
            value *= 72;
        }
        else if (unit == StringTable.cin(301792076))
        {
            value *= 2.834645669291339;
        }
        else if (unit != StringTable.cin(301783179))
        {
            if (Logs.Warning != null) { Logs.Warning.AppendIfChanged(StringTable.cin(301744918) + text); }
        }
        return value;
    }

    /// <summary>
    /// Shares UnitRegex with ParseDimension, but a unitless number is not scaled here.
    /// </summary>
    public static double ParseAngle(string text, double defaultValue)
    {
        if (text == null)
        {
            return defaultValue;
        }
        if (text == StringTable.cin(301793727))
        {
            return 0;
        }
        double value = defaultValue;
        Match match = UnitRegex.Match(text);
        if (match.Groups.Count != 3)
        {
            if (Logs.Warning != null) { Logs.Warning.AppendIfChanged(StringTable.cin(301744373) + text); }
            return defaultValue;
        }
        if (!XmlHelpers.TryParseDouble(match.Groups[1].Value, out value))
        {
            if (Logs.Warning != null) { Logs.Warning.AppendIfChanged(StringTable.cin(301744373) + text); }
            return defaultValue;
        }
        string unit = match.Groups[2].Value.ToLowerInvariant();
        // With this unit, 5898240 becomes 5898240 / 65536 = 90.
        if (unit == StringTable.cin(301744355))
        {
            value *= 1.0 / 65536;
        }
        else if (unit == StringTable.cin(301770345))
        {
            // Uses the same factor ParsePath applies to Math.Atan2 radians to get degrees, so 1
            // becomes about 57.3.
            value *= 57.29577951308232;
        }
        else if (unit != string.Empty && unit != StringTable.cin(301744346))
        {
            if (Logs.Warning != null) { Logs.Warning.AppendIfChanged(StringTable.cin(301744918) + text); }
        }
        return value;
    }

    /// <summary>
    /// Four keywords are checked ignoring case, two giving true and two giving false. Null returns
    /// the default silently, and any other text is logged before the default is returned.
    /// </summary>
    public static bool ParseBool(string text, bool defaultValue)
    {
        if (text != null)
        {
            if (text.Equals(StringTable.cin(301796342), StringComparison.InvariantCultureIgnoreCase))
            {
                return true;
            }
            if (text.Equals(StringTable.cin(301782035), StringComparison.InvariantCultureIgnoreCase))
            {
                return false;
            }
            if (text.Equals(StringTable.cin(301844386), StringComparison.InvariantCultureIgnoreCase))
            {
                return true;
            }
            if (text.Equals(StringTable.cin(301800844), StringComparison.InvariantCultureIgnoreCase))
            {
                return false;
            }
            if (Logs.Warning != null) { Logs.Warning.AppendIfChanged(StringTable.cin(301744332) + text); }
        }
        return defaultValue;
    }

    public static double ParseDouble(string text, double defaultValue)
    {
        // Blank text returns the default without a warning. SplitDoubles relies on this, so empty
        // pieces become defaultValue silently.
        if (string.IsNullOrWhiteSpace(text))
        {
            return defaultValue;
        }
        if (text == StringTable.cin(301793727))
        {
            return 0;
        }
        double result = defaultValue;
        if (!XmlHelpers.TryParseDouble(text, out result))
        {
            if (Logs.Warning != null) { Logs.Warning.AppendIfChanged(StringTable.cin(301744307) + text); }
            return defaultValue;
        }
        return result;
    }

    /// <summary>
    /// Empty pieces are removed only when separators contains the particular separator tested
    /// below. Otherwise each empty piece is kept and becomes defaultValue through ParseDouble. The
    /// array is padded with defaultValue up to minimumCount, so two pieces with minimumCount 4 give
    /// {p1, p2, d, d}.
    /// </summary>
    public static double[] SplitDoubles(string text, string separators, double defaultValue, int minimumCount)
    {
        if (text == null)
        {
            return null;
        }
        StringSplitOptions options = separators.Contains(StringTable.cin(301781826)) ? StringSplitOptions.RemoveEmptyEntries : StringSplitOptions.None;
        var strings = text.Split(separators.ToCharArray(), options);
        var values = new double[Math.Max(strings.Length, minimumCount)];
        for (int i = 0; i < strings.Length; ++i)
        {
            values[i] = ParseDouble(strings[i], defaultValue);
        }
        for (int i = strings.Length; i < minimumCount; ++i)
        {
            values[i] = defaultValue;
        }
        return values;
    }

    /// <summary>
    /// SplitDoubles pads to two, so null text is the only way to get null back. More than two
    /// values are returned as they are, without truncation.
    /// </summary>
    public static double[] ParseDoublePair(string text, string separators, double defaultValue)
    {
        double[] values = SplitDoubles(text, separators, defaultValue, 2);
        if (values == null || values.Length < 2)
        {
            return null;
        }
        return values;
    }

    /// <summary>
    /// Follows the same empty-piece rule as SplitDoubles but does not pad. A piece that
    /// XmlHelpers.ParseInt cannot read becomes defaultValue without a warning.
    /// </summary>
    public static int[] SplitInts(string text, string separators, int defaultValue)
    {
        if (text == null)
        {
            return null;
        }
        StringSplitOptions options = separators.Contains(StringTable.cin(301781826)) ? StringSplitOptions.RemoveEmptyEntries : StringSplitOptions.None;
        var strings = text.Split(separators.ToCharArray(), options);
        int[] values = new int[strings.Length];
        for (int i = 0; i < strings.Length; ++i)
        {
            values[i] = XmlHelpers.ParseInt(strings[i]) ?? defaultValue;
        }
        return values;
    }

    /// <summary>
    /// Works on lowercased text. Each command token is followed by groups of numbers, and a command
    /// repeats while its numbers are consumed and the next non-space character is not a letter.
    /// current holds the pen position used by relative commands. segmentStart and the no-fill and
    /// no-stroke flags let an end token blank out a segment that the caller does not draw. Only the
    /// first unknown token per call is logged.
    /// </summary>
    public static GraphicsPath ParsePath(string text, bool forStroke, bool forFill)
    {
        bool warned = false, noFill = false, noStroke = false;
        var path = new GraphicsPath();
        if (string.IsNullOrWhiteSpace(text))
        {
            return path;
        }
        // The pen starts at (0,0) and is reset there at each end token.
        Point current = default(Point);
        text = text.ToLowerInvariant();
        int i = 0;
        int segmentStart = 0;
        // Letters in this set are one-character commands. Any other character starts a
        // two-character token, so the character after it is consumed as part of the token.
        var singleCharCommands = new HashSet<char>(new[] { 'm', 'l', 'c', 'x', 'e', 't', 'r', 'v' });
        while (i < text.Length)
        {
            TextHelpers.SkipWhitespace(text, ref i);
            if (i >= text.Length)
            {
                break;
            }
            string token = text[i].ToString();
            if (!singleCharCommands.Contains(text[i++]))
            {
                token += text[i++].ToString(); // Two characters
            }
            if (token == "m" || token == "l" || token == "r" || token == "t")
            {
                while (true)
                {
                    TextHelpers.SkipWhitespace(text, ref i);
                    int previousI = i;
                    var x = ReadNumber(text, ref i);
                    var y = ReadNumber(text, ref i);
                    // No progress means ReadNumber found no number, because it returns 0 without
                    // advancing. The zeros just read are therefore discarded and the command ends.
                    if (previousI == i)
                    {
                        break;
                    }
                    // Two of these tokens give a Move entry and the other two give Line.
                    var entryType = (token == StringTable.cin(301783511) || token == StringTable.cin(301796342)) ? GraphicsPath.EntryType.Move : GraphicsPath.EntryType.Line;
                    // Two tokens are relative. With current at (10,5), the pair 3 4 moves the pen
                    // to (13,9).
                    current = (token == StringTable.cin(301793589) || token == StringTable.cin(301796342)) ? new Point(x + current.X, y + current.Y) : new Point(x, y);
                    path.AddEntry(entryType, current);
                    TextHelpers.SkipWhitespace(text, ref i);
                    // A move consumes one pair only, so any later pair needs its own command
                    // letter.
                    if (entryType == GraphicsPath.EntryType.Move)
                    {
                        break;
                    }
                    // CharAt gives null past the end, and the 'a' fallback makes end of text count
                    // as a letter so the loop stops.
                    if (char.IsLetter(TextHelpers.CharAt(text, i) ?? 'a'))
                    {
                        break;
                    }
                }
            }
            else if (token == "c" || token == "v")
            {
                // Cubic Bezier Curve.
                while (true)
                {
                    TextHelpers.SkipWhitespace(text, ref i);
                    int previousI = i;
                    var x1 = ReadNumber(text, ref i);
                    var y1 = ReadNumber(text, ref i);
                    var x2 = ReadNumber(text, ref i);
                    var y2 = ReadNumber(text, ref i);
                    var x3 = ReadNumber(text, ref i);
                    var y3 = ReadNumber(text, ref i);
                    if (previousI == i)
                    {
                        break;
                    }
                    // In the relative form, all three points are offset from the same starting pen
                    // position, not chained. From (10,10), the numbers 1 0 2 0 3 0 give controls
                    // (11,10) and (12,10) and end at (13,10).
                    bool relative = token == StringTable.cin(301806872);
                    var control1 = relative ? new Point(x1 + current.X, y1 + current.Y) : new Point(x1, y1);
                    var control2 = relative ? new Point(x2 + current.X, y2 + current.Y) : new Point(x2, y2);
                    current = relative ? new Point(x3 + current.X, y3 + current.Y) : new Point(x3, y3);
                    path.AddEntry(GraphicsPath.EntryType.Curve, control1, control2, current);
                    TextHelpers.SkipWhitespace(text, ref i);
                    if (char.IsLetter(TextHelpers.CharAt(text, i) ?? 'a'))
                    {
                        break;
                    }
                }
            }
            else if (token == StringTable.cin(301744280) || token == StringTable.cin(301744275))
            {
                // quadrant restarts at 0 for each command and rises with each pair. Each corner
                // curve runs from the previous pen position to the new point, and the boolean
                // tells the two tokens apart.
                int quadrant = 0;
                while (true)
                {
                    TextHelpers.SkipWhitespace(text, ref i);
                    int previousI = i;
                    var x = ReadNumber(text, ref i);
                    var y = ReadNumber(text, ref i);
                    if (previousI == i)
                    {
                        break;
                    }
                    Point previous = current;
                    current = new Point(x, y);
                    path.AddCornerCurve(previous, current, quadrant++, token == StringTable.cin(301744280));
                    if (char.IsLetter(TextHelpers.CharAt(text, i) ?? 'a'))
                    {
                        break;
                    }
                }
            }
            else if (token == StringTable.cin(301744266))
            {
                // oldStart records whether the path already had a point. If it had none, the curve
                // starts at the last key point and is closed afterwards.
                var oldStart = path.LastPoint();
                var keyPoints = new List<Point>();
                while (true)
                {
                    TextHelpers.SkipWhitespace(text, ref i);
                    int previousI = i;
                    var x = ReadNumber(text, ref i);
                    var y = ReadNumber(text, ref i);
                    if (previousI == i)
                    {
                        break;
                    }
                    keyPoints.Add(new Point(x, y));
                    if (char.IsLetter(TextHelpers.CharAt(text, i) ?? 'a'))
                    {
                        break;
                    }
                }
                // With fewer than two key points, the numbers are consumed but nothing is drawn
                // and the pen does not move.
                if (keyPoints.Count >= 2)
                {
                    if (!oldStart.HasValue)
                    {
                        path.AddEntry(GraphicsPath.EntryType.Move, keyPoints[keyPoints.Count - 1]);
                    }
                    for (int j = 0; j < keyPoints.Count; ++j)
                    {
                        // Each key point is a control point, and each curve ends halfway to the
                        // next key point, except the last, which ends on itself. For (0,0), (4,0),
                        // (4,4), the end points are (2,0), (4,2) and (4,4).
                        var end = j == keyPoints.Count - 1 ? keyPoints[j] : (keyPoints[j] + keyPoints[j + 1]) / 2d;
                        path.AddQuadraticCurve(keyPoints[j], end);
                    }
                    if (!oldStart.HasValue)
                    {
                        path.AddEntry(GraphicsPath.EntryType.CloseSubpath);
                    }
                    current = path.LastPoint() ?? default(Point);
                }
            }
            else if (token == StringTable.cin(301744253) || token == StringTable.cin(301744244))
            {
                // Each group gives center, width, height and start and end angles. Width and
                // height are halved to radii.
                int ellipseIndex = 0;
                while (true)
                {
                    TextHelpers.SkipWhitespace(text, ref i);
                    int previousI = i;
                    var centerX = ReadNumber(text, ref i);
                    var centerY = ReadNumber(text, ref i);
                    var width = ReadNumber(text, ref i);
                    var height = ReadNumber(text, ref i);
                    var startAngle = ReadNumber(text, ref i);
                    var endAngle = ReadNumber(text, ref i);
                    if (previousI == i)
                    {
                        break;
                    }
                    // For one token every ellipse joins with a line. For the other, only the first
                    // does, and each later ellipse starts a new subpath.
                    var entryType = (token == StringTable.cin(301744253) || ellipseIndex == 0) ? GraphicsPath.EntryType.Line : GraphicsPath.EntryType.Move;
                    // In clockwise mode an end angle at or below the start gets 360 added, so
                    // start 270 with end 90 sweeps from 270 to 450.
                    NormalizeAngles(ref startAngle, ref endAngle, true);
                    path.AddArc(startAngle, endAngle, centerX, centerY, width / 2, height / 2, 0, entryType);
                    current = path.LastPoint() ?? default(Point);
                    TextHelpers.SkipWhitespace(text, ref i);
                    if (char.IsLetter(TextHelpers.CharAt(text, i) ?? 'a'))
                    {
                        break;
                    }
                    ++ellipseIndex;
                }
            }
            else if (token == StringTable.cin(301744239) || token == StringTable.cin(301744230) || token == StringTable.cin(301744217) || token == StringTable.cin(301744208))
            {
                // Each group gives a bounding box, then a start point and an end point. Only the
                // angles of those two points around the box center are used.
                int arcIndex = 0;
                while (true)
                {
                    TextHelpers.SkipWhitespace(text, ref i);
                    int previousI = i;
                    double left = ReadNumber(text, ref i);
                    double top = ReadNumber(text, ref i);
                    double right = ReadNumber(text, ref i);
                    double bottom = ReadNumber(text, ref i);
                    double startX = ReadNumber(text, ref i);
                    double startY = ReadNumber(text, ref i);
                    double endX = ReadNumber(text, ref i);
                    double endY = ReadNumber(text, ref i);
                    if (previousI == i)
                    {
                        break;
                    }
                    Rect bounds = new Rect(left, top, right - left, bottom - top);
                    double rx = bounds.Width / 2;
                    double ry = bounds.Height / 2;
                    double mx = left + rx;
                    double my = top + ry;

                    // Angles are measured from the box center. For the box 0 0 10 10, the center
                    // is (5,5), the start point (10,5) gives 0° and the end point (5,10) gives
                    // 90°.
                    var startAngle = Math.Atan2(startY - my, startX - mx) * 57.29577951308232;
                    var endAngle = Math.Atan2(endY - my, endX - mx) * 57.29577951308232;

                    // A second character of 'r' makes the first arc of the command a Move. An
                    // empty path also forces a Move, since there is no point to draw a line from.
                    GraphicsPath.EntryType? arcType = (token[1] == 'r' && arcIndex == 0) ? GraphicsPath.EntryType.Move : GraphicsPath.EntryType.Line;
                    if (!path.LastPoint().HasValue)
                    {
                        arcType = GraphicsPath.EntryType.Move;
                    }

                    // A first character of 'w' selects clockwise normalization, and the other
                    // forms use counterclockwise.
                    NormalizeAngles(ref startAngle, ref endAngle, token[0] == 'w');

                    path.AddArc(startAngle, endAngle, mx, my, rx, ry, 0, arcType);

                    current = path.LastPoint() ?? default(Point);

                    TextHelpers.SkipWhitespace(text, ref i);
                    if (char.IsLetter(TextHelpers.CharAt(text, i) ?? 'a'))
                    {
                        break;
                    }
                    ++arcIndex;
                }
            }
            else if (token == "x")
            {
                path.AddEntry(GraphicsPath.EntryType.CloseSubpath);
            }
            else if (token == "e")
            {
                // The segment's entries are turned into NoOp rather than removed, so indices from
                // segmentStart stay valid. Nothing is blanked when the caller draws both stroke
                // and fill.
                if ((forStroke && noStroke && !forFill) || (forFill && noFill && !forStroke))
                {
                    for (int entryI = segmentStart; entryI < path.Entries.Count; ++entryI)
                    {
                        path.Entries[entryI].Type = GraphicsPath.EntryType.NoOp;
                    }
                }
                segmentStart = path.Entries.Count;
                // Flags set in one segment do not carry over to the next. Without an end token,
                // the flags are never applied.
                noFill = noStroke = false;
                current = default(Point);
            }
            else if (token == StringTable.cin(301744203))
            {
                // Marks the current segment as not filled. It takes effect only when the next end
                // token is reached.
                noFill = true;
            }
            else if (token == StringTable.cin(301744194))
            {
                // Marks the current segment as not stroked. It takes effect only when the next end
                // token is reached.
                noStroke = true;
            }
            else
            {
                // Unknown tokens are skipped. warned limits the log to the first one per call.
                if (!warned && Logs.Warning != null) { Logs.Warning.AppendIfChanged(StringTable.cin(301744181) + token + StringTable.cin(301744159) + text); warned = true; }
            }
        }
        return path;
    }

    /// <summary>
    /// When no number is present, returns 0 and leaves index unchanged, apart from whitespace.
    /// ParsePath relies on the unchanged index to detect the end of a command's numbers.
    /// </summary>
    private static double ReadNumber(string text, ref int index)
    {
        double value = TextHelpers.ParseDouble(text, ref index) ?? 0;
        TextHelpers.SkipWhitespace(text, ref index);
        if (TextHelpers.TryConsume(text, ref index, ','))
        {
            TextHelpers.SkipWhitespace(text, ref index); // Treat a comma as like a space, too.
        }
        return value;
    }

    public static double[] ParseDashArray(string text, double minimum)
    {
        if (string.IsNullOrWhiteSpace(text))
        {
            return null;
        }
        double[] dashes = null;
        string lower = text.ToLowerInvariant();
        // This keyword gives null, the same as blank input, meaning no dash pattern.
        if (lower == StringTable.cin(301803323)) { dashes = null; }
        else if (lower == StringTable.cin(301744133)) { dashes = new double[] { 2, 2 }; }
        else if (lower == StringTable.cin(301744629)) { dashes = new double[] { 0, 1 }; }
        else if (lower == StringTable.cin(301744603)) { dashes = new double[] { 2, 2, 0, 2 }; }
        else if (lower == StringTable.cin(301744580)) { dashes = new double[] { 2, 2, 0, 2, 0, 2 }; }
        else if (lower == StringTable.cin(301778402)) { dashes = new double[] { 1, 2 }; }
        else if (lower == StringTable.cin(301778409)) { dashes = new double[] { 4, 1 }; }
        else if (lower == StringTable.cin(301744618)) { dashes = new double[] { 8, 1 }; }
        else if (lower == StringTable.cin(301744562)) { dashes = new double[] { 4, 2, 1, 2 }; }
        else if (lower == StringTable.cin(301744544)) { dashes = new double[] { 8, 2, 1, 2 }; }
        else if (lower == StringTable.cin(301744530)) { dashes = new double[] { 8, 2, 1, 2, 1, 2 }; }
        else { dashes = SplitDoubles(text, StringTable.cin(301781826), 0, 0); }
        if (dashes != null)
        {
            for (int index = 0; index < dashes.Length; ++index)
            {
                // Raises each entry to at least minimum. With minimum 1, {0, 1} becomes {1, 1}.
                dashes[index] = Math.Max(dashes[index], minimum);
            }
        }
        return dashes;
    }

    /// <summary>
    /// Six keywords are recognized. Blank text gives None silently, while unrecognized text is
    /// logged and also gives None.
    /// </summary>
    public static LineCap ParseLineCap(string text)
    {
        if (string.IsNullOrWhiteSpace(text))
        {
            return LineCap.None;
        }
        string lower = text.ToLowerInvariant();
        if (lower == StringTable.cin(301808875)) { return LineCap.None; }
        if (lower == StringTable.cin(301784616)) { return LineCap.ClosedArrow; }
        if (lower == StringTable.cin(301784604)) { return LineCap.Arrowhead; }
        if (lower == StringTable.cin(301784594)) { return LineCap.Diamond; }
        if (lower == StringTable.cin(301783456)) { return LineCap.Circle; }
        if (lower == StringTable.cin(301784576)) { return LineCap.OpenArrow; }
        if (Logs.Warning != null) { Logs.Warning.AppendIfChanged(StringTable.cin(301744505) + text + StringTable.cin(301751979)); }
        return LineCap.None;
    }

    /// <summary>
    /// Maps three keywords to the factors 0.5, 1 and 2. Blank or unknown text gives 1.
    /// </summary>
    public static double ParseLineScale(string text)
    {
        if (string.IsNullOrWhiteSpace(text))
        {
            return 1;
        }
        string lower = text.ToLowerInvariant();
        if (lower == StringTable.cin(301784676)) { return 0.5; }
        if (lower == StringTable.cin(301784667)) { return 1; }
        if (lower == StringTable.cin(301784654)) { return 2; }
        if (Logs.Warning != null) { Logs.Warning.AppendIfChanged(StringTable.cin(301744481) + text + StringTable.cin(301751979)); }
        return 1;
    }

    /// <summary>
    /// Shares its middle keyword with ParseLineScale but uses its own keywords for 0.5 and 2.
    /// </summary>
    public static double ParseTextScale(string text)
    {
        if (string.IsNullOrWhiteSpace(text))
        {
            return 1;
        }
        string lower = text.ToLowerInvariant();
        if (lower == StringTable.cin(301784643)) { return 0.5; }
        if (lower == StringTable.cin(301784667)) { return 1; }
        if (lower == StringTable.cin(301784631)) { return 2; }
        if (Logs.Warning != null) { Logs.Warning.AppendIfChanged(StringTable.cin(301744458) + text + StringTable.cin(301751979)); }
        return 1;
    }

    /// <summary>
    /// Two keywords map to Italic. Unknown text is logged and gives Regular. Text must not be null.
    /// </summary>
    public static FontStyle ParseFontStyle(string text)
    {
        string lower = text.ToLowerInvariant();
        if (lower == StringTable.cin(301744430)) { return FontStyle.Regular; }
        if (lower == StringTable.cin(301744413)) { return FontStyle.Italic; }
        if (lower == StringTable.cin(301783265)) { return FontStyle.Italic; }
        if (Logs.Warning != null) { Logs.Warning.AppendIfChanged(StringTable.cin(301744403) + text); }
        return FontStyle.Regular;
    }

    /// <summary>
    /// The result is a FontStyle, and the first keyword is the same one ParseFontStyle and
    /// ParseFontWeight treat as normal.
    /// </summary>
    public static FontStyle ParseFontVariant(string text)
    {
        string lower = text.ToLowerInvariant();
        if (lower == StringTable.cin(301744430)) { return FontStyle.Regular; }
        if (lower == StringTable.cin(301745909)) { return FontStyle.SmallCaps; }
        if (Logs.Warning != null) { Logs.Warning.AppendIfChanged(StringTable.cin(301745892) + text); }
        return FontStyle.Regular;
    }

    /// <summary>
    /// Four keywords map to 400, 700, 500 and 300. Any other text is parsed as an integer and
    /// returned without a range check. Unparseable text is logged and gives 400.
    /// </summary>
    public static int ParseFontWeight(string text)
    {
        string lower = text.ToLowerInvariant();
        if (lower == StringTable.cin(301744430)) { return 400; }
        if (lower == StringTable.cin(301783238)) { return 700; }
        if (lower == StringTable.cin(301745864)) { return 500; }
        if (lower == StringTable.cin(301745855)) { return 300; }
        int? weight = XmlHelpers.ParseInt(text);
        if (weight == null)
        {
            if (Logs.Warning != null) { Logs.Warning.AppendIfChanged(StringTable.cin(301745837) + text); }
            return 400;
        }
        return weight.Value;
    }

    /// <summary>
    /// Each 'x' or 'y' sets its flag and spaces are ignored. The first other character is logged
    /// and ends the scan, so "x y" gives (true, true) but "xz y" gives (true, false).
    /// </summary>
    public static Tuple<bool, bool> ParseAxes(string text)
    {
        bool hasX = false, hasY = false;
        if (text != null)
        {
            string lower = text.ToLowerInvariant();
            for (int i = 0; i < lower.Length; ++i)
            {
                char token = lower[i];
                hasX = hasX || token == 'x';
                hasY = hasY || token == 'y';
                if (token != 'x' && token != 'y' && token != ' ')
                {
                    if (Logs.Warning != null) { Logs.Warning.AppendIfChanged(StringTable.cin(301745814) + text + StringTable.cin(301751979)); }
                    break;
                }
            }
        }
        return new Tuple<bool, bool>(hasX, hasY);
    }

    /// <summary>
    /// Clockwise makes the end exceed the start by adding 360 once, so 300 to 30 becomes 300 to
    /// 390. Counterclockwise with start below end swaps the two and adds 360 to the new end, so 30
    /// to 300 becomes 300 to 390. Otherwise the angles are left as they are.
    /// </summary>
    public static void NormalizeAngles(ref double startAngle, ref double endAngle, bool clockwise)
    {
        if (!clockwise)
        {
            if (startAngle < endAngle)
            {
                SeqHelpers.Swap(ref startAngle, ref endAngle);
                endAngle += 360;
            }
        }
        else if (!(startAngle < endAngle))
        {
            endAngle += 360;
        }
    }

    /// <summary>
    /// Six keywords are recognized. The first one is the same keyword ParseDashArray treats as no
    /// dashes. Null and unknown text give Solid, with only unknown text logged.
    /// </summary>
    public static FillSettings ParseBorderStyle(string text)
    {
        if (text == null)
        {
            return FillSettings.Solid;
        }
        string lower = text.ToLowerInvariant();
        if (lower == StringTable.cin(301803323)) { return FillSettings.Solid; }
        if (lower == StringTable.cin(301783392)) { return FillSettings.Pattern; }
        if (lower == StringTable.cin(301745789)) { return FillSettings.Gradient; }
        if (lower == StringTable.cin(301783429)) { return FillSettings.GradientRadial; }
        if (lower == StringTable.cin(301783422)) { return FillSettings.GradientHorizontal; }
        if (lower == StringTable.cin(301783404)) { return FillSettings.GradientVertical; }
        if (Logs.Warning != null) { Logs.Warning.AppendIfChanged(StringTable.cin(301745768) + text + StringTable.cin(301751979)); }
        return FillSettings.Solid;
    }
}
