/*
 * Wraps a handler node with an optional options node and runs the handler inside a temporary scope
 * on the reflow target. Read tries ChainedHandler.Create and rewinds the cursor if that fails.
 * Evaluation replaces four collections on the target with ones built from the options, executes
 * the handler, and then puts the previous collections back.
 */
#pragma warning disable CS1591
using System.Collections.Generic;

internal sealed class ScopedNode : Expression
{
    private ScopedNode(Expression a)
        : base(a)
    {
    }

    public static ScopedNode Read(ByteCursor a)
    {
        int b = a.dho();
        ChainedHandler handler = ChainedHandler.Create(a);
        if (handler == null)
        {
            a.dhp(b);
            return null;
        }

        ScopedNode node = new ScopedNode(handler);
        // The options node becomes the second child. Evaluation reads it from index 1 and treats
        // any other type there as no options.
        node.ale(OptionsNode.enb(a));
        return node;
    }

    public override EvalResult __n656efab88524e9f8c2722452(ReflowContext a)
    {
        ChainedHandler handler = (ChainedHandler)(object)akk()[0];
        OptionsNode obj = ((akk().Count > 1) ? (object)akk()[1] as OptionsNode : null);
        // The handler must run between ApplyOptions and RestoreScope so that it sees this node's
        // options.
        ReflowTarget prev = ApplyOptions(obj, a.Target);
        EvalResult result = handler.Execute(a);
        RestoreScope(a.Target, prev);
        return result;
    }

    private ReflowTarget ApplyOptions(OptionsNode a, ReflowTarget b)
    {
        // This is taken before the four fields are replaced, and RestoreScope copies its fields
        // back afterwards.
        ReflowTarget result = new ReflowTarget(b);
        // The collections start empty, so enclosing scopes contribute nothing, and dictionary keys
        // compare ignoring case.
        b.dyd = new Dictionary<string, string>(System.StringComparer.OrdinalIgnoreCase);
        b.dye = new List<string>();
        b.dyf = new List<string>();
        b.dyg = new List<string>();
        if (a != null)
        {
            foreach (Expression item in a.akk())
            {
                IdentifierNode identifier = item as IdentifierNode;
                if (identifier != null)
                {
                    // The key is the fixed prefix plus the identifier's text. A later identifier
                    // with the same key overwrites the earlier value, and a missing
                    // FallbackSelector child gives an empty value.
                    string key = StringTable.dtg(-1933039262) + identifier.akm();
                    FallbackSelector obj = ((identifier.akk().Count > 0) ? (identifier.akk()[0] as FallbackSelector) : null);
                    string value = ((obj != null) ? obj.akm() : string.Empty);
                    b.dyd[key] = value;
                }

                ElementNode element = item as ElementNode;
                if (element == null)
                {
                    continue;
                }

                Expression ca2 = ((element.akk().Count > 0) ? element.akk()[0] : null);
                RecordDescriptor obj2 = ((ca2 != null && ca2.akk().Count > 0) ? (ca2.akk()[0] as RecordDescriptor) : null);
                // The type of the element's first child chooses the list. The name comes from that
                // child's RecordDescriptor or is empty, each name is added only once, and other
                // child types are ignored.
                if (ca2 is ArgumentNode)
                {
                    string text = ((obj2 != null) ? obj2.akm() : string.Empty);
                    if (!b.dye.Contains(text))
                    {
                        b.dye.Add(text);
                    }
                }
                else if (ca2 is DirectiveNode)
                {
                    string text2 = ((obj2 != null) ? obj2.akm() : string.Empty);
                    if (!b.dyg.Contains(text2))
                    {
                        b.dyg.Add(text2);
                    }
                }
                else if (ca2 is HeaderReader2)
                {
                    string text3 = ((obj2 != null) ? obj2.akm() : string.Empty);
                    if (!b.dyf.Contains(text3))
                    {
                        b.dyf.Add(text3);
                    }
                }
            }
        }

        return result;
    }

    private void RestoreScope(ReflowTarget a, ReflowTarget b)
    {
        a.dyd = b.dyd;
        a.dye = b.dye;
        a.dyf = b.dyf;
        a.dyg = b.dyg;
    }
}
#pragma warning restore CS1591
