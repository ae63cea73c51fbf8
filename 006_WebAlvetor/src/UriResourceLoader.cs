/*
 * Opens an image's bytes from a URI, looking first in the document's ResourceCache, then at an
 * existing local file, then making a web request. Web results are cached under the absolute URI,
 * with a failure stored as null, so later calls for the same address reuse the entry. The caller
 * owns the returned stream.
 */
using System;
using System.IO;
using System.Net;

internal sealed class UriResourceLoader : ImageSource
{
    private Uri sourceUri;

    public UriResourceLoader(Uri uri)
    {
        sourceUri = uri;
    }

    public override Stream OpenStream(Document document, WebAlvetor.WordGlue4.Options options)
    {
        string key = sourceUri.AbsoluteUri;
        byte[] data;
        if (document.ResourceCache.TryGetValue(key, out data))
        {
            // A cached null marks an earlier failed request, so null is returned without trying
            // again.
            if (data == null)
            {
                return null;
            }
            return new MemoryStream(data);
        }
        if (sourceUri.IsFile && File.Exists(sourceUri.LocalPath))
        {
            // Local files are streamed directly and are not added to the cache.
            return new FileStream(sourceUri.LocalPath, FileMode.Open, FileAccess.Read, FileShare.Read);
        }
        WebRequest request = WebRequest.Create(sourceUri);
        request.Proxy = null;
        Stream response = null;
        try
        {
            response = request.GetResponse().GetResponseStream();
        }
        catch (WebException)
        {
        }
        if (response == null)
        {
            document.ResourceCache.Add(key, null);
            return null;
        }
        using (response)
        {
            MemoryStream buffer = new MemoryStream();
            StreamUtil.CopyStream(response, buffer);
            document.ResourceCache.Add(key, buffer.ToArray());
            // The buffer is rewound after ToArray so the caller reads from the first byte.
            buffer.Position = 0;
            return buffer;
        }
    }

    public override Uri Location()
    {
        return sourceUri;
    }
}
