/// <summary>
/// Parses a fixed token followed by a record descriptor child, returning null and rewinding the
/// cursor on failure.
/// </summary>
internal sealed class HeaderReader2 : TreeNode
{
    private HeaderReader2()
    {
    }

    public static HeaderReader2 TryCreate(SourceCursor a)
    {
        int b = a.Position();
        var g = new HeaderReader2();
        if (TreeNode.Match(a, StringTable.Get(-1932932798)))
        {
            if (g.TryAddChild(RecordDescriptor.ReadDescriptor(a)))
            {
                return g;
            }

            // Token matched but descriptor failed, so a context string is pushed before rewinding.
            a.PushContext(StringTable.Get(-1932932791));
        }

        a.SetPosition(b);
        return null;
    }
}
