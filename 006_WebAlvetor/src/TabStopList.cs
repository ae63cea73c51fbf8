using System.Collections.Generic;
using WebAlvetor.WordGlue4;
using WebAlvetor.WordGlue4.Layout;
using WebAlvetor.WordGlue4.Rendering;


/// <summary>
/// Holds tab stops in insertion order; the Marked adders also set each stop's IsClosed flag, the
/// Unmarked adders leave it as it was.
/// </summary>
internal sealed partial class TabStopList
{
	private List<TabStop> stops = new List<TabStop>();

	public void AddMarked(TabStop a) {
		stops.Add(a);
		a.IsClosed = true;
	}

	public void AddAllMarked(TabStopList a) {
		// The stops themselves are shared with the source list, so setting IsClosed here changes them
		// there too.
		stops.AddRange(a.stops);
		foreach (TabStop c in a.stops) {
			c.IsClosed = true;
		}
	}

	public void AddUnmarked(TabStop a) {
		stops.Add(a);
	}

	public void AddAllUnmarked(TabStopList a) {
		stops.AddRange(a.stops);
	}

}
