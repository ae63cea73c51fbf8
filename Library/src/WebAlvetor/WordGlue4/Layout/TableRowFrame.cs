namespace WebAlvetor.WordGlue4.Layout
{
    public sealed partial class TableRowFrame
    {
        /// <summary>
        /// Merge flags of a row's cell, tested by value: 1 or 2 starts a merge, 4 marks a cell
        /// merged away (and overrides 1 and 2); 0 and 1 count as a plain cell.
        /// </summary>
        [System.Flags]
        internal enum abg
        {
        }
    }
}
namespace WebAlvetor.WordGlue4.Layout
{
    using System.Collections.Generic;

    public sealed partial class TableRowFrame
    {
        /// <summary>
        /// Lays the cells out side by side from the cursor; each cell puts the cursor back at the row
        /// top to the right of itself. The row is as tall as its tallest cell (at least, or exactly,
        /// the height its style gives), the cells are stretched to it, cells carried over from a
        /// split row are laid out again inside it and the cell contents take their vertical
        /// alignment. A row whose cells went on past the column bottom hands their continuations to
        /// a new row after it, which the table moves on.
        /// </summary>
        internal override LayoutAction ReflowSelf(ReflowState state)
        {
            Bounds.X = state.Cursor.X;
            Bounds.Y = state.Cursor.Y;
            Bounds.Width = 0d;
            Bounds.Height = 0d;
            this.hasContinuedCells = false;
            LayoutAction result = this.ReflowChildren(state);
            double right = Bounds.X;
            foreach (Frame child in this.Children)
            {
                right = System.Math.Max(right, child.Bounds.Right);
            }
            Bounds.Width = right - Bounds.X;
            if (this.Children.Count > 0)
            {
                this.ExtendToCells();
            }
            double height = this.StyleStore.GetDoubleValue(PropertyKey.TableRowHeight, 0d);
            if (height > 0d)
            {
                LineHeightRule rule = this.StyleStore.GetValue<LineHeightRule>(PropertyKey.TableRowHeightRule, LineHeightRule.AtLeast);
                Bounds.Height = rule == LineHeightRule.Exact ? height : System.Math.Max(Bounds.Height, height);
            }
            Bounds.Height += this.GetCellMargins().Bottom;
            this.ExtendCells(0d);
            this.ReflowCarriedCells(state);
            this.ResetVerticalAlignment(FrameTreeHelpers.WhereFrameMatches<TableCellFrame>(null, this.Children));
            state.Cursor.X = Bounds.X;
            state.Cursor.Y = Bounds.Bottom;
            if (this.hasContinuedCells && (int)result.Kind == 0)
            {
                result = this.CreateCarryOverRow(state);
            }
            return result;
        }

        /// <summary>
        /// The room kept above and below the cell contents: the table's cell spacing, when set.
        /// </summary>
        internal Inset GetCellMargins()
        {
            double spacing = this.StyleStore.GetNullableDouble(PropertyKey.TableCellSpacing) ?? 0d;
            return new Inset(0d, 0d, spacing, spacing);
        }

        /// <summary>
        /// A copy made as the repeated header of a continuation starts with nothing carried over.
        /// </summary>
        internal void ResetRepeatedHeader()
        {
            this.hasContinuedCells = false;
            this.isCarryOver = false;
        }

        internal int GetCellCount()
        {
            int count = 0;
            foreach (Frame child in this.Children)
            {
                if (child is TableCellFrame)
                    count++;
            }
            return count;
        }

        /// <summary>
        /// The cell at the given position in the row (0-based); null past the last one.
        /// </summary>
        private TableCellFrame GetCell(int column)
        {
            int index = 0;
            foreach (Frame child in this.Children)
            {
                if (child is TableCellFrame)
                {
                    if (index == column)
                        return (TableCellFrame)child;
                    index++;
                }
            }
            return null;
        }

        /// <summary>
        /// The position of the cell in the row; -1 when it is not in it.
        /// </summary>
        private int GetCellIndex(TableCellFrame cell)
        {
            int index = 0;
            foreach (Frame child in this.Children)
            {
                if (child is TableCellFrame)
                {
                    if (child == cell)
                        return index;
                    index++;
                }
            }
            return -1;
        }

        /// <summary>
        /// The merge flags of the cell at the position: 1 when it starts a vertical merge, 2 when it
        /// spans more than one grid column, 4 when the cell above covers it; 0 for a plain cell or
        /// a position past the last cell.
        /// </summary>
        private TableRowFrame.abg GetCellMergeFlags(int column, ref TableCellFrame cell)
        {
            cell = this.GetCell(column);
            if (cell == null)
                return (TableRowFrame.abg)0;
            int flags = 0;
            NumberingContinuation merge = cell.GetVerticalMerge();
            if (merge == NumberingContinuation.Restart)
                flags |= 1;
            else if (merge == NumberingContinuation.Continue)
                flags |= 4;
            if (cell.StyleStore.GetIntValue(PropertyKey.TableCellGridSpan, 1) > 1)
                flags |= 2;
            return (TableRowFrame.abg)flags;
        }

        /// <summary>
        /// The positions of the cells that take the row's height.
        /// </summary>
        private IEnumerable<int> GetStretchedColumns()
        {
            for (int column = 0, count = this.GetCellCount(); column < count; column++)
            {
                yield return column;
            }
        }
    }
}
