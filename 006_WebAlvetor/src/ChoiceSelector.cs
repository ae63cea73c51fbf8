/*
 * Parses one of three keywords from the cursor into a field node, rewinding the cursor when none
 * matches. It resolves any of them to a shading evaluation, and any other text to an empty result.
 */
using System;
using System.Runtime.CompilerServices;

internal sealed class ChoiceSelector : FieldBase
{
    public static ChoiceSelector TryReadSelector(SourceCursor cursor)
    {
        // The start position is saved so a failed match leaves the cursor where it was.
        int num = cursor.Position();
        string value = TreeNode.MatchAny(cursor, new string[]
        {
            ResourceStrings.GetString(-1833393589),
            ResourceStrings.GetString(-1833393540),
            ResourceStrings.GetString(-1833393647)
        });
        if (value == null)
        {
            cursor.SetPosition(num);
            return null;
        }
        return new ChoiceSelector(value);
    }

    private ChoiceSelector(string value)
        : base(value)
    {
    }

    public override StyleValue Resolve(EvalContext context)
    {
        // The stored text is uppercased first, so resolution compares it against the three
        // keywords matched during parsing.
        string text = this.GetText().ToUpperInvariant();
        // The first keyword and the other two lead to the same EvaluateShading call through
        // separate branches. Text matching none of the three falls through to EmptyResult.
        if (!(text == ResourceStrings.GetString(-1833393589)))
        {
            if (!(text == ResourceStrings.GetString(-1833393540)))
            {
                if (!(text == ResourceStrings.GetString(-1833393647)))
                {
                    return context.styleSheet.EmptyResult(context);
                }
            }
            return context.styleSheet.EvaluateShading(context);
        }
        return context.styleSheet.EvaluateShading(context);
    }
}
