/*
 * Groups items into lists keyed by a CacheKey built from each item's content and the current
 * bucket size. Because different contents can share a key, lookups then compare content streams in
 * full. AddToBucket stores items, and FindInBucket returns a stored item whose content equals the
 * probe's.
 */
using System.Collections.Generic;

internal sealed class BucketIndex<T>
{
    /// <summary>
    /// Keys are built with the size in force at the time of each call, so stored items keep the
    /// keys made when they were added.
    /// </summary>
    private int bucketSize = 1024;
    private readonly Dictionary<CacheKey, List<KeyedItem<T>>> buckets = new Dictionary<CacheKey, List<KeyedItem<T>>>();

    public BucketIndex()
    {
    }

    public int GetBucketSize()
    {
        return bucketSize;
    }

    public void SetBucketSize(int size)
    {
        bucketSize = size;
    }

    public CacheKey AddToBucket(KeyedItem<T> item)
    {
        CacheKey key = CacheKey.FromContent(item.Content, GetBucketSize());
        if (key == null)
        {
            return null;
        }
        List<KeyedItem<T>> bucket = null;
        buckets.TryGetValue(key, out bucket);
        if (bucket == null)
        {
            bucket = new List<KeyedItem<T>>();
            buckets[key] = bucket;
        }
        // No duplicate check is made, so equal contents added twice both land in the same list.
        bucket.Add(item);
        return key;
    }

    public KeyedItem<T> FindInBucket(KeyedItem<T> item)
    {
        CacheKey key = CacheKey.FromContent(item.Content, GetBucketSize());
        if (key == null)
        {
            return null;
        }
        List<KeyedItem<T>> bucket = null;
        buckets.TryGetValue(key, out bucket);
        if (bucket == null)
        {
            return null;
        }
        for (int i = 0; i < bucket.Count; i++)
        {
            if (StreamHelper.StreamsEqual(bucket[i].Content, item.Content))
            {
                return bucket[i];
            }
        }
        return null;
    }
}
