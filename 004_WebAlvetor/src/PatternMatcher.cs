/// <summary>
/// Parses one pattern as a left operand, a table-string separator checked by Expression.aku, then a
/// right operand. It tries three operand readers in turn and returns the first that succeeds.
/// Before each attempt and on overall failure, it passes the value saved from dho back to dhp. Each
/// attempt starts with a fresh PatternMatcher, so nothing from a failed attempt carries over.
/// </summary>
internal sealed class PatternMatcher : Expression
{
    private PatternMatcher()
    {
    }

    public static PatternMatcher TryDetect(ByteCursor ib)
    {
        int datapoint = ib.dho();
        ib.dhp(datapoint);

        PatternMatcher n = new PatternMatcher();
        if (n.ald(ConjunctionNode.ReadConjunction(ib)) && Expression.aku(ib, StringTable.dtg(-1933026773)) && n.ald(ConjunctionNode.ReadConjunction(ib))) return n;

        ib.dhp(datapoint);
        n = new PatternMatcher();
        if (n.ald(SecondRule.dyu(ib)) && Expression.aku(ib, StringTable.dtg(-1933026773)) && n.ald(SecondRule.dyu(ib))) return n;

        ib.dhp(datapoint);
        n = new PatternMatcher();
        if (n.ald(ReferenceReader.aob(ib)) && Expression.aku(ib, StringTable.dtg(-1933026773)) && n.ald(ReferenceReader.aob(ib))) return n;

        ib.dhp(datapoint);
        return null;
    }
}
