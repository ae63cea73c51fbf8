internal partial struct BorderSpec
{
  /// <summary>
  /// Which border strokes are clipped by the extra width of the others: Height clips the side
  /// strokes, WidthHeight the top and bottom ones. The default clips nothing.
  /// </summary>
  internal enum StrokeClipping
  {
    Height = 1,
    WidthHeight = 2
  }
}
