/// <summary>
/// Matches a fixed token and then requires a field parsed right after it, returning this node with
/// that field as its child. If the token matched but the field did not, it pushes a context
/// message. On any failure it restores the cursor to its starting position and returns null.
/// </summary>
internal sealed class BlockParser : TreeNode
{
    private BlockParser()
    {
    }

    public static BlockParser TryRead(SourceCursor istream)
    {
        int initPos = istream.Position();
        var result = new BlockParser();
        if (Match(istream, ResourceStrings.GetString(-1833379260)))
        {
            if (result.TryAddChild(FieldParser.Parse(istream)))
            {
                return result;
            }
            istream.PushContext(ResourceStrings.GetString(-1833379249));
        }
        istream.SetPosition(initPos);
        return null;
    }
}
