namespace WebAlvetor.WordGlue4.Layout
{
    /// <summary>
    /// How a table follows the text vertically; Flow is the ordinary in-flow table.
    /// </summary>
    internal enum TableVerticalFollow
    {
        Flow
    }
}
