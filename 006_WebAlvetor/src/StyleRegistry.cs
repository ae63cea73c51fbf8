/*
 * Finds a style in two steps: from style key to name through styleNamesByKey, then from name to
 * store through stylesByName. A miss at either step returns null.
 */
using System.Collections.Generic;
using WebAlvetor.WordGlue4.Layout;
using ArrayOfstring = string[];
using ArrayOfint = int[];

sealed class StyleRegistry
{
	public readonly Dictionary<string, CascadingStyleStore> stylesByName = new Dictionary<string, CascadingStyleStore>();
	public readonly Dictionary<StyleBase, string> styleNamesByKey = new Dictionary<StyleBase, string>();
	public StyleRegistry()
	{
	}
	/// <summary>
	/// A null dr makes TryGetValue throw ArgumentNullException.
	/// </summary>
	public CascadingStyleStore FindStyle(StyleBase dr)
	{
		string cssid;
		if (!styleNamesByKey.TryGetValue(dr, out cssid))
		{
			return null;
		}
		CascadingStyleStore st;
		if (!stylesByName.TryGetValue(cssid, out st))
		{
			return null;
		}
		return st;
	}
}
