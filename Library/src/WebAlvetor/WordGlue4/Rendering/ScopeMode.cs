namespace WebAlvetor.WordGlue4.Rendering
{
    /// <summary>The kind of scope open on the content handlers' scope stack: a list or one of its items.</summary>
    internal enum ScopeMode
    {
        list,
        listItem
    }
}
