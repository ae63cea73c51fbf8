/*
 * Recognizes one of three fixed keywords and evaluates to the style sheet's shading result for
 * them, or to its empty result otherwise.
 */
using System;


internal sealed class CellReference : FieldBase
{
    private CellReference(string a) : base(a)
    {
    }

    public static CellReference Parse(SourceCursor a)
    {
        int num1 = a.Position();
        string text1 = TreeNode.MatchAny(a, new string[] { StringTable.cin(301788877), StringTable.cin(301788862), StringTable.cin(301788843) });
        if (text1 == null)
        {
            // Rewinding leaves the cursor where Parse found it, so a failed match consumes nothing
            // and another parser can try the same text.
            a.SetPosition(num1);
            return null;
        }
        return new CellReference(text1);
    }

    public override StyleValue Resolve(EvalContext a)
    {
        string text1 = GetText().ToUpperInvariant();
        if ((text1 == StringTable.cin(301788877)) || (text1 == StringTable.cin(301788862)) || (text1 == StringTable.cin(301788843)))
        {
            return a.styleSheet.EvaluateShading(a);
        }
        return a.styleSheet.EmptyResult(a);
    }
}
