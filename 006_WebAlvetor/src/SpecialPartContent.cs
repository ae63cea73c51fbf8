/*
 * Supplies a package part as a PNG image, converting it on first use and caching the result in the
 * Document. OpenStream first returns cached bytes under the part's resolved name. Next it asks the
 * document's history for a matching earlier stream whose bytes can be reused. Otherwise it tries a
 * metafile conversion under a timeout, then a TIFF conversion, then draws a placeholder. Location
 * depends on whether OpenStream reused a match, so its result is only final after OpenStream has
 * run.
 */
using System;
using System.IO;
using System.Linq;
using System.Drawing;
using System.Drawing.Imaging;
using System.Threading;
using WebAlvetor.WordGlue4;

internal sealed class SpecialPartContent : ImageSource
{
    private readonly Lookup.LookupResult _part;
    /// <summary>
    /// Set only when OpenStream reuses a history match; it then replaces the part's own name in
    /// Location.
    /// </summary>
    private string _new_path;
    public SpecialPartContent(Lookup.LookupResult part)
    {
        _part = part;
    }

    public override Stream OpenStream(Document ref_state, Options options)
    {
        string name = _part.ResolveUri().OriginalString;

        byte[] image_bytes;
        // A name converted earlier returns its stored PNG bytes directly, without reading the part
        // again.
        if (ref_state.streams.TryGetValue(name, out image_bytes))
        {
            return new MemoryStream(image_bytes);
        }

        _ = ref_state.options.ImageDpi;

        Stream istr = null;
        using (Stream sstr = new GenericPartContent(_part).OpenStream(ref_state, options))
        {
            // The part is copied into memory so it can be rewound between the conversion attempts
            // below.
            istr = StreamUtil.ToMemoryStream(sstr);
        }

        TaggedStream<string> replacement_decoder = new TaggedStream<string>(name, istr);
        TaggedStream<string> replacement = ref_state.history.Find(replacement_decoder);

        // A match is used only if its tag also has stored bytes; otherwise conversion goes ahead.
        if (replacement != null && ref_state.streams.TryGetValue(replacement.Tag, out image_bytes))
        {
            _new_path = replacement.Tag;
            return new MemoryStream(image_bytes);
        }

        // convert the image to a png
        MemoryStream ostr = new MemoryStream();
        // The metafile converter works on its own copy and writes to ostr only when it finishes
        // without error, so a failed or timed-out attempt leaves ostr empty for the TIFF attempt.
        bool success = content_from_wmf(istr, ostr, options.MetafileTimeout);
        if (!success)
        {
            istr.Position = 0;
            success = content_from_tiff(istr, ostr);
        }
        if (!success)
        {
            error_image(istr, ostr);
        }

        // The name was found absent from streams at the top, so Add keys the new PNG under it; the
        // history then records this stream so later Find calls can return it.
        ref_state.streams.Add(name, ostr.GetBuffer());
        ref_state.history.Insert(replacement_decoder);

        ostr.Position = 0;
        return ostr;
    }

    public override Uri Location()
    {
        // A part resolving to "media/img1.wmf" gives "media/img1.wmf.png"; a reused match gives
        // its tag plus ".png".
        return new Uri((_new_path == null ? _part.ResolveUri().OriginalString : _new_path) + ".png", UriKind.Relative);
    }

    private static bool content_from_wmf(Stream istr, MemoryStream ostr, TimeSpan timeout)
    {
        // The worker gets its own copy of the input, and istr's position is restored so the caller
        // can read it again from the same place.
        MemoryStream local_istr = new MemoryStream();
        long start = istr.Position;
        istr.CopyTo(local_istr);
        istr.Position = start;
        local_istr.Position = 0;
        MemoryStream local_ostr = new MemoryStream();

        Exception image_exception = null;

        Thread thd = new Thread(new ThreadStart(delegate
        {
            content_from_wmf_worker(local_istr, local_ostr, ref image_exception);
        }));
        thd.Start();
        // Join returns false when the worker runs past timeout; the thread is then aborted and the
        // conversion counts as failed.
        bool success = thd.Join(timeout);
        if (!success)
        {
            thd.Abort();
            return false;
        }

        if (image_exception == null)
        {
            local_ostr.WriteTo(ostr);
        }

        return (image_exception == null);
    }

    private static void content_from_wmf_worker(Stream istr, MemoryStream ostr, ref Exception image_exception)
    {
        try
        {
            using (Metafile img = new Metafile(istr))
            {
                // Rendered at twice the metafile's size, so a 100 by 50 metafile yields a 200 by
                // 100 PNG.
                using (Bitmap img2 = new Bitmap(img, img.Width * 2, img.Height * 2))
                {
                    img2.Save(ostr, ImageFormat.Png);
                }
            }
        }
        catch (Exception ex)
        {
            image_exception = ex;
        }
    }

    private static bool content_from_tiff(Stream istr, MemoryStream ostr)
    {
        try
        {
            long pos = istr.Position;
            // If the first four-byte sequence is not found, the second search restarts from the
            // saved position; any exception in this method returns false.
            bool isTIF = StreamUtil.SeekSequence(istr, new byte[] { 0x4D, 0x4D, 0x00, 0x2A });
            if (!isTIF)
            {
                istr.Position = pos;
                isTIF = StreamUtil.SeekSequence(istr, new byte[] { 0x49, 0x49, 0x2A, 0x00 });
            }

            if (!isTIF) return false;

            MemoryStream mstr = new MemoryStream();
            StreamUtil.CopyStream(istr, mstr);
            mstr.Position = 0;
            using (Image img = Image.FromStream(mstr))
            {
                img.Save(ostr, ImageFormat.Png);
            }
        }
        catch
        {
            return false;
        }
        return true;
    }

    private static void error_image(Stream istr, MemoryStream ostr)
    {
        // The fallback is a 20 by 20 light-gray square with a centered red X, so the caller still
        // gets an image.
        using (Bitmap bmp = new Bitmap(20, 20))
        {
            using (Graphics g = Graphics.FromImage(bmp))
            {
                using (Font f = new Font("Arial", 12, FontStyle.Bold, GraphicsUnit.Pixel))
                {
                    Rectangle area = new Rectangle(0, 0, 20, 20);
                    StringFormat fmt = new StringFormat();
                    fmt.Alignment = StringAlignment.Center;
                    fmt.LineAlignment = StringAlignment.Center;

                    g.FillRectangle(Brushes.LightGray, area);
                    g.DrawString("X", f, Brushes.Red, area, fmt);
                }
            }

            bmp.Save(ostr, ImageFormat.Png);
        }
    }
}
