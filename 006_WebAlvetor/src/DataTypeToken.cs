/*
 * Parses a keyword token from a text cursor and evaluates it against a style sheet. Two of the
 * seventeen keywords stand alone; the rest need a balanced parenthesised argument. That argument
 * is cut into its own cursor and read as one formula expression, two expressions joined by a
 * separator keyword, or an element sequence, depending on the keyword. Any failure records a
 * checkpoint message and rewinds the cursor so callers can try other parses.
 */
using System;
using System.Text;

sealed class DataTypeToken : FieldNode
{
    private DataTypeToken(string a) : base(a)
    {
    }
    public static DataTypeToken Parse(TextCursor a)
    {
        // Saved so the cursor can be rewound when the token does not parse.
        int b = a.GetPosition();
        string c = FieldNode.MatchKeyword(a, new string[]
        {
            ResourceStrings.GetString(-1833393268), ResourceStrings.GetString(-1833393223), ResourceStrings.GetString(-1833393246), ResourceStrings.GetString(-1833394093),
            ResourceStrings.GetString(-1833394082), ResourceStrings.GetString(-1833392694), ResourceStrings.GetString(-1833394097), ResourceStrings.GetString(-1833394056),
            ResourceStrings.GetString(-1833394075), ResourceStrings.GetString(-1833394066), ResourceStrings.GetString(-1833394149), ResourceStrings.GetString(-1833394172),
            ResourceStrings.GetString(-1833394162), ResourceStrings.GetString(-1833394113), ResourceStrings.GetString(-1833394134), ResourceStrings.GetString(-1833393962),
            ResourceStrings.GetString(-1833392703)
        });
        if (c == null)
        {
            return null;
        }
        else
        {
            DataTypeToken e = new DataTypeToken(c);
            // These two keywords take no argument and are returned as soon as they match.
            if (e.GetValue() == ResourceStrings.GetString(-1833392694) || e.GetValue() == ResourceStrings.GetString(-1833392703))
            {
                return e;
            }
            else
            {
                TextCursor f = a;
                int g = f.GetPosition();
                // Evaluate trims a trailing '(' from the value, so the matched keyword can include
                // its opening parenthesis; stepping back one puts the cursor on it for
                // FindBalancedEnd.
                f.SetPosition(g - 1);
                int d = FieldNode.FindBalancedEnd(a, '(', ')');
                // A positive d is used as the span from '(' through ')': skip '(', split off d - 2
                // inner characters, then skip ')'. For "(1,2)", d = 5 leaves 3 characters.
                if (d > 0)
                {
                    TextCursor h = a;
                    g = h.GetPosition();
                    h.SetPosition(g + 1);
                    TextCursor i = a.SplitOff(a, d - 2);
                    TextCursor j = a;
                    g = j.GetPosition();
                    j.SetPosition(g + 1);
                    // Each branch requires the inner cursor to be fully consumed, so extra text
                    // inside the parentheses rejects the token.
                    if (e.GetValue() == ResourceStrings.GetString(-1833393268) || e.GetValue() == ResourceStrings.GetString(-1833394082) || e.GetValue() == ResourceStrings.GetString(-1833394097) || e.GetValue() == ResourceStrings.GetString(-1833394149) || e.GetValue() == ResourceStrings.GetString(-1833394134))
                    {
                        if (e.AddChild(FormulaExpression.Parse(i)) && i.IsAtEnd())
                        {
                            return e;
                        }
                    }
                    else if (e.GetValue() == ResourceStrings.GetString(-1833393223) || e.GetValue() == ResourceStrings.GetString(-1833394066) || e.GetValue() == ResourceStrings.GetString(-1833394172) || e.GetValue() == ResourceStrings.GetString(-1833394113))
                    {
                        if (e.AddChild(FormulaExpression.Parse(i)) && FieldNode.MatchKeyword(i, ResourceStrings.GetString(-1833395781)) && e.AddChild(FormulaExpression.Parse(i)) && i.IsAtEnd())
                        {
                            return e;
                        }
                    }
                    else if (e.GetValue() == ResourceStrings.GetString(-1833393246) || e.GetValue() == ResourceStrings.GetString(-1833394093) || e.GetValue() == ResourceStrings.GetString(-1833394056) || e.GetValue() == ResourceStrings.GetString(-1833394075) || e.GetValue() == ResourceStrings.GetString(-1833394162) || e.GetValue() == ResourceStrings.GetString(-1833393962))
                    {
                        if (e.AddChild(ElementSequence.ReadElements(i)) && i.IsAtEnd())
                        {
                            return e;
                        }
                    }
                }
            }
            // Reached on every failed argument, including an unbalanced parenthesis; the message
            // names the upper-cased keyword before the position is rewound.
            a.PushCheckpoint(ResourceStrings.GetString(-1833393981) + e.GetValue().ToUpperInvariant() + ResourceStrings.GetString(-1833393002));
            a.SetPosition(b);
            return null;
        }

    }
    public override StyleValue Evaluate(EvalContext a)
        {
            // Upper-casing and trimming '(' makes the comparison ignore case and a trailing
            // parenthesis; only one name reaches CallFunction with the parsed children, and all
            // others get the style sheet's default.
            string script_name = this.GetValue().ToUpperInvariant().TrimEnd(new char[]
            {
                '('
            });
            if (script_name == ResourceStrings.GetString(-1833393933))
            {
                return a.styleSheet.CallFunction(a, script_name, this.GetChildren());
            }
            else
            {
                return a.styleSheet.GetDefault(a);
            }
        }
}
