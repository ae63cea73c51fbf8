internal sealed class NoOpVisitor : NodeVisitorBase
{
    public NoOpVisitor()
    {
    }

    public void Visit(Node node)
    {
    }
}
