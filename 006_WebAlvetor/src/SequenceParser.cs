
/// <summary>
/// Parses a sequence node: it first tries a single ProbeMatcher, otherwise a Prober followed by
/// further Probers while the separator string matches, rewinding the cursor to its start before
/// each attempt and on failure, when it returns null.
/// </summary>
sealed class SequenceParser : TreeNode
{
    SequenceParser(TreeNode child) { GetChildren().Add(child); }
    public static new SequenceParser Parse(SourceCursor cursor)
    {
        int cursorPosition = cursor.Position();
        cursor.SetPosition(cursorPosition);
        ProbeMatcher probe = ProbeMatcher.TryCreateProbe(cursor);
        if (probe != null) { return new SequenceParser(probe); }
        cursor.SetPosition(cursorPosition);
        Prober prober = Prober.TryParse(cursor);
        if (prober != null)
        {
            SequenceParser sequence = new SequenceParser(prober);
            while (Match(cursor, ResourceStrings.GetString(-1833395781)))
            {
                // The loop also ends as soon as TryAddChild rejects the next parsed Prober.
                if (!sequence.TryAddChild(Prober.TryParse(cursor))) { break; }
            }
            return sequence;
        }
        cursor.SetPosition(cursorPosition);
        return null;
    }
}
