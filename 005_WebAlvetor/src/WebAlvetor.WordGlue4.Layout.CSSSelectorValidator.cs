/// <summary>
/// Parses and evaluates a function-like token in a style formula. ParseFormula matches one keyword
/// from a fixed set. Two keywords stand alone; every other keyword needs a balanced parenthesised
/// argument list. Depending on the keyword, that list is read as one formula, two formulas around a
/// separator, or an item sequence, and it must be consumed to the end. Any failure pushes an error
/// context naming the keyword and restores the cursor. Resolve evaluates only one keyword through
/// the style sheet.
/// </summary>
internal sealed class FormulaToken : TreeNode
{
  private FormulaToken(string text) : base(text)
  {
  }

  public static FormulaToken ParseFormula(SourceCursor cursor)
  {
    int start = cursor.Position();
    string text = TreeNode.MatchAny(cursor, new string[] { StringTable.cin(301788942), StringTable.cin(301788931), StringTable.cin(301788404), StringTable.cin(301788389), StringTable.cin(301788376), StringTable.cin(301787468), StringTable.cin(301788361), StringTable.cin(301788354), StringTable.cin(301788343), StringTable.cin(301788328), StringTable.cin(301788317), StringTable.cin(301788310), StringTable.cin(301788296), StringTable.cin(301788281), StringTable.cin(301788268), StringTable.cin(301788256), StringTable.cin(301787483) });
    if (text == null)
      return null;
    FormulaToken token = new FormulaToken(text);
    if (token.GetText() == StringTable.cin(301787468) || token.GetText() == StringTable.cin(301787483))
      return token;
    // Moving back one character puts the cursor on the last character of the matched keyword,
    // where the balanced scan starts; a length of zero or less falls through to the failure path.
    SourceCursor previous = cursor;
    int current = previous.Position();
    previous.SetPosition(current - 1);
    int length = TreeNode.ScanBalanced(cursor, '(', ')');
    if (length > 0)
    {
      SourceCursor opening = cursor;
      current = opening.Position();
      opening.SetPosition(current + 1);
      // The argument segment excludes both parentheses. For a scanned length of 5, as in "(a,b)",
      // the cursor skips one character, the segment takes 3, and the next step skips the closing
      // one.
      SourceCursor arguments = cursor.TakeSegment(cursor, length - 2);
      SourceCursor closing = cursor;
      current = closing.Position();
      closing.SetPosition(current + 1);
      if (token.GetText() == StringTable.cin(301788942) || token.GetText() == StringTable.cin(301788376) || token.GetText() == StringTable.cin(301788361) || token.GetText() == StringTable.cin(301788317) || token.GetText() == StringTable.cin(301788268))
      {
        if (token.TryAddChild(FormulaNode.Parse(arguments)) && arguments.IsAtEnd())
          return token;
      }
      else if (token.GetText() == StringTable.cin(301788931) || token.GetText() == StringTable.cin(301788328) || token.GetText() == StringTable.cin(301788310) || token.GetText() == StringTable.cin(301788281))
      {
        // Two-argument forms: a formula, a separator match, then a second formula, all read from
        // the argument segment.
        if (token.TryAddChild(FormulaNode.Parse(arguments)) && TreeNode.Match(arguments, StringTable.cin(301782295)) && token.TryAddChild(FormulaNode.Parse(arguments)) && arguments.IsAtEnd())
          return token;
      }
      else if ((token.GetText() == StringTable.cin(301788404) || token.GetText() == StringTable.cin(301788389) || token.GetText() == StringTable.cin(301788354) || token.GetText() == StringTable.cin(301788343) || token.GetText() == StringTable.cin(301788296) || token.GetText() == StringTable.cin(301788256)) && (token.TryAddChild(ItemSequence.Parse(arguments)) && arguments.IsAtEnd()))
        return token;
    }
    // Restoring the start position leaves the cursor where it was before the keyword was matched.
    cursor.PushContext(StringTable.cin(301788245) + token.GetText().ToUpperInvariant() + StringTable.cin(301787168));
    cursor.SetPosition(start);
    return null;
  }

  public override StyleValue Resolve(EvalContext context)
  {
    // The trailing '(' is trimmed and the case is normalised, so the comparison sees only the bare
    // upper-case name.
    string upperInvariant = this.GetText().ToUpperInvariant().TrimEnd('(');
    return !(upperInvariant == StringTable.cin(301788229)) ? context.styleSheet.EmptyResult(context) : context.styleSheet.EvaluateFunction(context, upperInvariant, this.GetChildren());
  }
}
