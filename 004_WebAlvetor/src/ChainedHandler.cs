/// <summary>
/// Tries a fixed sequence of parsers on the cursor and keeps the first non-null node, wrapping it
/// in a new handler built from that node. If nothing matches, the cursor is moved back to where it
/// started and null is returned. Execute forwards to the first child's ExecuteCore.
/// </summary>
internal class ChainedHandler : TreeNode
{
    protected ChainedHandler(TreeNode other) : base(other) { }
    protected ChainedHandler(string elementName) : base(elementName) { }

    public static ChainedHandler Create(SourceCursor xmlReader)
    {
        // Saved so the cursor can be rewound when no parser succeeds.
        int position = xmlReader.Position();
        TreeNode? instance = null;
        if (instance == null) instance = GifProbe.TryCreate(xmlReader);
        if (instance == null) instance = FieldCode2.TryParse(xmlReader);
        if (instance == null) instance = TypedRecord.TryRead(xmlReader);
        if (instance == null) instance = ClauseParser.TryParseClause(xmlReader);
        if (instance == null) instance = SchemeHandler.Create2(xmlReader);
        if (instance == null) instance = ReferenceNode.Parse(xmlReader);
        if (instance == null) instance = PathCommand.Parse(xmlReader);
        if (instance == null) instance = PathOperation.Parse(xmlReader);
        if (instance == null) instance = PathCommand.Parse(xmlReader);
        if (instance == null) instance = DateFieldCode.Create(xmlReader);
        if (instance == null) instance = ParsedFieldCode.Read(xmlReader);
        if (instance == null) instance = FunctionReference.Create(xmlReader);

        if (instance is null)
        {
            xmlReader.SetPosition(position);
            return null!;
        }

        return new ChainedHandler(instance);
    }

    public StyleValue Execute(EvalContext context)
    {
        // The first child must be a ChainedHandler, or this cast throws InvalidCastException.
        return ((ChainedHandler)(object)this.GetChildren()[0]).ExecuteCore(context);
    }

    public virtual StyleValue ExecuteCore(EvalContext context)
    {
        // Fallback result when a subclass does not override ExecuteCore.
        return StyleValue.CreateAuto();
    }
}
