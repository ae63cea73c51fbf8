/*
 * Reads a single token from the cursor into a tree node, rewinding and returning null when no
 * token is read.
 */
using System.Runtime.CompilerServices;

internal sealed class StringToken : TreeNode
{
    public static StringToken TryReadFrom(SourceCursor cursor)
    {
        int num = cursor.Position();
        string value = TreeNode.ReadToken(cursor);
        if (value == null)
        {
            // Restores the saved position so a failed read consumes nothing.
            cursor.SetPosition(num);
            return null;
        }
        return new StringToken(value);
    }

    private StringToken(string value)
        : base(value)
    {
    }
}
