/*
 * Opens package parts through an IPackageAccess and caches objects loaded from them by URI.
 * LoadCached returns a cached object when there is one; otherwise it opens the part's stream, runs
 * the loader and caches the result. OpenPartStream looks up an entry by name, optionally against a
 * base URI, and opens the URI resolved from that entry.
 */
using System;
using System.Collections.Generic;
using System.IO;

#nullable disable
internal sealed partial class Lookup
{
    private IPackageAccess source;
    /// <summary>
    /// Keyed by part URI; holds loaded objects of any type, which are cast back to T on a hit.
    /// </summary>
    private readonly Dictionary<Uri, object> cache = new Dictionary<Uri, object>();

    public Lookup(IPackageAccess source) => this.source = source;

    public T LoadCached<T>(Uri uri, SeqHelpers.Projection<T, Stream> load) where T : class
    {
        object o;
        if (this.cache.TryGetValue(uri, out o))
            return (T)o;
        Stream stream = this.OpenStream(uri);
        // A part with no stream returns null and caches nothing, so a later call asks the source
        // again.
        if (stream == null)
            return default(T);
        // The stream is disposed once load returns, and the result is cached even when it is null.
        using (stream)
        {
            T obj = load(stream);
            this.cache.Add(uri, (object)obj);
            return obj;
        }
    }

    public Stream OpenStream(Uri uri) => this.source.OpenStream(uri);

    public string GetContentType(Uri uri) => this.source.GetContentType(uri);

    public Stream OpenPartStream(string name)
    {
        Lookup.LookupResult result = this.FindEntry(name);
        // Returns null instead of a stream when FindEntry finds no entry.
        return result == null ? (Stream)null : this.OpenStream(result.ResolveUri());
    }

    public Stream OpenPartStream(Uri baseUri, string name)
    {
        Lookup.LookupResult result = this.FindEntry(baseUri, name);
        return result == null ? (Stream)null : this.OpenStream(result.ResolveUri());
    }

    private sealed class PartNameFilter
    {
        public string PartName;

        public PartNameFilter()
        {
        }

        internal bool MatchesPartName(Lookup.LookupResult result) => result.PartName == this.PartName;
    }

    public sealed class LookupResult
    {
        public readonly string PartName;
        public readonly string Id;
        public readonly Uri BaseUri;
        public readonly Uri TargetUri;

        public LookupResult(string partName, string id, Uri baseUri, Uri targetUri)
        {
            this.PartName = partName;
            this.Id = id;
            this.BaseUri = baseUri;
            this.TargetUri = targetUri;
        }

        /// <summary>
        /// Resolves TargetUri against BaseUri through DigitConverter.ResolveUri.
        /// </summary>
        public Uri ResolveUri() => DigitConverter.ResolveUri(this.BaseUri, this.TargetUri);
    }

    private sealed class IdFilter
    {
        public string Id;

        public IdFilter()
        {
        }

        internal bool MatchesId(Lookup.LookupResult result) => result.Id == this.Id;
    }

    private sealed class TargetFilter
    {
        public string TargetName;

        public TargetFilter()
        {
        }

        /// <summary>
        /// Compares TargetName with the result's Id, not its PartName.
        /// </summary>
        internal bool MatchesTarget(Lookup.LookupResult result) => result.Id == this.TargetName;
    }

    private sealed class PartNameMatcher
    {
        public string PartName;

        public PartNameMatcher()
        {
        }

        internal bool MatchesPartNameValue(Lookup.LookupResult result) => result.PartName == this.PartName;
    }
}
