/*
 * Parses an infix formula into a tree of FormulaNode objects and evaluates it to a StyleValue.
 * ParseExpression reads operands through ParseOperand, alternating with operator tokens, into
 * parallel lists. It then wraps the prefix and suffix forms as nodes and folds the lists into
 * binary nodes by precedence group. Resolve evaluates leaf text, single children and binary nodes
 * recursively. On failure each parse method restores the cursor, so a null result consumes no
 * input.
 */
using System;
using System.Collections.Generic;
using System.Linq;


internal sealed class FormulaNode : TreeNode
{
    /// <summary>
    /// Creates an empty node that ParseOperand fills through TryAddChild or TrySetText.
    /// </summary>
    private FormulaNode()
    {
    }
    private FormulaNode(TreeNode a) : base(a)
    {
    }
    public FormulaNode(string a, TreeNode b, TreeNode c) : base(a, b, c)
    {
    }
    public static FormulaNode Parse(SourceCursor a)
    {
        return ParseExpression(a);
    }
    public static FormulaNode ParseExpression(SourceCursor a)
    {
        TreeNode.SkipWhitespace(a);
        int num1 = a.Position();
        string[] strArray1 = new string[] {
            StringTable.cin(301787456), StringTable.cin(301787448), StringTable.cin(301823680), StringTable.cin(301787440), StringTable.cin(301794722), StringTable.cin(301786617), StringTable.cin(301786609),
            StringTable.cin(301786510), StringTable.cin(301786519), StringTable.cin(301786527), StringTable.cin(301786535)
        };
        // These are parallel lists. list1 holds operands, and list2 holds the operator after each
        // operand except the last. list3 records whether an operand had the prefix and list4
        // whether it had the suffix. After the loop, list2 has one entry fewer than list1.
        List<FormulaNode> list1 = new List<FormulaNode>();
        List<string> list2 = new List<string>();
        List<bool> list3 = new List<bool>();
        List<bool> list4 = new List<bool>();
        // i marks the position before the last operator, so a trailing operator with no operand
        // after it can be given back.
        int i = a.Position();
        while (true)
        {
            // The prefix flag is added before the operand is tried, so list3 can hold one entry
            // more than list1; only the first list1.Count entries are read.
            list3.Add(TreeNode.Match(a, StringTable.cin(301794722)));
            FormulaNode nodeTemp = ParseOperand(a);
            if (nodeTemp == null)
            {
                // Rewinding to i drops the prefix just matched and the operator before it, which
                // is also removed from list2. For example, two operands followed by a dangling
                // operator end as two operands and one operator.
                a.SetPosition(i);
                if (list2.Count > 0)
                {
                    list2.RemoveAt((list2.Count - 1));
                }
                break;
            }
            list1.Add(nodeTemp);
            list4.Add(TreeNode.Match(a, StringTable.cin(301784002)));
            i = a.Position();
            string text1 = TreeNode.MatchAny(a, strArray1, false);
            if (text1 == null)
            {
                break;
            }
            list2.Add(text1);
        }
        if (list1.Count > 0)
        {
            int num3;
            for (num3 = 0; num3 < list1.Count; num3++)
            {
                // A prefixed operand X becomes a node with the prefix operator, a fixed text on
                // the left and X on the right.
                if (list3[num3])
                {
                    FormulaNode nodeTemp2 = new FormulaNode(new TextNode(StringTable.cin(301793727)));
                    list1[num3] = new FormulaNode(StringTable.cin(301794722), nodeTemp2, list1[num3]);
                }
            }
            for (num3 = 0; num3 < list1.Count; num3++)
            {
                // A suffixed operand X becomes a node with X on the left and a fixed text on the
                // right, under another operator. Prefix wrapping runs first, so an operand with
                // both ends up with the prefix node inside.
                if (list4[num3])
                {
                    FormulaNode nodeTemp4 = new FormulaNode(new TextNode(StringTable.cin(301779599)));
                    list1[num3] = new FormulaNode(StringTable.cin(301823680), list1[num3], nodeTemp4);
                }
            }
            HashSet<string> set1 = new HashSet<string>(new string[] { StringTable.cin(301786617), StringTable.cin(301786609), StringTable.cin(301786510), StringTable.cin(301786519), 
                StringTable.cin(301786527), StringTable.cin(301786535) });
            // The groups in list5 are ordered by binding strength. Each pass folds the leftmost
            // match within a group until none is left, so operators in the same group bind left to
            // right. Comparison operators are wrapped as SwitchParser.
            List<HashSet<string>> list5 = new List<HashSet<string>>();
            list5.Add(new HashSet<string>(new string[] { StringTable.cin(301787456) }));
            list5.Add(new HashSet<string>(new string[] { StringTable.cin(301787448), StringTable.cin(301823680) }));
            list5.Add(new HashSet<string>(new string[] { StringTable.cin(301787440), StringTable.cin(301794722) }));
            list5.Add(new HashSet<string>(new string[] { StringTable.cin(301786617), StringTable.cin(301786609) }));
            list5.Add(new HashSet<string>(new string[] {
                StringTable.cin(301786510), StringTable.cin(301786519), StringTable.cin(301786527), StringTable.cin(301786535)
            }));
            // For example, operands A, B, C with operators o1, o2, where o2's group comes first,
            // fold to [A, (B o2 C)] and then to [(A o1 (B o2 C))].
            while (list1.Count > 1)
            {
                foreach (HashSet<string> set2 in list5)
                {
                    bool flag1 = true;
                    while (((flag1 && (list2.Count > 0))))
                    {
                        flag1 = false;
                        int num4;
                        for (num4 = 0; num4 < list2.Count; num4++)
                        {
                            if (set2.Contains(list2[num4]))
                            {
                                FormulaNode nodeTemp5;
                                if (set1.Contains(list2[num4]))
                                {
                                    nodeTemp5 = new FormulaNode(new SwitchParser(list2[num4], list1[num4], list1[(num4 + 1)]));
                                }
                                else
                                {
                                    nodeTemp5 = new FormulaNode(list2[num4], list1[num4], list1[(num4 + 1)]);
                                }
                                // Operator k joins list1[k] and list1[k + 1]. After the operator
                                // and list1[k] are removed, the merged node takes the place of the
                                // right operand, which keeps the lists aligned.
                                list2.RemoveAt(num4);
                                list1.RemoveAt(num4);
                                list1[num4] = nodeTemp5;
                                flag1 = true;
                                break;
                            }
                        }
                    }
                }
            }
            // list1 now holds a single node, the root of the expression.
            return list1[0];
        }
        // No operand could be read, so the cursor returns to where the expression started.
        a.SetPosition(num1);
        return null;
    }
    public static FormulaNode ParseOperand(SourceCursor a)
    {
        TreeNode.SkipWhitespace(a);
        int num1 = a.Position();
        // The alternatives are tried in order, each from the same start position, and the first
        // that yields a child wins.
        bool flag1 = true;
        if (flag1)
        {
            a.SetPosition(num1);
            if (TreeNode.PeekChar(a) == '(')
            {
                // A balanced bracket group is parsed recursively from a segment of num2 - 2
                // characters, with one character skipped on each side. If parsing that segment
                // fails, the later alternatives are tried from the bracket.
                int num2 = TreeNode.ScanBalanced(a, '(', ')');
                if (num2 > 0)
                {
                    a.SetPosition((a.Position() + 1));
                    SourceCursor a2 = a.TakeSegment(a, (num2 - 2));
                    a.SetPosition((a.Position() + 1));
                    FormulaNode nodeTemp = new FormulaNode();
                    if (nodeTemp.TryAddChild(ParseExpression(a2)))
                    {
                        return nodeTemp;
                    }
                }
            }
        }
        if (flag1)
        {
            a.SetPosition(num1);
            FormulaNode nodeTemp2 = new FormulaNode();
            if (nodeTemp2.TryAddChild(FormulaToken.ParseFormula(a)))
            {
                return nodeTemp2;
            }
        }
        if (flag1)
        {
            a.SetPosition(num1);
            FormulaNode nodeTemp3 = new FormulaNode();
            if (nodeTemp3.TryAddChild(ReferenceParser.Parse(a)))
            {
                return nodeTemp3;
            }
        }
        if (flag1)
        {
            a.SetPosition(num1);
            FormulaNode nodeTemp4 = new FormulaNode();
            if (nodeTemp4.TryAddChild(NestedScopeNode.TryParseScope(a)))
            {
                return nodeTemp4;
            }
        }
        if (flag1)
        {
            a.SetPosition(num1);
            FormulaNode nodeTemp5 = new FormulaNode();
            if (nodeTemp5.TryAddChild(TextNode.ParseText(a)))
            {
                return nodeTemp5;
            }
        }
        if (flag1)
        {
            a.SetPosition(num1);
            FormulaNode nodeTemp6 = new FormulaNode();
            // As the last resort, a raw token is stored as the node's text, which Resolve converts
            // directly.
            if (nodeTemp6.TrySetText(TreeNode.ReadToken(a)))
            {
                return nodeTemp6;
            }
        }
        a.SetPosition(num1);
        return null;
    }
    public override StyleValue Resolve(EvalContext a)
    {
        // A node with no children is a literal and is converted from its text.
        if (GetChildren().Count == 0)
        {
            return StyleValue.Create(a, GetText());
        }
        if (GetChildren().Count == 1)
        {
            return GetChildren()[0].Resolve(a);
        }
        if (GetChildren().Count == 2)
        {
            StyleValue thisTemp = GetChildren()[0].Resolve(a);
            StyleValue thisTemp2 = GetChildren()[1].Resolve(a);
            double? nullable1 = thisTemp.AsDouble();
            double? nullable2 = thisTemp2.AsDouble();
            // If either side is not numeric, the result is an empty value with a fixed code.
            if ((nullable1 == null || nullable2 == null))
            {
                return StyleValue.CreateEmpty(a, StringTable.cin(301787432));
            }
            int? nullable3 = thisTemp.AsInt();
            int? nullable4 = thisTemp2.AsInt();
            // Integer arithmetic is used only when both sides are integers.
            bool flag1 = ((nullable3 != null) && (nullable4 != null));
            if ((flag1 && (GetText() == StringTable.cin(301823680))))
            {
                // For the one operator checked here, the integer branch is kept only when the
                // right side is nonzero and divides the left side. So 6 and 3 stay integral, while
                // 7 and 2 (7 % 2 = 1) or a right side of 0 move to the double branch.
                flag1 = (nullable4.Value != 0) && ((nullable3.Value % nullable4.Value) == 0);
            }
            string text1;
            if (flag1)
            {
                text1 = GetText();
                if (text1 != null)
                {
                    if (text1.Length == 1)
                    {
                        // A product, sum or difference outside the int range is taken in double,
                        // as below.
                        switch (text1[0])
                        {
                            case '^':
                                // Math.Pow yields a double even on the integer branch.
                                return StyleValue.Create(a, Math.Pow(nullable3.Value, nullable4.Value));
                            case '*':
                                // For 50000 * 50000, the long product 2,500,000,000 differs from
                                // the wrapped int product, so the double operands are multiplied
                                // instead.
                                if ((long)nullable3.Value * nullable4.Value != nullable3.Value * nullable4.Value)
                                {
                                    return StyleValue.Create(a, (nullable1.Value * nullable2.Value));
                                }
                                return StyleValue.Create(a, (nullable3.Value * nullable4.Value));
                            case '/':
                                return StyleValue.Create(a, (nullable3.Value / nullable4.Value));
                            case '+':
                                if ((long)nullable3.Value + nullable4.Value != nullable3.Value + nullable4.Value)
                                {
                                    return StyleValue.Create(a, (nullable1.Value + nullable2.Value));
                                }
                                return StyleValue.Create(a, (nullable3.Value + nullable4.Value));
                            case '-':
                                if ((long)nullable3.Value - nullable4.Value != nullable3.Value - nullable4.Value)
                                {
                                    return StyleValue.Create(a, (nullable1.Value - nullable2.Value));
                                }
                                return StyleValue.Create(a, (nullable3.Value - nullable4.Value));
                            case '=':
                                return StyleValue.Create(a, (nullable3.Value == nullable4.Value));
                            case '<':
                                return StyleValue.Create(a, (nullable3.Value < nullable4.Value));
                            case '>':
                                return StyleValue.Create(a, (nullable3.Value > nullable4.Value));
                        }
                    }
                    else if (text1.Length == 2)
                    {
                        if (text1[0] == '<')
                        {
                            if (text1 == StringTable.cin(301786609))
                            {
                                return StyleValue.Create(a, (nullable3.Value != nullable4.Value));
                            }
                            if (text1 == StringTable.cin(301786510))
                            {
                                return StyleValue.Create(a, (nullable3.Value <= nullable4.Value));
                            }
                        }
                        else if ((text1[0] == '>') && (text1 == StringTable.cin(301786519)))
                        {
                            return StyleValue.Create(a, (nullable3.Value >= nullable4.Value));
                        }
                    }
                }
                // An operator text not matched by the integer cases gives the empty value with the
                // second fixed code, without trying the double cases.
                return StyleValue.CreateEmpty(a, StringTable.cin(301788926));
            }
            // On the double branch the same operators apply to the double values; equality
            // comparisons between doubles are exact.
            text1 = GetText();
            if (text1 != null)
            {
                if (text1.Length == 1)
                {
                    switch (text1[0])
                    {
                        case '^':
                            return StyleValue.Create(a, Math.Pow(nullable1.Value, nullable2.Value));
                        case '*':
                            return StyleValue.Create(a, (nullable1.Value * nullable2.Value));
                        case '/':
                            return StyleValue.Create(a, (nullable1.Value / nullable2.Value));
                        case '+':
                            return StyleValue.Create(a, (nullable1.Value + nullable2.Value));
                        case '-':
                            return StyleValue.Create(a, (nullable1.Value - nullable2.Value));
                        case '=':
                            return StyleValue.Create(a, (nullable1.Value == nullable2.Value));
                        case '<':
                            return StyleValue.Create(a, (nullable1.Value < nullable2.Value));
                        case '>':
                            return StyleValue.Create(a, (nullable1.Value > nullable2.Value));
                    }
                }
                else if (text1.Length == 2)
                {
                    if (text1[0] == '<')
                    {
                        if (text1 == StringTable.cin(301786609))
                        {
                            return StyleValue.Create(a, (nullable1.Value != nullable2.Value));
                        }
                        if (text1 == StringTable.cin(301786510))
                        {
                            return StyleValue.Create(a, (nullable1.Value <= nullable2.Value));
                        }
                    }
                    else if ((text1[0] == '>') && (text1 == StringTable.cin(301786519)))
                    {
                        return StyleValue.Create(a, (nullable1.Value >= nullable2.Value));
                    }
                }
            }
        }
        // Nodes with more than two children, and operators left unmatched on the double branch,
        // end here.
        return StyleValue.CreateEmpty(a, StringTable.cin(301788926));
    }
}
