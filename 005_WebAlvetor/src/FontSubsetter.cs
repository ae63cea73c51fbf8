/*
 * Wraps one font as a WPF Typeface and GlyphTypeface and records every glyph and character looked
 * up through GetGlyphIndex. From that record it produces a subset font program and text blocks
 * that describe it. Callers map characters first, then call ComputeSubset, GetWidthRanges and the
 * Build methods, which read only what has been recorded so far. A font with no glyph typeface
 * borrows one from an installed system face, and per-character fallback subsetters can be attached
 * with SetFallback.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Windows;
using System.Windows.Media;
using WebAlvetor.WordGlue4.Rendering;
using FontFamily = System.Windows.Media.FontFamily;

#nullable disable
internal sealed class FontSubsetter
{
    private Typeface typeface;
    private GlyphTypeface glyphTypeface;
    /// <summary>
    /// Glyph ids and characters recorded by GetGlyphIndex; they decide what ComputeSubset,
    /// GetWidthRanges and BuildCharMap emit.
    /// </summary>
    private HashSet<ushort> usedGlyphs;
    private HashSet<char> usedChars;
    /// <summary>
    /// Created on the first SetFallback call, so it stays null for a subsetter that never gets a
    /// fallback.
    /// </summary>
    private Dictionary<char, FontSubsetter> fallbacks;
    private int index;
    private Font font;

    /// <summary>
    /// Used only by FindSystemFallback, which fills in the typeface and font itself; the index
    /// stays 0.
    /// </summary>
    private FontSubsetter()
    {
        this.SetIndex(0);
        this.SetFont((Font) null);
        this.typeface = (Typeface) null;
        this.glyphTypeface = (GlyphTypeface) null;
        this.usedGlyphs = new HashSet<ushort>();
        this.usedChars = new HashSet<char>();
    }

    public FontSubsetter(int index, Font font)
    {
        this.SetIndex(index);
        this.SetFont(font);
        FontFamily fontFamily = new FontFamily(this.GetFont().Name);
        System.Windows.FontStyle style = this.GetFont().Italic ? FontStyles.Italic : FontStyles.Normal;
        System.Windows.FontWeight weight = this.GetFont().Bold ? FontWeights.Bold : FontWeights.Normal;
        this.typeface = new Typeface(fontFamily, style, weight, FontStretches.Normal);
        // Reports through Assert.LogWithLocation whether WPF would have to simulate bold or
        // oblique, meaning the family lacks a real face for this style and weight.
        Assert.LogWithLocation(!this.typeface.IsBoldSimulated && !this.typeface.IsObliqueSimulated, (string) null, 48, StringTable.cin( 301732058));
        // A family with no glyph typeface (one that is not installed) takes a system face that has
        // a space glyph, in this style where there is one.
        if (!this.typeface.TryGetGlyphTypeface(out this.glyphTypeface))
            this.CopyFrom(this.FindSystemFallback(' '));
        this.usedGlyphs = new HashSet<ushort>();
        this.usedChars = new HashSet<char>();
    }

    public int GetIndex() => this.index;

    private void SetIndex(int value) => this.index = value;

    public Font GetFont() => this.font;

    private void SetFont(Font value) => this.font = value;

    public string GetFontKey()
    {
        // Joins the font name and style with a string-table separator, then escapes the result
        // byte by byte over its UTF-8 encoding.
        string str = this.GetFont().Name + StringTable.cin( 301808932) + this.GetFont().Style.ToString();
        StringBuilder stringBuilder = new StringBuilder(str.Length);
        foreach (byte num in Encoding.UTF8.GetBytes(str))
        {
            // Bytes 33..126 are copied, except 35 ('#'). Every other byte is replaced by a prefix
            // plus the byte in a string-table format; this includes space and each byte of a
            // non-ASCII character. For "A B", only the space is escaped.
            if (num >= (byte) 33 && num <= (byte) 126 && num != (byte) 35)
                stringBuilder.Append((char) num);
            else
                stringBuilder.Append(StringTable.cin( 301782193) + num.ToString(StringTable.cin( 301731980)));
        }
        return stringBuilder.ToString();
    }

    public FontSubsetter GetFallback(char c)
    {
        FontSubsetter fallback = (FontSubsetter) null;
        // Returns null when no fallback is recorded for c, or when no fallback has been set at
        // all.
        if (this.fallbacks != null)
            this.fallbacks.TryGetValue(c, out fallback);
        return fallback;
    }

    public void SetFallback(FontSubsetter fallback, char c)
    {
        if (this.fallbacks == null)
            this.fallbacks = new Dictionary<char, FontSubsetter>();
        // A later call for the same character replaces the earlier fallback.
        this.fallbacks[c] = fallback;
    }

    public FontSubsetter FindSystemFallback(char c)
    {
        FontSubsetter fallback = new FontSubsetter();
        CultureInfo cultureInfo = new CultureInfo(StringTable.cin( 301731975));
        string familyName = (string) null;
        // A face qualifies if it has a glyph typeface, has Installable, PreviewAndPrint or
        // Editable embedding rights, maps c to a glyph, and has a non-blank family name in the
        // string-table culture.
        foreach (Typeface candidate in Fonts.SystemTypefaces)
        {
            GlyphTypeface candidateGlyphs;
            candidate.TryGetGlyphTypeface(out candidateGlyphs);
            if (candidateGlyphs != null && (candidateGlyphs.EmbeddingRights == FontEmbeddingRight.Installable || candidateGlyphs.EmbeddingRights == FontEmbeddingRight.PreviewAndPrint || candidateGlyphs.EmbeddingRights == FontEmbeddingRight.Editable) && candidateGlyphs.CharacterToGlyphMap.ContainsKey((int) c))
            {
                string candidateName = candidateGlyphs.FamilyNames[cultureInfo];
                if (!string.IsNullOrWhiteSpace(candidateName))
                {
                    // Each qualifying face overwrites the previous pick, so without a match the
                    // last qualifying face wins; a face with this typeface's style and weight
                    // stops the scan.
                    familyName = candidateName;
                    fallback.typeface = candidate;
                    fallback.glyphTypeface = candidateGlyphs;
                    if (candidate.Style == this.typeface.Style && candidate.Weight == this.typeface.Weight)
                        break;
                }
            }
        }
        // Returns null when no face qualifies.
        if (fallback.typeface == null)
            return (FontSubsetter) null;
        // The fallback's Font keeps this font's size and style but takes the family name that was
        // found.
        fallback.SetFont(new Font(familyName, this.GetFont().Size, this.GetFont().Style));
        return fallback;
    }

    /// <summary>
    /// Copies only the typeface objects; index, font and recorded glyphs are left as they are.
    /// </summary>
    public void CopyFrom(FontSubsetter other)
    {
        this.typeface = other.typeface;
        this.glyphTypeface = other.glyphTypeface;
    }

    public ushort GetGlyphIndex(char c)
    {
        IDictionary<int, ushort> characterToGlyphMap = this.glyphTypeface.CharacterToGlyphMap;
        ushort num;
        // A character with no glyph maps to glyph 0, which is still recorded, so the subset keeps
        // that glyph.
        if (!characterToGlyphMap.TryGetValue((int) c, out num))
            num = (ushort) 0;
        this.usedGlyphs.Add(num);
        this.usedChars.Add(c);
        return num;
    }

    /// <summary>
    /// The subset covers only glyphs recorded so far; characters mapped after this call are not in
    /// it.
    /// </summary>
    public byte[] ComputeSubset() => this.glyphTypeface.ComputeSubset((ICollection<ushort>) this.usedGlyphs);

    public List<Tuple<int, List<int>>> GetWidthRanges()
    {
        IDictionary<ushort, double> advanceWidths = this.glyphTypeface.AdvanceWidths;
        List<ushort> ushortList = new List<ushort>((IEnumerable<ushort>) this.usedGlyphs);
        ushortList.Sort();
        List<Tuple<int, List<int>>> ranges = new List<Tuple<int, List<int>>>();
        List<int> widths = new List<int>();
        // Starting at int.MinValue means the first glyph never continues a run and always opens a
        // range.
        int firstGlyph = int.MinValue;
        for (int index = 0; index < ushortList.Count; ++index)
        {
            ushort glyph = ushortList[index];
            double advance = 0.0;
            if (advanceWidths.TryGetValue(glyph, out advance))
            {
                // Advance widths are scaled by 1000 and rounded, so 0.5556 becomes 556.
                int width = (int) Math.Round(advance * 1000.0);
                // A range continues only while glyph ids are consecutive. Glyphs 3, 4, 5 and 9
                // with widths 500, 500, 600 and 250 give (3, [500, 500, 600]) and (9, [250]). A
                // glyph with no advance width is left out and breaks the run.
                if ((int) glyph != firstGlyph + widths.Count)
                {
                    if (widths.Count > 0)
                    {
                        ranges.Add(new Tuple<int, List<int>>(firstGlyph, widths));
                        widths = new List<int>();
                    }
                    firstGlyph = (int) glyph;
                }
                widths.Add(width);
            }
        }
        if (widths.Count > 0)
            ranges.Add(new Tuple<int, List<int>>(firstGlyph, widths));
        return ranges;
    }

    public StringBuilder BuildCharMap()
    {
        List<char> charList = new List<char>((IEnumerable<char>) this.usedChars);
        // Characters are ordered by their UTF-16 code unit, so the map lists them in ascending
        // order.
        charList.Sort((Comparison<char>) ((x, y) => ((int) x).CompareTo((int) y)));
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.AppendLine(StringTable.cin( 301731963));
        stringBuilder.AppendLine(StringTable.cin( 301731916));
        stringBuilder.AppendLine(StringTable.cin( 301731896));
        stringBuilder.AppendLine(StringTable.cin( 301731880));
        stringBuilder.AppendLine(StringTable.cin( 301731863));
        stringBuilder.AppendLine(StringTable.cin( 301732345));
        stringBuilder.AppendLine(StringTable.cin( 301732327));
        stringBuilder.AppendLine(StringTable.cin( 301732307));
        stringBuilder.AppendLine(StringTable.cin( 301732294));
        stringBuilder.AppendLine(StringTable.cin( 301732254));
        stringBuilder.AppendLine(StringTable.cin( 301732228));
        stringBuilder.AppendLine(StringTable.cin( 301732200));
        stringBuilder.AppendLine(StringTable.cin( 301732180));
        stringBuilder.AppendLine(string.Format(StringTable.cin( 301732156), (object) charList.Count));
        // charList is a copy, so GetGlyphIndex adding to usedChars here doesn't change the
        // collection being iterated. Each line pairs the glyph id with the character code, both in
        // the same string-table format.
        foreach (char c in charList)
            stringBuilder.AppendLine(StringTable.cin( 301786527) + ((int) this.GetGlyphIndex(c)).ToString(StringTable.cin( 301759806)) + StringTable.cin( 301732138) + ((int) c).ToString(StringTable.cin( 301759806)) + StringTable.cin( 301732124));
        stringBuilder.AppendLine(StringTable.cin( 301732119));
        stringBuilder.AppendLine(StringTable.cin( 301732103));
        stringBuilder.AppendLine(StringTable.cin( 301733621));
        stringBuilder.AppendLine(StringTable.cin( 301795525));
        stringBuilder.AppendLine(StringTable.cin( 301795525));
        return stringBuilder;
    }

    /// <summary>
    /// Fills the font key, widthsId and descriptorId into fixed string-table lines.
    /// </summary>
    public StringBuilder BuildCidHeader(int descriptorId, int widthsId)
    {
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.AppendLine(StringTable.cin( 301733569));
        stringBuilder.AppendLine(StringTable.cin( 301733555));
        stringBuilder.AppendLine(StringTable.cin( 301733529) + this.GetFontKey());
        stringBuilder.AppendLine(StringTable.cin( 301733504));
        stringBuilder.AppendLine(string.Format(StringTable.cin( 301733476), (object) widthsId));
        stringBuilder.AppendLine(string.Format(StringTable.cin( 301733455), (object) descriptorId));
        return stringBuilder;
    }

    public StringBuilder BuildWidthsTable(int descriptorId)
    {
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.AppendLine(StringTable.cin( 301733569));
        stringBuilder.AppendLine(StringTable.cin( 301733422));
        stringBuilder.AppendLine(StringTable.cin( 301733529) + this.GetFontKey());
        stringBuilder.AppendLine(StringTable.cin( 301733389));
        stringBuilder.AppendLine(string.Format(StringTable.cin( 301733821), (object) descriptorId));
        stringBuilder.AppendLine(StringTable.cin( 301733795));
        stringBuilder.AppendLine(StringTable.cin( 301733776));
        foreach (Tuple<int, List<int>> tuple in this.GetWidthRanges())
        {
            // A range with a single width counts as uniform.
            bool uniform = true;
            for (int index = 1; index < tuple.Item2.Count; ++index)
            {
                if (tuple.Item2[0] != tuple.Item2[index])
                {
                    uniform = false;
                    break;
                }
            }
            // A uniform range is written as first id, last id and the shared width, so (9, [250])
            // gives 9, 9, 250. Any other range lists its first id and then every width.
            if (uniform)
            {
                stringBuilder.AppendLine(string.Format(StringTable.cin( 301733765), (object) tuple.Item1, (object) (tuple.Item1 + tuple.Item2.Count - 1), (object) tuple.Item2[0]));
            }
            else
            {
                stringBuilder.AppendLine(string.Format(StringTable.cin( 301733751), (object) tuple.Item1));
                for (int index = 0; index < tuple.Item2.Count; ++index)
                {
                    // Breaks the width list onto a new line after every ten values.
                    if (index != 0 && index % 10 == 0)
                        stringBuilder.AppendLine();
                    stringBuilder.Append(string.Format(StringTable.cin( 301733739), (object) tuple.Item2[index]));
                }
                stringBuilder.AppendLine(StringTable.cin( 301762667));
            }
        }
        stringBuilder.AppendLine(StringTable.cin( 301762667));
        return stringBuilder;
    }

    /// <summary>
    /// Fills the font key and fontFileId into fixed string-table lines.
    /// </summary>
    public StringBuilder BuildDescriptor(int fontFileId)
    {
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.AppendLine(StringTable.cin( 301733724));
        stringBuilder.AppendLine(StringTable.cin( 301733696) + this.GetFontKey());
        stringBuilder.AppendLine(StringTable.cin( 301733675));
        stringBuilder.AppendLine(StringTable.cin( 301733659));
        stringBuilder.AppendLine(StringTable.cin( 301733105));
        stringBuilder.AppendLine(StringTable.cin( 301733087));
        stringBuilder.AppendLine(StringTable.cin( 301733067));
        stringBuilder.AppendLine(StringTable.cin( 301733047));
        stringBuilder.AppendLine(string.Format(StringTable.cin( 301733026), (object) fontFileId));
        return stringBuilder;
    }
}
