using System.Text;

internal static partial class StringCase
{
    /// <summary>
    /// Upper-cases the first letter of every word (a character at the start or after white space);
    /// the other characters are left as they are, as Capitalize does for the first one.
    /// </summary>
    public static string CapitalizeWords(string text)
    {
        if (string.IsNullOrEmpty(text))
            return text;
        StringBuilder builder = new StringBuilder(text.Length);
        for (int i = 0; i < text.Length; i++)
        {
            if (i == 0 || char.IsWhiteSpace(text[i - 1]))
                builder.Append(char.ToUpperInvariant(text[i]));
            else
                builder.Append(text[i]);
        }
        return builder.ToString();
    }
}
