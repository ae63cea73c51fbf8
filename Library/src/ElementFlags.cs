/// <summary>
/// Where a chart element (axis, legend, label block) sits, or how it is aligned. PageLayout ranks
/// the four sides Top, Bottom, Left, Right in that order; a node whose mode is never set reads as
/// Top.
/// </summary>
internal enum ElementFlags
{
    Top,
    Bottom,
    Left,
    Right,
    Center,
    Justify,
    Custom,
    Hard
}
