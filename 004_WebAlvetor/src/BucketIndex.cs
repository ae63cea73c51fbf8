/*
 * Groups tagged streams into buckets keyed by BucketKey.Create over their data and the current
 * bucket size, so lookups compare contents only against items that share a key. Insert and Find
 * derive the key in the same way, so they agree only while the bucket size stays the same between
 * them.
 */
using System.Collections.Generic;
using WebAlvetor.WordGlue4.Rendering;

internal sealed class BucketIndex<T0> {
    private int bucketSize = 1024;
    private readonly Dictionary<BucketKey, List<TaggedStream<T0>>> buckets = new Dictionary<BucketKey, List<TaggedStream<T0>>>();

    public BucketIndex() { }

    public int GetBucketSize() {
        return this.bucketSize;
    }
    public void SetBucketSize(int value) {
        this.bucketSize = value;
    }
    /// <summary>
    /// A null key stores nothing and returns null, and an item whose data equals a stored one is
    /// added again rather than replacing it.
    /// </summary>
    public BucketKey Insert(TaggedStream<T0> item) {
        BucketKey key = BucketKey.Create(item.Data, this.GetBucketSize());
        if (key == null) { return null; }
        List<TaggedStream<T0>> bucket = null;
        this.buckets.TryGetValue(key, out bucket);
        if (bucket == null) {
            bucket = new List<TaggedStream<T0>>();
            this.buckets[key] = bucket;
        }
        bucket.Add(item);
        return key;
    }
    /// <summary>
    /// Scans only the probe's bucket and returns the first item that StreamUtil.StreamsEqual
    /// reports equal, or null when there is no key, no bucket or no match.
    /// </summary>
    public TaggedStream<T0> Find(TaggedStream<T0> item) {
        BucketKey key = BucketKey.Create(item.Data, this.GetBucketSize());
        if (key == null) { return null; }
        List<TaggedStream<T0>> bucket = null;
        this.buckets.TryGetValue(key, out bucket);
        if (bucket == null) { return null; }

        for (int i = 0; i < bucket.Count; ++i) {
            if (StreamUtil.StreamsEqual(bucket[i].Data, item.Data)) { return bucket[i]; }
        }
        return null;
    }
} // class BucketIndex
