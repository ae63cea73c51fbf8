/*
 * Holds mutable layout state for a table: column widths, a layout object, merged and border flags,
 * and cell frames keyed by integer.
 */
using System.Collections.Generic;
using Wg = WebAlvetor.WordGlue4;

internal sealed class TableCellLayout {
    public List<double> columnWidths;
    public pi tableLayout;
    public bool isMerged;
    public bool hasBorder;
    public readonly Dictionary<int, Wg.Layout.TableCellFrame> cellFrames = new Dictionary<int, Wg.Layout.TableCellFrame>();

    public TableCellLayout() {
    }
}
