/*
 * Keeps running counters per NumberFormat and per EndIndex and substitutes them into an element's
 * Value text. Record advances the counter for an element's EndIndex once per owner object; when
 * the index moves back down, it drops the higher counters in every format. ResolveReferences then
 * replaces each regex match whose single group holds a number with that slot's counter, formatted
 * for the chosen source's Parent.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

internal sealed class ReferenceResolver
{
	public DocumentModel Overrides;

	private int _lastIndex;

	private readonly Dictionary<NumberFormat, ReferenceResolver.SlotCounts> _counters = new Dictionary<NumberFormat, ReferenceResolver.SlotCounts>();

	private readonly Dictionary<int, object> _seen = new Dictionary<int, object>();

	private readonly NumberingFormatter _formatter = new NumberingFormatter();

	private readonly Dictionary<object, object> _recorded = new Dictionary<object, object>();

	private ReferenceResolver.SlotCounts GetCounts(ElementProperties properties)
	{
		ReferenceResolver.SlotCounts counts;
		if (!_counters.TryGetValue(properties.Parent, out counts))
		{
			counts = new ReferenceResolver.SlotCounts();
			_counters.Add(properties.Parent, counts);
		}
		// On first use of an EndIndex, every lower missing index is filled with a matching
		// override's Span, or 1 otherwise. This index is seeded with Span − 1 (default 0), so a
		// later increment yields Span.
		if (!counts.Values.ContainsKey(properties.EndIndex))
		{
			for (int i = 0; i < properties.EndIndex; i++)
			{
				if (!counts.Values.ContainsKey(i))
				{
					DigitConverter.IntPair<int, int> key = new DigitConverter.IntPair<int, int>(properties.StartIndex, i);
					ElementProperties previous = null;
					if (Overrides != null && Overrides.ElementMap.TryGetValue(key, out previous) && previous.Span.HasValue)
					{
						counts.Values.Add(i, previous.Span.Value);
					}
					else
					{
						counts.Values.Add(i, 1);
					}
				}
			}
			counts.Values.Add(properties.EndIndex, properties.Span.GetValueOrDefault(1) - 1);
		}
		return counts;
	}

	public void Record(object owner, ElementProperties properties)
	{
		// Each owner object counts only once, and repeated calls with it are ignored.
		if (_recorded.ContainsKey(owner))
		{
			return;
		}
		_recorded.Add(owner, null);
		ReferenceResolver.SlotCounts counts = GetCounts(properties);
		// The first Record for a StartIndex sets the counter to Span (default 1); later records
		// add one each time, giving 1, 2, 3.
		if (!_seen.ContainsKey(properties.StartIndex))
		{
			counts.Values[properties.EndIndex] = properties.Span.GetValueOrDefault(1);
			_seen.Add(properties.StartIndex, null);
		}
		else
		{
			counts.Values[properties.EndIndex]++;
		}
		// Moving to a lower EndIndex removes the higher indices, up to each one's MaxIndex, from
		// every format, so GetCounts reseeds them on next use.
		if (properties.EndIndex < _lastIndex)
		{
			foreach (ReferenceResolver.SlotCounts other in _counters.Values)
			{
				for (int index = properties.EndIndex + 1; index <= other.MaxIndex; index++)
				{
					other.Values.Remove(index);
				}
			}
		}
		counts.MaxIndex = properties.EndIndex;
		_lastIndex = properties.EndIndex;
	}

	public string ResolveReferences(List<ElementProperties> sources)
	{
		ElementProperties current = sources[sources.Count - 1];
		ReferenceResolver.SlotCounts counts = GetCounts(current);
		return Regex.Replace(current.Value, StringTable.cin(301766188), match =>
		{
			if (match.Groups.Count != 2)
			{
				return match.Value;
			}
			int number;
			if (!int.TryParse(match.Groups[1].Value, out number))
			{
				return match.Value;
			}
			// Numbers are 1-based, so 1 reads slot 0. Numbers outside 1..sources.Count fall back
			// to the last source; a non-numeric group leaves the text as it was.
			int index = number - 1;
			if (index < 0 || index >= sources.Count)
			{
				index = sources.Count - 1;
			}
			ElementProperties source = sources[index] ?? current;
			// The counter always comes from the last element's counts, while the format comes from
			// the selected source.
			return _formatter.FormatNumber(source.Parent, counts.Values[index]);
		});
	}

	private sealed class SlotCounts
	{
		public int MaxIndex;

		public readonly Dictionary<int, int> Values = new Dictionary<int, int>();
	}
}
