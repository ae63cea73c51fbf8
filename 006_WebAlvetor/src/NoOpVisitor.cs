/// <summary>
/// A visitor whose Apply method takes a render target and does nothing with it.
/// </summary>
internal sealed class NoOpVisitor : NodeVisitorBase
{
    public NoOpVisitor()
    {
    }

    public void Apply(RenderTarget node)
    {
    }
}
