/// <summary>
/// The counters of SectionState that the layout frames keep and the built copy lacks.
/// </summary>
internal sealed partial class SectionState
{
    /// <summary>
    /// Lines laid out in the current column; a column starts it again at 0.
    /// </summary>
    public int linesInColumn;

    /// <summary>
    /// The starting page number a section sets (SectionStartingPageNumber); 0 when none is set.
    /// </summary>
    public int startPageNumber;

    /// <summary>
    /// Columns a section has moved on by since the reflow began.
    /// </summary>
    public int columnsAdvanced;
}
