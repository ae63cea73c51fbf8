/*
 * Replaces each character whose code appears in specialChars with that code written through a
 * table format string, and turns that text back into the character. Escaping formats with the
 * invariant culture. Both directions handle the codes in array order.
 */
using System;
internal static class SpecialCharEscaper
{
    private static readonly uint[] specialChars = new uint[]
    {
        37u,
        92u
    };
    internal static string EscapeSpecialChars(string value)
    {
        string text = value;
        uint[] array = SpecialCharEscaper.specialChars;
        for (int i = 0; i < array.Length; i++)
        {
            uint c = array[i];
            text = text.Replace(new string((char)c, 1), string.Format(System.Globalization.CultureInfo.InvariantCulture, StringTable.Get(301800262), c));
        }
        return text;
    }
    internal static string UnescapeSpecialChars(string value)
    {
        string text = value;
        uint[] array = SpecialCharEscaper.specialChars;
        for (int i = 0; i < array.Length; i++)
        {
            uint code = array[i];
            text = text.Replace(string.Format(StringTable.Get(301800262), code), new string((char)code, 1));
        }
        return text;
    }
}
