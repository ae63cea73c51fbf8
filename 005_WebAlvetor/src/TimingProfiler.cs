/*
 * Keeps one stopwatch and hit counter per key, each created by the first GetTimer call for that
 * key. It also formats them into a text table sorted by elapsed time, longest first. Callers pair
 * Begin and End on an entry, and Reset discards every entry.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;

internal sealed class TimingProfiler<T>
{
	private Dictionary<T, TimingProfiler<T>.TimingEntry<T>> _timers = new Dictionary<T, TimingProfiler<T>.TimingEntry<T>>();

	public TimingProfiler<T>.TimingEntry<T> GetTimer(T key)
	{
		TimingProfiler<T>.TimingEntry<T> entry = null;
		_timers.TryGetValue(key, out entry);
		if (entry == null)
		{
			entry = new TimingProfiler<T>.TimingEntry<T>();
			entry.SetKey(key);
			_timers[key] = entry;
		}
		return entry;
	}

	public string Report()
	{
		return BuildReport("Tag", default(TimeSpan?));
	}

	public int Count()
	{
		return _timers.Count;
	}

	public void Reset()
	{
		_timers.Clear();
	}

	public List<TimingProfiler<T>.TimingEntry<T>> GetSortedTimers()
	{
		List<TimingProfiler<T>.TimingEntry<T>> list = new List<TimingProfiler<T>.TimingEntry<T>>(_timers.Values);
		// Comparing second against first gives descending order.
		list.Sort((first, second) => second.GetStopwatch().Elapsed.CompareTo(first.GetStopwatch().Elapsed));
		return list;
	}

	public string BuildReport(string title, TimeSpan? total)
	{
		StringBuilder builder = new StringBuilder();
		string name = "ID";
		// Names are padded with spaces to 34 characters; longer names get no padding, so their
		// columns shift.
		string padding = new string(' ', Math.Max(0, 34 - name.Length));
		builder.AppendLine(name + padding + " " + title);
		foreach (TimingProfiler<T>.TimingEntry<T> entry in GetSortedTimers())
		{
			int hits = entry.GetHitCount();
			// Converts to whole microseconds, so 1.2345 ms becomes 1235; an int holds this only up
			// to about 2147 seconds.
			int microseconds = (int)Math.Round(entry.GetStopwatch().Elapsed.TotalMilliseconds * 1000d);
			// Gives the share of total, or 0 when no total is passed, as with Report; 500 µs of a
			// 2 ms total gives 25.
			double percent = total.HasValue ? 100d * (microseconds / (total.Value.TotalMilliseconds * 1000d)) : 0d;
			name = entry.GetKey().ToString();
			padding = new string(' ', Math.Max(0, 34 - name.Length));
			builder.AppendLine(string.Format(StringTable.cin(301729209), new object[] { name, padding, hits, microseconds, percent }));
		}
		return builder.ToString();
	}

	internal sealed class TimingEntry<TKey>
	{
		private TKey _key;

		private int _hitCount;

		private Stopwatch _stopwatch = new Stopwatch();

		public TKey GetKey()
		{
			return _key;
		}

		public void SetKey(TKey key)
		{
			_key = key;
		}

		public Stopwatch GetStopwatch()
		{
			return _stopwatch;
		}

		public int GetHitCount()
		{
			return _hitCount;
		}

		private void SetHitCount(int count)
		{
			_hitCount = count;
		}

		public void Begin()
		{
			// Only Begin counts, so one timed interval adds one hit.
			SetHitCount(GetHitCount() + 1);
			// Stopwatch.Start resumes rather than resets, so repeated Begin/End pairs add up into
			// one elapsed total.
			GetStopwatch().Start();
		}

		public void End()
		{
			GetStopwatch().Stop();
		}
	}
}
