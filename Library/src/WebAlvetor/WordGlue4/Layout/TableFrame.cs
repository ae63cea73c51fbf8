using System.Collections.Generic;
using WebAlvetor.WordGlue4.Utilities;
using System.Linq;

namespace WebAlvetor.WordGlue4.Layout
{
  public sealed partial class TableFrame
  {
    /// <summary>
    /// Placement settings of the table; only the vertical follow is read.
    /// </summary>
    internal sealed class TableProperties
    {
      /// <summary>
      /// Nothing in the build sets another value, so every table flows with the text.
      /// </summary>
      internal TableVerticalFollow VerticalFollow;
    }

    private readonly TableProperties properties = new TableProperties();

    internal TableProperties Properties => this.properties;

    internal IEnumerable<TableRowFrame> Rows => this.Children.OfType<TableRowFrame>();

    /// <summary>
    /// Lays the rows out one below the other from the cursor, moved in by the table indent. Each
    /// cell gets its width from the table grid (the columns it spans), or its own width, or an even
    /// share of the room. Cells carried past the last row (a vertical merge still open) go on in a
    /// row of their own in the table's continuation.
    /// </summary>
    private LayoutAction LayoutRows(ReflowState state)
    {
      Rect saved = state.Constraint;
      Bounds.X = state.Cursor.X + this.StyleStore.GetDoubleValue(PropertyKey.TableIndentationLeft, 0d);
      Bounds.Y = state.Cursor.Y;
      Bounds.Width = 0d;
      Bounds.Height = 0d;
      List<double> grid = this.StyleStore.GetValue<List<double>>(PropertyKey.TableGridColumns, null);
      state.tableCache.PushNew();
      state.tableCache.Peek().columnWidths = grid;
      int rowIndex = 0;
      foreach (TableRowFrame row in this.Rows)
      {
        this.AssignCellWidths(row, grid, rowIndex++, saved.Right - Bounds.X);
      }
      state.Cursor.X = Bounds.X;
      LayoutAction result = this.ReflowChildren(state);
      if (result.Kind == ActionKind.None && state.tableCache.Peek().cellFrames.Count > 0 && this.GetLastRow() != null)
      {
        result = this.CreateCarryOverRow(state);
      }
      state.tableCache.Pop();
      double right = Bounds.X;
      foreach (TableRowFrame row in this.Rows)
      {
        right = System.Math.Max(right, row.Bounds.Right);
      }
      Bounds.Width = right - Bounds.X;
      Bounds.Height = System.Math.Max(0d, state.Cursor.Y - Bounds.Y);
      state.Constraint = saved;
      state.Cursor.X = saved.X;
      return result;
    }

    private void AssignCellWidths(TableRowFrame row, List<double> grid, int rowIndex, double room)
    {
      List<TableCellFrame> cells = row.Children.OfType<TableCellFrame>().ToList();
      int column = row.StyleStore.GetIntValue(PropertyKey.TableRowGridBefore, 0);
      double before = 0d;
      for (int i = 0; grid != null && i < column && i < grid.Count; i++)
      {
        before += grid[i];
      }
      bool first = true;
      foreach (TableCellFrame cell in cells)
      {
        int span = System.Math.Max(1, cell.StyleStore.GetIntValue(PropertyKey.TableCellGridSpan, 1));
        double width = 0d;
        if (grid != null && column + span <= grid.Count)
        {
          for (int i = column; i < column + span; i++)
          {
            width += grid[i];
          }
        }
        else
        {
          width = cell.StyleStore.GetDoubleValue(PropertyKey.TableCellWidth, 0d);
          if (width <= 0d && cells.Count > 0)
          {
            width = System.Math.Max(0d, room - before) / cells.Count;
          }
        }
        cell.columnIndex = column;
        cell.rowIndex = rowIndex;
        cell.cellWidth = width;
        cell.leftOffset = first ? before : 0d;
        first = false;
        column += span;
      }
    }

    private TableRowFrame GetLastRow()
    {
      return FrameTreeHelpers.LastOfType<TableRowFrame>(this.Children);
    }

    /// <summary>
    /// The row repeated at the top of each page of the table: its first row, when that is marked
    /// as a header.
    /// </summary>
    private TableRowFrame GetHeaderRow()
    {
      TableRowFrame first = this.Rows.FirstOrDefault();
      return first != null && first.IsRepeatedHeader() ? first : null;
    }

    private bool HasHeaderRow()
    {
      return this.GetHeaderRow() != null;
    }

    private BorderLine GetTableBorder(PropertyKey key)
    {
      return this.StyleStore.GetValue<BorderLine>(key, null);
    }

    /// <summary>
    /// Builds the grid of cell borders the cells draw from: each cell's own border lines, else the
    /// table's outer or inside ones, one entry per grid column it spans. Where two cells meet, the
    /// stronger of their two lines is kept for both.
    /// </summary>
    private void BuildCellGrid()
    {
      this.CellGrid = new List<List<CellBorderPair>>();
      List<TableRowFrame> rows = this.Rows.ToList();
      List<CellBorderPair> above = null;
      for (int r = 0; r < rows.Count; r++)
      {
        List<CellBorderPair> line = new List<CellBorderPair>();
        List<TableCellFrame> cells = rows[r].Children.OfType<TableCellFrame>().ToList();
        CellBorderPair previous = null;
        for (int c = 0; c < cells.Count; c++)
        {
          TableCellFrame cell = cells[c];
          cell.rowIndex = r;
          BorderLine top = cell.StyleStore.GetValue<BorderLine>(PropertyKey.TableCellBorderTop, null) ?? this.GetTableBorder(r == 0 ? PropertyKey.TableBorderTop : PropertyKey.TableBorderInsideH);
          BorderLine bottom = cell.StyleStore.GetValue<BorderLine>(PropertyKey.TableCellBorderBottom, null) ?? this.GetTableBorder(r == rows.Count - 1 ? PropertyKey.TableBorderBottom : PropertyKey.TableBorderInsideH);
          BorderLine left = cell.StyleStore.GetValue<BorderLine>(PropertyKey.TableCellBorderLeft, null) ?? this.GetTableBorder(c == 0 ? PropertyKey.TableBorderLeft : PropertyKey.TableBorderInsideV);
          BorderLine right = cell.StyleStore.GetValue<BorderLine>(PropertyKey.TableCellBorderRight, null) ?? this.GetTableBorder(c == cells.Count - 1 ? PropertyKey.TableBorderRight : PropertyKey.TableBorderInsideV);
          CellBorderPair pair = new CellBorderPair(cell, new BorderSpec(cell.Bounds, top, left, bottom, right));
          if (previous != null)
          {
            BorderLine shared = this.ResolveBorderConflict(previous.Border.FallbackLink, pair.Border.TertiaryLink);
            previous.Border.FallbackLink = shared;
            pair.Border.TertiaryLink = shared;
          }
          if (above != null && cell.columnIndex < above.Count)
          {
            CellBorderPair upper = above[cell.columnIndex];
            BorderLine shared = this.ResolveBorderConflict(upper.Border.SecondaryLink, pair.Border.PrimaryLink);
            upper.Border.SecondaryLink = shared;
            pair.Border.PrimaryLink = shared;
          }
          int span = System.Math.Max(1, cell.StyleStore.GetIntValue(PropertyKey.TableCellGridSpan, 1));
          while (line.Count < cell.columnIndex)
          {
            line.Add(new CellBorderPair(cell, new BorderSpec()));
          }
          for (int i = 0; i < span; i++)
          {
            line.Add(pair);
          }
          previous = pair;
        }
        this.CellGrid.Add(line);
        above = line;
      }
    }

    /// <summary>
    /// The table's outer border around its bounds, drawn when the cells stand apart.
    /// </summary>
    private BorderSpec GetTableBorderBox()
    {
      return new BorderSpec(Bounds, this.GetTableBorder(PropertyKey.TableBorderTop), this.GetTableBorder(PropertyKey.TableBorderLeft), this.GetTableBorder(PropertyKey.TableBorderBottom), this.GetTableBorder(PropertyKey.TableBorderRight));
    }
  }
}
