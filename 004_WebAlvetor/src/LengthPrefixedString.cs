internal sealed class LengthPrefixedString : Expression
{
    private LengthPrefixedString(string text) : base(text)
    {
    }

    public static LengthPrefixedString ReadFrom(ByteCursor cursor)
    {
        int mark = cursor.dho();
        string text = Expression.akz(cursor);
        if (text == null)
        {
            cursor.dhp(mark);
            return null;
        }
        return new LengthPrefixedString(text);
    }
}
