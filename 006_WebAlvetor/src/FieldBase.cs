/*
 * Base node for parsed field entries. Create tries each known field parser on the cursor and wraps
 * the first success as the child of a new FieldBase. Resolve defaults to an automatic value.
 */
using System.Runtime.CompilerServices;

internal class FieldBase : TreeNode
{
    protected FieldBase(TreeNode node)
        : base(node)
    {
    }

    protected FieldBase(string value)
        : base(value)
    {
    }

    // Factory method that returns an object of this type if a markup entity can be parsed on the stream.
    public static FieldBase Create(SourceCursor cursor)
    {
        // Restored if every parser fails, so a failed Create consumes nothing.
        int num = cursor.Position();
        TreeNode node;
        // Twelve parsers are tried in this fixed order, and the first non-null result wins.
        // Reordering changes which parser claims input that several could accept.
        if ((node = SimpleRecord.TryRead(cursor)) == null && (node = FieldCode2.TryParse(cursor)) == null && (node = TypedRecord.TryRead(cursor)) == null && (node = ClauseParser.TryParseClause(cursor)) == null && (node = SchemeHandler.Create2(cursor)) == null && (node = ReferenceNode.Parse(cursor)) == null && (node = TagCommand.Parse(cursor)) == null && (node = PathOperation.Parse(cursor)) == null && (node = PathCommand.Parse(cursor)) == null && (node = DateFieldCode.Create(cursor)) == null && (node = ChoiceSelector.TryReadSelector(cursor)) == null && (node = FunctionReference.Create(cursor)) == null)
        {
            cursor.SetPosition(num);
            return null;
        }
        // The parsed node becomes the wrapper's child, which is the node ResolveFirst later reads.
        return new FieldBase(node);
    }

    public StyleValue ResolveFirst(EvalContext context)
    {
        // Casts the first child to FieldBase. This throws if the node has no children or if that
        // child is not a FieldBase.
        return ((FieldBase)this.GetChildren()[0]).Resolve(context);
    }

    public virtual StyleValue Resolve(EvalContext context)
    {
        // Subclasses override this, and a node without an override resolves to an automatic value.
        return StyleValue.CreateAuto();
    }
}
