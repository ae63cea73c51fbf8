/*
 * Equality comparer that treats fonts as equal when Name, Italic, Bold and Style all match; two
 * nulls are equal.
 */
using System.Collections.Generic;
using WebAlvetor.WordGlue4.Rendering;

internal sealed class FontComparer : IEqualityComparer<Font>
{
	public FontComparer()
	{
	}

	public bool Equals(Font x, Font y)
	{
		if (y == null && x == null)
		{
			return true;
		}
		if (x == null || y == null)
		{
			return false;
		}
		if ((x.Name == y.Name && x.Italic == y.Italic && x.Bold == y.Bold) && x.Style == y.Style)
		{
			return true;
		}
		return false;
	}

	public int GetHashCode(Font obj)
	{
		// Uses exactly the fields Equals compares, so equal fonts get equal hashes; a null font or
		// Name throws.
		return ((((31 * 23) + obj.Name.GetHashCode()) * 23 + obj.Italic.GetHashCode()) * 23 + obj.Bold.GetHashCode()) * 23 + obj.Style.GetHashCode();
	}
}
