/*
 * Mutable per-section settings whose defaults are set in the constructor, plus collections of
 * named frames, pending layouts, seen ids, styles by id and reflow callbacks by frame.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.WordGlue4.Layout;

internal sealed partial class SectionState
{
    public int columnCount;

    public int rowCount;

    public int startRow;

    public int zoom;

    public int startColumn;

    public int precision;

    public string separator;

    public NumberFormat numberFormat;

    public bool isRightToLeft;

    public bool isVertical;

    public readonly Dictionary<string, Frame> framesByName;

    public readonly List<PendingLayout> items;

    public readonly NumberingContext counters;

    public HashSet<long> seenIds;

    public Dictionary<long, CascadingStyleStore> stylesById;

    public readonly Dictionary<Frame, Action<ReflowState>> reflowCallbacks;

    private Dictionary<string, string> styleProperties;

    public SectionState()
    {
        columnCount = 1;
        rowCount = 1;
        zoom = 1;
        precision = 5;
        separator = string.Empty;
        numberFormat = NumberFormat.Decimal;
        // Frame names are looked up case-insensitively.
        framesByName = new Dictionary<string, Frame>(StringComparer.OrdinalIgnoreCase);
        items = new List<PendingLayout>();
        counters = new NumberingContext();
        seenIds = new HashSet<long>();
        stylesById = new Dictionary<long, CascadingStyleStore>();
        reflowCallbacks = new Dictionary<Frame, Action<ReflowState>>();
        // This initial dictionary uses the default case-sensitive comparer; only dictionaries
        // passed through SetStyleProperties become case-insensitive.
        styleProperties = new Dictionary<string, string>();
    }

    /// <summary>
    /// Returns the live dictionary, so callers change the stored properties directly.
    /// </summary>
    public Dictionary<string, string> GetStyleProperties()
    {
        return styleProperties;
    }

    public void SetStyleProperties(Dictionary<string, string> A_0)
    {
        // Copies the entries into a new case-insensitive dictionary, so later changes to the
        // argument are not seen. Keys that differ only in case make the copy throw
        // ArgumentException, and a null argument also throws.
        styleProperties = new Dictionary<string, string>(A_0, StringComparer.OrdinalIgnoreCase);
    }
}
