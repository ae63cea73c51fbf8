/*
 * Turns an integer into list-numbering text for a NumberFormat. FormatNumber dispatches to one
 * helper per format, and several helpers fall back to invariant decimal text outside the range
 * their symbols cover. Word forms come from static tables built once from ResourceStrings, and
 * ordinal words are made by rewriting the last word of the cardinal text. Instances hold no state
 * of their own.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

internal sealed class NumberFormatter
{
    public static readonly char[] IdeographicDigits;
    public static readonly char[] TraditionalIdeographs;
    /// <summary>
    /// CardinalUnits has twenty entries indexed directly by values 0 to 19. CardinalTens has ten
    /// entries indexed by the tens digit, and its index 0 is empty because values under 20 never
    /// use it.
    /// </summary>
    private static readonly string[] CardinalUnits;
    private static readonly string[] CardinalTens;
    private static readonly Dictionary<string, string> OrdinalWords;

    static NumberFormatter()
    {
        IdeographicDigits = new char[] { '〇', '一', '二', '三', '四', '五', '六', '七', '八', '九' };
        TraditionalIdeographs = new char[] { '甲', '乙', '丙', '丁', '戊', '己', '庚', '辛', '壬', '癸' };
        CardinalUnits = new string[]
        {
            ResourceStrings.GetString(-1833383024), ResourceStrings.GetString(-1833383011), ResourceStrings.GetString(-1833383033),
            ResourceStrings.GetString(-1833382991), ResourceStrings.GetString(-1833382979), ResourceStrings.GetString(-1833383002),
            ResourceStrings.GetString(-1833383853), ResourceStrings.GetString(-1833383843), ResourceStrings.GetString(-1833383863),
            ResourceStrings.GetString(-1833383819), ResourceStrings.GetString(-1833383810), ResourceStrings.GetString(-1833383832),
            ResourceStrings.GetString(-1833383913), ResourceStrings.GetString(-1833383934), ResourceStrings.GetString(-1833383885),
            ResourceStrings.GetString(-1833383904), ResourceStrings.GetString(-1833383890), ResourceStrings.GetString(-1833383716),
            ResourceStrings.GetString(-1833383732), ResourceStrings.GetString(-1833383683)
        };
        CardinalTens = new string[]
        {
            string.Empty, ResourceStrings.GetString(-1833383810), ResourceStrings.GetString(-1833383702),
            ResourceStrings.GetString(-1833383783), ResourceStrings.GetString(-1833383804), ResourceStrings.GetString(-1833383760),
            ResourceStrings.GetString(-1833383748), ResourceStrings.GetString(-1833383768), ResourceStrings.GetString(-1833383594),
            ResourceStrings.GetString(-1833383611)
        };
        // The keys reuse the resource entries of units 1, 2, 3, 5, 8, 9 and 12 and of tens 3 to 9.
        // A cardinal text ending in one of these words gets the mapped ordinal word, and every
        // other last word takes the default suffix in FormatOrdinalText.
        OrdinalWords = new Dictionary<string, string>();
        OrdinalWords.Add(ResourceStrings.GetString(-1833383011), ResourceStrings.GetString(-1833342537));
        OrdinalWords.Add(ResourceStrings.GetString(-1833383033), ResourceStrings.GetString(-1833383568));
        OrdinalWords.Add(ResourceStrings.GetString(-1833382991), ResourceStrings.GetString(-1833383553));
        OrdinalWords.Add(ResourceStrings.GetString(-1833383002), ResourceStrings.GetString(-1833383573));
        OrdinalWords.Add(ResourceStrings.GetString(-1833383863), ResourceStrings.GetString(-1833383657));
        OrdinalWords.Add(ResourceStrings.GetString(-1833383819), ResourceStrings.GetString(-1833383678));
        OrdinalWords.Add(ResourceStrings.GetString(-1833383913), ResourceStrings.GetString(-1833383666));
        OrdinalWords.Add(ResourceStrings.GetString(-1833383783), ResourceStrings.GetString(-1833383620));
        OrdinalWords.Add(ResourceStrings.GetString(-1833383804), ResourceStrings.GetString(-1833383636));
        OrdinalWords.Add(ResourceStrings.GetString(-1833383760), ResourceStrings.GetString(-1833383459));
        OrdinalWords.Add(ResourceStrings.GetString(-1833383748), ResourceStrings.GetString(-1833383478));
        OrdinalWords.Add(ResourceStrings.GetString(-1833383768), ResourceStrings.GetString(-1833383429));
        OrdinalWords.Add(ResourceStrings.GetString(-1833383594), ResourceStrings.GetString(-1833383446));
        OrdinalWords.Add(ResourceStrings.GetString(-1833383611), ResourceStrings.GetString(-1833383526));
    }

    public NumberFormatter()
    {
    }

    public string FormatNumber(NumberFormat format, int value)
    {
        switch (format)
        {
            case NumberFormat.None:
                return string.Empty;
            case NumberFormat.Decimal:
                return FormatDecimal(value);
            case NumberFormat.DecimalZero:
                return FormatDecimalZero(value);
            // Bullet ignores the value and returns the same resource string every time.
            case NumberFormat.Bullet:
                return ResourceStrings.GetString(-1833383542);
            case NumberFormat.LowerRoman:
                return FormatLowerRoman(value);
            case NumberFormat.UpperRoman:
                return FormatUpperRoman(value);
            case NumberFormat.UpperLetter:
                return FormatUpperLetter(value);
            case NumberFormat.LowerLetter:
                return FormatLowerLetter(value);
            case NumberFormat.IdeographDigital:
                return FormatIdeographic(IdeographicDigits, value);
            case NumberFormat.IdeographTraditional:
                // Traditional ideographs cover only 1 to 10, so any other value becomes decimal
                // digits.
                return FormatFromSymbols(TraditionalIdeographs, 1, 10, value);
            case NumberFormat.Ordinal:
                return FormatOrdinal(value);
            case NumberFormat.CardinalText:
                return FormatCardinalText(value);
            case NumberFormat.OrdinalText:
                return FormatOrdinalText(value);
            case NumberFormat.DecimalEnclosedCircle:
                return FormatEnclosedCircle(value);
            case NumberFormat.AiueoFullWidth:
                return FormatKatakana(value);
            case NumberFormat.AiueoHalfWidth:
                return FormatHalfWidthKatakana(value);
            // Formats not listed here yield null rather than text.
            default:
                return null;
        }
    }

    private string FormatDecimalZero(int value)
    {
        // Only the single digits 1 to 9 get the resource prefix. Zero, negatives and values of 10
        // or more stay plain decimal: 7 becomes the prefix followed by 7, while 12 stays 12.
        if (value < 1 || value > 9)
        {
            return FormatDecimal(value);
        }
        return ResourceStrings.GetString(-1833349869) + FormatDecimal(value);
    }

    public string FormatFromSymbols(char[] symbols, int first, int last, int value)
    {
        if (value < first || value > last)
        {
            return FormatDecimal(value);
        }
        // Values map to consecutive symbols starting at first. For example, with first set to 1, a
        // value of 3 gives symbols[2].
        return symbols[value - first].ToString();
    }

    public string FormatIdeographic(char[] digits, int value)
    {
        // Digits are collected least significant first, and the builder is then passed to
        // DigitConverter.Reverse. For 305 the builder holds digits[5], digits[0] and digits[3]. A
        // value of 0 yields the single symbol digits[0].
        StringBuilder builder = new StringBuilder();
        int digit = value % 10;
        builder.Append(digits[digit]);
        while (true)
        {
            value /= 10;
            digit = value % 10;
            // The zero test comes after the division, so the loop stops once no higher digits
            // remain and appends no leading zero.
            if (value == 0)
            {
                break;
            }
            builder.Append(digits[digit]);
        }
        return DigitConverter.Reverse(builder).ToString();
    }

    public string FormatDecimal(int value)
    {
        return value.ToString(CultureInfo.InvariantCulture);
    }

    public string FormatLowerLetter(int value)
    {
        return FormatUpperLetter(value).ToLowerInvariant();
    }

    public string FormatUpperLetter(int value)
    {
        // Remainders 1 to 25 give 'A' to 'Y' (64 plus the remainder), and remainder 0 gives 'Z'.
        // The letter repeats once per started cycle of 26: 27 has remainder 1 and count 27/26+1 =
        // 2, giving "AA"; 52 gives "ZZ"; 0 gives an empty string.
        int letter;
        if (value % 26 != 0)
        {
            letter = 64 + value % 26;
        }
        else
        {
            letter = 90;
        }
        int count = value % 26 == 0 ? value / 26 : value / 26 + 1;
        return new string((char)letter, count);
    }

    public string FormatDigits(int value)
    {
        // This uses a numeric format string held in resources, and it applies the current culture
        // because no provider is passed.
        return value.ToString(ResourceStrings.GetString(-1833383499));
    }

    public string FormatFractional(double value)
    {
        // The two fractional digits are truncated, not rounded. For 3.25 the arguments are the
        // cardinal text of 3, then (int)32.5 % 10 = 2, then 325 % 10 = 5.
        return string.Format(CultureInfo.InvariantCulture, ResourceStrings.GetString(-1833383491),
            FormatCardinalText((int)value),
            ((int)(value * 10d) % 10).ToString(CultureInfo.InvariantCulture),
            ((int)(value * 100d) % 10).ToString(CultureInfo.InvariantCulture));
    }

    public string FormatOrdinal(int value)
    {
        string suffix = ResourceStrings.GetString(-1833384365);
        // The teens 11, 12 and 13 keep the default suffix; otherwise a last digit of 1, 2 or 3
        // picks its own suffix. So 21 takes the suffix for 1, while 111 ends in 11 and keeps the
        // default.
        int lastDigits = Math.Abs(value) % 100;
        if (lastDigits != 11 && lastDigits != 12 && lastDigits != 13)
        {
            switch (lastDigits % 10)
            {
                case 1:
                    suffix = ResourceStrings.GetString(-1833384358);
                    break;
                case 2:
                    suffix = ResourceStrings.GetString(-1833384379);
                    break;
                case 3:
                    suffix = ResourceStrings.GetString(-1833384372);
                    break;
            }
        }
        return value.ToString(CultureInfo.InvariantCulture) + suffix;
    }

    public string FormatOrdinalText(int value)
    {
        string text = FormatCardinalText(value);
        if (text == null)
        {
            return null;
        }
        // The text is split on the characters of a resource string. Only the last word is
        // replaced, and the rest of the text is kept by cutting that word's length off the end.
        string[] words = text.Split(ResourceStrings.GetString(-1833384329).ToCharArray());
        string lastWord = words[words.Length - 1];
        string ordinal;
        if (!OrdinalWords.TryGetValue(lastWord, out ordinal))
        {
            ordinal = string.Concat(lastWord, ResourceStrings.GetString(-1833384365));
        }
        return string.Concat(text.Substring(0, text.Length - words[words.Length - 1].Length), ordinal);
    }

    private string FormatRomanDigit(int digit, char one, char five, char ten)
    {
        StringBuilder builder = new StringBuilder();
        // These are the subtractive patterns for one decimal place: 4 is one then five, and 9 is
        // one then ten. Digits outside 0 to 9 give null.
        switch (digit)
        {
            case 0:
                return string.Empty;
            case 1:
                return builder.Append(one).ToString();
            case 2:
                return builder.Append(one, 2).ToString();
            case 3:
                return builder.Append(one, 3).ToString();
            case 4:
                return builder.Append(one).Append(five).ToString();
            case 5:
                return builder.Append(five).ToString();
            case 6:
                return builder.Append(five).Append(one).ToString();
            case 7:
                return builder.Append(five).Append(one, 2).ToString();
            case 8:
                return builder.Append(five).Append(one, 3).ToString();
            case 9:
                return builder.Append(one).Append(ten).ToString();
            default:
                return null;
        }
    }

    public string FormatLowerRoman(int value)
    {
        return FormatUpperRoman(value).ToLowerInvariant();
    }

    public string FormatUpperRoman(int value)
    {
        StringBuilder builder = new StringBuilder();
        // Thousands are written as repeated 'M' with no upper limit, so 4000 gives MMMM.
        if (value >= 1000)
        {
            builder.Append('M', value / 1000);
        }
        value %= 1000;
        // Each remaining place reuses FormatRomanDigit with that place's letters. For 1994 this
        // gives M, then 9 hundreds as CM, 9 tens as XC and 4 ones as IV, making MCMXCIV. A value
        // of 0 gives an empty string.
        builder.Append(FormatRomanDigit(value / 100, 'C', 'D', 'M'));
        value %= 100;
        builder.Append(FormatRomanDigit(value / 10, 'X', 'L', 'C'));
        value %= 10;
        builder.Append(FormatRomanDigit(value, 'I', 'V', 'X'));
        return builder.ToString();
    }

    public string FormatCardinalText(int value)
    {
        // Only 0 to 1,000,000 is handled. Anything else returns null, which FormatOrdinalText
        // passes straight through.
        if (value > 1000000 || value < 0)
        {
            return null;
        }
        if (value < 20)
        {
            return CardinalUnits[value];
        }
        StringBuilder builder = new StringBuilder();
        if (value < 100)
        {
            builder.Append(CardinalTens[value / 10]);
            value %= 10;
            if (value == 0)
            {
                return builder.ToString();
            }
            // Tens and units are joined with a hyphen, so 45 gives CardinalTens[4], '-' and
            // CardinalUnits[5]. Exact tens such as 40 return before the hyphen is added.
            return builder.Append('-').Append(FormatCardinalText(value)).ToString();
        }
        if (value < 1000)
        {
            // Hundreds recurse on the hundreds digit and append a fixed resource suffix, then a
            // space and the rest. So 345 is the text of 3, the suffix, a space and the text of 45.
            builder.Append(FormatCardinalText(value / 100)).Append(ResourceStrings.GetString(-1833384322));
            value %= 100;
            if (value == 0)
            {
                return builder.ToString();
            }
            return builder.Append(' ').Append(FormatCardinalText(value)).ToString();
        }
        // Thousands recurse on value / 1000 the same way, so 12,345 becomes the text of 12, a
        // resource suffix, a space and the text of 345.
        builder.Append(FormatCardinalText(value / 1000)).Append(ResourceStrings.GetString(-1833384337));
        value %= 1000;
        if (value == 0)
        {
            return builder.ToString();
        }
        return builder.Append(' ').Append(FormatCardinalText(value)).ToString();
    }

    public string FormatEnclosedCircle(int value)
    {
        if (value < 1 || value > 20)
        {
            return FormatDecimal(value);
        }
        // Values 1 to 20 map to twenty consecutive characters starting at code 9312 (9311 plus the
        // value), and other values fall back to decimal.
        return ((char)(9311 + value)).ToString();
    }

    public string FormatKatakana(int value)
    {
        char[] symbols = new char[]
        {
            'ア', 'イ', 'ウ', 'エ', 'オ', 'カ', 'キ', 'ク', 'ケ', 'コ', 'サ', 'シ', 'ス', 'セ', 'ソ', 'タ',
            'チ', 'ツ', 'テ', 'ト', 'ナ', 'ニ', 'ヌ', 'ネ', 'ノ', 'ハ', 'ヒ', 'フ', 'ヘ', 'ホ', 'マ', 'ミ',
            'ム', 'メ', 'モ', 'ヤ', 'ユ', 'ヨ', 'ラ', 'リ', 'ル', 'レ', 'ロ', 'ワ', 'ヲ', 'ン'
        };
        // The 46 symbols repeat in cycles: 1 gives ア, 46 gives ン, and 47 wraps back to ア.
        int index = Math.Abs((value - 1) % 46);
        return symbols[index].ToString();
    }

    public string FormatHalfWidthKatakana(int value)
    {
        int index = Math.Abs((value - 1) % 46);
        char symbol;
        // Indexes 0 to 43 map to consecutive characters starting at code 65393, while the last two
        // indexes use explicit characters instead of continuing that run.
        switch (index)
        {
            case 44:
                symbol = 'ｦ';
                break;
            case 45:
                symbol = 'ﾝ';
                break;
            default:
                symbol = (char)(65393 + index);
                break;
        }
        return symbol.ToString();
    }
}
