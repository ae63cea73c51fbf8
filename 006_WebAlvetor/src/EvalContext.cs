/*
 * Bundles the field resolver, reflow state, frame and field state that are used together, in
 * fields that cannot be reassigned after construction.
 */
using BelnoNo.b2xtranslator.Tools;

internal sealed class EvalContext
{
    public readonly FieldResolver styleSheet;

    public readonly FieldState selector;

    public readonly WebAlvetor.WordGlue4.Layout.Frame frame;

    public readonly WebAlvetor.WordGlue4.Layout.ReflowState reflowState;

    /// <summary>
    /// Argument order differs from field order: the first argument fills styleSheet and the last
    /// fills selector.
    /// </summary>
    public EvalContext(FieldResolver j, WebAlvetor.WordGlue4.Layout.ReflowState state, WebAlvetor.WordGlue4.Layout.Frame frame, FieldState rules)
    {
        styleSheet = j;
        selector = rules;
        reflowState = state;
        this.frame = frame;
    }
}
