namespace WebAlvetor.WordGlue4.Utilities
{
    /// <summary>
    /// One entry of a section's column list (the value type of PropertyKey.ColumnInfos).
    /// </summary>
    internal sealed class ColumnInfo
    {
    }
}
