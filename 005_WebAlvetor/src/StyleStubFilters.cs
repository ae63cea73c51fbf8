/// <summary>
/// Hosts a serializable singleton, built in its static constructor, whose IsStyleStub method fits a
/// Predicate over layout frames; a static field beside it has that predicate type.
/// </summary>
internal static class StyleStubFilters
{
  [System.Serializable]
  private sealed class StyleStubFilter
  {
    public static readonly StyleStubFilters.StyleStubFilter Instance;
    public static System.Predicate<WebAlvetor.WordGlue4.Layout.Frame> CachedPredicate;

    static StyleStubFilter()
    {
      StyleStubFilters.StyleStubFilter.Instance = new StyleStubFilters.StyleStubFilter();
    }

    public StyleStubFilter()
    {
    }

    internal bool IsStyleStub(WebAlvetor.WordGlue4.Layout.Frame frame)
    {
      WebAlvetor.WordGlue4.Layout.NullFrame nullFrame = frame as WebAlvetor.WordGlue4.Layout.NullFrame;
      // A frame that is null or not a NullFrame fails the cast and yields false.
      return nullFrame != null && nullFrame.kind == WebAlvetor.WordGlue4.Layout.NullFrame.NullFrameKind.StyleStub;
    }
  }
}
