/*
 * Runs each visitor in filters, in list order, over one RenderTarget and returns that same target.
 */
using System.Collections.Generic;

internal sealed class FilterChain
{
    public readonly List<NodeVisitorBase> filters = new List<NodeVisitorBase>();

    public RenderTarget Apply(RenderTarget node)
    {
        foreach (NodeVisitorBase filter in filters)
        {
            filter.Apply(node);
        }
        return node;
    }
}
