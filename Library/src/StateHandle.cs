/// <summary>
/// Wraps the fifth engine object that PdfDocumentHandle reads from the document (the other part's
/// copy names this wrapper StateHandle). Nothing calls into it, and which of the engine object's
/// members it would reach lies in the hidden strings, so it only holds the object.
/// </summary>
internal sealed class StateHandle
{
    private readonly object target;

    public StateHandle(object target)
    {
        this.target = target;
    }
}
