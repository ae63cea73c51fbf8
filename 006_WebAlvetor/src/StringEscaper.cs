/*
 * Replaces each char code listed in specialChars with '%' followed by two uppercase hex digits,
 * and reverses that replacement. Codes are handled in table order.
 */
using System;
using System.Globalization;
using ArrayOfstring = string[];
using ArrayOfint = int[];

static class StringEscaper
{
	private static readonly uint[] specialChars = new uint[]
	{
		0x00000025,
		0x0000005C
	};
	internal static string EscapeSpecialChars(string a)
	{
		string text = a;
		uint[] chars = specialChars;
		for (int i = 0; i < chars.Length; i++)
		{
			uint num = chars[i];
			// For example, code 0x5C becomes the three characters %5C.
			text = text.Replace(new string((char)num, 1), string.Format(CultureInfo.InvariantCulture, "%{0:X02}", num));
		}
		return text;
	}
	internal static string UnescapeSpecialChars(string a)
	{
		string text = a;
		uint[] chars = specialChars;
		for (int i = 0; i < chars.Length; i++)
		{
			uint num = chars[i];
			// Replace matches case-sensitively, so a lowercase escape such as %5c is left
			// unchanged.
			text = text.Replace(string.Format("%{0:X02}", num), new string((char)num, 1));
		}
		return text;
	}
}
