/*
 * Two text helpers: one folds a hexadecimal digit into a running integer, and the other splits
 * text at each switch between lowercase and non-lowercase characters.
 */
using System;
using System.Collections.Generic;


static class HexDigits
{
    public static bool TryAppendHexDigit(char c, ref int value)
    {
        int x = 0;
        if (c >= '0' && c <= '9') { x = c - '0'; }
        else if (c >= 'a' && c <= 'f') { x = c - 'a' + 10; }
        else if (c >= 'A' && c <= 'F') { x = c - 'A' + 10; }
        else
        {
            return false;
        }

        // Shifts earlier digits up four bits, so value 0xA plus '3' gives 0xA3; past eight digits
        // the high bits drop silently.
        value = (value << 4) | x;

        return true;
    }
    public static List<string> SplitCamelCase(string text)
    {
        List<string> result = new List<string>();

        bool upper_case = false;
        int start_index = 0;

        for (int x = 0; x < text.Length; x++)
        {
            // upper_case flips at each switch, so "HelloWorld" yields "H", "ello", "W", "orld".
            if (Char.IsLower(text[x]) != upper_case)
            {
                if (x > start_index)
                {
                    result.Add(text.Substring(start_index, x - start_index));

                }

                start_index = x;

                upper_case = !upper_case;

            }
        }

        if (start_index < text.Length)
        {
            result.Add(text.Substring(start_index));
        }


        return result;


    }
}
