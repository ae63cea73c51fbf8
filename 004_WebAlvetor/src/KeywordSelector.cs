/*
 * Matches one of seven keywords at the cursor and, when executed, sends evaluation to a resolver
 * on context.Source chosen by that keyword.
 */
using System;

internal sealed class KeywordSelector : ChainedHandler {
    private KeywordSelector(string keyword)
        : base(keyword) {
    }
    /// <summary>
    /// Leading whitespace is skipped first, and null means that no listed keyword matched.
    /// </summary>
    public static KeywordSelector TryCreate(ByteCursor cursor) {
        cursor.SkipWhitespace();
        String keyword = Expression.MatchKeyword(cursor, new string[] { StringTable.Get(-1932937292), StringTable.Get(-1932937307), StringTable.Get(-1932937806), StringTable.Get(-1932937642), StringTable.Get(-1932937657), StringTable.Get(-1932937656), StringTable.Get(-1932938037) });
        if (keyword == null) { return null; }
        return new KeywordSelector(keyword);
    }

    public override EvalResult ExecuteCore(ReflowContext context) {
        // The stored text is upper-cased and compared with the table entries. The first two
        // entries pick the primary and secondary resolvers. The next four pass the original text
        // and an empty string to ResolveNamed. Any other text, including the seventh keyword,
        // falls through to ResolveDefault.
        string keyword = this.GetText().ToUpperInvariant();
        if (keyword == StringTable.Get(-1932937292)) { return context.Source.ResolvePrimary(context); }
        if (keyword == StringTable.Get(-1932937307)) { return context.Source.ResolveSecondary(context); }
        if (keyword == StringTable.Get(-1932937806)) { return context.Source.ResolveNamed(context, this.GetText(), string.Empty); }
        if (keyword == StringTable.Get(-1932937642)) { return context.Source.ResolveNamed(context, this.GetText(), string.Empty); }
        if (keyword == StringTable.Get(-1932937657)) { return context.Source.ResolveNamed(context, this.GetText(), string.Empty); }
        if (keyword == StringTable.Get(-1932937656)) { return context.Source.ResolveNamed(context, this.GetText(), string.Empty); }
        return context.Source.ResolveDefault(context);
    }

} // class KeywordSelector
