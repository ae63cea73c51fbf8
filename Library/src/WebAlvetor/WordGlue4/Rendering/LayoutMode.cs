namespace WebAlvetor.WordGlue4.Rendering
{
    /// <summary>
    /// How a box is placed: in the text flow, at an absolute position or relative to its flow
    /// position.
    /// </summary>
    internal enum LayoutMode
    {
        Default,
        Flow,
        Absolute,
        Relative
    }
}
