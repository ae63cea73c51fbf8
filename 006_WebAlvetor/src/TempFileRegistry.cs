using System;

/// <summary>
/// Files that could not be deleted are kept and retried on every later Register call, so a file
/// that is locked now can be removed after its lock is released.
/// </summary>
internal static class TempFileRegistry {
	//--- Fields ---
	private static System.Collections.Generic.List<string> pendingFiles = new System.Collections.Generic.List<string>();
	private static readonly object pendingFilesLock = new object();

	//--- Methods ---
	public static void Register(string path) {
		// The lock covers both the retry pass and the list swap, so calls from several threads
		// cannot lose entries.
		lock (pendingFilesLock) {
			// TryDeleteFile is taken to return non-null when deletion failed, so only those paths
			// are kept. If every retry succeeds, remaining stays null and the list is emptied.
			if (pendingFiles.Count > 0) {
				System.Collections.Generic.List<string> remaining = null;
				for (int i = 0; i < pendingFiles.Count; i++) {
					if (FileHelper.TryDeleteFile(pendingFiles[i]) != null) {
						if (remaining == null) {
							remaining = new System.Collections.Generic.List<string>();
						}
						remaining.Add(pendingFiles[i]);
					}
				}
				if (remaining != null) {
					pendingFiles = remaining;
				} else {
					pendingFiles.Clear();
				}
			}
			if (FileHelper.TryDeleteFile(path) != null) {
				pendingFiles.Add(path);
			}
		}
	}
}

#if WG_DUPLICATE // TimingCollector: a copy of another part's class; the built copy stands elsewhere
internal sealed class TimingCollector<T0> {
	//--- Fields ---
	private System.Collections.Generic.Dictionary<T0, TimingEntry<T0>> timers = new System.Collections.Generic.Dictionary<T0, TimingEntry<T0>>();

	//--- Constructors ---
	public TimingCollector() {}

	//--- Methods ---
	public TimingEntry<T0> GetTimer(T0 key) {
		TimingEntry<T0> entry = null;
		timers.TryGetValue(key, out entry);
		if (entry == null) {
			entry = new TimingEntry<T0>();
			entry.SetKey(key);
			timers[key] = entry;
		}
		return entry;
	}
	public string Report() {
		return FormatReport(ResourceStrings.GetString(-1833416617), null);
	}
	public int Count() {
		return timers.Count;
	}
	public void Reset() {
		timers.Clear();
	}
	/// <summary>
	/// Longest elapsed time comes first.
	/// </summary>
	public System.Collections.Generic.List<TimingEntry<T0>> GetSortedTimers() {
		System.Collections.Generic.List<TimingEntry<T0>> sorted = new System.Collections.Generic.List<TimingEntry<T0>>(timers.Values);
		sorted.Sort(delegate(TimingEntry<T0> x, TimingEntry<T0> y) {
			return y.GetStopwatch().Elapsed.CompareTo(x.GetStopwatch().Elapsed);
		});
		return sorted;
	}
	public string FormatReport(string title, TimeSpan? total) {
		System.Text.StringBuilder report = new System.Text.StringBuilder();
		string name = ResourceStrings.GetString(-1833422308);
		string padding = new string(' ', 34 - name.Length);
		{
			System.Text.StringBuilder builder = report;
			System.Runtime.CompilerServices.DefaultInterpolatedStringHandler handler = new System.Runtime.CompilerServices.DefaultInterpolatedStringHandler(10, 3);
			handler.AppendFormatted(name);
			handler.AppendFormatted(padding);
			handler.AppendLiteral(ResourceStrings.GetString(-1833416639));
			handler.AppendFormatted(title);
			builder.AppendLine(handler.ToStringAndClear());
		}
		foreach (TimingEntry<T0> entry in GetSortedTimers()) {
			int hits = entry.GetHitCount();
			// Elapsed time in whole microseconds, for example 1.2345 ms becomes 1235. The cast to
			// int overflows beyond about 35 minutes.
			int micros = (int) System.Math.Round(entry.GetStopwatch().Elapsed.TotalMilliseconds * 1000);
			// The percentage stays 0 when no total is given.
			double percent = total != null ? 100 * (micros / (total.Value.TotalMilliseconds * 1000)) : 0;
			name = entry.GetKey().ToString();
			// Names of 34 characters or more get no padding instead of a negative count.
			padding = new string(' ', System.Math.Max(0, 34 - name.Length));
			System.Text.StringBuilder builder = report;
			System.Runtime.CompilerServices.DefaultInterpolatedStringHandler handler = new System.Runtime.CompilerServices.DefaultInterpolatedStringHandler(3, 5);
			handler.AppendFormatted(name);
			handler.AppendFormatted(padding);
			handler.AppendLiteral(ResourceStrings.GetString(-1833386091));
			handler.AppendFormatted(hits);
			handler.AppendLiteral(ResourceStrings.GetString(-1833386091));
			handler.AppendFormatted(micros);
			handler.AppendLiteral(ResourceStrings.GetString(-1833386091));
			handler.AppendFormatted(percent, ResourceStrings.GetString(-1833422665));
			builder.AppendLine(handler.ToStringAndClear());
		}
		return report.ToString();
	}

	//--- Classes ---
	internal sealed class TimingEntry<T1> {
		//--- Fields ---
		private T1 key;
		private int hitCount;
		private System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();

		//--- Methods ---
		public T1 GetKey() {
			return key;
		}
		public void SetKey(T1 value) {
			this.key = value;
		}
		public System.Diagnostics.Stopwatch GetStopwatch() {
			return stopwatch;
		}
		private void SetStopwatch(System.Diagnostics.Stopwatch value) {
			this.stopwatch = value;
		}
		public int GetHitCount() {
			return hitCount;
		}
		private void SetHitCount(int value) {
			this.hitCount = value;
		}
		/// <summary>
		/// Only Start2 adds one to the hit count, so a single start-stop pair counts as 1.
		/// </summary>
		public void Start2() {
			int count = GetHitCount();
			SetHitCount(count + 1);
			GetStopwatch().Start();
		}
		public void Stop2() {
			GetStopwatch().Stop();
		}
	}
}
#endif
