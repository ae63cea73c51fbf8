internal static class StringHelpers
{
    /// <summary>
    /// Shifts one hex digit into result; for example "1F" fed in order gives 1 then 31. result is
    /// left unchanged when the character is not hex. There is no overflow check past eight digits.
    /// </summary>
    public static bool TryAppendHexDigit(char digit, ref int result)
    {
        int value = 0;
        if (digit >= '0' && digit <= '9')
        {
            value = digit - '0';
        }
        else if (digit >= 'a' && digit <= 'f')
        {
            value = digit - 'a' + 10;
        }
        else if (digit >= 'A' && digit <= 'F')
        {
            value = digit - 'A' + 10;
        }
        else
        {
            return false;
        }

        result = result << 4 | value;
        return true;
    }

    /// <summary>
    /// Splits at each switch between lowercase and non-lowercase characters, so "abcDef" gives
    /// "abc", "D", "ef". No empty string is yielded, because nothing is added when the start index
    /// equals the index.
    /// </summary>
    public static System.Collections.Generic.List<string> SplitCamelCase(string text)
    {
        System.Collections.Generic.List<string> arrayList =
        new System.Collections.Generic.List<string>();
        bool flag = false;
        int startIndex = 0;
        for (int index = 0; index < text.Length; ++index)
        {
            if (char.IsLower(text[index]) != flag)
            {
                if (index > startIndex)
                {
                    arrayList.Add(text.Substring(startIndex, index - startIndex));
                }

                startIndex = index;
                flag = !flag;
            }
        }

        if (startIndex < text.Length)
        {
            arrayList.Add(text.Substring(startIndex));
        }

        return arrayList;
    }
}
