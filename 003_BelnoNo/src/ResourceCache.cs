using System;
using System.Collections.Generic;
using System.IO;

internal sealed partial class ResourceCache {
    private Store Base;

    public ResourceCache(Store a) { Base = a; }

    /// <summary>
    /// Returns the cached object for a URI, or opens the stream once and caches what the projection
    /// builds from it.
    /// </summary>
    public T Load<T>(Uri a, SeqHelpers.Projection<T, Stream> b) where T : class {
        object i;
        if (_instances.TryGetValue(a, out i)) return (T)i;

        // The stream is disposed once the projection returns, so the projection must not keep it.
        using (var t = OpenUri(a)) {
            // A missing resource is not cached, so a later call will try opening it again.
            if (t == null) return null;

            T final = b(t);
            // A null projection result is cached too and comes back as null on later calls.
            _instances.Add(a, final);
            return final;
        }
    }

    public Stream OpenUri(Uri a) {
        return Base.Open(a);
    }

    public string ResolvePath(Uri a) {
        return Base.ResolvePath(a);
    }

    public Stream OpenByName(string a) {
        var i = FindAlternative(a);
        if (i == null) return null;
        return OpenUri(i.Resolve());
    }
    public Stream OpenByName(Uri a, string b) {
        var i = FindAlternative(a, b);
        if (i == null) return null;
        return OpenUri(i.Resolve());
    }

    /// <summary>
    /// Names a resource by a base and a relative URI; Resolve combines them into the address that
    /// gets opened.
    /// </summary>
    public sealed class ResourceReference {
        public readonly string Name;
        public readonly string Category;
        public readonly Uri BaseUri;
        public readonly Uri RelativeUri;

        public ResourceReference(string a, string b, Uri c, Uri d) {
            Name = a;
            Category = b;
            BaseUri = c;
            RelativeUri = d;
        }

        public Uri Resolve() {
            return DigitConverter.ResolveUri(BaseUri, RelativeUri);
        }
    }
    
    private readonly Dictionary<Uri, object> _instances = new Dictionary<Uri, object>();
}
