using System.Collections.Generic;

/// <summary>
/// The read side of TabStopList that the tab frame uses and no copy has.
/// </summary>
internal sealed partial class TabStopList
{
	/// <summary>
	/// The stops in the order they were added.
	/// </summary>
	public IEnumerable<TabStop> GetStops() {
		return stops;
	}
}
