internal static partial class FieldFormatter {
    /// <summary>
    /// With no date picture the date is written in the current culture's general form. A picture
    /// has its quoted literals set aside, is applied as a .NET custom date format in the current
    /// culture, and gets the literals back. The picture tokens the field matched itself (the
    /// DateFieldFormatter parts) lie in the hidden strings, so .NET's reading of the picture stands
    /// in for them.
    /// </summary>
    public static string FormatDate(EvalContext context, System.DateTime date) {
        if (context.selector.pseudoNames.Count == 0) {
            return date.ToString(System.Globalization.CultureInfo.CurrentCulture);
        }
        System.Collections.Generic.Dictionary<string, string> substitutions = new System.Collections.Generic.Dictionary<string, string>();
        string format = ExtractLiterals(context.selector.pseudoNames[0], substitutions);
        string text = date.ToString(format, System.Globalization.CultureInfo.CurrentCulture);
        foreach (System.Collections.Generic.KeyValuePair<string, string> substitution in substitutions) {
            text = text.Replace(substitution.Key, substitution.Value);
        }
        return text;
    }
}
