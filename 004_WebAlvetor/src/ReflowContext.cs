/*
 * Groups a reflow's source layout, progress state, current frame and target into one object whose
 * readonly fields are set once in the constructor.
 */
using WebAlvetor.WordGlue4.Layout;

internal sealed class ReflowContext
{
    public readonly ReflowLayout Source;
    public readonly ReflowTarget Target;
    public readonly Frame CurrentFrame;
    public readonly ReflowState ReflowProgress;

    public ReflowContext(ReflowLayout source, ReflowState progress, Frame frame, ReflowTarget target)
    {
        Source = source;
        Target = target;
        ReflowProgress = progress;
        CurrentFrame = frame;
    }
}
