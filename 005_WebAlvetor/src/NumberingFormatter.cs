/*
 * Turns an integer list number into label text in the style chosen by a NumberFormat value.
 * FormatNumber dispatches each format to one formatter, and several of these fall back to
 * FormatDecimal when the number lies outside the range their table covers. The lowercase letter
 * and Roman forms lowercase the uppercase result, and ordinal text rewrites the last word of the
 * cardinal text. The static read-only tables are the only shared state.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

internal sealed class NumberingFormatter
{
   public static readonly char[] IdeographDigitalChars = "〇一二三四五六七八九".ToCharArray();
   public static readonly char[] IdeographTraditionalChars = "甲乙丙丁戊己庚辛壬癸".ToCharArray();
   /// <summary>
   /// Indexed directly by the numbers 0 to 19; the tens table below is indexed by the tens digit
   /// and has an empty slot 0.
   /// </summary>
   private static readonly string[] CardinalUnits = new string[] {"zero","one","two","three", "four", "five", "six", "seven", "eight", "nine", "ten", "eleven", "twelve", "thirteen", "fourteen", "fifteen", "sixteen", "seventeen", "eighteen", "nineteen"};
   private static readonly string[] CardinalTens = new string[] {"", "ten", "twenty", "thirty", "forty", "fifty", "sixty", "seventy", "eighty", "ninety"};
   /// <summary>
   /// Lists only the final words whose ordinal is not formed by adding th; any other word, such as
   /// four or seventeen, gets th appended.
   /// </summary>
   private static readonly Dictionary<string,string> OrdinalWords = new Dictionary<string,string>
   {
      { "one", "first" },
      { "two", "second" },
      { "three", "third" },
      { "five", "fifth" },
      { "eight", "eighth" },
      { "nine", "ninth" },
      { "twelve", "twelfth" },
      { "twenty", "twentieth" },
      { "thirty", "thirtieth" },
      { "forty", "fortieth" },
      { "fifty", "fiftieth" },
      { "sixty", "sixtieth" },
      { "seventy", "seventieth" },
      { "eighty", "eightieth" },
      { "ninety", "ninetieth" }
   };
   public string FormatNumber(NumberFormat format, int number)
   {
      switch (format)
      {
      case NumberFormat.None: 
         return string.Empty;
      case NumberFormat.Decimal: 
         return FormatDecimal(number);
      case NumberFormat.DecimalZero: 
         return FormatDecimalZero(number);
      case NumberFormat.Bullet: 
         return "\u00B7";
      case NumberFormat.LowerRoman: 
         return FormatLowerRoman(number);
      case NumberFormat.UpperRoman: 
         return FormatUpperRoman(number);
      case NumberFormat.UpperLetter: 
         return FormatUpperLetter(number);
      case NumberFormat.LowerLetter: 
         return FormatLowerLetter(number);
      case NumberFormat.IdeographDigital: 
         return FormatIdeographDigital(IdeographDigitalChars, number);
      case NumberFormat.IdeographTraditional: 
         return FormatFromCharTable(IdeographTraditionalChars, 1, 10, number);
      case NumberFormat.Ordinal: 
         return FormatOrdinal(number);
      case NumberFormat.CardinalText: 
         return FormatCardinalText(number);
      case NumberFormat.OrdinalText: 
         return FormatOrdinalText(number);
      case NumberFormat.DecimalEnclosedCircle: 
         return FormatEnclosedCircle(number);
      case NumberFormat.AiueoFullWidth: 
         return FormatAiueoFullWidth(number);
      case NumberFormat.AiueoHalfWidth: 
         return FormatAiueoHalfWidth(number);
      // Formats with no case here yield null, not an empty string.
      default: 
         return null;
      }
   }
   private string FormatDecimalZero(int number)
   {
      // Only 1 to 9 get a leading zero: 7 gives 07, while 0 and 10 come out as plain decimal.
      if (number < 1 || number > 9)
      {
         return FormatDecimal(number);
      }
      return "0" + FormatDecimal(number);
   }
   public string FormatFromCharTable(char[] table, int first, int last, int number)
   {
      if (number < first || number > last)
      {
         return FormatDecimal(number);
      }
      // The table is indexed from first, so with first 1 the number 3 reads table[2].
      return table[number - first].ToString();
   }
   public string FormatIdeographDigital(char[] digits, int number)
   {
      StringBuilder builder = new StringBuilder();
      // Digits are collected least significant first and reversed at the end: 305 appends the
      // entries for 5, 0 and 3, then reverses them. Because the first digit is appended before the
      // loop, 0 still yields one character.
      int digit = number % 10;
      builder.Append(digits[digit]);
      while (true)
      {
         number /= 10;
         digit = number % 10;
         if (number == 0)
         {
               break;
         }
         builder.Append(digits[digit]);
      }
      return DigitConverter.Reverse(builder).ToString();
   }
   public string FormatDecimal(int number)
   {
      return number.ToString(CultureInfo.InvariantCulture);
   }
   public string FormatLowerLetter(int number)
   {
      return FormatUpperLetter(number).ToLowerInvariant();
   }
   public string FormatUpperLetter(int number)
   {
      int letter;
      if (number % 26 != 0)
      {
         // Letters repeat rather than carry: the letter is number mod 26 counted from A, and the
         // count is how many full or partial cycles of 26 have been reached. 27 gives AA, 52 gives
         // ZZ and 53 gives AAA.
         letter = 64 + number % 26;
      }
      else
      {
         letter = 90;
      }
      int count = number % 26 == 0 ? number / 26 : number / 26 + 1;
      return new string((char)letter, count);
   }
   public string FormatPadded(int number)
   {
      // The format uses the current culture's group separator, and an int has no fractional part
      // to show, so 12345 gives 12,345 under a culture that groups with commas.
      return number.ToString("#,0.##");
   }
   public string FormatCardinalWithFraction(double value)
   {
      // The tenths and hundredths digits are written apart, so 12.34 produces "twelve and 3/10 and
      // 4/100 dollars".
      return string.Format(CultureInfo.InvariantCulture, "{0} and {1}/10 and {2}/100 dollars", FormatCardinalText((int)value), ((int)(value * 10.0) % 10).ToString(CultureInfo.InvariantCulture), ((int)(value * 100.0) % 10).ToString(CultureInfo.InvariantCulture));
   }
   public string FormatOrdinal(int number)
   {
      string suffix = "th";
      // Math.Abs gives negatives the same suffix. The values 11 to 13 within each hundred are
      // checked first, so 112 gives 112th while 22 gives 22nd.
      int rest = Math.Abs(number) % 100;
      if (rest == 11 || rest == 12 || rest == 13)
      {
         suffix = "th";
      }
      else
      {
         rest %= 10;
         switch (rest)
         {
         case 1: 
            suffix = "st";
            break;
         case 2: 
            suffix = "nd";
            break;
         case 3: 
            suffix = "rd";
            break;
         default:
            suffix = "th";
            break;
         }
      }
      return number.ToString(CultureInfo.InvariantCulture) + suffix;
   }
   public string FormatOrdinalText(int number)
   {
      string cardinal = FormatCardinalText(number);
      if (cardinal == null)
      {
         return null;
      }
      // Splitting on both space and hyphen isolates the final word, and only that word is
      // replaced: twenty-one becomes twenty-first and four becomes fourth.
      string[] words = cardinal.Split(" -".ToCharArray());
      string ordinal;
      if (!OrdinalWords.TryGetValue(words[words.Length - 1], out ordinal))
      {
         ordinal = words[words.Length - 1] + "th";
      }
      return cardinal.Substring(0, cardinal.Length - words[words.Length - 1].Length) + ordinal;
   }
   private string FormatRomanDigit(int digit, char one, char five, char ten)
   {
      StringBuilder builder = new StringBuilder();
      // digit is one decimal digit, and one, five and ten are the Roman letters for that place, so
      // 4 with I, V and X gives IV and 9 gives IX.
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
   public string FormatLowerRoman(int number)
   {
      return FormatUpperRoman(number).ToLowerInvariant();
   }
   public string FormatUpperRoman(int number)
   {
      StringBuilder builder = new StringBuilder();
      if (number >= 1000)
      {
         // Thousands are written as repeated M with no upper bound; 1994 gives M, then CM, XC and
         // IV from the hundreds, tens and units.
         builder.Append('M', number / 1000);
      }
      number %= 1000;
      builder.Append(FormatRomanDigit(number / 100, 'C', 'D', 'M'));
      number %= 100;
      builder.Append(FormatRomanDigit(number / 10, 'X', 'L', 'C'));
      number %= 10;
      builder.Append(FormatRomanDigit(number, 'I', 'V', 'X'));
      return builder.ToString();
   }
   public string FormatCardinalText(int number)
   {
      // Accepts 0 to 1,000,000; any other value yields null, which FormatOrdinalText passes on.
      if (number > 1000000 || number < 0)
      {
         return null;
      }
      if (number < 20)
      {
         return CardinalUnits[number];
      }
      StringBuilder builder = new StringBuilder();
      if (number < 100)
      {
         builder.Append(CardinalTens[number / 10]);
         number %= 10;
         if (number == 0)
         {
               return builder.ToString();
         }
         // Each band recurses on the smaller part, so 345 gives three hundred followed by
         // forty-five.
         return builder.Append('-').Append(FormatCardinalText(number)).ToString();
      }
      if (number < 1000)
      {
         builder.Append(FormatCardinalText(number / 100)).Append(" hundred");
         number %= 100;
         if (number == 0)
         {
               return builder.ToString();
         }
         return builder.Append(' ').Append(FormatCardinalText(number)).ToString();
      }
      builder.Append(FormatCardinalText(number / 1000)).Append(" thousand");
      number %= 1000;
      if (number == 0)
      {
         return builder.ToString();
      }
      return builder.Append(' ').Append(FormatCardinalText(number)).ToString();
   }
   public string FormatEnclosedCircle(int number)
   {
      // Only 1 to 20 map to a character at a fixed offset from a base code point; any other value
      // falls back to decimal.
      if (number < 1 || number > 20)
      {
         return FormatDecimal(number);
      }
      return ((char)(9311 + number)).ToString();
   }
   public string FormatAiueoFullWidth(int number)
   {
      char[] chars = new char[] {'ア', 'イ', 'ウ', 'エ', 'オ', 'カ', 'キ', 'ク', 'ケ', 'コ', 'サ', 'シ', 'ス', 'セ', 'ソ', 'タ', 'チ', 'ツ', 'テ', 'ト', 'ナ', 'ニ', 'ヌ', 'ネ', 'ノ', 'ハ', 'ヒ', 'フ', 'ヘ', 'ホ', 'マ', 'ミ', 'ム', 'メ', 'モ', 'ヤ', 'ユ', 'ヨ', 'ラ', 'リ', 'ル', 'レ', 'ロ', 'ワ', 'ヲ', 'ン'};
      // The 46-entry table cycles, so 47 wraps to the first entry. Because the C# remainder keeps
      // the sign, 0 gives -1, and Math.Abs turns that into index 1.
      int index = Math.Abs((number - 1) % chars.Length);
      return chars[index].ToString();
   }
   public string FormatAiueoHalfWidth(int number)
   {
      // Uses the same 46-step cycle as the full-width table. Indices 0 to 43 are computed as an
      // offset from a base code point, while 44 and 45 are set explicitly.
      int index = Math.Abs((number - 1) % 46);
      char c;
      switch (index)
      {
      case 44:
         c = 'ｦ';
         break;
      case 45:
         c = 'ﾝ';
         break;
      default:
         c = (char)(65393 + index);
         break;
      }
      return c.ToString();
   }
}
