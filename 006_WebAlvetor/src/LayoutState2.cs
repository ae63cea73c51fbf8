/*
 * Plain mutable record of an index range, key name, resolved flag, optional page number, layout
 * node and two style stores made per instance.
 */
using WebAlvetor.WordGlue4.Layout;

internal sealed class LayoutState2 {
    public int startIndex;
    public int endIndex;
    public string keyName;
    public bool isResolved;
    public int? pageNumber;
    public NumberFormat layoutNode;
    public readonly CascadingStyleStore primaryStyles = new CascadingStyleStore();
    public readonly CascadingStyleStore secondaryStyles = new CascadingStyleStore();
}
