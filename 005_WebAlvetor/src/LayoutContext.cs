/*
 * Holds the state shared during one layout pass, including the document, its options, frames with
 * their data, a stack of paragraph lists and a font cache. Construction seeds the paragraph stack
 * and links the font cache to the document body, and Dispose releases the cache.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.WordGlue4;
using WebAlvetor.WordGlue4.Layout;

internal sealed class LayoutContext : IDisposable {

	public FrameKind Target;
	public Size PageSize;
	public readonly Document Document;
	public readonly Options Options;
	public int Multiplier = 1;
	private List<KeyValuePair<Frame, FrameData>> frames = new List<KeyValuePair<Frame, FrameData>>();
	public readonly Stack<List<ParagraphFrame>> paragraphStack = new Stack<List<ParagraphFrame>>();
	public readonly FontCache Resources = new FontCache();

	public LayoutContext (Document document, Options options) {
		// Seeding one empty list lets Peek on the paragraph stack succeed before anything else is
		// pushed.
		paragraphStack.Push (new List<ParagraphFrame> ());
		this.Document = document;
		Options = options;
		// The font cache draws its fonts from the document body, so a null document throws here.
		Resources.FontProvider = document.Body;
	}

	public List<KeyValuePair<Frame, FrameData>> GetFrames() {
		return frames;
	}

	public void SetFrames (List<KeyValuePair<Frame, FrameData>> value) {
		this.frames = value;
	}

	/// <summary>
	/// Utility method to dispose a container of disposables
	/// </summary>
	private static void DisposeAll<T>(IEnumerable<T> all) where T : IDisposable {
		foreach(T each in all) {
			IDisposable toDispose = each;
			// Null entries are skipped rather than disposed.
			if (toDispose != null) {
				toDispose.Dispose();
			}
		}
	}

	/// <summary>
	/// Utility method to dispose a container of disposables using a function to extract the
	/// disposable
	/// </summary>
	private static void DisposeAll<T>(IEnumerable<T> all, Func<T, IDisposable> get) {
		foreach(T each in all) {
			IDisposable toDispose = get (each);
			if (toDispose != null) {
				// A null result from the extractor is skipped, so items without a disposable part
				// are allowed.
				toDispose.Dispose ();
			}
		}
	}

	/// <summary>
	/// Only the font cache is released; the frames and paragraph lists are left as they are.
	/// </summary>
	public void Dispose () {
		Resources.Dispose();
	}
}
