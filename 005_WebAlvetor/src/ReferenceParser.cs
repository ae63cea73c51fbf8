/// <summary>
/// Parses a reference from the cursor, preferring one probe group and otherwise a run of probe
/// items, and rewinds the cursor when neither matches.
/// </summary>
internal sealed class ReferenceParser : TreeNode
{
	private ReferenceParser(TreeNode node)
	{
		GetChildren().Add(node);
	}

	public static ReferenceParser Parse(SourceCursor cursor)
	{
		int start = cursor.Position();
		cursor.SetPosition(start);
		ProbeMatcher group = ProbeMatcher.TryCreateProbe(cursor);
		if (group != null)
		{
			return new ReferenceParser(group);
		}

		// Each alternative restarts from the same position, so a failed attempt's partial reading
		// is discarded.
		cursor.SetPosition(start);
		Prober item = Prober.TryParse(cursor);
		if (item != null)
		{
			ReferenceParser result = new ReferenceParser(item);
			do
			{
			} while (Match(cursor, "") && result.TryAddChild(Prober.TryParse(cursor)));
			return result;
		}

		cursor.SetPosition(start);
		return null;
	}
}
