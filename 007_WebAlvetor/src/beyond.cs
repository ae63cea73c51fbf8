using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using BelnoNo.b2xtranslator.OfficeDrawing;
using BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes;
using WebAlvetor.WordGlue4.Layout;
using WebAlvetor.WordGlue4.Rendering;

#if WG_DUPLICATE // NumberingFormatter: a copy of another part's class; the built copy stands elsewhere
/// <summary>
/// Formats list and field numbers in the style picked by NumberFormat. It keeps no per-instance
/// state, so one instance can be reused for any number of calls.
/// </summary>
internal sealed class NumberingFormatter
{
    public static readonly char[] IdeographDigits;

    public static readonly char[] TraditionalIdeographs;

    private static readonly string[] kOddNumber;

    private static readonly string[] kTensNumber;

    private static readonly Dictionary<string, string> kOrdinalWords;

    /// <summary>
    /// Fills every lookup table once per process. kOddNumber holds the words for 0 to 19, one per
    /// index. kTensNumber holds the tens words by tens digit; index 0 is empty because numbers
    /// below 20 never reach it.
    /// </summary>
    static NumberingFormatter()
    {
        IdeographDigits = new char[10] { '〇', '一', '二', '三', '四', '五', '六', '七', '八', '九' };
        TraditionalIdeographs = new char[10] { '甲', '乙', '丙', '丁', '戊', '己', '庚', '辛', '壬', '癸' };
        kOddNumber = new string[20] { StringDecoder.bjh(-1906001695), StringDecoder.bjh(-1906001684), StringDecoder.bjh(-1906001674), StringDecoder.bjh(-1906001728), StringDecoder.bjh(-1906001716), StringDecoder.bjh(-1906001705), StringDecoder.bjh(-1906001118), StringDecoder.bjh(-1906001108), StringDecoder.bjh(-1906001096), StringDecoder.bjh(-1906001148), StringDecoder.bjh(-1906001137), StringDecoder.bjh(-1906001127), StringDecoder.bjh(-1906001050), StringDecoder.bjh(-1906001037), StringDecoder.bjh(-1906001086), StringDecoder.bjh(-1906001071), StringDecoder.bjh(-1906001057), StringDecoder.bjh(-1906000979), StringDecoder.bjh(-1906000963), StringDecoder.bjh(-1906001012) };
        kTensNumber = new string[10] { string.Empty, StringDecoder.bjh(-1906001137), StringDecoder.bjh(-1906000997), StringDecoder.bjh(-1906000920), StringDecoder.bjh(-1906000907), StringDecoder.bjh(-1906000959), StringDecoder.bjh(-1906000947), StringDecoder.bjh(-1906000935), StringDecoder.bjh(-1906001369), StringDecoder.bjh(-1906001356) };
        // Keys are single cardinal words and values are the ordinal words that replace them.
        // FormatOrdinalText appends a suffix to any last word that has no entry here.
        // Dictionary.Add throws on a duplicate key, so each word may appear only once.
        kOrdinalWords = new Dictionary<string, string>();
        kOrdinalWords.Add(StringDecoder.bjh(-1906001684), StringDecoder.bjh(-1905976634));
        kOrdinalWords.Add(StringDecoder.bjh(-1906001674), StringDecoder.bjh(-1906001407));
        kOrdinalWords.Add(StringDecoder.bjh(-1906001728), StringDecoder.bjh(-1906001394));
        kOrdinalWords.Add(StringDecoder.bjh(-1906001705), StringDecoder.bjh(-1906001382));
        kOrdinalWords.Add(StringDecoder.bjh(-1906001096), StringDecoder.bjh(-1906001306));
        kOrdinalWords.Add(StringDecoder.bjh(-1906001148), StringDecoder.bjh(-1906001293));
        kOrdinalWords.Add(StringDecoder.bjh(-1906001050), StringDecoder.bjh(-1906001281));
        kOrdinalWords.Add(StringDecoder.bjh(-1906000920), StringDecoder.bjh(-1906001331));
        kOrdinalWords.Add(StringDecoder.bjh(-1906000907), StringDecoder.bjh(-1906001315));
        kOrdinalWords.Add(StringDecoder.bjh(-1906000959), StringDecoder.bjh(-1906001236));
        kOrdinalWords.Add(StringDecoder.bjh(-1906000947), StringDecoder.bjh(-1906001221));
        kOrdinalWords.Add(StringDecoder.bjh(-1906000935), StringDecoder.bjh(-1906001270));
        kOrdinalWords.Add(StringDecoder.bjh(-1906001369), StringDecoder.bjh(-1906001253));
        kOrdinalWords.Add(StringDecoder.bjh(-1906001356), StringDecoder.bjh(-1906001173));
    }

    public NumberingFormatter()
    {
    }

    /// <summary>
    /// Returns null for any NumberFormat without a case here, so callers must handle null as well
    /// as the empty string that None gives.
    /// </summary>
    public string Format(NumberFormat rNumberFormat, int count)
    {
        switch (rNumberFormat)
        {
            case NumberFormat.None:
                return string.Empty;
            case NumberFormat.Decimal:
                return FormatDecimal(count);
            case NumberFormat.DecimalZero:
                return DecimalZero(count);
            case NumberFormat.Bullet:
                return StringDecoder.bjh(-1906001157);
            case NumberFormat.LowerRoman:
                return FormatLowerRoman(count);
            case NumberFormat.UpperRoman:
                return FormatUpperRoman(count);
            case NumberFormat.UpperLetter:
                return FormatUpperLetter(count);
            case NumberFormat.LowerLetter:
                return FormatLowerLetter(count);
            case NumberFormat.IdeographDigital:
                // Digital ideographs write each decimal digit separately with its own character,
                // using the ten-entry table where index 0 stands for the digit zero.
                return FormatIdeographNumber(NumberingFormatter.IdeographDigits, count);
            case NumberFormat.IdeographTraditional:
                // The traditional ideographs cover only 1 to 10. Anything outside that range falls
                // back to plain decimal.
                return FormatSingleIdeograph(NumberingFormatter.TraditionalIdeographs, 1, 10, count);
            case NumberFormat.Ordinal:
                return FormatOrdinal(count);
            case NumberFormat.CardinalText:
                return FormatCardinalText(count);
            case NumberFormat.OrdinalText:
                return FormatOrdinalText(count);
            case NumberFormat.DecimalEnclosedCircle:
                return FormatEnclosedCircle(count);
            case NumberFormat.AiueoFullWidth:
                return FormatKatakanaIroha(count);
            case NumberFormat.AiueoHalfWidth:
                return FormatKatakanaIrohaHalfWidth(count);
            default:
                return null;
        }
    }

    /// <summary>
    /// Only 1 to 9 get the prefix, so 7 gets the prefix before "7" while 10, 0 and negative values
    /// come back as plain decimal.
    /// </summary>
    private string DecimalZero(int value)
    {
        if (value < 1 || value > 9)
        {
            return FormatDecimal(value);
        }
        return StringDecoder.bjh(-1905967518) + FormatDecimal(value);
    }

    /// <summary>
    /// beginValue is the number shown by corrNumber[0]. With beginValue 1 and endValue 10, the
    /// value 3 reads corrNumber[2]. The table must hold at least endValue - beginValue + 1 entries.
    /// </summary>
    public string FormatSingleIdeograph(char[] corrNumber, int beginValue, int endValue, int value)
    {
        if (value < beginValue || value > endValue)
        {
            return FormatDecimal(value);
        }
        return corrNumber[value - beginValue].ToString();
    }

    /// <summary>
    /// Digits are taken lowest first, so 205 appends the characters for 5, 0 and 2 in that order.
    /// The builder then goes through TextUtil.egg before it is returned. A value of 0 still yields
    /// one character, for index 0.
    /// </summary>
    public string FormatIdeographNumber(char[] corrNumber, int value)
    {
        StringBuilder stringBuilder = new StringBuilder();
        int num = value % 10;
        stringBuilder.Append(corrNumber[num]);
        while (true)
        {
            value /= 10;
            if (value == 0)
            {
                break;
            }
            num = value % 10;
            stringBuilder.Append(corrNumber[num]);
        }
        return TextUtil.egg(stringBuilder).ToString();
    }

    public string FormatDecimal(int value)
    {
        return value.ToString(CultureInfo.InvariantCulture);
    }

    public string FormatLowerLetter(int count)
    {
        return FormatUpperLetter(count).ToLowerInvariant();
    }

    /// <summary>
    /// Repeats one letter rather than counting in base 26. The letter is picked by count mod 26 and
    /// the number of copies is the round-up of count / 26. So 1 gives "A", 26 gives "Z", 27 gives
    /// "AA" and 53 gives "AAA".
    /// </summary>
    public string FormatUpperLetter(int count)
    {
        int num;
        if (count % 26 != 0)
        {
            // 64 is one below the code of 'A', so a remainder of 1 to 25 gives 'A' to 'Y'.
            num = 64 + count % 26;
        }
        else
        {
            // A remainder of 0 means the last letter of a cycle, so 90 ('Z') is used here, not
            // '@'.
            num = 90;
        }
        // The number of copies is the round-up of count / 26. For 52 that is 2, giving "ZZ", and
        // for 53 it is 3.
        int length = ((count % 26 == 0) ? (count / 26) : (count / 26 + 1));
        return new string((char)num, length);
    }

    public string FormatWithPattern(int value)
    {
        return value.ToString(StringDecoder.bjh(-1906001212));
    }

    /// <summary>
    /// Produces the whole part in words followed by two more numbers. For 1.5 these are 5 ((int)(amount
    /// × 10) mod 10) and 0 ((int)(amount × 100) mod 10). Each product is truncated toward zero,
    /// not rounded.
    /// </summary>
    public string FormatLegalLevel(double amount)
    {
        return string.Format(CultureInfo.InvariantCulture, StringDecoder.bjh(-1906001204), FormatCardinalText((int)amount), ((int)(amount * 10.0) % 10).ToString(CultureInfo.InvariantCulture), ((int)(amount * 100.0) % 10).ToString(CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// Picks the English suffix from the last two digits, using the absolute value, so negative
    /// numbers get the same suffix as positive ones.
    /// </summary>
    public string FormatOrdinal(int value)
    {
        string text = StringDecoder.bjh(-1906002654);
        // 11, 12 and 13 take the default suffix even though they end in 1, 2 and 3. The check uses
        // mod 100, so 111 and 212 follow the same rule while 21 and 102 do not.
        int num = Math.Abs(value) % 100;
        if (num == 11 || num == 12 || num == 13)
        {
            text = StringDecoder.bjh(-1906002654);
        }
        else
        {
            switch (num % 10)
            {
                case 1:
                    text = StringDecoder.bjh(-1906002645);
                    break;
                case 2:
                    text = StringDecoder.bjh(-1906002636);
                    break;
                case 3:
                    text = StringDecoder.bjh(-1906002627);
                    break;
                default:
                    text = StringDecoder.bjh(-1906002654);
                    break;
            }
        }
        // The number itself is written with the invariant culture, so no group separators appear
        // and the minus sign is always the ASCII one.
        return value.ToString(CultureInfo.InvariantCulture) + text;
    }

    /// <summary>
    /// Builds the cardinal words and then changes only the last word to its ordinal form. Returns
    /// null whenever FormatCardinalText does, which happens outside 0 to 1,000,000.
    /// </summary>
    public string FormatOrdinalText(int d)
    {
        string text = FormatCardinalText(d);
        if (text == null)
        {
            return null;
        }
        // Only the last token after splitting is replaced. Everything before it, separators
        // included, is kept from the cardinal text unchanged.
        string[] array = text.Split(StringDecoder.bjh(-1906002682).ToCharArray());
        string key = array[array.Length - 1];
        string value;
        if (!NumberingFormatter.kOrdinalWords.TryGetValue(key, out value))
        {
            value = key + StringDecoder.bjh(-1906002654);
        }
        // Cuts the last token off by its length rather than searching for it, so a word that also
        // appears earlier in the text is left alone there.
        return text.Substring(0, text.Length - array[array.Length - 1].Length) + value;
    }

    /// <summary>
    /// Writes one decimal digit as Roman numerals, given the symbols for 1, 5 and 10 at this place.
    /// 0 gives "", 3 gives three ones, 4 gives one-five, 7 gives five plus two ones, and 9 gives
    /// one-ten. Digits outside 0 to 9 give null.
    /// </summary>
    private string Transform(int digit, char one, char five, char ten)
    {
        switch (digit)
        {
            case 0:
                return string.Empty;
            case 4:
                return new string(one, 1) + five;
            case 9:
                return new string(one, 1) + ten;
            default:
                if (digit < 0 || digit > 9)
                {
                    return null;
                }
                if (digit < 4)
                {
                    return new string(one, digit);
                }
                return five + new string(one, digit - 5);
        }
    }

    public string FormatLowerRoman(int arabic)
    {
        return FormatUpperRoman(arabic).ToLowerInvariant();
    }

    /// <summary>
    /// Works one place at a time from thousands down. 1994 gives "M", then 9 hundreds "CM", 9 tens
    /// "XC" and 4 units "IV", making "MCMXCIV". Thousands are written as repeated 'M' with no upper
    /// limit, so 3000 is "MMM".
    /// </summary>
    public string FormatUpperRoman(int arabic)
    {
        StringBuilder stringBuilder = new StringBuilder();
        if (arabic >= 1000)
        {
            stringBuilder.Append('M', arabic / 1000);
        }
        // Each remainder step keeps the next lower place inside 0 to 9, which is the range
        // Transform accepts.
        arabic %= 1000;
        stringBuilder.Append(Transform(arabic / 100, 'C', 'D', 'M'));
        arabic %= 100;
        stringBuilder.Append(Transform(arabic / 10, 'X', 'L', 'C'));
        arabic %= 10;
        stringBuilder.Append(Transform(arabic, 'I', 'V', 'X'));
        return stringBuilder.ToString();
    }

    /// <summary>
    /// Spells 0 to 1,000,000 in words by recursion. Below 20 it looks up a single word. Below 100
    /// it joins tens and units with a hyphen, as in the words for 45. Below 1000 it uses hundreds
    /// words, and above that thousands words, each followed by a space and the remainder.
    /// </summary>
    public string FormatCardinalText(int d)
    {
        if (d > 1000000 || d < 0)
        {
            return null;
        }
        // 0 to 19 index kOddNumber directly, so that table must keep exactly twenty entries in
        // numeric order.
        if (d < 20)
        {
            return NumberingFormatter.kOddNumber[d];
        }
        StringBuilder stringBuilder = new StringBuilder();
        if (d < 100)
        {
            stringBuilder.Append(NumberingFormatter.kTensNumber[d / 10]);
            d %= 10;
            if (d == 0)
            {
                return stringBuilder.ToString();
            }
            // A units word is added only when the units digit is non-zero, so 40 is a single tens
            // word with no trailing hyphen.
            return stringBuilder.Append('-').Append(FormatCardinalText(d)).ToString();
        }
        if (d < 1000)
        {
            stringBuilder.Append(FormatCardinalText(d / 100)).Append(StringDecoder.bjh(-1906002673));
            d %= 100;
            if (d == 0)
            {
                return stringBuilder.ToString();
            }
            return stringBuilder.Append(' ').Append(FormatCardinalText(d)).ToString();
        }
        // Values from 1000 up recurse on d / 1000. So 1,000,000 becomes the words for 1000
        // followed by the thousands word again, and 1,500 becomes the words for 1 plus the
        // thousands word, a space, and then the words for 500.
        stringBuilder.Append(FormatCardinalText(d / 1000)).Append(StringDecoder.bjh(-1906002658));
        d %= 1000;
        if (d == 0)
        {
            return stringBuilder.ToString();
        }
        return stringBuilder.Append(' ').Append(FormatCardinalText(d)).ToString();
    }

    /// <summary>
    /// 9311 + 1 = 9312, which is U+2460, the circled digit one. 20 maps to U+2473, the circled
    /// twenty. That is where that contiguous block ends, so other values fall back to decimal.
    /// </summary>
    public string FormatEnclosedCircle(int value)
    {
        if (value < 1 || value > 20)
        {
            return FormatDecimal(value);
        }
        return ((char)(9311 + value)).ToString();
    }

    /// <summary>
    /// Cycles through 46 full-width katakana in the order of the table. 1 maps to the first entry,
    /// 46 to the last, and 47 wraps back to the first.
    /// </summary>
    public string FormatKatakanaIroha(int value)
    {
        char[] letters = new char[46]
        {
            'ア', 'イ', 'ウ', 'エ', 'オ', 'カ', 'キ', 'ク', 'ケ', 'コ',
            'サ', 'シ', 'ス', 'セ', 'ソ', 'タ', 'チ', 'ツ', 'テ', 'ト',
            'ナ', 'ニ', 'ヌ', 'ネ', 'ノ', 'ハ', 'ヒ', 'フ', 'ヘ', 'ホ',
            'マ', 'ミ', 'ム', 'メ', 'モ', 'ヤ', 'ユ', 'ヨ', 'ラ', 'リ',
            'ル', 'レ', 'ロ', 'ワ', 'ヲ', 'ン'
        };
        // The mod is taken before the absolute value. So 0 gives index 1, and negative values
        // count back from the start rather than from the end.
        int index = Math.Abs((value - 1) % 46);
        return letters[index].ToString();
    }

    /// <summary>
    /// Uses the same index rule as the full-width version, but maps the index to a half-width code
    /// point instead.
    /// </summary>
    public string FormatKatakanaIrohaHalfWidth(int value)
    {
        int index = Math.Abs((value - 1) % 46);
        char value2;
        switch (index)
        {
            // The last two letters of the cycle do not lie at 65393 + index in the half-width
            // block, so they are written out explicitly.
            case 44:
                value2 = 'ｦ';
                break;
            case 45:
                value2 = 'ﾝ';
                break;
            default:
                // 65393 is U+FF71, the half-width katakana A. The half-width block follows the
                // same order as the table from index 0 up to 43.
                value2 = (char)(65393 + index);
                break;
        }
        return value2.ToString();
    }
}
#endif
/// <summary>
/// Maps document attribute keywords to layout enum values, with one table per enum type. Keywords
/// match without regard to case. Several keywords may map to the same value, but a keyword may be
/// registered only once per type, because Dictionary.Add throws on a duplicate.
/// </summary>
internal static class EnumNameMap
{
    private static readonly Dictionary<Type, Dictionary<string, int>> maps;

    static EnumNameMap()
    {
        maps = new Dictionary<Type, Dictionary<string, int>>();
        Register<LayoutScope>(StringDecoder.bjh(-1905970065), LayoutScope.Column);
        Register<LayoutScope>(StringDecoder.bjh(-1905970076), LayoutScope.Page);
        Register<LayoutScope>(StringDecoder.bjh(-1906014695), LayoutScope.Line);
        Register<BorderSides>(StringDecoder.bjh(-1905982666), BorderSides.None);
        Register<BorderSides>(StringDecoder.bjh(-1905975509), BorderSides.Left);
        Register<BorderSides>(StringDecoder.bjh(-1905975431), BorderSides.Right);
        Register<BorderSides>(StringDecoder.bjh(-1906014612), BorderSides.All);
        Register<PositionReference>(StringDecoder.bjh(-1906014602), PositionReference.Paragraph);
        Register<PositionReference>(StringDecoder.bjh(-1906014650), PositionReference.Character);
        Register<PositionReference>(StringDecoder.bjh(-1905988369), PositionReference.Line);
        Register<PositionReference>(StringDecoder.bjh(-1905972887), PositionReference.Page);
        Register<PositionReference>(StringDecoder.bjh(-1906014634), PositionReference.Page);
        // An empty-string entry gives the fallback value that GetEnumValue returns for unknown or
        // null keywords. Types registered without one have no such fallback.
        Register<ScriptPosition>(string.Empty, ScriptPosition.Normal);
        Register<ScriptPosition>(StringDecoder.bjh(-1906014559), ScriptPosition.Normal);
        Register<ScriptPosition>(StringDecoder.bjh(-1906014544), ScriptPosition.Subscript);
        Register<ScriptPosition>(StringDecoder.bjh(-1906014592), ScriptPosition.Superscript);
        Register<ParagraphJustification>(string.Empty, ParagraphJustification.Left);
        Register<ParagraphJustification>(StringDecoder.bjh(-1905975509), ParagraphJustification.Left);
        Register<ParagraphJustification>(StringDecoder.bjh(-1905991164), ParagraphJustification.Center);
        Register<ParagraphJustification>(StringDecoder.bjh(-1905975431), ParagraphJustification.Right);
        Register<ParagraphJustification>(StringDecoder.bjh(-1906014574), ParagraphJustification.Justify);
        Register<ParagraphJustification>(StringDecoder.bjh(-1905982443), ParagraphJustification.Left);
        Register<ParagraphJustification>(StringDecoder.bjh(-1905969384), ParagraphJustification.Right);
        Register<ParagraphJustification>(StringDecoder.bjh(-1906014563), ParagraphJustification.Distribute);
        Register<ParagraphJustification>(StringDecoder.bjh(-1906014482), ParagraphJustification.Left);
        Register<ParagraphJustification>(StringDecoder.bjh(-1906014469), ParagraphJustification.Distribute);
        Register<BorderPattern>(string.Empty, BorderPattern.Left);
        Register<BorderPattern>(StringDecoder.bjh(-1906014512), BorderPattern.LeftRight);
        Register<BorderPattern>(StringDecoder.bjh(-1906014503), BorderPattern.LeftRightVertical);
        Register<BorderPattern>(StringDecoder.bjh(-1906015965), BorderPattern.RightLeft);
        Register<BorderPattern>(StringDecoder.bjh(-1906015956), BorderPattern.RightLeftVertical);
        Register<BorderPattern>(StringDecoder.bjh(-1906015946), BorderPattern.TopBottom);
        Register<BorderPattern>(StringDecoder.bjh(-1906015937), BorderPattern.TopBottomVertical);
        Register<BorderPattern>(StringDecoder.bjh(-1906015991), BorderPattern.BottomTopLeftRight);
        Register<BorderPattern>(StringDecoder.bjh(-1906015980), BorderPattern.LeftRightTopBottom);
        Register<BorderPattern>(StringDecoder.bjh(-1906015969), BorderPattern.LeftRightTopBottomVertical);
        Register<BorderPattern>(StringDecoder.bjh(-1906015893), BorderPattern.TopLeftLeftRightVertical);
        Register<BorderPattern>(StringDecoder.bjh(-1906015881), BorderPattern.TopBottomLeftRightVertical);
        Register<BorderPattern>(StringDecoder.bjh(-1906015933), BorderPattern.TopBottomRightLeft);
        Register<BorderPattern>(StringDecoder.bjh(-1906015922), BorderPattern.TopBottomRightLeftVertical);
        Register<BorderStyle>(string.Empty, BorderStyle.Single);
        Register<BorderStyle>(StringDecoder.bjh(-1905975559), BorderStyle.None);
        Register<BorderStyle>(StringDecoder.bjh(-1905982666), BorderStyle.None);
        Register<BorderStyle>(StringDecoder.bjh(-1905975602), BorderStyle.Single);
        Register<BorderStyle>(StringDecoder.bjh(-1905975589), BorderStyle.Thick);
        Register<BorderStyle>(StringDecoder.bjh(-1906015910), BorderStyle.Thin);
        Register<BorderStyle>(StringDecoder.bjh(-1906015835), BorderStyle.Hair);
        Register<BorderStyle>(StringDecoder.bjh(-1905977036), BorderStyle.Hair);
        Register<BorderStyle>(StringDecoder.bjh(-1905977049), BorderStyle.Double);
        Register<BorderStyle>(StringDecoder.bjh(-1905977085), BorderStyle.Dotted);
        Register<BorderStyle>(StringDecoder.bjh(-1905977072), BorderStyle.Dashed);
        Register<BorderStyle>(StringDecoder.bjh(-1905977059), BorderStyle.DotDash);
        Register<BorderStyle>(StringDecoder.bjh(-1905976981), BorderStyle.DotDotDash);
        Register<BorderStyle>(StringDecoder.bjh(-1905976964), BorderStyle.Triple);
        Register<BorderStyle>(StringDecoder.bjh(-1905977015), BorderStyle.ThinThickSmallGap);
        Register<BorderStyle>(StringDecoder.bjh(-1905976927), BorderStyle.ThickThinSmallGap);
        Register<BorderStyle>(StringDecoder.bjh(-1905976903), BorderStyle.ThinThickThinSmallGap);
        Register<BorderStyle>(StringDecoder.bjh(-1905976939), BorderStyle.ThinThickMediumGap);
        Register<BorderStyle>(StringDecoder.bjh(-1905976850), BorderStyle.ThickThinMediumGap);
        Register<BorderStyle>(StringDecoder.bjh(-1905976889), BorderStyle.ThinThickThinMediumGap);
        Register<BorderStyle>(StringDecoder.bjh(-1905977308), BorderStyle.ThinThickLargeGap);
        Register<BorderStyle>(StringDecoder.bjh(-1905977284), BorderStyle.ThickThinLargeGap);
        Register<BorderStyle>(StringDecoder.bjh(-1905977324), BorderStyle.ThinThickThinLargeGap);
        Register<BorderStyle>(StringDecoder.bjh(-1905977232), BorderStyle.Wave);
        Register<BorderStyle>(StringDecoder.bjh(-1905977221), BorderStyle.DoubleWave);
        Register<BorderStyle>(StringDecoder.bjh(-1905977268), BorderStyle.DashSmallGap);
        Register<BorderStyle>(StringDecoder.bjh(-1905977249), BorderStyle.DashDotStroked);
        Register<BorderStyle>(StringDecoder.bjh(-1905977164), BorderStyle.ThreeDEmboss);
        Register<BorderStyle>(StringDecoder.bjh(-1905977209), BorderStyle.ThreeDEngrave);
        Register<BorderStyle>(StringDecoder.bjh(-1906015824), BorderStyle.Outset);
        Register<BorderStyle>(StringDecoder.bjh(-1905988814), BorderStyle.Inset);
        Register<UnderlineStyle>(string.Empty, UnderlineStyle.Single);
        Register<UnderlineStyle>(StringDecoder.bjh(-1905975602), UnderlineStyle.Single);
        Register<UnderlineStyle>(StringDecoder.bjh(-1906015811), UnderlineStyle.Words);
        Register<UnderlineStyle>(StringDecoder.bjh(-1905977049), UnderlineStyle.Double);
        Register<UnderlineStyle>(StringDecoder.bjh(-1905975589), UnderlineStyle.Thick);
        Register<UnderlineStyle>(StringDecoder.bjh(-1905977085), UnderlineStyle.Dotted);
        Register<UnderlineStyle>(StringDecoder.bjh(-1906015863), UnderlineStyle.DottedHeavy);
        Register<UnderlineStyle>(StringDecoder.bjh(-1905984972), UnderlineStyle.Dash);
        Register<UnderlineStyle>(StringDecoder.bjh(-1906015845), UnderlineStyle.DashedHeavy);
        Register<UnderlineStyle>(StringDecoder.bjh(-1906015763), UnderlineStyle.DashLong);
        Register<UnderlineStyle>(StringDecoder.bjh(-1906015748), UnderlineStyle.DashLongHeavy);
        Register<UnderlineStyle>(StringDecoder.bjh(-1905977059), UnderlineStyle.DotDash);
        Register<UnderlineStyle>(StringDecoder.bjh(-1906015792), UnderlineStyle.DashDotHeavy);
        Register<UnderlineStyle>(StringDecoder.bjh(-1905976981), UnderlineStyle.DotDotDash);
        Register<UnderlineStyle>(StringDecoder.bjh(-1906016221), UnderlineStyle.DashDotDotHeavy);
        Register<UnderlineStyle>(StringDecoder.bjh(-1905977232), UnderlineStyle.Wave);
        Register<UnderlineStyle>(StringDecoder.bjh(-1906016199), UnderlineStyle.WavyHeavy);
        Register<UnderlineStyle>(StringDecoder.bjh(-1906016247), UnderlineStyle.WavyDouble);
        Register<UnderlineStyle>(StringDecoder.bjh(-1905982666), UnderlineStyle.None);
        Register<VerticalAlignment>(string.Empty, VerticalAlignment.Top);
        Register<VerticalAlignment>(StringDecoder.bjh(-1905975333), VerticalAlignment.Top);
        Register<VerticalAlignment>(StringDecoder.bjh(-1905991164), VerticalAlignment.Center);
        Register<VerticalAlignment>(StringDecoder.bjh(-1905975771), VerticalAlignment.Bottom);
        Register<PositionReference>(StringDecoder.bjh(-1905971132), PositionReference.Paragraph);
        Register<PositionReference>(StringDecoder.bjh(-1906014650), PositionReference.Character);
        Register<PositionReference>(StringDecoder.bjh(-1905970065), PositionReference.Column);
        Register<PositionReference>(StringDecoder.bjh(-1906016230), PositionReference.InnerMarginArea);
        Register<PositionReference>(StringDecoder.bjh(-1906016142), PositionReference.LeftMargin);
        Register<PositionReference>(StringDecoder.bjh(-1905991060), PositionReference.Margin);
        Register<PositionReference>(StringDecoder.bjh(-1906016189), PositionReference.OuterMarginArea);
        Register<PositionReference>(StringDecoder.bjh(-1905970076), PositionReference.Page);
        Register<PositionReference>(StringDecoder.bjh(-1906016165), PositionReference.RightMargin);
        Register<PositionReference>(StringDecoder.bjh(-1905975394), PositionReference.Line);
        Register<PositionReference>(StringDecoder.bjh(-1906016083), PositionReference.BottomMarginArea);
        Register<PositionReference>(StringDecoder.bjh(-1906016122), PositionReference.TopMarginArea);
        Register<PositionReference>(StringDecoder.bjh(-1906014602), PositionReference.Paragraph);
        Register<PositionReference>(StringDecoder.bjh(-1906016100), PositionReference.TopMarginArea);
        Register<PositionReference>(StringDecoder.bjh(-1906016020), PositionReference.BottomMarginArea);
        Register<PositionReference>(StringDecoder.bjh(-1906016001), PositionReference.InnerMarginArea);
        Register<PositionReference>(StringDecoder.bjh(-1906016046), PositionReference.OuterMarginArea);
        Register<HorizontalAlign>(string.Empty, HorizontalAlign.Left);
        Register<HorizontalAlign>(StringDecoder.bjh(-1905975509), HorizontalAlign.Left);
        Register<HorizontalAlign>(StringDecoder.bjh(-1905991164), HorizontalAlign.Center);
        Register<HorizontalAlign>(StringDecoder.bjh(-1905975431), HorizontalAlign.Right);
        Register<NumberingContinuation>(StringDecoder.bjh(-1905987645), NumberingContinuation.Continue);
        Register<NumberingContinuation>(StringDecoder.bjh(-1905987630), NumberingContinuation.Restart);
        Register<LineSpacingRule>(string.Empty, LineSpacingRule.Multiply);
        Register<LineSpacingRule>(StringDecoder.bjh(-1905977189), LineSpacingRule.Multiply);
        Register<LineSpacingRule>(StringDecoder.bjh(-1905975356), LineSpacingRule.AtLeast);
        Register<LineSpacingRule>(StringDecoder.bjh(-1905975304), LineSpacingRule.Exact);
        Register<LineHeightRule>(StringDecoder.bjh(-1905977189), LineHeightRule.AtLeast);
        Register<LineHeightRule>(StringDecoder.bjh(-1905975356), LineHeightRule.AtLeast);
        Register<LineHeightRule>(StringDecoder.bjh(-1905975304), LineHeightRule.Exact);
        Register<WhitespaceKind>(StringDecoder.bjh(-1905999157), WhitespaceKind.Nothing);
        Register<WhitespaceKind>(StringDecoder.bjh(-1905970159), WhitespaceKind.Tab);
        Register<WhitespaceKind>(StringDecoder.bjh(-1905969560), WhitespaceKind.Space);
        Register<PageNumberRestart>(StringDecoder.bjh(-1906015450), PageNumberRestart.Continuous);
        Register<PageNumberRestart>(StringDecoder.bjh(-1906015433), PageNumberRestart.RestartEachPage);
        Register<PageNumberRestart>(StringDecoder.bjh(-1906015482), PageNumberRestart.RestartEachSection);
        Register<DocumentGridType>(StringDecoder.bjh(-1905971059), DocumentGridType.None);
        Register<DocumentGridType>(StringDecoder.bjh(-1906015467), DocumentGridType.Lines);
        Register<DocumentGridType>(StringDecoder.bjh(-1906015391), DocumentGridType.LinesAndCharacters);
        Register<DocumentGridType>(StringDecoder.bjh(-1906015371), DocumentGridType.Characters);
        Register<SectionBreakType>(string.Empty, SectionBreakType.NextPage);
        Register<SectionBreakType>(StringDecoder.bjh(-1906015417), SectionBreakType.NextPage);
        Register<SectionBreakType>(StringDecoder.bjh(-1906015402), SectionBreakType.OddPage);
        Register<SectionBreakType>(StringDecoder.bjh(-1906015324), SectionBreakType.EvenPage);
        Register<SectionBreakType>(StringDecoder.bjh(-1906015450), SectionBreakType.Continuous);
        Register<SectionBreakType>(StringDecoder.bjh(-1906015309), SectionBreakType.NextColumn);
        Register<LayoutMode>(StringDecoder.bjh(-1905975569), LayoutMode.Default);
        Register<TabAlignment>(string.Empty, TabAlignment.Left);
        Register<TabAlignment>(StringDecoder.bjh(-1905975509), TabAlignment.Left);
        Register<TabAlignment>(StringDecoder.bjh(-1905991164), TabAlignment.Center);
        Register<TabAlignment>(StringDecoder.bjh(-1905975431), TabAlignment.Right);
        Register<TabAlignment>(StringDecoder.bjh(-1905985512), TabAlignment.Left);
        Register<TabAlignment>(StringDecoder.bjh(-1905975787), TabAlignment.Clear);
        Register<TabAlignment>(StringDecoder.bjh(-1905981637), TabAlignment.Decimal);
        Register<TabAlignment>(StringDecoder.bjh(-1905982316), TabAlignment.Left);
        Register<TabAlignment>(StringDecoder.bjh(-1906014482), TabAlignment.Left);
        Register<TabAlignment>(StringDecoder.bjh(-1905982443), TabAlignment.Left);
        Register<TabAlignment>(StringDecoder.bjh(-1905975808), TabAlignment.Bar);
        Register<TabAlignment>(StringDecoder.bjh(-1905969384), TabAlignment.Right);
        Register<TabAlignment>(StringDecoder.bjh(-1906002094), TabAlignment.Left);
        Register<NumberFormat>(string.Empty, NumberFormat.Decimal);
        Register<NumberFormat>(StringDecoder.bjh(-1905981670), NumberFormat.LowerRoman);
        Register<NumberFormat>(StringDecoder.bjh(-1905981687), NumberFormat.UpperRoman);
        Register<NumberFormat>(StringDecoder.bjh(-1905981589), NumberFormat.UpperLetter);
        Register<NumberFormat>(StringDecoder.bjh(-1905981571), NumberFormat.LowerLetter);
        Register<NumberFormat>(StringDecoder.bjh(-1905981637), NumberFormat.Decimal);
        Register<NumberFormat>(StringDecoder.bjh(-1905981727), NumberFormat.DecimalZero);
        Register<NumberFormat>(StringDecoder.bjh(-1905981709), NumberFormat.Bullet);
        Register<NumberFormat>(StringDecoder.bjh(-1905982666), NumberFormat.None);
        Register<NumberFormat>(StringDecoder.bjh(-1905981542), NumberFormat.IdeographDigital);
        Register<NumberFormat>(StringDecoder.bjh(-1905983147), NumberFormat.IdeographTraditional);
        Register<NumberFormat>(StringDecoder.bjh(-1905981617), NumberFormat.Ordinal);
        Register<NumberFormat>(StringDecoder.bjh(-1905981520), NumberFormat.OrdinalText);
        Register<NumberFormat>(StringDecoder.bjh(-1905981603), NumberFormat.CardinalText);
        Register<NumberFormat>(StringDecoder.bjh(-1905981885), NumberFormat.DecimalEnclosedCircle);
        Register<NumberFormat>(StringDecoder.bjh(-1905981496), NumberFormat.AiueoHalfWidth);
        Register<NumberFormat>(StringDecoder.bjh(-1905981769), NumberFormat.AiueoFullWidth);
        Register<PageOrientationKind>(StringDecoder.bjh(-1906015356), PageOrientationKind.Auto);
        Register<PageOrientationKind>(StringDecoder.bjh(-1906015336), PageOrientationKind.Portrait);
        Register<PageOrientationKind>(StringDecoder.bjh(-1906015246), PageOrientationKind.Landscape);
        Register<FloatKind>(string.Empty, FloatKind.None);
        Register<FloatKind>(StringDecoder.bjh(-1906015269), FloatKind.Left);
        Register<FloatKind>(StringDecoder.bjh(-1906015701), FloatKind.Right);
        Register<FloatKind>(StringDecoder.bjh(-1906015737), FloatKind.Center);
        Register<TextWrapping>(string.Empty, TextWrapping.Around);
        Register<TextWrapping>(StringDecoder.bjh(-1906015648), TextWrapping.Around);
        Register<TextWrapping>(StringDecoder.bjh(-1905977189), TextWrapping.Auto);
        Register<TextWrapping>(StringDecoder.bjh(-1905982666), TextWrapping.None);
        Register<TextWrapping>(StringDecoder.bjh(-1906015635), TextWrapping.NotBeside);
        Register<TextWrapping>(StringDecoder.bjh(-1905990349), TextWrapping.Through);
        Register<TextWrapping>(StringDecoder.bjh(-1905991251), TextWrapping.Tight);
        Register<ProtectionType>(string.Empty, ProtectionType.None);
        Register<ProtectionType>(StringDecoder.bjh(-1905962947), ProtectionType.Comments);
        Register<ProtectionType>(StringDecoder.bjh(-1906015619), ProtectionType.Forms);
        Register<ProtectionType>(StringDecoder.bjh(-1905982666), ProtectionType.None);
        Register<ProtectionType>(StringDecoder.bjh(-1906015671), ProtectionType.ReadOnly);
        Register<ProtectionType>(StringDecoder.bjh(-1906015656), ProtectionType.TrackedChanges);
    }

    /// <summary>
    /// Registers the empty string as value, plus every enum member under its own name. It throws if
    /// any of those names is already registered for the type.
    /// </summary>
    private static void Register<T>(T value) where T : struct, IConvertible
    {
        Register<T>(string.Empty, value);
        foreach (T value2 in Enum.GetValues(typeof(T)))
        {
            Register<T>(value2.ToString(), value2);
        }
    }

    private static void Register<T>(string cssValue, T value) where T : struct, IConvertible
    {
        Dictionary<string, int> dictionary;
        if (!maps.TryGetValue(typeof(T), out dictionary))
        {
            dictionary = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
            maps.Add(typeof(T), dictionary);
        }
        // The value is stored as its int. Reading it back uses (T)(object)int, which only unboxes
        // when T has int as its underlying type.
        dictionary.Add(cssValue, value.ToInt32(CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// Never fails on a missing keyword. It returns the type's empty-string entry instead and warns
    /// unless suppressWarning is set. That requires the type to have an empty-string entry;
    /// otherwise the final indexer throws KeyNotFoundException.
    /// </summary>
    public static T GetEnumValue<T>(string cssValue, bool suppressWarning) where T : struct, IConvertible
    {
        Dictionary<string, int> dictionary;
        T value = default(T);
        if (TryLookup<T>(cssValue, ref value, out dictionary))
        {
            return value;
        }
        if (!suppressWarning)
        {
            WebAlvetor.WordGlue4.Utilities.ErrorLog.Warning(string.Format(StringDecoder.bjh(-1906015571), cssValue, typeof(T)));
        }
        return (T)(object)dictionary[string.Empty];
    }

    /// <summary>
    /// Leaves result untouched and warns when the keyword is unknown or null, so the caller's
    /// preset value acts as the default.
    /// </summary>
    public static bool TryGetEnumValue<T>(string cssValue, ref T result) where T : struct, IConvertible
    {
        Dictionary<string, int> dictionary;
        if (TryLookup<T>(cssValue, ref result, out dictionary))
        {
            return true;
        }
        WebAlvetor.WordGlue4.Utilities.ErrorLog.Warning(string.Format(StringDecoder.bjh(-1906015505), cssValue, typeof(T)));
        return false;
    }

    private static bool TryLookup<T>(string cssValue, ref T result, out Dictionary<string, int> cssSet) where T : struct, IConvertible
    {
        // Every T passed in must have been registered in the static constructor. Otherwise this
        // indexer throws KeyNotFoundException.
        cssSet = maps[typeof(T)];
        int value;
        // A null keyword is treated as unknown rather than passed to TryGetValue, which would
        // throw on a null key.
        if (cssValue != null && cssSet.TryGetValue(cssValue, out value))
        {
            result = (T)(object)value;
            return true;
        }
        return false;
    }
}
#if WG_DUPLICATE // ConcentricFillShapeType: a copy of another part's class; the built copy stands elsewhere
/// <summary>
/// The attribute ties this class to drawing shape type 59. The formulas are added in a fixed order
/// because path, handle and textbox strings refer to formulas by their position in the list, so
/// reordering or inserting shifts every later reference.
/// </summary>
[OfficeShapeType(59u)]
internal sealed class ConcentricFillShapeType : ShapeType
{
    public ConcentricFillShapeType()
    {
        base.ShapeConcentricFill = true;
        base.Joins = ShapeType.JoinStyle.miter;
        base.Path = StringDecoder.bjh(-1905945513);
        base.Formulas = new List<string>();
        base.Formulas.Add(StringDecoder.bjh(-1905944717));
        base.Formulas.Add(StringDecoder.bjh(-1905944760));
        base.Formulas.Add(StringDecoder.bjh(-1905944670));
        base.Formulas.Add(StringDecoder.bjh(-1905944645));
        base.Formulas.Add(StringDecoder.bjh(-1905944683));
        base.Formulas.Add(StringDecoder.bjh(-1905937666));
        base.Formulas.Add(StringDecoder.bjh(-1905931462));
        base.Formulas.Add(StringDecoder.bjh(-1905918204));
        base.Formulas.Add(StringDecoder.bjh(-1905944593));
        base.Formulas.Add(StringDecoder.bjh(-1905944636));
        base.Formulas.Add(StringDecoder.bjh(-1905944615));
        base.Formulas.Add(StringDecoder.bjh(-1905945042));
        base.Formulas.Add(StringDecoder.bjh(-1905945085));
        base.Formulas.Add(StringDecoder.bjh(-1905945064));
        base.Formulas.Add(StringDecoder.bjh(-1905944974));
        base.Formulas.Add(StringDecoder.bjh(-1905945016));
        base.AdjustmentValues = StringDecoder.bjh(-1905919960);
        base.ConnectorLocations = StringDecoder.bjh(-1905927642);
        base.TextboxRectangle = StringDecoder.bjh(-1905944994);
        base.Handles = new List<ShapeType.Handle>();
        ShapeType.Handle handle = new ShapeType.Handle();
        handle.position = StringDecoder.bjh(-1905927474);
        handle.xrange = StringDecoder.bjh(-1905919926);
        base.Handles.Add(handle);
    }
}
#endif
#if WG_DUPLICATE // FontEqualityComparer: a copy of another part's class; the built copy stands elsewhere
/// <summary>
/// Two fonts are equal when name, italic, bold and style all match. Name is compared with ordinal,
/// case-sensitive string equality. Two nulls are equal, and null never equals a non-null font.
/// </summary>
internal sealed class FontEqualityComparer : IEqualityComparer<Font>
{
    public bool Equals(Font x, Font y)
    {
        if (y == null && x == null)
        {
            return true;
        }
        if (x == null || y == null)
        {
            return false;
        }
        if (x.Name == y.Name && x.Italic == y.Italic && x.Bold == y.Bold && x.Style == y.Style)
        {
            return true;
        }
        return false;
    }

    public int GetHashCode(Font obj)
    {
        // Hashes exactly the fields that Equals compares, so equal fonts always give equal hashes.
        // obj and obj.Name must not be null here.
        return (((31 * 23 + obj.Name.GetHashCode()) * 23 + obj.Italic.GetHashCode()) * 23 + obj.Bold.GetHashCode()) * 23 + obj.Style.GetHashCode();
    }
}
#endif
#if WG_DUPLICATE // NameCollections: a copy of another part's class; the built copy stands elsewhere
internal sealed class NameCollections
{
    public List<string> Names = new List<string>();

    /// <summary>
    /// Keys match without regard to case.
    /// </summary>
    public Dictionary<string, string> NameLookup = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

    public List<string> Labels = new List<string>();

    public List<string> Categories = new List<string>();

    public List<string> Comments = new List<string>();

    public NameCollections()
    {
    }

    /// <summary>
    /// Copies references, not contents. Both instances share the same lists and lookup, so adding a
    /// name through either one is seen by both.
    /// </summary>
    public NameCollections(NameCollections original)
    {
        Names = original.Names;
        NameLookup = original.NameLookup;
        Labels = original.Labels;
        Categories = original.Categories;
        Comments = original.Comments;
    }
}
#endif
internal sealed class TableLayoutState
{
    public List<double> ColumnWidths;

    public av CellStyle;

    public bool IsFirstRow;

    public bool IsVertical;

    /// <summary>
    /// The reference is read-only, but the dictionary itself may still be filled and cleared.
    /// </summary>
    public readonly Dictionary<int, TableCellFrame> CellFrames = new Dictionary<int, TableCellFrame>();

    public TableLayoutState()
    {
    }
}
#if WG_DUPLICATE // LinkedReferenceState: a copy of SourceInfo (005); the built copy stands elsewhere
internal sealed partial class LinkedReferenceState
{
    private LinkedReferenceState.ReferenceTarget target;

    private string name;

    private string label;

    private string title;

    public LinkedReferenceState()
    {
    }

    public LinkedReferenceState.ReferenceTarget GetTarget()
    {
        return target;
    }

    public void SetTarget(LinkedReferenceState.ReferenceTarget target)
    {
        this.target = target;
    }

    public string GetName()
    {
        return name;
    }

    public void SetName(string name)
    {
        this.name = name;
    }

    public string GetLabel()
    {
        return label;
    }

    public void SetLabel(string label)
    {
        this.label = label;
    }

    public string GetTitle()
    {
        return title;
    }

    public void SetTitle(string title)
    {
        this.title = title;
    }
}
#endif
