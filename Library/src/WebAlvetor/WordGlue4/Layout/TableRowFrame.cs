namespace WebAlvetor.WordGlue4.Layout
{
    public sealed partial class TableRowFrame
    {
        /// <summary>
        /// Merge flags of a row's cell, tested by value: 1 or 2 starts a merge, 4 marks a cell
        /// merged away (and overrides 1 and 2); 0 and 1 count as a plain cell.
        /// </summary>
        [System.Flags]
        internal enum abg
        {
        }
    }
}
