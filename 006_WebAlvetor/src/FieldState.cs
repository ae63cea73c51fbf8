/*
 * Holds lists of tag, class, style-rule and pseudo names, plus an attribute map whose keys compare
 * case-insensitively.
 */
using System;
using System.Collections.Generic;

internal sealed class FieldState
{
    public List<string> tagNames;

    public Dictionary<string, string> attributeMap;

    public List<string> classNames;

    public List<string> styleRules;

    public List<string> pseudoNames;

    public FieldState()
    {
        tagNames = new List<string>();
        attributeMap = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        classNames = new List<string>();
        styleRules = new List<string>();
        pseudoNames = new List<string>();
    }

    /// <summary>
    /// The copy shares the source's collections rather than duplicating them. The fresh collections
    /// made by this() are replaced, so edits through either object appear in both, and the
    /// attribute map keeps its case-insensitive comparer.
    /// </summary>
    public FieldState(FieldState rules)
        : this()
    {
        tagNames = rules.tagNames;
        attributeMap = rules.attributeMap;
        classNames = rules.classNames;
        styleRules = rules.styleRules;
        pseudoNames = rules.pseudoNames;
    }
}
