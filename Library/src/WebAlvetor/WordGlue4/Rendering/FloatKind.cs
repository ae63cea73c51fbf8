namespace WebAlvetor.WordGlue4.Rendering
{
    /// <summary>Where a floating item sits across its line: not floated, left, right or centred.</summary>
    internal enum FloatKind
    {
        None,
        Left,
        Right,
        Center
    }
}
