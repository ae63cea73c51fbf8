/*
 * Extension helpers that merge one string dictionary into another with a chosen action on
 * duplicate keys, swap two variables, and copy a whole array or a slice into a new array.
 */
using System;
using System.Collections.Generic;

static class CollectionExtensions
{
    /// <summary>
    /// Values combine: with Replace and Throw both set, the clashing entry is overwritten first and
    /// then the exception is thrown.
    /// </summary>
    [Flags]
    public enum MergeOptions
    {
        Replace = 1,
        Throw = 2,
        Ignore = 4
    }

    public static void MergeDictionary(this Dictionary<string, string> To, Dictionary<string, string> From)
    {
        // Existing values in To win; new keys from From are still added.
        MergeDictionary(To, From, MergeOptions.Ignore);
    }

    public static void MergeDictionary(this Dictionary<string, string> To, Dictionary<string, string> From, MergeOptions Kind)
    {
        foreach (var item in From)
            if (!To.ContainsKey(item.Key))
            {
                To.Add(item.Key, item.Value);
            }
            else
            {
                if (Kind.HasFlag(MergeOptions.Replace))
                {
                    To[item.Key] = item.Value;
                }
                if (Kind.HasFlag(MergeOptions.Throw))
                {
                    // Entries already merged from From stay in To.
                    throw new Exception("Key already exist");
                }
            }
    }

    public static void Swap<T>(ref T first, ref T second)
    {
        T temp = first;
        first = second;
        second = temp;
    }

    public static T[] CopyArray<T>(T[] source)
    {
        T[] copy = new T[source.Length];
        Array.Copy(source, 0, copy, 0, source.Length);
        return copy;
    }

    public static T[] CopyArraySegment<T>(T[] source, int start, int length)
    {
        T[] copy = new T[length];
        // Array.Copy throws if start plus length runs past source.
        Array.Copy(source, start, copy, 0, length);
        return copy;
    }
}
