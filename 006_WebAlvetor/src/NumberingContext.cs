/*
 * Tracks list-numbering counters while items are visited and turns number templates into text.
 * Advance runs once per item key. It starts or increments the counter at the item's level
 * (EndIndex) and drops deeper levels when the level becomes shallower. Format then fills the
 * placeholders in the last field's Value from those counters. Counters are kept per Parent. Lists
 * are recognized by StartIndex, and GetCounters seeds missing lower levels from
 * Document.ElementMap.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;

#nullable disable

internal sealed class NumberingContext
{
	private readonly Dictionary<NumberFormat, CounterState> countersByFormat = new Dictionary<NumberFormat, CounterState>();

	/// <summary>
	/// Used as a set of StartIndex values already begun. The values are always null.
	/// </summary>
	private readonly Dictionary<int, object> startedLists = new Dictionary<int, object>();

	private readonly NumberingFormatter numberFormatter = new NumberingFormatter();

	/// <summary>
	/// Used as a set of keys already advanced, so a second Advance with the same key does nothing.
	/// </summary>
	private readonly Dictionary<object, object> visited = new Dictionary<object, object>();

	/// <summary>
	/// EndIndex of the most recently advanced item, shared across all formats.
	/// </summary>
	private int lastLevel;

	public DocumentModel Document;

	public void Advance(object key, ElementProperties state)
	{
		if (!visited.ContainsKey(key))
		{
			visited.Add(key, null);
			CounterState counters = GetCounters(state);
			// GetCounters first stores Span-1 at this level. The first item of a list then
			// overwrites it with Span, or 1 when Span is null. Later items increment it. Example:
			// Span 3 gives 3 for the first item and 4 for the second.
			if (!startedLists.ContainsKey(state.StartIndex))
			{
				counters.LevelValues[state.EndIndex] = state.Span ?? 1;
				startedLists.Add(state.StartIndex, null);
			}
			else
			{
				counters.LevelValues[state.EndIndex]++;
			}
			// Moving to a shallower level removes every deeper level from every format's counters.
			// A later item at a deeper level is then reseeded by GetCounters and starts again at
			// Span or 1. Example: going from level 2 to level 0 removes levels 1 and 2.
			if (state.EndIndex < lastLevel)
			{
				foreach (CounterState value in countersByFormat.Values)
				{
					for (int i = state.EndIndex + 1; i <= value.LastLevel; i++)
					{
						value.LevelValues.Remove(i);
					}
				}
			}
			counters.LastLevel = state.EndIndex;
			lastLevel = state.EndIndex;
		}
	}

	/// <summary>
	/// The last field supplies the template and the counters. ReplaceMatch reads fields by level
	/// index.
	/// </summary>
	public string Format(List<ElementProperties> fields)
	{
		ElementProperties currentField = fields[fields.Count - 1];
		CounterState counters = GetCounters(currentField);
		return Regex.Replace(currentField.Value, ResourceStrings.GetString(-1833379090), (Match match) => ReplaceMatch(fields, currentField, counters, match));
	}

	/// <summary>
	/// Creates a CounterState for each new Parent. When the level is missing, each absent lower
	/// level i is filled with the Span of the ElementMap entry keyed by (StartIndex, i), or with 1.
	/// The level itself then gets Span-1, so the following Advance increment lands on Span.
	/// Example: EndIndex 2 with nothing known gives levels 0 and 1 the value 1 and level 2 the
	/// value 0.
	/// </summary>
	private CounterState GetCounters(ElementProperties state)
	{
		if (!countersByFormat.TryGetValue(state.Parent, out var value))
		{
			value = new CounterState();
			countersByFormat.Add(state.Parent, value);
		}
		if (!value.LevelValues.ContainsKey(state.EndIndex))
		{
			for (int i = 0; i < state.EndIndex; i++)
			{
				if (!value.LevelValues.ContainsKey(i))
				{
					DigitConverter.IntPair<int, int> key = new DigitConverter.IntPair<int, int>(state.StartIndex, i);
					ElementProperties levelState = null;
					if (Document != null && Document.ElementMap.TryGetValue(key, out levelState) && levelState.Span.HasValue)
					{
						value.LevelValues.Add(i, levelState.Span.Value);
					}
					else
					{
						value.LevelValues.Add(i, 1);
					}
				}
			}
			value.LevelValues.Add(state.EndIndex, (state.Span ?? 1) - 1);
		}
		return value;
	}

	/// <summary>
	/// A match is replaced only when it has exactly one capture group that parses as an int.
	/// Otherwise the matched text stays as it is.
	/// </summary>
	private string ReplaceMatch(List<ElementProperties> fields, ElementProperties currentField, CounterState counters, Match match)
	{
		if (match.Groups.Count != 2)
		{
			return match.Value;
		}
		if (!int.TryParse(match.Groups[1].Value, out var result))
		{
			return match.Value;
		}
		// The captured number is 1-based. An out-of-range index falls back to the last field.
		// Example: a captured 3 with two fields gives index 2, which is out of range, so index 1
		// is used.
		int num = result - 1;
		if (num < 0 || num >= fields.Count)
		{
			num = fields.Count - 1;
		}
		ElementProperties field = fields[num] ?? currentField;
		// The value is read from the current field's counters, even when the format comes from
		// another field. A level with no stored value makes the dictionary indexer throw.
		return numberFormatter.FormatNumber(field.Parent, counters.LevelValues[num]);
	}

	/// <summary>
	/// LevelValues maps level to the current count. LastLevel is the deepest level last advanced
	/// for this format.
	/// </summary>
	private sealed class CounterState
	{
		public int LastLevel;

		public readonly Dictionary<int, int> LevelValues = new Dictionary<int, int>();
	}
}
