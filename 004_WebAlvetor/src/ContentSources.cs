/// <summary>
/// Factory that picks a ContentSource for a URI, an archive entry or a bitmap. An archive entry
/// gets an ImageResolver when the content type the archive reports for its name matches either of
/// two table strings, and a UriImageSource otherwise. A bitmap is wrapped as PNG.
/// </summary>
internal static class ContentSources
{
    public static ContentSource CreateUriSource(global::System.Uri a)
    {
        return new UriStreamResolver(a);
    }
    public static ContentSource CreateArchiveSource(Archive a, Archive.ArchiveEntry b)
    {
        string contentType = a.blg(FileNames.bos(b.blk, b.bll));
        if (contentType == StringTable.dtg(-1933040530)
            || contentType == StringTable.dtg(-1933040251))
            return new ImageResolver(b);
        return new UriImageSource(b);
    }
    public static ContentSource CreatePngSource(global::System.Drawing.Bitmap a)
    {
        return new EmbeddedImage(a, global::System.Drawing.Imaging.ImageFormat.Png);
    }
}
