/*
 * Serves a linked metafile as PNG bytes, with caching per document. It first returns bytes cached
 * under the link's path. Otherwise it loads the resource and reuses bytes cached under the tag of
 * an earlier tagged stream. New content is rendered on a worker thread within a time limit. If
 * that fails, it is decoded as TIFF, and if that fails too, it is replaced by a 20x20 placeholder.
 * The result is cached under the request path.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using WebAlvetor.WordGlue4;

internal sealed class MetafileImageResolver : PartSource
{
	private Lookup.LookupResult link;
	private string sharedPath;

	public MetafileImageResolver(Lookup.LookupResult link) : base()
	{
		this.link = link;
	}

	public override Stream __n7cbad880cb65ec3ec45f3f15(Document document, Options options) // convert metafile to png
	{
		string requestpath = this.link.ayq().OriginalString;
		byte[] data = null;

		if (document.fje.TryGetValue(requestpath, out data))
		{
			return new MemoryStream(data);
		}

		_ = document.fjh.store;

		System.IO.Stream raw = null;

		using (var native = new ExternalResourceLoader(this.link).__n7cbad880cb65ec3ec45f3f15(document, options))
		{
			raw = StreamUtil.ToMemoryStream(native);
		}
		var q = new TaggedStream<string>(requestpath, raw);

		// When document.fjf.cbs returns an earlier tagged stream whose tag already has cached
		// bytes, those bytes are reused and GetBaseUri builds its URI from that tag.
		var existing = document.fjf.cbs(q);
		if (existing != null && document.fje.TryGetValue(existing.Tag, out data))
		{
			this.sharedPath = existing.Tag;
			return new System.IO.MemoryStream(data);
		}

		var img = new System.IO.MemoryStream();
		bool success = RenderWithTimeout(raw, img, options.MetafileTimeout);

		if (!success)
		{
			// Rewinding makes the TIFF search start from the first byte.
			raw.Position = 0;
			success = ConvertTiff(raw, img);
		}

		if (!success)
		{
			DrawPlaceholder(raw, img);
		}

		// The PNG bytes are stored under the request path and q is registered, so later calls for
		// this path return the cached bytes.
		document.fje.Add(requestpath, img.GetBuffer());
		document.fjf.cbr(q);

		img.Position = 0;
		return img;
	}

	public override Uri GetBaseUri()
	{
		return new Uri((this.sharedPath == null ? this.link.ayq().OriginalString : this.sharedPath) + StringTable.cin(301824803), UriKind.Relative);
	}

	private static bool RenderWithTimeout(System.IO.Stream file, System.IO.MemoryStream result, TimeSpan timeout) // render on a separate thread so that a conversion that takes too long can be abandoned
	{
		var source = new System.IO.MemoryStream();
		var start = file.Position;
		file.CopyTo(source);
		file.Position = start;
		source.Position = 0;
		// The worker writes into its own stream. Result receives that output only after a clean
		// finish.
		var target = new System.IO.MemoryStream();
		var thread = new MetafileThreadState
		{
			source = source,
			target = target,
			error = null
		};

		System.Threading.Thread t = new System.Threading.Thread(new System.Threading.ThreadStart(thread.Run));
		t.Start();

		// On timeout, false is returned and nothing is written to result. Abort is attempted, and
		// the PlatformNotSupportedException raised on runtimes without thread abort is ignored.
		if (!t.Join(timeout))
		{
			try
			{
				t.Abort();
			}
			catch (PlatformNotSupportedException)
			{
			}

			return false;
		}

		if (thread.error == null)
		{
			target.WriteTo(result);
		}

		return (thread.error == null);
	}

	private static void RenderMetafile(System.IO.Stream file, System.IO.MemoryStream result, ref Exception ex)
	{
		try
		{
			using (var emf = new Metafile(file))
			{
				// Renders at twice the metafile's width and height, e.g. 300x200 becomes a 600x400
				// PNG.
				using (var fullbmp = new Bitmap(emf, emf.Width * 2, emf.Height * 2))
				{
					fullbmp.Save(result, ImageFormat.Png);
				}
			}
		}
		catch (Exception ex2)
		{
			// The error goes back through the ref field, so the caller reads it after Join.
			ex = ex2;
		}
	}

	private static bool ConvertTiff(System.IO.Stream file, System.IO.MemoryStream result) // translate a tiff image to png
	{
		try
		{
			var position = file.Position;
			// Searches from the current position for either of two four-byte markers, then decodes
			// the image from the point the search reached.
			var isvalid = StreamUtil.SeekSequence(file, new byte[] { 0x4D, 0x4D, 0x00, 0x2a });

			if (!isvalid)
			{
				file.Position = position;
				isvalid = StreamUtil.SeekSequence(file, new byte[] { 0x49, 0x49, 0x00, 0x2a });
			}

			if (!isvalid)
			{
				return false;
			}

			var mstemp = new MemoryStream();
			StreamUtil.CopyStream(file, mstemp);
			mstemp.Position = 0;

			using (Image image = Image.FromStream(mstemp))
			{
				image.Save(result, ImageFormat.Png);
			}
		}
		catch
		{
			return false;
		}

		return true;
	}

	private static void DrawPlaceholder(System.IO.Stream file, System.IO.MemoryStream result) // can't read metafile, return a placeholder object
	{
		using (var image = new Bitmap(20, 20))
		{
			using (var ig = Graphics.FromImage(image))
			{
				using (var f = new Font(StringTable.cin(301764505), 12, FontStyle.Bold, GraphicsUnit.Pixel))
				{
					Rectangle r = new Rectangle(0, 0, 20, 20);
					StringFormat stringformat = new StringFormat();
					stringformat.Alignment = StringAlignment.Center;
					stringformat.LineAlignment = StringAlignment.Center;
					ig.FillRectangle(Brushes.LightGray, r);
					ig.DrawString(StringTable.cin(301752055), f, Brushes.Red, r, stringformat);
				}
			}

			image.Save(result, ImageFormat.Png);
		}
	}

	private sealed class MetafileThreadState
	{
		public Stream source;
		public MemoryStream target;
		public Exception error;

		public MetafileThreadState()
		{
		}

		internal void Run()
		{
			MetafileImageResolver.RenderMetafile(this.source, this.target, ref this.error);
		}
	}
}
