#pragma warning disable CS1591
/// <summary>
/// Matches one of six table names at the cursor; ExecuteCore below maps only four of them to
/// dedicated calls.
/// </summary>
internal sealed class GifProbe : ChainedHandler
{
    private GifProbe(string a)
        : base(a)
    {
    }

    public static GifProbe TryCreate(ByteCursor a)
    {
        int b = a.dho();
        string c = Expression.aku(a, new string[] { StringTable.dtg(-1932936567), StringTable.dtg(-1932936520), StringTable.dtg(-1932936531), StringTable.dtg(-1932937890), StringTable.dtg(-1932937906), StringTable.dtg(-1932937857) });
        // No name matched: the cursor value from dho goes back to dhp and null means "not this
        // handler".
        if (c == null)
        {
            a.dhp(b);
            return null;
        }

        return new GifProbe(c);
    }

    public override EvalResult ExecuteCore(ReflowContext a)
    {
        // Tests compare against the upper-cased name, so a table entry only matches if it is
        // itself upper case. Two accepted names and anything unmatched fall through to cfi.
        string b = akm().ToUpperInvariant();
        if (b == StringTable.dtg(-1932936567))
        {
            return a.Source.cfx(a);
        }

        if (b == StringTable.dtg(-1932936520))
        {
            return a.Source.cfz(a);
        }

        if (b == StringTable.dtg(-1932937906))
        {
            return a.Source.cfw(a);
        }

        if (b == StringTable.dtg(-1932937857))
        {
            return a.Source.cfy(a);
        }

        return a.Source.cfi(a);
    }
}
#pragma warning restore CS1591
