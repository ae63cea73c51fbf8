internal sealed class LengthPrefixedString : Expression
{
    private LengthPrefixedString(string text) : base(text)
    {
    }

    public static LengthPrefixedString ReadFrom(SourceCursor cursor)
    {
        int mark = cursor.Position();
        string text = Expression.akz(cursor);
        if (text == null)
        {
            cursor.SetPosition(mark);
            return null;
        }
        return new LengthPrefixedString(text);
    }
}
