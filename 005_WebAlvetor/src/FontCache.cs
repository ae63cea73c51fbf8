/*
 * Resolves font names to Font objects through a chain of fallbacks and caches the results per
 * FontKey. Each cache entry holds the primary font and metrics built from four family variants.
 * GetFontForKey and GetMetrics both go through GetCachedFont, which builds an entry on the first
 * request and reuses it afterwards. Resolution tries the requested name, then each fallback, and
 * ends at a fixed default family if none is accepted. Dispose calls Dispose on hfh() of each
 * cached primary font.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.WordGlue4.Rendering;

sealed class FontCache : IDisposable
{
	/// <summary>
	/// This public entry passes no fallback list, so only the name itself is tried before the
	/// default family.
	/// </summary>
	public Font GetFont(string name, float points, FontStyle style)
	{
		return this.GetFont(name, null, points, style);
	}

	private Font GetFont(string text, List<string> fallbacks, float size, FontStyle style)
	{
		// One particular requested name gets a fixed family inserted at the front of its
		// fallbacks. When a list is passed in, that caller's own list is changed.
		if (text == StringTable.cin(301763980))
		{
			if (fallbacks == null)
			{
				fallbacks = new List<string>();
			}
			fallbacks.Insert(0, StringTable.cin(301763970));
		}
		Font font = null;
		int num = (fallbacks != null) ? fallbacks.Count : 0;
		// Index -1 stands for the requested name, so with fallbacks [A, B] the candidates are the
		// name, then A, then B.
		for (int i = -1; i < num; i++)
		{
			string candidate = (i < 0) ? text : fallbacks[i];
			// Sizes below 1E-06, including zero and negatives, are raised to 0.1 before any Font
			// is built.
			if (size < 1E-06f)
			{
				size = 0.1f;
			}
			if (font == null)
			{
				font = this.TryCreateFont(candidate, size, style);
			}
			// TryCreateFont returns null only when both direct construction and the provider fail,
			// so these styled retries run only in that case.
			if (font == null)
			{
				font = this.TryCreateFont(candidate, size, style | FontStyle.Bold);
			}
			if (font == null)
			{
				font = this.TryCreateFont(candidate, size, style | FontStyle.Italic);
			}
			if (font == null)
			{
				font = new Font(candidate, (double)size, style);
			}
			if (font != null && font.hfn() != null)
			{
				break;
			}
			// The prefix checks accept near matches in either direction. Candidate "Foo Bold" with
			// family "Foo" passes here, and candidate "Foo" with family "Foo Bold" passes the next
			// check.
			if (font != null && candidate.StartsWith(font.FontFamily.Name, StringComparison.OrdinalIgnoreCase))
			{
				break;
			}
			if (font != null && font.FontFamily.Name.StartsWith(candidate, StringComparison.OrdinalIgnoreCase))
			{
				break;
			}
			font = null;
		}
		if (font == null)
		{
			font = new Font(StringTable.cin(301778503), (double)size, style);
		}
		if (font == null)
		{
			font = new Font(StringTable.cin(301773492), (double)size, style);
		}
		if (font != null)
		{
			// Whatever font was chosen, hfm receives the originally requested name, not the
			// candidate that matched.
			font.hfm(text);
		}
		return font;
	}

	private Font TryCreateFont(string text, float size, FontStyle style)
	{
		Font font = null;
		try
		{
			// The directly built font is kept as the result even when its family name differs,
			// unless the provider supplies a non-null font.
			font = new Font(text, (double)size, style);
			if (font.FontFamily.Name == text)
			{
				return font;
			}
		}
		catch
		{
		}
		try
		{
			// Exceptions from both attempts are swallowed, so a failure here only leaves font as
			// it was.
			Font font2 = (this.FontProvider != null) ? this.FontProvider.CreateFont(text, size, style) : null;
			if (font2 != null)
			{
				font = font2;
			}
		}
		catch
		{
		}
		return font;
	}

	private FontCache.CachedFont GetCachedFont(FontCache.FontKey key)
	{
		FontCache.CachedFont cached;
		if (this.fonts.TryGetValue(key, out cached))
		{
			return cached;
		}
		// On a cache miss, the primary font and all three variants are resolved at once at the
		// key's effective size.
		Font font = this.GetFont(key.FamilyName, key.FamilyFallbacks, key.GetEffectiveSize(), key.Style);
		// The bold, italic and bold-italic families are resolved with the key's base style. They
		// are part of the cache key, like the primary family.
		IFontMetrics metrics = new FontMetrics2(font, this.GetFont(key.BoldFamily, key.BoldFallbacks, key.GetEffectiveSize(), key.Style), this.GetFont(key.ItalicFamily, key.ItalicFallbacks, key.GetEffectiveSize(), key.Style), this.GetFont(key.BoldItalicFamily, key.BoldItalicFallbacks, key.GetEffectiveSize(), key.Style));
		cached = new FontCache.CachedFont(font, metrics);
		// Fonts are cached per size, style, the four families and their fallback lists (by
		// reference), so keys that differ in any of them get separate entries.
		this.fonts.Add(key, cached);
		return cached;
	}

	public Font GetFontForKey(FontCache.FontKey key)
	{
		return this.GetCachedFont(key).Font;
	}

	public IFontMetrics GetMetrics(FontCache.FontKey key)
	{
		return this.GetCachedFont(key).Metrics;
	}

	public void Dispose()
	{
		foreach (FontCache.CachedFont cached in this.fonts.Values)
		{
			cached.Font.hfh().Dispose();
		}
	}

	public PrivateFontManager FontProvider;

	private Dictionary<FontCache.FontKey, FontCache.CachedFont> fonts = new Dictionary<FontCache.FontKey, FontCache.CachedFont>(new FontCache.FontKeyComparer());

	private sealed class CachedFont
	{
		public CachedFont(Font font, IFontMetrics metrics)
		{
			this.Font = font;
			this.Metrics = metrics;
		}

		public readonly Font Font;

		public readonly IFontMetrics Metrics;

		public bool Loaded;
	}

	private sealed class FontKeyComparer : IEqualityComparer<FontCache.FontKey>
	{
		public bool Equals(FontCache.FontKey a, FontCache.FontKey b)
		{
			// Size, style, all four families and their fallback lists (by reference) are compared,
			// so keys that differ in any of them get separate entries.
			return a.GetEffectiveSize() == b.GetEffectiveSize() && a.Style == b.Style && a.FamilyName == b.FamilyName
				&& a.BoldFamily == b.BoldFamily && a.ItalicFamily == b.ItalicFamily && a.BoldItalicFamily == b.BoldItalicFamily
				&& a.FamilyFallbacks == b.FamilyFallbacks && a.BoldFallbacks == b.BoldFallbacks
				&& a.ItalicFallbacks == b.ItalicFallbacks && a.BoldItalicFallbacks == b.BoldItalicFallbacks;
		}

		public int GetHashCode(FontCache.FontKey a)
		{
			int num = unchecked(17 * 23);
			float size = a.GetEffectiveSize();
			// The hash combines size, family name and style in the standard 17/23 pattern. These
			// are a subset of the fields that FontKeyComparer.Equals compares, so equal keys hash
			// alike.
			int num2 = (num + size.GetHashCode()) * 23;
			// FamilyName must be non-null, or hashing throws NullReferenceException when the key
			// is stored or looked up.
			int num3 = (num2 + a.FamilyName.GetHashCode()) * 23;
			FontStyle style = a.Style;
			return num3 + style.GetHashCode();
		}
	}

	public struct FontKey
	{
		public FontKey(string familyName, string boldFamily, string italicFamily, string boldItalicFamily, List<string> familyFallbacks, List<string> boldFallbacks, List<string> italicFallbacks, List<string> boldItalicFallbacks, float baseSize, float scale, FontStyle style)
		{
			this.FamilyName = familyName;
			this.BoldFamily = boldFamily;
			this.ItalicFamily = italicFamily;
			this.BoldItalicFamily = boldItalicFamily;
			this.FamilyFallbacks = familyFallbacks;
			this.BoldFallbacks = boldFallbacks;
			this.ItalicFallbacks = italicFallbacks;
			this.BoldItalicFallbacks = boldItalicFallbacks;
			this.BaseSize = baseSize;
			this.Scale = scale;
			this.Style = style;
		}

		/// <summary>
		/// BaseSize 12 with Scale 1.5 and BaseSize 18 with Scale 1 both give 18, so the two keys
		/// share a cache entry if their other fields match.
		/// </summary>
		public float GetEffectiveSize()
		{
			return this.BaseSize * this.Scale;
		}

		public readonly string FamilyName;

		public readonly string BoldFamily;

		public readonly string ItalicFamily;

		public readonly string BoldItalicFamily;

		public readonly List<string> FamilyFallbacks;

		public readonly List<string> BoldFallbacks;

		public readonly List<string> ItalicFallbacks;

		public readonly List<string> BoldItalicFallbacks;

		public readonly float BaseSize;

		public float Scale;

		public readonly FontStyle Style;
	}
}
