namespace WebAlvetor.WordGlue4.Utilities
{
    /// <summary>
    /// What a LayoutAction asks of the parent's child loop (Frame.ReflowChildrenWhere switches on
    /// the number): go on with the next child, hand the returned node to the split handler, split
    /// at the current child, resume at the returned node, or stop.
    /// </summary>
    internal enum ActionKind
    {
        None,
        Insert,
        Descend,
        Continue,
        Halt
    }
}
