/*
 * Draws one embedded drawing, whose content comes from a preset bitmap, an image source loaded at
 * render time, or recorded drawing commands that are replayed. FitMarginsToContent runs the
 * frame's filter chain over a placeholder path to find how far effects reach beyond the content,
 * and can only reduce the margins. RenderSelf skips hidden frames and frames on another wrap
 * layer. For a bitmap or image source it clips to the frame, limited to the page, before drawing,
 * then can add signature text read from the package XML, and finally disposes the bitmap so the
 * next render loads it again. Clones made by NewSelf share the content fields with this frame.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using WebAlvetor.WordGlue4.Rendering;
using System.Drawing;

namespace WebAlvetor.WordGlue4.Layout
{
	public sealed partial class DrawingFrame : Frame
	{
		/// <summary>
		/// Size of the content, placed at Bounds.Position. It also gives the source rectangle for
		/// the filter chain.
		/// </summary>
		internal Size contentSize;
		internal ImageSource imageSource;
		internal string unsupportedReason; // Only set if it's not something I can parse
		internal DeferredRenderingContext drawingContent;
		/// <summary>
		/// The bitmap lives only within a render: DrawRenderPath loads it and RenderSelf disposes
		/// it at the end. bitmapRect is its drawing rectangle relative to Bounds.Position.
		/// </summary>
		private Rendering.Bitmap bitmap;
		private Rect bitmapRect;
		internal Rendering.Transform transform = new Rendering.Transform();
		/// <summary>
		/// FitMarginsToContent appends filters here, and both that method and DrawRenderPath apply
		/// the chain.
		/// </summary>
		internal FilterChain shapes = new FilterChain();
		private bool prepared;
		private bool hidden;
		internal Point? anchorPosition;
		internal Point contentOffset;

		public DrawingFrame()
		{
		}

		#region Disposable

		/// <summary>
		/// Only drawingContent is released. Clones get the same drawingContent object from NewSelf,
		/// so disposing one frame affects them too.
		/// </summary>
		public void Dispose()
		{
			if (drawingContent != null)
			{
				drawingContent.Dispose();
			}
		}

		#endregion

		public bool Hidden
		{
			get { return hidden; }
			set { hidden = value; }
		}

		private protected override LayoutAction HandleChildReflow(ReflowState state, LinkedListNode<Frame> child)
		{
			// A drawing has no flowing children, so any child reflow request is invalid.
			throw new InvalidOperationException();
		}

		Rect GetContentRect()
		{
			return new Rect(Bounds.Position, contentSize);
		}

		Rect GetClipRect()
		{
			// The clip covers both the margin-adjusted bounds and the content rectangle, so
			// effects that FitMarginsToContent allowed for stay visible.
			return Rect.Union(Bounds + Margins, GetContentRect());
		}

		/// <summary>
		/// Without an image source there are no effects to measure, and the margins are left
		/// unchanged.
		/// </summary>
		internal void FitMarginsToContent()
		{
			if (imageSource == null) {
				return;
			}
			if (imageSource.Document != null) {
				shapes.filters.Add(new TransformFilter(imageSource.Document));
			}
			if (imageSource.Metrics != null) {
				imageSource.Metrics.AppendEntry(shapes);
			}
			if (imageSource.Theme != null) {
				imageSource.Theme.EmitContent(shapes, SectionLayoutBuilder.EmitMode.Footer);
			}
			// A placeholder target with no bitmap and a rectangle path of the content size is
			// filtered only to measure the resulting bounds.
			RenderTarget node = new RenderTarget();
			node.SetClip(imageSource.Document);
			Rect bitmap_bounds = new Rect(new Point(), contentSize);
			node.Layers.Add(new ImageBounds((System.Drawing.Bitmap)null, bitmap_bounds));
			node.SetPath(new Rendering.GraphicsPath());
			node.GetPath().AddRect(bitmap_bounds);
			shapes.Apply(node);
			Rect new_bounds = bitmap_bounds;
			// A usable outline's weight is taken into account before the bounds are merged with
			// the filtered layer's bounds.
			if (imageSource.Options != null && imageSource.Options.IsUsable()) {
				new_bounds += new Inset(-imageSource.Options.Weight);
			}
			new_bounds = Rect.Union(node.PeekLayer().GetBounds(), new_bounds);
			Inset margins = Margins;
			// Inset.Min keeps the smaller value per side, so margins never grow from this call.
			Inset new_margins = Inset.Min(margins, Inset.Map(bitmap_bounds, new_bounds));
			if (new_margins != margins) {
				// Negative image margins can't be stored in our structure, so they
				// get stored in the frame margins.  We only add new, negative
				// margins, since if we're somewhere else in the page we don't want
				// to get any further away.
				Margins = new_margins;
			}
		}

		private protected override void RenderSelf(Rendering.IRenderingContext ctx, RenderContext settings)
		{
			if (GetStyleLink().IsHidden())
			{
				return;
			}
			// RenderSelf is invoked per layer mode, and the drawing draws only in its own wrap
			// layer.
			if (settings.LayerMode != GetStyleLink().GetWrapLayer()) {
				return;
			}
			Rect clip;
			clip = new Rect();
			string signature;
			// The clip is computed only for a bitmap or an image source. Otherwise it stays an
			// empty Rect, which also blocks the signature text below.
			if (bitmap != null || imageSource != null) {
				// We need to reset the final bounds in any case.
				clip = GetClipRect();
				// The page rectangle starts at the origin, so the clip is cut to the page.
				Rect checking = new Rect(new Point(0, 0), settings.PageSize);
				clip = Rect.Intersect(clip, checking);
			}
			if (bitmap != null) {
				if (!clip.IsEmpty) {
					if (settings.Options.ClippingEnabled) {
						ctx.PushClip(clip);
					}
					if (settings.Options.ClippingOutlines) {
						ctx.DrawRectangle(null, new Rendering.Pen(Rendering.Color.Chocolate, 2), clip);
					}
					if (imageSource != null && imageSource.Options != null)
					{
						BorderRendering.DrawOutline(ctx, bitmapRect + Bounds.Position, imageSource.Options);
					}
					ctx.DrawImage(bitmap, bitmapRect + Bounds.Position);
					if (settings.Options.ClippingEnabled) {
						ctx.PopClip();
					}
				}
			} else if (imageSource != null) {
				if (!clip.IsEmpty) {
					if (settings.Options.ClippingEnabled) {
						ctx.PushClip(clip);
					}
					if (settings.Options.ClippingOutlines) {
						ctx.DrawRectangle(null, new Rendering.Pen(Rendering.Color.Chocolate, 2), clip);
					}
					DrawRenderPath(ctx, settings);
					if (settings.Options.ClippingEnabled) {
						ctx.PopClip();
					}
				}
			} else {
				// An unsupported drawing throws only under ErrorOnRender. Otherwise rendering
				// falls through to any recorded content.
				if (unsupportedReason != null && settings.Options.UnsupportedDrawingTypesAction == ErrorAction.ErrorOnRender) {
					throw new NotImplementedException(unsupportedReason);
				}
				if (drawingContent != null)
				{					
					// The lock matters because clones share this object and replay can be reached
					// from several frames.
					lock (drawingContent)
					{
						// Inside a fit-to-text BoxFrame, the parent's padded border box is drawn
						// with the content's current pen instead of replaying. Example: a box
						// height of 40 with PaddingTop 3 is drawn 46 high.
						bool fit_to_text = Parent.StyleStore.IsFlagSet<SizingFlags>(PropertyKey.BoxAttrs, SizingFlags.FitToText);
						if (Parent is BoxFrame && fit_to_text)
						{
							BorderSpec border_area_box = BorderRendering.CreateFrameBox(Parent);
							border_area_box = BorderRendering.ApplyPaddingForBorders(border_area_box, Parent.StyleStore);
							double pad = 0d;
							Parent.StyleStore.TryGetValue<double>(PropertyKey.PaddingTop, ref pad);
							border_area_box.Bounds = new Rect(border_area_box.Bounds.X, border_area_box.Bounds.Y,
								border_area_box.Bounds.Width, border_area_box.Bounds.Height + 2 * pad);
							ctx.DrawRectangle(null, drawingContent.currentPen, border_area_box.Bounds);

						}
						else
						{
							drawingContent.Replay(ctx, Bounds.Position, settings);						
						}

						// The recorded content is replayed a second time into a PathRecorder only
						// to draw its path as a red debug outline.
						if (settings.Options.DrawPathPoints) {
							PathRecorder g = new PathRecorder();
							drawingContent.Replay(g, Bounds.Position, settings);
							ctx.DrawPath(null, new Rendering.Pen(Rendering.Color.Red, 0.3), g.GetPath().BuildDebugOutline());
						}
					}
				}
			}
			// Signature text is drawn only when it is non-empty and the clip is non-empty.
			signature = GenerateSignatureText(settings);
			if (!String.IsNullOrEmpty(signature) && !clip.IsEmpty)
			{
				if (settings.Options.ClippingEnabled) {
					ctx.PushClip(clip);
				}
				if (settings.Options.ClippingOutlines) {
					ctx.DrawRectangle(null, new Rendering.Pen(Rendering.Color.Chocolate, 2), clip);
				}
				TextRun sig_text = new TextRun(signature ?? String.Empty, new Rendering.Brush(Rendering.Color.Black), new Rendering.Font(ResourceStrings.GetString(-1833385091), 12));
				TextRun heading_text = new TextRun(ResourceStrings.GetString(-1833385111) + signature, new Rendering.Brush(Rendering.Color.Black), new Rendering.Font(ResourceStrings.GetString(-1833385091), 7));
				FontMetrics test = new FontMetrics(sig_text.Font);
				// Example: with Bounds.Top 100, Bottom 160 and an ascent of 11, the 12-point text
				// is placed at y = 130 - 11 + 2.5 = 121.5.
				ctx.DrawText(sig_text, new Point(Bounds.Left + 32.5, (Bounds.Top + Bounds.Bottom) / 2 - test.Ascent() + 2.5));
				// The 7-point heading sits 4 units above the bottom edge less its size; with
				// Bottom 160 it is placed at y = 149.
				ctx.DrawText(heading_text, new Point(Bounds.Left + 7.5, Bounds.Bottom - heading_text.Font.Size - 4));
				if (settings.Options.ClippingEnabled) {
					ctx.PopClip();
				}
			}
			// Disposing and nulling here makes DrawRenderPath load the bitmap again on the next
			// render.
			if (bitmap != null) {
				bitmap.Dispose();
			}
			bitmap = null;
		}

		/// <summary>
		/// Returns null unless signatures are enabled and the style has a SignatureID. It also
		/// returns null when the package entry, part stream, outer node or text node is missing;
		/// otherwise it returns the text node's inner text.
		/// </summary>
		private string GenerateSignatureText(RenderContext settings)
		{
			if (!settings.Options.DrawSignatures) {
				return null;
			}
			string rId = StyleStore.GetValue<string>(PropertyKey.SignatureID);
			if (rId == null) {
				return null;
			}
			Lookup opc = settings.Source.Source.store;
			Lookup.LookupResult docRel = opc.FindEntry(ResourceStrings.GetString(-1833385189));
			if (docRel == null) {
				return null;
			}
			Stream docStream = opc.OpenPartStream(docRel.TargetUri, ResourceStrings.GetString(-1833384969));
			if (docStream == null) {
				return null;
			}
			XmlDocument xmldoc = new XmlDocument(); // doc
			// With no resolver, XmlDocument fetches no external DTDs or entities while loading.
			xmldoc.XmlResolver = null;
			xmldoc.Load(docStream);
			XmlNamespaceManager xmlnsManager = new XmlNamespaceManager(xmldoc.NameTable);
			xmlnsManager.AddNamespace("default", ResourceStrings.GetString(-1833385918));
			xmlnsManager.AddNamespace("w", ResourceStrings.GetString(-1833385960));
			// The XPath is built around rId, so the outer node is looked up per signature ID.
			XmlNode outerNode = xmldoc.SelectSingleNode(ResourceStrings.GetString(-1833385938) + rId + ResourceStrings.GetString(-1833385730), xmlnsManager);
			if (outerNode == null) {
				return null;
			}
			XmlNode signatureText = outerNode.SelectSingleNode(ResourceStrings.GetString(-1833385751), xmlnsManager);
			if (signatureText == null) {
				return null;
			}
			return signatureText.InnerText;
		}

		/// <summary>
		/// When the bitmap cannot be loaded, a signature-line placeholder is drawn if the image
		/// location contains a resource string; otherwise a debug rectangle is drawn.
		/// </summary>
		private void DrawRenderPath(Rendering.IRenderingContext ctx, RenderContext settings)
		{
			bitmap = BorderRendering.LoadBitmap(imageSource, settings);
			bool sigLine = imageSource.Location().OriginalString.Contains(ResourceStrings.GetString(-1833355012));
			if (bitmap == null)
			{
				if (sigLine)
				{
					SignLineImageDefault(imageSource, settings, ctx, GetContentRect());
				}
				else
				{
					BorderRendering.DrawDebugRect(ctx, GetContentRect());
				}
				return;
			}
			// With no filters, the bitmap is stretched to the content rectangle, and bitmapRect is
			// set to that size at the origin.
			if (shapes.filters.Count == 0) {
				if (imageSource != null && imageSource.Options != null) {
					BorderRendering.DrawOutline(ctx, GetContentRect(), imageSource.Options);
				}
				ctx.DrawImage(bitmap, GetContentRect());
				bitmapRect = new Rect(0, 0, GetContentRect().Width, GetContentRect().Height);
				return;
			}
			RenderTarget gp = new RenderTarget();
			Rect bitmap_bounds = new Rect(new Point(), contentSize);
			// The transform relates the content bounds to the bitmap's pixel rectangle, so filters
			// work in content units.
			gp.SetTransform(new Rendering.Transform(bitmap_bounds, new Rect(new Point(), new Size(bitmap.Width, bitmap.Height))));
			gp.SetClip(imageSource.Document);
			gp.Layers.Add(new ImageBounds(bitmap.DrawingBitmap, bitmap_bounds));
			gp.SetPath(new Rendering.GraphicsPath());
			gp.GetPath().AddRect(bitmap_bounds);
			shapes.Apply(gp);
			bitmapRect = gp.PeekLayer().GetBounds();
			// The filtered layer's image replaces the bitmap's pixels. It can be null, which is
			// why the draw below is guarded.
			bitmap.DrawingBitmap = gp.PeekLayer().GetImage();
			if (imageSource != null && imageSource.Options != null) {
				BorderRendering.DrawOutline(ctx, bitmapRect + Bounds.Position, imageSource.Options);
			}
			if (bitmap.DrawingBitmap != null) {
				ctx.DrawImage(bitmap, bitmapRect + Bounds.Position);
			}
		}

		/// <summary>
		/// Only content fields are copied. The bitmap, bitmapRect, transform, hidden flag and
		/// contentOffset start at their defaults in the clone.
		/// </summary>
		protected override Frame NewSelf()
		{
			DrawingFrame clone = new DrawingFrame();

			clone.OriginalSelf = OriginalSelf != null ? OriginalSelf : this;
			clone.SetStyleLink(GetStyleLink());

			clone.contentSize = contentSize;
			clone.imageSource = imageSource;
			clone.unsupportedReason = unsupportedReason;
			clone.shapes = shapes;
			clone.drawingContent = drawingContent;
			clone.anchorPosition = anchorPosition;

			return clone;
		}

		/// <summary>
		/// Opens the source's own part and three parts named by resource strings, then lets
		/// SignatureLineImage draw them into bounds at scale 1. Any exception, including a missing
		/// part, falls back to a debug rectangle. All four streams are disposed when the
		/// constructor returns.
		/// </summary>
		private void SignLineImageDefault(ImageSource source, RenderContext settings, Rendering.IRenderingContext ctx, Rect bounds)
		{
			try
			{
				string error = ResourceStrings.GetString(-1833385854);
				string default_image_uri = ResourceStrings.GetString(-1833385823);
				string default_vml = ResourceStrings.GetString(-1833385640);
				string uri = source.Location().OriginalString;
				double scale = 1.0;
                string default_second_file = ResourceStrings.GetString(-1833355012);
				using (Stream vmlFile = settings.Source.Source.store.OpenPartStream(uri))
				{
					using (Stream defImgFile = settings.Source.Source.store.OpenPartStream(default_image_uri))
					{
						using (Stream errImgFile = settings.Source.Source.store.OpenPartStream(error))
						{
							using (Stream defVmlFile = settings.Source.Source.store.OpenPartStream(default_vml))
							{
								new SignatureLineImage(vmlFile, errImgFile, defImgFile, defVmlFile, ctx, bounds, default_second_file, scale);
							}
						}
					}
				}
			}
			catch (Exception)
			{
				BorderRendering.DrawDebugRect(ctx, GetContentRect());
			}
		}
	}
}
