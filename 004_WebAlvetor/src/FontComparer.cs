/*
 * Treats fonts as equal when Name, Italic, Bold and Style match, and two nulls as equal.
 * GetHashCode combines the same four fields, seed 31 and multiplier 23, so equal fonts hash alike.
 */
using System.Collections.Generic;
using WebAlvetor.WordGlue4.Rendering;

internal sealed class FontComparer : IEqualityComparer<Font>
{
    public FontComparer()
    {
    }
    public bool Equals(Font a, Font b)
    {
        if (b == null && a == null)
        {
            return true;
        }
        if (a == null || b == null)
        {
            return false;
        }
        if (a.Name == b.Name && a.Italic == b.Italic && a.Bold == b.Bold && a.Style == b.Style)
        {
            return true;
        }
        return false;
    }
    public int GetHashCode(Font a)
    {
        return (((31 * 23 + a.Name.GetHashCode()) * 23 + a.Italic.GetHashCode()) * 23 + a.Bold.GetHashCode()) * 23 + a.Style.GetHashCode();
    }
}
