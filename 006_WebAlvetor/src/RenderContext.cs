/*
 * Holds the state shared during one render: the current wrap layer, page size, nesting level,
 * queued frame borders, a stack of paragraph lists, the source document, the options and a font
 * cache.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.WordGlue4;
using WebAlvetor.WordGlue4.Layout;
using WebAlvetor.WordGlue4.Rendering;

internal sealed class RenderContext : IDisposable {
	public WrapLayer LayerMode;

	public int NestingLevel = 1;

	public Size PageSize;

	/// <summary>
	/// SetPendingFrames swaps the whole list, so references taken earlier may point to the old one.
	/// </summary>
	private List<KeyValuePair<Frame, BorderSpec>> pendingFrames = new List<KeyValuePair<Frame, BorderSpec>>();

	public readonly Stack<List<ParagraphFrame>> ParagraphStack = new Stack<List<ParagraphFrame>>();

	public readonly Document Source;

	public readonly Options Options;

	public readonly FontCache2 resources = new FontCache2();

	public RenderContext(Document a, Options b) {
		// One empty list is pushed at the start, so the stack is never empty at first.
		ParagraphStack.Push(new List<ParagraphFrame>());
		Source = a;
		Options = b;
		resources.FallbackFonts = a.Buffer;
	}

	public List<KeyValuePair<Frame, BorderSpec>> GetPendingFrames() {
		return pendingFrames;
	}

	public void SetPendingFrames(List<KeyValuePair<Frame, BorderSpec>> a) {
		pendingFrames = a;
	}

	public void Dispose() {
		// Disposes only the font cache.
		resources.Dispose();
	}
}
