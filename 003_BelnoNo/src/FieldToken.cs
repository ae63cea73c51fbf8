/// <summary>
/// Parses a field-code function token from a ParseContext and evaluates it at layout. A keyword is
/// read from a fixed list of seventeen names. Two of them stand alone; each of the others needs a
/// parenthesised body shaped by its group: one expression, two expressions joined by a separator
/// keyword, or an element sequence. Any mismatch reports an error and rewinds the context.
/// BuildResult evaluates only one function name through the session and hands every other name to
/// EvaluateUnsupported.
/// </summary>
internal sealed class FieldToken : DocumentNode
{
    private FieldToken(string name) : base(name)
    {
    }

    public static FieldToken ParseToken(ParseContext context)
    {
        int start = context.GetPosition();
        string name = DocumentNode.ReadKeyword(context, new string[] {
            StringTable.Get(1755499885), StringTable.Get(1755499794), StringTable.Get(1755499783), StringTable.Get(1755499784),
            StringTable.Get(1755499835), StringTable.Get(1755498671), StringTable.Get(1755499820), StringTable.Get(1755499985),
            StringTable.Get(1755499974), StringTable.Get(1755499979), StringTable.Get(1755500016), StringTable.Get(1755500005),
            StringTable.Get(1755500011), StringTable.Get(1755499932), StringTable.Get(1755499919), StringTable.Get(1755499955),
            StringTable.Get(1755498682) });
        if (name == null)
        {
            return null;
        }
        FieldToken token = new FieldToken(name);
        if (token.GetName() == StringTable.Get(1755498671) || token.GetName() == StringTable.Get(1755498682))
        {
            return token;
        }
        // Steps back one character before FindClosing measures the '(' … ')' pair.
        context.SetPosition(context.GetPosition() - 1);
        int length = DocumentNode.FindClosing(context, '(', ')');
        // The length counts both parentheses. For a body "(a,b)", length 5 gives an inner slice of
        // 3 characters once the '(' is skipped.
        if (length > 0)
        {
            context.SetPosition(context.GetPosition() + 1);
            ParseContext inner = context.Slice(context, length - 2);
            context.SetPosition(context.GetPosition() + 1);
            if (token.GetName() == StringTable.Get(1755499885) || token.GetName() == StringTable.Get(1755499835) || token.GetName() == StringTable.Get(1755499820)
                || token.GetName() == StringTable.Get(1755500016) || token.GetName() == StringTable.Get(1755499919))
            {
                // The argument must parse and the inner slice must be fully consumed; any trailing
                // text fails.
                if (token.AddArgument(ElementHelper.ParseExpression(inner)) && inner.IsAtEnd())
                {
                    return token;
                }
            }
            else if (token.GetName() == StringTable.Get(1755499794) || token.GetName() == StringTable.Get(1755499979) || token.GetName() == StringTable.Get(1755500005)
                || token.GetName() == StringTable.Get(1755499932))
            {
                if (token.AddArgument(ElementHelper.ParseExpression(inner)) && DocumentNode.ReadKeyword(inner, StringTable.Get(1755511654))
                    && token.AddArgument(ElementHelper.ParseExpression(inner)) && inner.IsAtEnd())
                {
                    return token;
                }
            }
            else if (token.GetName() == StringTable.Get(1755499783) || token.GetName() == StringTable.Get(1755499784) || token.GetName() == StringTable.Get(1755499985)
                || token.GetName() == StringTable.Get(1755499974) || token.GetName() == StringTable.Get(1755500011) || token.GetName() == StringTable.Get(1755499955))
            {
                if (token.AddArgument(ElementSequenceParser.Parse(inner)) && inner.IsAtEnd())
                {
                    return token;
                }
            }
        }
        // Reached when no parenthesised body was found or the body did not match its group. The
        // position is restored to where the keyword began, so a null return leaves the context
        // unmoved.
        context.ReportError(StringTable.Get(1755499960) + token.GetName().ToUpperInvariant() + StringTable.Get(1755498611));
        context.SetPosition(start);
        return null;
    }

    public override FieldResult BuildResult(LayoutArgs args)
    {
        // The name is upper-cased and a trailing '(' is trimmed before it is compared.
        string name = GetName().ToUpperInvariant().TrimEnd(new char[] { '(' });
        if (name == StringTable.Get(1755499944))
        {
            return args.Session.EvaluateFunction(args, name, GetArguments());
        }
        return args.Session.EvaluateUnsupported(args);
    }
}
