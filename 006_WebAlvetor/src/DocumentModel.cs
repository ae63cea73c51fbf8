/*
 * Pairs a map from integer pairs to element properties with a FontCache2 that Dispose releases.
 */
using System;
using System.Collections.Generic;

internal sealed class DocumentModel : IDisposable {
	public Dictionary<DigitConverter.IntPair<int, int>, ElementProperties> ElementMap;
	public readonly FontCache2 Resources = new FontCache2();

	public void Dispose() {
		this.Resources.Dispose();
	}
}
