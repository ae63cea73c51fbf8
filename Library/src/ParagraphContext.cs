/// <summary>
/// The tracked change a run belongs to: an insertion (Primary) or a deletion (Secondary), with the
/// author, date and id read from the change's start tag (BaseTable.StartBookmarkField and
/// StartFieldAlt).
/// </summary>
internal sealed class ParagraphContext
{
    internal enum FieldKind
    {
        Primary,
        Secondary
    }

    private FieldKind kind;

    private string group;

    private string editor;

    private string id;

    public ParagraphContext()
    {
    }

    public FieldKind GetRevisionKind()
    {
        return kind;
    }

    public void SetKind(FieldKind value)
    {
        kind = value;
    }

    public void SetGroup(string value)
    {
        group = value;
    }

    public void SetEditor(string value)
    {
        editor = value;
    }

    public void SetId(string value)
    {
        id = value;
    }
}
