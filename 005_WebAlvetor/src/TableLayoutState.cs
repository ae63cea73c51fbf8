/*
 * Holds a table's layout settings and per-cell frames keyed by an integer; the frame map is
 * created once and cannot be replaced.
 */
using System.Collections.Generic;

internal sealed class TableLayoutState
{
	public List<double> ColumnWidths;
	public TableStyle TableStyle;
	public bool IsLocked;
	public bool IsVisible;
	public readonly Dictionary<int, WebAlvetor.WordGlue4.Layout.TableCellFrame> CellFrames = new Dictionary<int, WebAlvetor.WordGlue4.Layout.TableCellFrame>();

	public TableLayoutState()
	{
	}
}
