#if WG_DUPLICATE // FontSubsetter: a copy of another part's class; the built copy stands elsewhere
internal sealed class FontSubsetter {
    // The .NET typeface (font family + style + weight + stretch)
    private System.Windows.Media.Typeface m_type;

    // The underlying GlyphTypeface with outline info
    private System.Windows.Media.GlyphTypeface m_glyph;

    // Characters/glyph indices used in the document (to subset the font later)
    private System.Collections.Generic.HashSet<ushort> m_usedGlyphs;
    private System.Collections.Generic.HashSet<char> m_usedChars;

    // Fallback font used to draw a given character
    private System.Collections.Generic.Dictionary<char, FontSubsetter> m_fallbacks;

    // Object index of the font
    private int m_index;

    // The high-level Font object from the glue
    private WebAlvetor.WordGlue4.Rendering.Font m_font;

    /// <summary>
    /// Internal use only - empty instance to be filled in by a fallback search.
    /// </summary>
    private FontSubsetter() {
        SetFontIndex(0);
        SetFont(null);

        m_type = null;
        m_glyph = null;
        m_usedGlyphs = new System.Collections.Generic.HashSet<ushort>();
        m_usedChars = new System.Collections.Generic.HashSet<char>();
    }

    // Constructor with object index and font
    public FontSubsetter(
        int index,
        WebAlvetor.WordGlue4.Rendering.Font font
    ) {
        SetFontIndex(index);
        SetFont(font);

        // For .NET, we create a Typeface with the family name:
        System.Windows.Media.FontFamily fam = new System.Windows.Media.FontFamily(GetFont().Name);
        // Bold/italic come from the glue's Font object:
        System.Windows.FontStyle style = GetFont().Italic
            ? System.Windows.FontStyles.Italic
            : System.Windows.FontStyles.Normal;

        System.Windows.FontWeight weight = GetFont().Bold
            ? System.Windows.FontWeights.Bold
            : System.Windows.FontWeights.Normal;

        m_type = new System.Windows.Media.Typeface(fam, style, weight, System.Windows.FontStretches.Normal);

        // The requested bold and italic must come from real font faces, not from simulated
        // styling.
        Assertions.fie(!m_type.IsBoldSimulated && !m_type.IsObliqueSimulated, null, 48, ResourceStrings.GetString(-1833410784));

        // Get underlying glyph typeface (with outline).
        // If this is a system font by name, it should succeed; otherwise a system face that has a
        // space glyph stands in:
        if (!m_type.TryGetGlyphTypeface(out m_glyph))
            CopyTypefaceFrom(FindSystemFallback(' '));

        m_usedGlyphs = new System.Collections.Generic.HashSet<ushort>();
        m_usedChars = new System.Collections.Generic.HashSet<char>();
    }

    // Getter/Setter
    public int GetFontIndex() { return m_index; }
    private void SetFontIndex(int a) { m_index = a; }

    public WebAlvetor.WordGlue4.Rendering.Font GetFont() { return m_font; }
    private void SetFont(WebAlvetor.WordGlue4.Rendering.Font a) { m_font = a; }

    /// <summary>
    /// Produce a PDF name-safe encoding of the font name and style.
    /// </summary>
    public string GetEncodedFontName() {
        string typeFace = GetFont().Name + ResourceStrings.GetString(-1833340536) + GetFont().Style.ToString();
        System.Text.StringBuilder ret = new System.Text.StringBuilder(typeFace.Length);
        // Encoding to UTF-8 first means non-ASCII letters become several escaped bytes rather than
        // one char.
        foreach (byte b in System.Text.Encoding.UTF8.GetBytes(typeFace)) {
            // If printable ASCII except '#', just append it;
            if (b >= 33 && b <= 126 && b != 35) { // '#'
                ret.Append((char)b);
            } else {
                // otherwise hex encode
                ret.Append(ResourceStrings.GetString(-1833396195) + b.ToString(ResourceStrings.GetString(-1833382966)));
            }
        }
        return ret.ToString();
    }

    public FontSubsetter GetFallback(char a) {
        FontSubsetter ret = null;
        if (m_fallbacks != null) {
            // TryGetValue leaves ret null when the char has no fallback.
            m_fallbacks.TryGetValue(a, out ret);
        }
        return ret;
    }

    public void SetFallback(FontSubsetter fallback, char a) {
        if (m_fallbacks == null) {
            m_fallbacks = new System.Collections.Generic.Dictionary<char, FontSubsetter>();
        }
        m_fallbacks[a] = fallback;
    }

    public FontSubsetter FindSystemFallback(char a) {
        // The empty instance keeps m_type null until a match is found. That lets the null check
        // after the loop tell whether anything matched.
        FontSubsetter ret = new FontSubsetter();

        // Iterate over System typefaces to find one that has glyph for char a
        System.Globalization.CultureInfo us = new System.Globalization.CultureInfo(ResourceStrings.GetString(-1833410582));
        string familyName = null;

        foreach (System.Windows.Media.Typeface ft in System.Windows.Media.Fonts.SystemTypefaces) {
            // Attempt glyph typeface
            System.Windows.Media.GlyphTypeface gt = null;
            ft.TryGetGlyphTypeface(out gt);
            if (gt is null) {
                continue;
            }

            // Check embedding right
            if (gt.EmbeddingRights != System.Windows.Media.FontEmbeddingRight.Installable
                && gt.EmbeddingRights != System.Windows.Media.FontEmbeddingRight.PreviewAndPrint
                && gt.EmbeddingRights != System.Windows.Media.FontEmbeddingRight.Editable) {
                continue;
            }

            // Check if it has the needed char
            if (!gt.CharacterToGlyphMap.ContainsKey((int)a)) {
                continue;
            }

            // Found a fallback
            string candidateName = gt.FamilyNames[us];
            // Faces with no usable family name in this culture are skipped, because the name is
            // needed to build the Font below.
            if (string.IsNullOrWhiteSpace(candidateName)) {
                continue;
            }

            // Each match overwrites the previous one. Without an exact style and weight match, the
            // last acceptable typeface listed wins.
            familyName = candidateName;
            ret.m_type = ft;
            ret.m_glyph = gt;

            // If exact same bold/italic, we’re done
            if (ft.Style == m_type.Style && ft.Weight == m_type.Weight) {
                break;
            }
        }

        if (ret.m_type is null) {
            return null; // not found
        }

        // The fallback keeps this font's size and style, but uses the family name of the typeface
        // that was found.
        ret.SetFont(new WebAlvetor.WordGlue4.Rendering.Font(familyName, GetFont().Size, GetFont().Style));
        return ret;
    }

    public void CopyTypefaceFrom(FontSubsetter fb) {
        // Switch to fallback typeface & glyph
        this.m_type = fb.m_type;
        this.m_glyph = fb.m_glyph;
    }

    /// <summary>
    /// Returns the glyph index for a char, storing it for subsetting.
    /// </summary>
    public ushort MapGlyph(char a) {
        // Map char to glyph index using .NET typeface's GlyphTypeface
        System.Collections.Generic.IDictionary<int, ushort> c = this.m_glyph.CharacterToGlyphMap;
        ushort mgid = 0;
        // A char with no glyph maps to glyph 0, which is still recorded as used so it is kept in
        // the subset.
        if (!c.TryGetValue((int)a, out mgid)) {
            mgid = 0;
        }
        // Every glyph that is returned is recorded, so ComputeSubset and the width runs include
        // every glyph that was handed out.
        m_usedGlyphs.Add(mgid);
        m_usedChars.Add(a);
        return mgid;
    }

    /// <summary>
    /// Produce subset font data for embedding.
    /// Uses System.Windows.Media.GlyphTypeface.ComputeSubset(...).
    /// </summary>
    public byte[] ComputeSubset() {
        // Only glyphs already passed through MapGlyph are kept. Glyphs mapped after this call are
        // not in the returned data.
        return m_glyph.ComputeSubset(m_usedGlyphs);
    }

    /// <summary>
    /// Generate the width entries for the glyphs used, grouping runs of contiguous glyph indices.
    /// </summary>
    public System.Collections.Generic.List<System.Tuple<int, System.Collections.Generic.List<int>>> GetAdvanceWidthRuns() {
        // Get advance widths from .NET
        System.Collections.Generic.IDictionary<ushort, double> widths = m_glyph.AdvanceWidths;
        System.Collections.Generic.List<ushort> keys = new System.Collections.Generic.List<ushort>(m_usedGlyphs);
        keys.Sort();

        System.Collections.Generic.List<System.Tuple<int, System.Collections.Generic.List<int>>> ret
            = new System.Collections.Generic.List<System.Tuple<int, System.Collections.Generic.List<int>>>();

        System.Collections.Generic.List<int> run = new System.Collections.Generic.List<int>();
        // int.MinValue makes sure the first key can never continue the empty starting run.
        int runStart = int.MinValue;

        for (int i = 0; i < keys.Count; i++) {
            ushort key = keys[i];
            double w = 0;
            // Glyphs with no advance width are skipped. A skipped index breaks the run, because
            // the next key no longer equals runStart plus run.Count.
            if (widths.TryGetValue(key, out w)) {
                // Width in em *1000
                int wPdf = (int)System.Math.Round(w * 1000.0);

                // If new key != current run + len => new run
                if (key != runStart + run.Count) {
                    if (run.Count > 0) {
                        ret.Add(new System.Tuple<int, System.Collections.Generic.List<int>>(runStart, run));
                        run = new System.Collections.Generic.List<int>();
                    }
                    runStart = key;
                }
                run.Add(wPdf);
            }
        }
        if (run.Count > 0) {
            ret.Add(new System.Tuple<int, System.Collections.Generic.List<int>>(runStart, run));
        }
        return ret;
    }

    /// <summary>
    /// Generate the CMap text, mapping each used glyph index => char.
    /// </summary>
    public System.Text.StringBuilder BuildCharMap() {
        System.Collections.Generic.List<char> chars = new System.Collections.Generic.List<char>(m_usedChars);
        // Sorting makes the map entries come out in a fixed order, whatever order the HashSet
        // holds.
        chars.Sort((char a, char b) => a.CompareTo(b));

        System.Text.StringBuilder map = new System.Text.StringBuilder();
        map.AppendLine(ResourceStrings.GetString(-1833410666));
        map.AppendLine(ResourceStrings.GetString(-1833410653));
        map.AppendLine(ResourceStrings.GetString(-1833411497));
        map.AppendLine(ResourceStrings.GetString(-1833411513));
        map.AppendLine(ResourceStrings.GetString(-1833411462));
        map.AppendLine(ResourceStrings.GetString(-1833411564));
        map.AppendLine(ResourceStrings.GetString(-1833411574));
        map.AppendLine(ResourceStrings.GetString(-1833411522));
        map.AppendLine(ResourceStrings.GetString(-1833411539));
        map.AppendLine(ResourceStrings.GetString(-1833411339));
        map.AppendLine(ResourceStrings.GetString(-1833411349));
        map.AppendLine(ResourceStrings.GetString(-1833411449));
        map.AppendLine(ResourceStrings.GetString(-1833411397));
        // The entry count written here must match the number of lines the loop below emits. That
        // is one per used char.
        map.AppendLine($"{chars.Count}{ResourceStrings.GetString(-1833411245)}");

        for (int i = 0; i < chars.Count; i++) {
            string unicode = ((int)chars[i]).ToString(ResourceStrings.GetString(-1833422677));
            // MapGlyph also adds the glyph to m_usedGlyphs. Call this before ComputeSubset and
            // GetAdvanceWidthRuns so those see the same glyph set.
            string mgid = ((int)MapGlyph(chars[i])).ToString(ResourceStrings.GetString(-1833422677));
            map.AppendLine($"{ResourceStrings.GetString(-1833391843)}{mgid}{ResourceStrings.GetString(-1833411260)}{unicode}{ResourceStrings.GetString(-1833411250)}");
        }

        map.AppendLine(ResourceStrings.GetString(-1833411207));
        map.AppendLine(ResourceStrings.GetString(-1833411223));
        map.AppendLine(ResourceStrings.GetString(-1833411305));
        map.AppendLine(ResourceStrings.GetString(-1833352087));
        map.AppendLine(ResourceStrings.GetString(-1833352087));
        return map;
    }

    /// <summary>
    /// Build the font header text with the encoded font name and the two given values.
    /// </summary>
    public System.Text.StringBuilder BuildFontHeader(int w2, int ascent) {
        System.Text.StringBuilder pdf = new System.Text.StringBuilder();

        pdf.AppendLine(ResourceStrings.GetString(-1833411285));
        pdf.AppendLine(ResourceStrings.GetString(-1833411107));
        pdf.AppendLine($"{ResourceStrings.GetString(-1833411085)}{GetEncodedFontName()}");
        pdf.AppendLine(ResourceStrings.GetString(-1833411094));
        pdf.AppendLine($"{ResourceStrings.GetString(-1833411194)}{ascent}{ResourceStrings.GetString(-1833411050)}");
        pdf.AppendLine($"{ResourceStrings.GetString(-1833411144)}{w2}{ResourceStrings.GetString(-1833412013)}");

        return pdf;
    }

    /// <summary>
    /// Builds the widths array from GetAdvanceWidthRuns() results
    /// </summary>
    public System.Text.StringBuilder BuildWidthsArray(int index) {
        System.Text.StringBuilder pdf = new System.Text.StringBuilder();
        pdf.AppendLine(ResourceStrings.GetString(-1833411285));
        pdf.AppendLine(ResourceStrings.GetString(-1833412001));
        pdf.AppendLine($"{ResourceStrings.GetString(-1833411085)}{GetEncodedFontName()}");
        pdf.AppendLine(ResourceStrings.GetString(-1833411974));
        pdf.AppendLine($"{ResourceStrings.GetString(-1833412054)}{index}{ResourceStrings.GetString(-1833411050)}");
        pdf.AppendLine(ResourceStrings.GetString(-1833411901));
        pdf.AppendLine(ResourceStrings.GetString(-1833411856));
        foreach (System.Tuple<int, System.Collections.Generic.List<int>> run in GetAdvanceWidthRuns()) {
            // Check if all same => ( start, end, width )
            bool allEqual = true;
            for (int i = 1; i < run.Item2.Count; i++) {
                if (run.Item2[0] != run.Item2[i]) {
                    allEqual = false;
                    break;
                }
            }
            // A run with only one width always counts as equal, so it is written in the start,
            // end, width form.
            if (allEqual) {
                pdf.AppendLine($"{run.Item1}{ResourceStrings.GetString(-1833394194)}{run.Item1 + run.Item2.Count - 1}{ResourceStrings.GetString(-1833394194)}{run.Item2[0]}");
            } else {
                pdf.AppendLine($"{run.Item1}{ResourceStrings.GetString(-1833411843)}");
                for (int j = 0; j < run.Item2.Count; j++) {
                    // Starts a new line after every ten widths to keep output lines short.
                    if (j != 0 && j % 10 == 0) {
                        pdf.AppendLine();
                    }
                    pdf.Append($"{run.Item2[j]}{ResourceStrings.GetString(-1833394194)}");
                }
                pdf.AppendLine(ResourceStrings.GetString(-1833384912));
            }
        }
        pdf.AppendLine(ResourceStrings.GetString(-1833384912));

        return pdf;
    }

    /// <summary>
    /// Provides the font descriptor text, referencing the font file stream index and name.
    /// </summary>
    public System.Text.StringBuilder BuildFontDescriptorText(int index) {
        System.Text.StringBuilder pdf = new System.Text.StringBuilder();
        pdf.AppendLine(ResourceStrings.GetString(-1833411868));
        pdf.AppendLine($"{ResourceStrings.GetString(-1833411968)}{GetEncodedFontName()}");
        pdf.AppendLine(ResourceStrings.GetString(-1833411909));
        pdf.AppendLine(ResourceStrings.GetString(-1833411925));
        pdf.AppendLine(ResourceStrings.GetString(-1833411727));
        pdf.AppendLine(ResourceStrings.GetString(-1833411737));
        pdf.AppendLine(ResourceStrings.GetString(-1833411813));
        pdf.AppendLine(ResourceStrings.GetString(-1833411825));
        pdf.AppendLine($"{ResourceStrings.GetString(-1833411806)}{index}{ResourceStrings.GetString(-1833411050)}");

        return pdf;
    }
}
#endif

/// <summary>
/// Line metrics: ascent, descent and leading.
/// </summary>
internal sealed class LineMetrics : PlaceholderShape {
    public double ascent;
    public double descent;
    public double leading;

    public LineMetrics() {
    }
}

/// <summary>
/// Reflection-based wrapper around an external layout element.
/// </summary>
internal sealed class ReflectedElement {
    private readonly object target;
    private readonly System.Type targetType;
    private readonly System.Reflection.PropertyInfo enumProperty;
    private readonly System.Reflection.PropertyInfo leftProperty;
    private readonly System.Reflection.PropertyInfo topProperty;
    private readonly System.Reflection.PropertyInfo widthProperty;
    private readonly System.Reflection.PropertyInfo heightProperty;
    private readonly System.Reflection.MethodInfo arrangeMethod;
    private readonly System.Reflection.PropertyInfo labelProperty;

    public ReflectedElement(object page) {
        try {
            target = page;
            targetType = target.GetType();
            // The wrapper accepts only one expected type, checked by its short name and a fragment
            // of its full name.
            if (targetType.Name != ResourceStrings.GetString(-1833421934) || !targetType.FullName.Contains(ResourceStrings.GetString(-1833420722))) {
                throw new System.ArgumentException(ResourceStrings.GetString(-1833421384));
            }
            // GetProperty returns null for members that are missing. The accessors below would
            // then throw only when they are called.
            enumProperty = targetType.GetProperty(ResourceStrings.GetString(-1833421922));
            leftProperty = targetType.GetProperty(ResourceStrings.GetString(-1833386024));
            topProperty = targetType.GetProperty(ResourceStrings.GetString(-1833386208));
            widthProperty = targetType.GetProperty(ResourceStrings.GetString(-1833386195));
            heightProperty = targetType.GetProperty(ResourceStrings.GetString(-1833386188));
            arrangeMethod = targetType.GetMethod(ResourceStrings.GetString(-1833421944), new System.Type[] { typeof(double), typeof(double), typeof(double), typeof(double) });
            labelProperty = targetType.GetProperty(ResourceStrings.GetString(-1833421898));
        } catch (System.Exception a) {
            throw new System.Exception(ResourceStrings.GetString(-1833421915), a);
        }
    }

    public System.Type GetTargetType() { return target.GetType(); }
    public void SetEnumValue(string a) { enumProperty.SetValue(target, System.Enum.Parse(enumProperty.PropertyType, a), null); }
    public string GetEnumValue() { return enumProperty.GetValue(target, null).ToString(); }
    public void SetLeft(double a) { leftProperty.SetValue(target, a, null); }
    public double GetLeft() { return (double)leftProperty.GetValue(target, null); }
    public void SetTop(double a) { topProperty.SetValue(target, a, null); }
    public double GetTop() { return (double)topProperty.GetValue(target, null); }
    public void SetWidth(double a) { widthProperty.SetValue(target, a, null); }
    public double GetWidth() { return (double)widthProperty.GetValue(target, null); }
    public void SetHeight(double a) { heightProperty.SetValue(target, a, null); }
    public double GetHeight() { return (double)heightProperty.GetValue(target, null); }
    public void SetLabel(string a) { labelProperty.SetValue(target, a, null); }
    public string GetLabel() { return (string)labelProperty.GetValue(target, null); }
    public void Arrange(double a, double b, double c, double e) { arrangeMethod.Invoke(target, new object[] { a, b, c, e }); }
}

internal sealed class DefaultLayoutItem : OptionsBase {
}

internal static class GeometryUtil {
    public static WebAlvetor.WordGlue4.Rect ShrinkTop(WebAlvetor.WordGlue4.Rect a, double b) {
        // Min with the height stops the top from moving past the bottom, so the height never goes
        // negative. A negative amount grows the rectangle without limit.
        a.Top += System.Math.Min(a.Height, b);
        return a;
    }
    public static WebAlvetor.WordGlue4.Rect GrowTop(WebAlvetor.WordGlue4.Rect a, double b) {
        return ShrinkTop(a, -b);
    }
    public static WebAlvetor.WordGlue4.Rect ShrinkLeft(WebAlvetor.WordGlue4.Rect a, double b) {
        // Min with the width works the same way for the left edge.
        a.Left += System.Math.Min(a.Width, b);
        return a;
    }
    public static WebAlvetor.WordGlue4.Rect GrowLeft(WebAlvetor.WordGlue4.Rect a, double b) {
        return ShrinkLeft(a, -b);
    }

    /// <summary>
    /// Standard 2D segment intersection test.
    /// </summary>
    public static System.Nullable<WebAlvetor.WordGlue4.Point> IntersectSegments(
        WebAlvetor.WordGlue4.Point a, WebAlvetor.WordGlue4.Point b,
        WebAlvetor.WordGlue4.Point c, WebAlvetor.WordGlue4.Point e) {
        // Each segment is written as a line B*x + A*y = C. For a=(0,0), b=(2,2), c=(0,2), e=(2,0)
        // the values are A=-2, B=2, C=0, then d=-2, f=-2, g=-4 and det=8. That gives x=1 and y=1.
        double aVal = a.X - b.X;
        double bVal = b.Y - a.Y;
        double cVal = bVal * a.X + aVal * a.Y;
        double d = c.X - e.X;
        double f = e.Y - c.Y;
        double g = f * c.X + d * c.Y;
        // A zero determinant means the lines are parallel or the same line. Overlapping collinear
        // segments therefore also return null.
        double det = bVal * d - f * aVal;
        if (det == 0) {
            return null;
        }
        double x = (d * cVal - aVal * g) / det;
        double maxLeft = System.Math.Max(System.Math.Min(a.X, b.X), System.Math.Min(c.X, e.X));
        double minRight = System.Math.Min(System.Math.Max(a.X, b.X), System.Math.Max(c.X, e.X));
        double maxTop = System.Math.Max(System.Math.Min(a.Y, b.Y), System.Math.Min(c.Y, e.Y));
        double minBottom = System.Math.Min(System.Math.Max(a.Y, b.Y), System.Math.Max(c.Y, e.Y));
        // The 1E-10 tolerance lets hits that land exactly on an edge or a segment end count
        // despite rounding in the division. Without it, crossings at rectangle corners could be
        // lost.
        if (x + 1E-10 < maxLeft) { return null; }
        if (x - 1E-10 > minRight) { return null; }
        double y = (bVal * g - f * cVal) / det;
        if (y + 1E-10 < maxTop) { return null; }
        if (y - 1E-10 > minBottom) { return null; }
        return new WebAlvetor.WordGlue4.Point(x, y);
    }

    /// <summary>
    /// Clip two points to fit inside a rect, if partially outside.
    /// </summary>
    public static bool ClipSegmentToRect(WebAlvetor.WordGlue4.Rect r, ref WebAlvetor.WordGlue4.Point p1, ref WebAlvetor.WordGlue4.Point p2) {
        bool in1 = WebAlvetor.WordGlue4.Rect.Contains(r, p1);
        bool in2 = WebAlvetor.WordGlue4.Rect.Contains(r, p2);
        // Both ends inside means nothing to clip, and the points are left untouched.
        if (in1 && in2) {
            return true;
        }
        // We'll check all edges
        System.Nullable<WebAlvetor.WordGlue4.Point>[] edges = new System.Nullable<WebAlvetor.WordGlue4.Point>[4] {
            IntersectSegments(p1, p2, r.TopLeft, r.TopRight),
            IntersectSegments(p1, p2, r.BottomLeft, r.BottomRight),
            IntersectSegments(p1, p2, r.TopRight, r.BottomRight),
            IntersectSegments(p1, p2, r.TopLeft, r.BottomLeft),
        };
        for (int i = 0; i < 4; i++) {
            if (edges[i] != null) {
                var ip = edges[i].Value;
                // The first intersection found replaces whichever endpoint lies outside. When both
                // lie outside, both take the same point until a later edge gives p2 a second one.
                if (!in1) {
                    p1 = ip; in1 = true;
                }
                if (!in2) {
                    p2 = ip; in2 = true;
                }
                // After both ends are placed, a later edge hit replaces p2 when both ends have
                // collapsed onto one point, so a segment crossing two edges keeps both crossings
                // instead of shrinking to a single point.
                if (in1 && in2 && p1.Equals(p2, 1e-10) && !ip.Equals(p2, 1e-10)) {
                    p2 = ip;
                }
            }
        }
        // Returns false when an outside endpoint met no edge, for example when the whole segment
        // misses the rectangle. Both points may already have been moved by then.
        return in1 && in2;
    }

    public static void SortByX(WebAlvetor.WordGlue4.Rect[] a) {
        System.Array.Sort(a, (c, b) => c.X.CompareTo(b.X));
    }

    public static void SortByX(System.Collections.Generic.List<WebAlvetor.WordGlue4.Rect> a) {
        a.Sort((c, b) => c.X.CompareTo(b.X));
    }

    public static void SortByBottomThenLeft(System.Collections.Generic.List<WebAlvetor.WordGlue4.Rect> a) {
        // Sort rectangles by ascending bottom, then ascending left:
        a.Sort((a, b) => {
            // Equal bottoms are then ordered by left edge, so rows read left to right.
            int cmp = a.Bottom.CompareTo(b.Bottom);
            if (cmp == 0) {
                cmp = a.Left.CompareTo(b.Left);
            }
            return cmp;
        });
    }

    /// <summary>
    /// Scale one size to fit within another, preserving aspect ratio.
    /// </summary>
    public static WebAlvetor.WordGlue4.Size FitSize(WebAlvetor.WordGlue4.Size a, WebAlvetor.WordGlue4.Size b) {
        double ar = a.Width / a.Height;
        double br = b.Width / b.Height;
        double scale;
        // A wider aspect ratio than the target means width is the limiting side. Fitting 200x100
        // into 100x100 gives a scale of 0.5 and a size of 100x50. A zero height or width gives
        // infinite or NaN ratios.
        if (ar > br) {
            scale = b.Width / a.Width;
        } else {
            scale = b.Height / a.Height;
        }
        return new WebAlvetor.WordGlue4.Size(scale * a.Width, scale * a.Height);
    }

    /// <summary>
    /// Center rectangle a over rectangle b (same sizing).
    /// </summary>
    public static WebAlvetor.WordGlue4.Rect CenterOn(WebAlvetor.WordGlue4.Rect a, WebAlvetor.WordGlue4.Rect b) {
        // Only the position changes, by the difference between the two centres. The size of a is
        // kept.
        var aCenter = new WebAlvetor.WordGlue4.Point(a.X + a.Width / 2.0, a.Y + a.Height / 2.0);
        var bCenter = new WebAlvetor.WordGlue4.Point(b.X + b.Width / 2.0, b.Y + b.Height / 2.0);
        var offset = bCenter - aCenter;
        return a + offset;
    }
}
