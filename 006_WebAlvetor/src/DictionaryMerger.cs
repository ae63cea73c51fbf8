/*
 * Extension helpers for merging string dictionaries, plus small generic swap and array-copy
 * utilities.
 */
using System;
using System.Collections.Generic;

internal static partial class DictionaryMerger
{
	public static void MergeInto(this Dictionary<string, string> target, Dictionary<string, string> source)
	{
		MergeInto(target, source, fg.ContinueCase);
	}

	public static void MergeInto(this Dictionary<string, string> target, Dictionary<string, string> source, fg why)
	{
		foreach (KeyValuePair<string, string> item in source)
		{
			if (!target.ContainsKey(item.Key))
			{
				target.Add(item.Key, item.Value);
				continue;
			}
			// The flags are tested independently: with both OverwriteIsOkCase and ErrorCase set,
			// the value is replaced before the exception is thrown; with neither, the existing
			// value is kept.
			if (why.HasFlag(fg.OverwriteIsOkCase))
			{
				target[item.Key] = item.Value;
			}
			if (why.HasFlag(fg.ErrorCase))
			{
				throw new Exception("Adding duplicate key to dictionary");
			}
		}
	}

	public static void Swap<T>(ref T a, ref T b)
	{
		T text = a;
		a = b;
		b = text;
	}

	public static T[] CopyArray<T>(T[] cpArray)
	{
		T[] array = new T[cpArray.Length];
		Array.Copy(cpArray, 0, array, 0, cpArray.Length);
		return array;
	}

	public static T[] CopyRange<T>(T[] cpArray, int position, int length)
	{
		// position plus length must lie within cpArray, or Array.Copy throws.
		T[] array = new T[length];
		Array.Copy(cpArray, position, array, 0, length);
		return array;
	}
}
