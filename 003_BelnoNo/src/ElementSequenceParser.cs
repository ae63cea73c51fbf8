internal sealed class ElementSequenceParser : DocumentNode {
    private ElementSequenceParser() { }

    /// <summary>
    /// Parses elements joined by separators; returns null and restores the position when no element
    /// was read.
    /// </summary>
    public static ElementSequenceParser Parse(ParseContext a) {
        int start = a.GetPosition();
        ElementSequenceParser result = new ElementSequenceParser();
        while (true) {
            ElementHelper element = ElementHelper.Parse(a);
            // Stops when no element parses or no separator follows; an element with no separator
            // after it is the last one in the result.
            if (element == null) break;
            result.GetChildren().Add(element);
            if (!DocumentNode.Accept(a, StringTable.Get(1755511654)) && !DocumentNode.Accept(a, StringTable.Get(1755510798))) break;
        }

        if (result.GetChildren().Count == 0) {
            // Rewinding lets the caller try another rule from the same place.
            a.SetPosition(start);
            return null;
        }
        return result;
    }
}
