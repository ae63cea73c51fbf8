using System;
using System.Collections.Generic;
using System.Linq;
using WebAlvetor.WordGlue4.Layout;

internal sealed partial class ListNumbering
{
    /// <summary>
    /// How a list label is built: the current level's counter alone, or the counters of every
    /// level down to it joined by dots.
    /// </summary>
    private enum NumberingStyle
    {
        Flat,
        Hierarchical
    }

    /// <summary>
    /// Numbers the paragraph that holds the field. The paragraph's outline level picks the counter
    /// of the list, which goes up once per paragraph: a paragraph evaluated again gets the label it
    /// was given the first time. Counting a level drops the counters of the deeper levels, so they
    /// start again under it. Level 9 (body text) is left out of the list's deepest level. The name
    /// is only passed on when no paragraph holds the field.
    /// </summary>
    private StyleValue BuildNumber(EvalContext context, string name, ListNumbering.NumberingStyle style, string listId) {
        Frame paragraph = context.frame;
        while (paragraph != null && !(paragraph is ParagraphFrame)) { paragraph = paragraph.Parent; }
        if (paragraph == null) { return StyleValue.CreateEmpty(context, name); }
        string label;
        if (!this.paragraphLabels.TryGetValue((ParagraphFrame)paragraph, out label)) {
            int level = paragraph.StyleStore.GetIntValue(PropertyKey.OutlineLevel);
            Dictionary<int, int> levelCounters;
            if (!this.counters.TryGetValue(listId, out levelCounters)) {
                levelCounters = new Dictionary<int, int>();
                this.counters.Add(listId, levelCounters);
                this.maxLevels.Add(listId, -1);
            }
            if (!levelCounters.ContainsKey(level)) { levelCounters.Add(level, 0); }
            this.Increment(listId, level);
            foreach (int deeper in levelCounters.Keys.Where(key => key > level).ToList()) { levelCounters.Remove(deeper); }
            if (level < 9) { this.maxLevels[listId] = Math.Max(this.maxLevels[listId], level); }
            label = this.GetFormatter(style)(context, listId, level);
            this.paragraphLabels.Add((ParagraphFrame)paragraph, label);
        }
        return StyleValue.Create(context, label);
    }
}
