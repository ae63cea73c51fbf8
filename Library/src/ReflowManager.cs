/// <summary>
/// What Begin and TryFlow tell the column about the frames registered for managed reflow.
/// </summary>
internal sealed partial class ReflowManager
{
    /// <summary>
    /// Begin returns None when nothing is registered, and ColumnFrame then reflows its children on
    /// the Disallowed branch, so the two names stand for the same value. IncludeLast makes the
    /// column continue before its first child.
    /// </summary>
    internal enum ReflowResult
    {
        None,
        IncludeLast,
        Disallowed = None
    }
}
