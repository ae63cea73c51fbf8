using System.Collections.Generic;

static class StringHelpers
{
	/// <summary>
	/// Shifts n left by one hex digit and ORs in the new digit; n is left as it was when the char
	/// is not hex. Starting from 0x1 with 'F' gives 0x1F.
	/// </summary>
	public static bool TryAppendHexDigit(char hexchar, ref int n)
	{
		int val1 = 0;

		if (hexchar >= '0' && hexchar <= '9')
			val1 = hexchar - '0';
		else if (hexchar >= 'a' && hexchar <= 'f')
			val1 = (hexchar - 'a') + 10;
		else if (hexchar >= 'A' && hexchar <= 'F')
			val1 = (hexchar - 'A') + 10;
		else
			return false;

		n = (n << 4) | val1;
		return true;
	}

	/// <summary>
	/// Splits where the text switches between lowercase and non-lowercase characters, so "abcDEF"
	/// gives "abc" and "DEF". No empty entries are added.
	/// </summary>
	public static List<string> SplitCamelCase(string s)
	{
		List<string> words1 = new List<string>();
		bool alternate = false;
		int currentPos = 0;
		for (int i1 = 0; i1 < s.Length; i1++)
		{
			if (char.IsLower(s[i1]) != alternate)
			{
				if (i1 > currentPos)
				{
					words1.Add(s.Substring(currentPos, i1 - currentPos));
				}
				currentPos = i1;
				alternate = !alternate;
			}
		}
		if (currentPos < s.Length)
		{
			words1.Add(s.Substring(currentPos));
		}
		return words1;
	}
}
