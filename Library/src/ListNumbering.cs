internal sealed partial class ListNumbering
{
    /// <summary>
    /// How a list label is built: the current level's counter alone, or the counters of every
    /// level down to it joined by dots.
    /// </summary>
    private enum NumberingStyle
    {
        Flat,
        Hierarchical
    }
}
