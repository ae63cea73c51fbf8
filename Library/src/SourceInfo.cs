/// <summary>
/// The tracked change a run belongs to: an insertion (Primary) or a deletion (Secondary), set by
/// BaseTable.StartBookmarkField and StartFieldAlt. The nested kind is absent from the source.
/// </summary>
internal sealed partial class SourceInfo {
    internal enum Location {
        Primary,
        Secondary
    }
}
