/*
 * Compares fonts by name, italic, bold and style, treating two nulls as equal and a single null as
 * unequal. GetHashCode combines the same four fields, so fonts that compare equal hash alike.
 */
using System.Collections.Generic;

internal sealed class FontEqualityComparer : IEqualityComparer<WebAlvetor.WordGlue4.Rendering.Font>
{
  public bool Equals(
    WebAlvetor.WordGlue4.Rendering.Font x,
    WebAlvetor.WordGlue4.Rendering.Font y)
  {
    if (y == null && x == null)
      return true;
    return x != null && y != null && (x.Name == y.Name && x.Italic == y.Italic && x.Bold == y.Bold && x.Style == y.Style);
  }

  public int GetHashCode(WebAlvetor.WordGlue4.Rendering.Font font)
  {
    return (((31 * 23 + font.Name.GetHashCode()) * 23 + font.Italic.GetHashCode()) * 23 + font.Bold.GetHashCode()) * 23 + font.Style.GetHashCode();
  }
}
