/*
 * Opens the content at a Uri as a stream. Downloaded bytes are cached per session under the
 * absolute URI, so repeat requests are served from memory.
 */
using System;
using System.IO;
using System.Net;
using WebAlvetor.WordGlue4;

internal sealed class UriStreamResolver : ContentSource
{
    private Uri _address;

    public UriStreamResolver(Uri address)
    {
        _address = address;
    }

    public override Stream OpenStream(RenderSession session, Options options)
    {
        string key = _address.AbsoluteUri;
        byte[] cached;
        if (session.Resources.TryGetValue(key, out cached))
        {
            // A cached null marks an earlier failed request, so it returns null without trying
            // again.
            if (cached == null)
            {
                return null;
            }
            return new MemoryStream(cached);
        }
        // Existing local files are opened directly and never cached.
        if (_address.IsFile && File.Exists(_address.LocalPath))
        {
            return new FileStream(_address.LocalPath, FileMode.Open, FileAccess.Read, FileShare.Read);
        }
        WebRequest request = WebRequest.Create(_address);
        request.Proxy = null;
        Stream response = null;
        try
        {
            response = request.GetResponse().GetResponseStream();
        }
        catch (WebException)
        {
        }
        // A WebException leaves response null, which is cached as null and returned.
        if (response == null)
        {
            session.Resources.Add(key, null);
            return null;
        }
        using (response)
        {
            MemoryStream buffer = new MemoryStream();
            EqualityHelper.emq(response, buffer);
            session.Resources.Add(key, buffer.ToArray());
            // The buffer is rewound after copying so the caller reads from the start.
            buffer.Position = 0;
            return buffer;
        }
    }

    public override Uri GetAddress()
    {
        return _address;
    }
}
