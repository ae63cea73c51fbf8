/// <summary>
/// Tries an XML probe, then a CSV probe, then a leaf parse at the cursor, and keeps the first child
/// that is accepted. If none is accepted, it rewinds the cursor and returns null.
/// </summary>
internal sealed class FormatProbe : TreeNode
{
  private FormatProbe()
  {
  }

  public static FormatProbe Detect(SourceCursor cursor)
  {
    int position = cursor.Position();
    FormatProbe probe = new FormatProbe();
    if (probe.TryAddChild(XmlProbe.FromLexer(cursor)))
      return probe;
    if (probe.TryAddChild(CsvProbe.FromLexer(cursor)))
      return probe;
    if (probe.TryAddChild(LeafNode.TryParseLeaf(cursor)))
      return probe;
    cursor.SetPosition(position);
    return null;
  }
}
