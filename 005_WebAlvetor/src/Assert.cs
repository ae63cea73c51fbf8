/*
 * Writes failed-check and one-off messages to the warning log, counting each exact message text in
 * a static table so repeats beyond a limit are dropped.
 */
using System.Collections.Generic;

internal static class Assert
{
	private static bool enabled = true;
	private static Dictionary<string, int> counts = new Dictionary<string, int>();

	public static bool IsEnabled()
	{
		return enabled;
	}

	public static void SetEnabled(bool value)
	{
		enabled = value;
	}

	public static void LogWithLocation(bool condition, string message, int line, string file)
	{
		if (condition)
			return;
		string location = System.IO.Path.GetFileName(file) + "" + line.ToString() + "";
		if (message == null)
			message = "";
		LogLimited(location + "" + message, 1);
	}

	public static void LogOnce(string message)
	{
		LogLimited(message, 1);
	}

	public static void LogLimited(string message, int limit)
	{
		// Counting happens before the enabled check, so messages seen while disabled still use up
		// their allowance.
		int count = CountOccurrence(message);
		// With limit 1, the first call writes and every later call with the same text returns
		// here.
		if (count > limit)
			return;
		if (count == limit)
			message += "";
		if (IsEnabled() && WebAlvetor.WordGlue4.Logs.Warning != null)
			WebAlvetor.WordGlue4.Logs.Warning.AppendLine(message);
	}

	public static int CountOccurrence(string message)
	{
		int count = 0;
		if (!counts.TryGetValue(message, out count))
			count = 0;
		counts[message] = count + 1;
		return count + 1;
	}
}
