using System;
using System.IO;
using System.Net;
using WebAlvetor.WordGlue4;

/// <summary>
/// Loads a resource from embedded data, a local file or the web, caching web results in the
/// context's embedded data.
/// </summary>
internal sealed class CachedUriStreamSource : ResourceLoader {
    private Uri Root;

    public CachedUriStreamSource(Uri a) { Root = a; }

    public override Stream OpenStream(ConversionContext2 a, Options b) {
        string key = Root.AbsoluteUri;
        byte[] data;
        // A cached null records an earlier failed fetch, so the request is not repeated.
        if (a.EmbeddedData.TryGetValue(key, out data)) {
            if (data == null) return null;

            return new MemoryStream(data);
        } else if (Root.IsFile && File.Exists(Root.LocalPath)) {
            return new FileStream(Root.LocalPath, FileMode.Open, FileAccess.Read);
        } else {
            WebRequest r = WebRequest.Create(Root);
            // Clearing the proxy makes the request go direct rather than through any configured
            // proxy.
            r.Proxy = null;

            Stream s = null;
            try {
                s = r.GetResponse().GetResponseStream();
            } catch (WebException) { /* the given URL resulted in an HTTP error. We check for null below. */ }

            if (s == null) {
                // Caching null here makes later calls for the same key return null straight away.
                a.EmbeddedData.Add(key, null);
                return null;
            }

            using (s) {
                var ms = new MemoryStream();
                Conversion.CopyStream(s, ms);
                // The bytes are stored before returning, so later calls read from the cache
                // instead of the network.
                a.EmbeddedData.Add(key, ms.ToArray());
                ms.Position = 0;
                return ms;
            }
        }
    }

    public override System.Uri GetBaseUri() { return Root; }
}
