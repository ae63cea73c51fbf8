using WebAlvetor.WordGlue4.Layout;

/// <summary>
/// The members of ReflowManager that the column and paragraph frames call (and Begin and TryFlow
/// rest on) and no copy has.
/// </summary>
internal sealed partial class ReflowManager
{
    /// <summary>
    /// Closes what Begin opened: the container is fitted to what was flowed into it, and the
    /// manager lets go of the column, so GetHeight gives 0 until the next Begin.
    /// </summary>
    public void End(ReflowState reflowState)
    {
        if (container != null && container.Children.Count > 0)
        {
            FitToChildren(container);
        }
        state = null;
        column = null;
        container = null;
        started = false;
    }

    /// <summary>
    /// How far above the column bottom a paragraph must break: the height of the content managed
    /// here, which is kept at the foot of the column (none while nothing is registered).
    /// </summary>
    public double GetBreakTolerance()
    {
        return GetHeight();
    }

    /// <summary>
    /// Flows the registered frames, in the order they were registered, into the container (whose
    /// children they become, so they are drawn with the column) from its top, within the room left between the cursor and the column bottom. When they need more room
    /// than is left, the column is told to go on before its first child (IncludeLast). Nothing in
    /// the build registers a frame yet, so this is the plainest flow the two callers need.
    /// </summary>
    private ReflowResult bmj(ReflowState reflowState)
    {
        started = true;
        state.Cursor = new WebAlvetor.WordGlue4.Point(container.Bounds.X, container.Bounds.Y);
        foreach (DigitConverter.IntPair<string, Frame> entry in registered)
        {
            if (entry.Second.Parent != container)
            {
                container.AppendChild(entry.Second);
            }
            entry.Second.Reflow(state);
        }
        FitToChildren(container);
        return container.Bounds.Height > GetBottom() - reflowState.Cursor.Y ? ReflowResult.IncludeLast : ReflowResult.None;
    }
}
