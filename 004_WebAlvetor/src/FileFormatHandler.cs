/*
 * Recognizes one of six keywords in the input and later dispatches to the Source method that
 * handles that keyword. Create3 does the matching and a keyword-specific validation, and returns
 * null on failure. ExecuteCore upper-cases the stored keyword (akm) to choose among cfk, cfm and
 * cfi, and restores the context's target state afterwards.
 */
using System;

internal sealed class FileFormatHandler : ChainedHandler
{
    private FileFormatHandler(string a) : base(a)
    {
    }

    public static FileFormatHandler Create3(ByteCursor a)
    {
        // The value read by dho before matching is handed back to dhp when validation fails.
        int b = a.dho();
        string c = Expression.aku(a, new string[6]{ StringTable.dtg(-1932937884), StringTable.dtg(-1932937776), StringTable.dtg(-1932937607), StringTable.dtg(-1932937837), StringTable.dtg(-1932938023), StringTable.dtg(-1932937988) });
        if (c != null)
        {
            FileFormatHandler handler = new FileFormatHandler(c);
            // The third keyword is validated through ald with SourceInfo.dtu; every other keyword
            // goes through ale with FallbackSelector.TryCreate.
            if (handler.akm() == StringTable.dtg(-1932937607))
            {
                if (handler.ald(SourceInfo.dtu(a)))
                {
                    return handler;
                }
            }
            else if (handler.ale(FallbackSelector.TryCreate(a)))
            {
                return handler;
            }
            // On failure, a message containing the upper-cased keyword is passed to dhu before dhp
            // gets the saved value, and the method returns null.
            a.dhu(StringTable.dtg(-1932937705) + handler.akm().ToUpperInvariant() + StringTable.dtg(-1932937328));
            a.dhp(b);
        }
        return null;
    }

    public override EvalResult ExecuteCore(ReflowContext a)
    {
        // Whatever akq returns for the target is restored by akr in the finally block, even if a
        // Source call throws.
        ReflowTarget target = akq(a.Target);
        try
        {
            string c = akm().ToUpperInvariant();
            if (c == StringTable.dtg(-1932937884))
            {
                return a.Source.cfk(a, akm(), string.Empty);
            }
            if (c == StringTable.dtg(-1932937776))
            {
                return a.Source.cfk(a, akm(), string.Empty);
            }
            if (c == StringTable.dtg(-1932937607))
            {
                return a.Source.cfm(a);
            }
            if (c == StringTable.dtg(-1932937837))
            {
                return a.Source.cfk(a, akm(), string.Empty);
            }
            if (c == StringTable.dtg(-1932938023))
            {
                return a.Source.cfk(a, akm(), string.Empty);
            }
            if (c == StringTable.dtg(-1932937988))
            {
                return a.Source.cfk(a, akm(), string.Empty);
            }
            // Any name outside the six keywords falls through to cfi.
            return a.Source.cfi(a);
        }
        finally
        {
            akr(a.Target, target);
        }
    }
}
