/*
 * Plain data for one table's layout: cell frames keyed by int, column widths, the av field and two
 * bool flags.
 */
using System.Collections.Generic;
using ArrayOfstring = string[];
using ArrayOfint = int[];

sealed partial class TableLayout
{
	public readonly Dictionary<int, WebAlvetor.WordGlue4.Layout.TableCellFrame> cellFrames = new Dictionary<int, WebAlvetor.WordGlue4.Layout.TableCellFrame>();
	public List<double> columnWidths;
	public av table;
	public bool isHeaderRow;
	public bool isMerged;
}
