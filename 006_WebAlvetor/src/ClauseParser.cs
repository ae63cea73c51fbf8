/*
 * Parses one of six keywords followed by an argument. For one keyword the argument is a name found
 * by NameResolver; for the other five it is an optional alternative parsed by AlternativeMatcher.
 * On failure it records a context message on the cursor and rewinds to the keyword's start.
 * Resolve sends the name keyword to a document-property evaluation and the other five to reference
 * evaluation, keeping the selector's child texts as they were.
 */
using System;
using System.Runtime.CompilerServices;

internal sealed class ClauseParser : FieldBase
{
    public static ClauseParser TryParseClause(SourceCursor cursor)
    {
        // Saved so the cursor can be rewound below when the keyword matched but its argument did
        // not.
        int num = cursor.Position();
        string text = TreeNode.MatchAny(cursor, new string[]
        {
            ResourceStrings.GetString(-1833392542),
            ResourceStrings.GetString(-1833392426),
            ResourceStrings.GetString(-1833392769),
            ResourceStrings.GetString(-1833392491),
            ResourceStrings.GetString(-1833392161),
            ResourceStrings.GetString(-1833392134)
        });
        if (text == null)
        {
            return null;
        }
        ClauseParser clause = new ClauseParser(text);
        bool flag;
        // Only the name keyword requires a resolved name child; every other keyword goes to the
        // optional-child path.
        if (clause.GetText() == ResourceStrings.GetString(-1833392769))
        {
            flag = clause.TryAddChild(NameResolver.Find(cursor));
        }
        else
        {
            flag = clause.TryAddOptionalChild(AlternativeMatcher.Parse(cursor));
        }
        if (flag)
        {
            return clause;
        }
        string text2 = clause.GetText().ToUpperInvariant();
        // The pushed message carries the uppercased keyword between two resource strings. After it
        // is pushed, the cursor returns to where the keyword began.
        cursor.PushContext(ResourceStrings.GetString(-1833392879) + text2 + ResourceStrings.GetString(-1833393002));
        cursor.SetPosition(num);
        return null;
    }

    private ClauseParser(string value)
        : base(value)
    {
    }

    public override StyleValue Resolve(EvalContext context)
    {
        // Child texts are captured into state here and written back in the finally block, so the
        // selector is left as found even if an evaluation throws.
        FieldState state = this.CopyWithChildTexts(context.selector);
        try
        {
            string text = this.GetText().ToUpperInvariant();
            if (text == ResourceStrings.GetString(-1833392769))
            {
                // The name keyword is resolved as a document property, using only the context.
                return context.styleSheet.EvaluateDocumentProperty(context);
            }
            if (text == ResourceStrings.GetString(-1833392542)
                || text == ResourceStrings.GetString(-1833392426)
                || text == ResourceStrings.GetString(-1833392491)
                || text == ResourceStrings.GetString(-1833392161)
                || text == ResourceStrings.GetString(-1833392134))
            {
                // The remaining five keywords pass the text in its stored case, not uppercased,
                // with an empty second argument.
                return context.styleSheet.EvaluateReference(context, this.GetText(), string.Empty);
            }
            return context.styleSheet.EmptyResult(context);
        }
        finally
        {
            this.CopyChildTexts(context.selector, state);
        }
    }
}
