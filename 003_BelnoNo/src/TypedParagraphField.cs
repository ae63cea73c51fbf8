/*
 * Parses one of seven named field types from a ParseContext and later dispatches it to a layout
 * session method. Create saves the context position, reads the name, then requires the arguments
 * that name needs, accepting each through bbd. A missing argument reports an error and rewinds, so
 * the caller gets a complete field or null.
 */
using System;

internal sealed class TypedParagraphField : StyleNode {
    private TypedParagraphField(string name) : base(name) {
    }

    // Parses a field of one of the known types, or returns null and rewinds the context.
    public static TypedParagraphField Create(ParseContext context) {
        int position = context.ecw();
        string name = DocumentNode.bau(context, new string[] { StringTable.ajq(1755498848), StringTable.ajq(1755498770), StringTable.ajq(1755498752), StringTable.ajq(1755498815), StringTable.ajq(1755498790), StringTable.ajq(1755498964), StringTable.ajq(1755498968) });
        // When no candidate name matches, null is returned at once, with no error report and no
        // rewind.
        if (name == null) {
            return null;
        }
        string detail = string.Empty;
        TypedParagraphField field = new TypedParagraphField(name);
        // The arguments each name needs: the first needs one nq.djk result, the second and sixth
        // one ValueNode, and the third and fifth two ValueNodes. The fourth needs a djk result and
        // then two ValueNodes, and the seventh needs none. Each && chain stops at the first
        // rejected argument.
        if (field.bal() == StringTable.ajq(1755498848) && field.bbd(nq.djk(context))) {
            return field;
        }
        if (field.bal() == StringTable.ajq(1755498770) || field.bal() == StringTable.ajq(1755498964)) {
            if (field.bbd(ValueNode.bzb(context))) {
                return field;
            }
        }
        if (field.bal() == StringTable.ajq(1755498752) || field.bal() == StringTable.ajq(1755498790)) {
            if (field.bbd(ValueNode.bzb(context)) && field.bbd(ValueNode.bzb(context))) {
                return field;
            }
        }
        if (field.bal() == StringTable.ajq(1755498815)) {
            if (field.bbd(nq.djk(context)) && field.bbd(ValueNode.bzb(context)) && field.bbd(ValueNode.bzb(context))) {
                return field;
            }
            // Only the fourth type sets detail, choosing one of three strings by whether baj()
            // holds 0, 1 or more items.
            detail = field.baj().Count == 0 ? StringTable.ajq(1755498928) : field.baj().Count == 1 ? StringTable.ajq(1755498899) : StringTable.ajq(1755498954);
        }
        if (field.bal() == StringTable.ajq(1755498968)) {
            return field;
        }
        // The error text joins two fixed strings, the upper-cased name and detail, which stays
        // empty for every type but the fourth.
        context.edc(StringTable.ajq(1755498590) + field.bal().ToUpperInvariant() + StringTable.ajq(1755498611) + detail);
        context.ecx(position);
        return null;
    }

    public override FieldResult DispatchTo(LayoutArgs args) {
        // Dispatch compares the upper-cased name: the second type goes to cjg, the fourth to cjv
        // together with baj(), and every other type to cjb.
        string name = bal().ToUpperInvariant();
        if (name == StringTable.ajq(1755498770)) {
            return args.Session.cjg(args);
        }
        if (name == StringTable.ajq(1755498815)) {
            return args.Session.cjv(args, baj());
        }
        return args.Session.cjb(args);
    }
}
