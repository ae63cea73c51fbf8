/*
 * Keeps counters for each list id and level and turns them into label text with locale-aware
 * digits. A flat label shows one level's counter plus a suffix. A hierarchical label joins the
 * counters from level 0 upward, each followed by a dot. The public Create methods pick an id, a
 * style and a format and pass them to BuildNumber.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelnoNo.b2xtranslator.DocFileFormat;
using WebAlvetor.WordGlue4.Layout;

internal sealed partial class ListNumbering {
    #region formatting
    /// <summary>
    /// FormatFlat and Increment index this directly, so the list id and the level must already have
    /// entries.
    /// </summary>
    private readonly Dictionary<string, Dictionary<int, int>> counters = new Dictionary<string, Dictionary<int, int>>();
    private readonly Dictionary<string, int> maxLevels = new Dictionary<string, int>();
    private readonly Dictionary<ParagraphFrame, string> paragraphLabels = new Dictionary<ParagraphFrame, string>();


    public ListNumbering() { }


    private string FormatFlat(EvalContext context, string listId, int level) {
        return FieldFormatter.FormatNumberByLocale(context, this.counters[listId][level]) + StringTable.Get(-1933014153);
    }
    /// <summary>
    /// Walks levels 0 through the smaller of the list's max level and the requested level, writing
    /// each counter, or 0 where a level has none, followed by '.'. For example, counters {0:2, 1:3}
    /// with max level 5 and level 1 give "2.3." in locale digits. Level 9 then appends its own
    /// counter once more, and maxLevels must hold the list id.
    /// </summary>
    private string FormatHierarchical(EvalContext context, string listId, int level) {
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        Dictionary<int, int> levelCounters = null;
        for (int current = 0, last = Math.Min(this.maxLevels[listId], level); current <= last; ++current) {
            if (levelCounters == null) { levelCounters = this.counters[listId]; }
            int count;
            if (!levelCounters.TryGetValue(current, out count)) { count = 0; }
            builder.Append(FieldFormatter.FormatNumberByLocale(context, count));
            builder.Append('.');
        }
        if (level == 9) {
            if (levelCounters == null) { levelCounters = this.counters[listId]; }
            builder.Append(FieldFormatter.FormatNumberByLocale(context, levelCounters[level]));
            builder.Append('.');
        }
        return builder.ToString();
    }
    private ListNumbering.NumberFormatter GetFormatter(ListNumbering.NumberingStyle style) {
        switch (style) {
            case ListNumbering.NumberingStyle.Flat:
                return new ListNumbering.NumberFormatter(this.FormatFlat);
            case ListNumbering.NumberingStyle.Hierarchical:
                return new ListNumbering.NumberFormatter(this.FormatHierarchical);
            default:
                throw new ArgumentException();
        }
    }
    /// <summary>
    /// Throws if the list id or the level has no entry yet, because ++ reads the indexer before
    /// writing it.
    /// </summary>
    private void Increment(string listId, int level) {
        this.counters[listId][level]++;
    }
    public StyleValue CreateNumbered(EvalContext context) {
        // The selector's first tag name is used as the format, and a StringTable default is used
        // when there are no tag names or the first is empty.
        string argument = context.selector.tagNames.Count > 0 ? context.selector.tagNames[0] : string.Empty;
        string format = string.IsNullOrEmpty(argument) ? StringTable.Get(-1932931526) : argument;
        return this.BuildNumber(context, StringTable.Get(-1932931369), ListNumbering.NumberingStyle.Hierarchical, format);
    }
    public StyleValue CreateLowerAlpha(EvalContext context) {
        return this.BuildNumber(context, StringTable.Get(-1932931367), ListNumbering.NumberingStyle.Hierarchical, StringTable.Get(-1932931384));
    }
    public StyleValue CreateSymbol(EvalContext context) {
        return this.BuildNumber(context, StringTable.Get(-1932931336), ListNumbering.NumberingStyle.Flat, StringTable.Get(-1932931384));
    }
    public StyleValue CreatePlain(EvalContext context) {
        return this.BuildNumber(context, StringTable.Get(-1932931350), ListNumbering.NumberingStyle.Flat, StringTable.Get(-1932931384));
    }
    #endregion

    private delegate string NumberFormatter(EvalContext context, string listId, int level);
} // class ListNumbering
