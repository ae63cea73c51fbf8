/*
 * Builds and caches fonts and their metrics for a key made of up to four font families with
 * fallback lists, a size and a style. GetFontForKey and GetTextMetricsForKey both go through
 * GetFontEntry, which returns the stored entry or, on first use, resolves every family through
 * GetFont and stores the result, so a key's font and metrics are built once. GetFont walks the
 * requested name and then its fallbacks, trying system fonts and then FallbackFonts, and ends on a
 * fixed resource-named font when no candidate is accepted. Dispose releases the drawing font of
 * each cached entry's font.
 */
using System;
using System.Collections.Generic;

using WebAlvetor.WordGlue4.Rendering;

internal sealed class FontCache2 : IDisposable {
    public PrivateFontManager FallbackFonts;

    private Dictionary<FontKey, CacheEntry> m_fonts = new Dictionary<FontKey, CacheEntry>(new KeyComparer());

    public Font GetFont(string name, float size, FontStyle style) {
        return GetFont(name, null, size, style);
    }

    /// <summary>
    /// Candidates are tried in order, name first (i = -1) and then each entry of names; a candidate
    /// is kept only if it passes the acceptance test below, otherwise the next one is tried.
    /// </summary>
    private Font GetFont(string name, List<string> names, float size, FontStyle style) {
        // If the first name is the special name used to indicate that it was not properly
        // specfied in the source, use the default font first.
        if (name == ResourceStrings.GetString(-1833385624)) {
            if (names == null)
                names = new List<string>();

            // The default font name goes in at index 0, so it is tried right after the special
            // name; when a list is passed in, this inserts into that same list.
            names.Insert(0, ResourceStrings.GetString(-1833385706));
        }

        Font myFont = null;
        int namesCount = names != null ? names.Count : 0;
        for (int i = -1; i < namesCount; i++) {
            string fontName = i < 0 ? name : names[i];

            // Sizes near zero are raised to 0.1, e.g. a key with scale 0 gives size 0, which
            // becomes 0.1.
            if (size < 0.000001f)
                size = 0.1f;

            if (myFont == null)
                myFont = GetFontByStyle(fontName, size, style);

            // When no exact style match was found, the bold and then the italic variant of the
            // same family are tried.
            if (myFont == null) {
                myFont = GetFontByStyle(fontName, size, style | FontStyle.Bold);
            }

            if (myFont == null) {
                myFont = GetFontByStyle(fontName, size, style | FontStyle.Italic);
            }

            if (myFont == null) {
                myFont = new Font(fontName, size, style);
            }

            // A font is accepted if hfn() returns non-null or if its family name and the requested
            // name start with one another, ignoring case, e.g. requesting "Name" accepts a family
            // named "Name Light".
            if ((myFont != null && myFont.hfn() != null) ||
                    (myFont != null && fontName.StartsWith(myFont.FontFamily.Name, StringComparison.OrdinalIgnoreCase)) ||
                    (myFont != null && myFont.FontFamily.Name.StartsWith(fontName, StringComparison.OrdinalIgnoreCase)))
                break;

            // Clearing the rejected font makes the next candidate start from scratch.
            myFont = null;
        }

        // Reached only when no candidate was accepted; a fixed font named by a resource string is
        // used.
        if (myFont == null) {
            myFont = new Font(ResourceStrings.GetString(-1833399573), size, style);
        }

        if (myFont == null) {
            myFont = new Font(ResourceStrings.GetString(-1833370048), size, style);
        }

        if (myFont != null) {
            // The requested name is recorded on the font even when a fallback family was picked.
            myFont.UnmodifiedFontName(name);
        }

        return myFont;
    }

    /// <summary>
    /// Returns the system font when its family name equals name exactly; otherwise a font from
    /// FallbackFonts, if it yields one, replaces it. Construction errors are swallowed, so the
    /// result can be null or a system font of another family.
    /// </summary>
    private Font GetFontByStyle(string name, float size, FontStyle style) {
        Font retVal = null;
        try {
            retVal = new Font(name, size, style);
            if (retVal.FontFamily.Name == name) {
                return retVal;
            }
        }
        catch {
        }
        try {
            Font type;
            type = FallbackFonts != null ? FallbackFonts.CreateFont(name, size, style) : null;

            if (type != null) {
                retVal = type;
            }
        }
        catch {
        }
        return retVal;
    }

    /// <summary>
    /// Looks the key up through KeyComparer; on a miss, the primary font and metrics built from all
    /// four families at the key's effective size are stored, so later calls with an equal key get
    /// the same objects.
    /// </summary>
    private CacheEntry GetFontEntry(FontKey key) {
        CacheEntry entry;

        if (m_fonts.TryGetValue(key, out entry)) {
            return entry;
        }

        Font font = GetFont(key.PrimaryFamily, key.PrimaryFallbacks, key.GetEffectiveSize(), key.style);
        IFontMetrics metrics = new FontMetrics2(font, GetFont(key.SecondaryFamily, key.SecondaryFallbacks, key.GetEffectiveSize(), key.style), GetFont(key.TertiaryFamily, key.TertiaryFallbacks, key.GetEffectiveSize(), key.style), GetFont(key.QuaternaryFamily, key.QuaternaryFallbacks, key.GetEffectiveSize(), key.style));

        entry = new CacheEntry(font, metrics);

        m_fonts.Add(key, entry);

        return entry;
    }

    public Font GetFontForKey(FontKey key) {
        return GetFontEntry(key).Font;
    }

    public IFontMetrics GetTextMetricsForKey(FontKey key) {
        return GetFontEntry(key).Metrics;
    }

    /// <summary>
    /// Only each entry's primary font is disposed here.
    /// </summary>
    public void Dispose() {
        foreach (CacheEntry fontEntry in m_fonts.Values) {
            fontEntry.Font.ToDrawingFont().Dispose();
        }
    }

    private sealed class KeyComparer : IEqualityComparer<FontKey> {
        public bool Equals(FontKey x, FontKey y) {
            // Size, style, all four families and their fallback lists (by reference) are compared,
            // so keys that differ in any of them get separate entries.
            return (x.GetEffectiveSize() == y.GetEffectiveSize()) && (x.style == y.style) && (x.PrimaryFamily == y.PrimaryFamily)
                && (x.SecondaryFamily == y.SecondaryFamily) && (x.TertiaryFamily == y.TertiaryFamily) && (x.QuaternaryFamily == y.QuaternaryFamily)
                && x.PrimaryFallbacks == y.PrimaryFallbacks && x.SecondaryFallbacks == y.SecondaryFallbacks
                && x.TertiaryFallbacks == y.TertiaryFallbacks && x.QuaternaryFallbacks == y.QuaternaryFallbacks;
        }
        /// <summary>
        /// Hashes only size, primary family and style, a subset of what Equals compares, so equal
        /// keys still hash alike; PrimaryFamily must not be null here.
        /// </summary>
        public int GetHashCode(FontKey value) {
            return (((17 * 23) + value.GetEffectiveSize().GetHashCode()) * 23 + value.PrimaryFamily.GetHashCode()) * 23 + value.style.GetHashCode();
        }
    }

    private sealed class CacheEntry {
        public readonly Font Font;
        public readonly IFontMetrics Metrics;
        public bool IsLoaded;

        public CacheEntry(Font font, IFontMetrics metrics) {
            Font = font;
            Metrics = metrics;
        }
    }

    /// <summary>
    /// Equality uses GetEffectiveSize rather than baseSize and scale apart, so base 12 with scale
    /// 1.5 and base 18 with scale 1 both give 18 and share a cache entry when the other fields
    /// match; fallback lists match only by reference.
    /// </summary>
    public struct FontKey {
        public readonly string PrimaryFamily;
        public readonly string SecondaryFamily;
        public readonly string TertiaryFamily;
        public readonly string QuaternaryFamily;
        public readonly List<string> PrimaryFallbacks;
        public readonly List<string> SecondaryFallbacks;
        public readonly List<string> TertiaryFallbacks;
        public readonly List<string> QuaternaryFallbacks;
        public readonly float baseSize;
        public float scale;
        public readonly FontStyle style;

        public FontKey(string name1, string name2, string name3, string name4, List<string> names, List<string> names2, List<string> names3, List<string> names4, float size1, float size, FontStyle style) {
            PrimaryFamily = name1;
            SecondaryFamily = name2;
            TertiaryFamily = name3;
            QuaternaryFamily = name4;
            PrimaryFallbacks = names;
            SecondaryFallbacks = names2;
            TertiaryFallbacks = names3;
            QuaternaryFallbacks = names4;
            baseSize = size1;
            scale = size;
            this.style = style;
        }

        public float GetEffectiveSize() {
            return baseSize * scale;
        }
    }
}
