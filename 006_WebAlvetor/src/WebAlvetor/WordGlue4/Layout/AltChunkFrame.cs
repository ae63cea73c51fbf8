/*
 * A layout frame for an embedded document chunk, identified by a relationship id and an
 * ImageSource. While it renders, the render context's package source is swapped to the embedded
 * Doc's source and then restored, so nested content reads from the chunk. When reflow splits the
 * frame, it inserts copies from NewSelf. These copies share the same Doc and link back to the
 * first frame through OriginalSelf.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.WordGlue4.Rendering;

namespace WebAlvetor.WordGlue4.Layout
{
	public sealed partial class AltChunkFrame : Frame, IDisposable
	{
		internal readonly string partName;

		internal readonly ImageSource source;

		private Doc document;

		private bool isLoaded;

		private bool disposed;

		private readonly bool configEnabled;

		public AltChunkFrame()
		{
		}

		internal AltChunkFrame(string relationshipId, ImageSource package)
			: this(relationshipId, package, isConfigEnabled: true)
		{
		}

		/// <summary>
		/// When configuration is disabled, the base class gets its own CascadingStyleStore for this
		/// type. The location string is appended to the summary.
		/// </summary>
		internal AltChunkFrame(string relationshipId, ImageSource package, bool isConfigEnabled)
			: base(isConfigEnabled, ((isConfigEnabled) ? null : new CascadingStyleStore(null, typeof(AltChunkFrame), false)), null)
		{
			partName = relationshipId;
			source = package;
			configEnabled = isConfigEnabled;
			SetExtraSummary(package.Location().OriginalString);
		}

		public void Dispose()
		{
			Dispose(disposing: true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Runs once, and later calls do nothing. Because NewSelf copies share the document
		/// reference, disposing one frame disposes the Doc that all of them reference.
		/// </summary>
		private void Dispose(bool disposing)
		{
			if (!disposed)
			{
				if (disposing && document != null)
				{
					((IDisposable)document).Dispose();
					document = null;
				}
				disposed = true;
				GC.KeepAlive(document);
			}
		}

		private protected override void RenderSelf(IRenderingContext context, RenderContext renderContext)
		{
			// Saved here and restored in finally, so an exception from base rendering still leaves
			// the outer source in place.
			PackageReader dhw = renderContext.Source.Source;
			try
			{
				renderContext.Source.Source = document.DocumentFrame.GetSourceDocument().Source;
				base.RenderSelf(context, renderContext);
			}
			finally
			{
				renderContext.Source.Source = dhw;
			}
		}

		private protected override LayoutAction HandleChildReflow(ReflowState state, LinkedListNode<Frame> node)
		{
			AltChunkFrame frame = (AltChunkFrame)NewSelf();
			return ReflowInsertBefore(frame, node);
		}

		protected override Frame NewSelf()
		{
			// The shared dummy container is never copied.
			if (this == Frame.DummyContainer2)
			{
				return this;
			}
			AltChunkFrame frame = new AltChunkFrame(partName, source, configEnabled)
			{
				isLoaded = isLoaded,
				document = document
			};
			frame.OriginalSelf = ((OriginalSelf != null) ? OriginalSelf : this);
			frame.SetStyleLink(GetStyleLink());
			return frame;
		}
	}
}
