/*
 * Draws a data table as a grid of bordered text cells: one header cell per column, then, for each
 * row, a label cell followed by one value cell per column. The constructor only stores its inputs.
 * Arrange must run before Draw, because it converts the bounds to pixels and builds the cell list
 * that Draw measures and paints.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using WebAlvetor.WordGlue4;
using WebAlvetor.WordGlue4.Rendering;
using Bitmap = System.Drawing.Bitmap;

internal sealed class NoteItem : DrawingNode
{
	private Rect area;

	private List<TextBlock> columns;

	private List<string> rowLabels;

	private List<List<double>> values;

	private Dictionary<string, string> properties;

	private List<TextBlock> cells;

	private WebAlvetor.WordGlue4.Rendering.Font font;

	public NoteItem(WebAlvetor.WordGlue4.Rect bounds, ChartDataReader reader, List<TextBlock> columnBlocks, List<string> labels, List<List<double>> data, Dictionary<string, string> props, WebAlvetor.WordGlue4.Rendering.Font textFont)
		: base(bounds, reader)
	{
		SetArea(new Rect(0.0, 0.0, 0.0, 0.0));
		SetColumns(columnBlocks);
		SetRowLabels(labels);
		SetValues(data);
		SetProperties(props);
		SetMode(ElementFlags.Custom);
		SetFont(textFont);
	}

	private Rect GetArea()
	{
		return area;
	}

	private void SetArea(Rect value)
	{
		area = value;
	}

	private List<TextBlock> GetColumns()
	{
		return columns;
	}

	private void SetColumns(List<TextBlock> value)
	{
		columns = value;
	}

	private List<string> GetRowLabels()
	{
		return rowLabels;
	}

	private void SetRowLabels(List<string> value)
	{
		rowLabels = value;
	}

	private List<List<double>> GetValues()
	{
		return values;
	}

	private void SetValues(List<List<double>> value)
	{
		values = value;
	}

	private Dictionary<string, string> GetProperties()
	{
		return properties;
	}

	private void SetProperties(Dictionary<string, string> value)
	{
		properties = value;
	}

	private List<TextBlock> GetCells()
	{
		return cells;
	}

	private void SetCells(List<TextBlock> value)
	{
		cells = value;
	}

	private WebAlvetor.WordGlue4.Rendering.Font GetFont()
	{
		return font;
	}

	private void SetFont(WebAlvetor.WordGlue4.Rendering.Font value)
	{
		font = value;
	}

	public void Arrange(Rect bounds, List<TextBlock> columnBlocks)
	{
		SetArea(ChartRenderer.ToPixelRect(bounds));
		SetCells(new List<TextBlock>());
		// The label column takes whatever width the data columns leave, and the extra row in the
		// divisor is for the headers. Example: a 300-wide area with two 100-wide columns leaves
		// 100 for labels; a height of 200 with 3 rows gives rows of 50.
		double labelWidth = GetArea().Width - columnBlocks.Sum((TextBlock block) => block.GetBounds().Width);
		double rowHeight = GetArea().Height / (double)(GetRowLabels().Count + 1);
		double x = GetArea().X;
		double y = GetArea().Y;
		Rect cellRect = new Rect(x, y, labelWidth, rowHeight);
		foreach (TextBlock column in columnBlocks)
		{
			TextBlock header = new TextBlock(string.Empty, column.GetBounds(), GetFont());
			GetCells().Add(header);
		}
		List<List<string>> texts = FormatValues(GetValues());
		for (int i = 0; i < GetRowLabels().Count; i++)
		{
			// Label cells sit just left of the leftmost column, and every value cell uses the
			// first column's width.
			x = columnBlocks.Min((TextBlock block) => block.GetBounds().X) - labelWidth;
			y = GetArea().Y + (double)i * rowHeight;
			Rect rect = (cellRect = new Rect(x, y, labelWidth, rowHeight));
			TextBlock labelCell = new TextBlock(GetRowLabels()[i], cellRect, GetFont());
			GetCells().Add(labelCell);
			x = rect.Right;
			for (int j = 0; j < columnBlocks.Count; j++)
			{
				rect = (cellRect = new Rect(x, y, columnBlocks[0].GetBounds().Width, rowHeight));
				// texts is indexed by row, then column.
				TextBlock valueCell = new TextBlock(texts[i][j], cellRect, GetFont());
				GetCells().Add(valueCell);
				x += rect.Width;
			}
		}
	}

	public override void Draw(IRenderingContext context)
	{
		// The 1×1 96-dpi bitmap only supplies a Graphics for measuring layout.
		Bitmap bitmap = new Bitmap(1, 1);
		bitmap.SetResolution(96f, 96f);
		using Graphics g = Graphics.FromImage((Image)bitmap);
		WebAlvetor.WordGlue4.Rendering.Pen pen = new WebAlvetor.WordGlue4.Rendering.Pen(WebAlvetor.WordGlue4.Rendering.Color.Black, 1.0);
		foreach (TextBlock cell in GetCells())
		{
			cell.Layout(g);
		}
		// All cells are redrawn with the first cell's font name at the smallest laid-out size so
		// the table text is uniform; Min throws if there are no cells.
		float size = GetCells().Min((TextBlock block) => block.GetSystemFont().Size);
		WebAlvetor.WordGlue4.Rendering.Font cellFont = new WebAlvetor.WordGlue4.Rendering.Font(GetCells()[0].GetSystemFont().Name, size);
		foreach (TextBlock cell in GetCells())
		{
			cell.SetFont(cellFont);
			cell.DrawAligned(context, g, ResourceStrings.GetString(-1833396877), ResourceStrings.GetString(-1833351334));
			context.DrawRectangle(null, pen, cell.GetBounds());
		}
	}

	/// <summary>
	/// Reports a fixed width of 50, whatever space is offered.
	/// </summary>
	public override double MeasureWidth(double available)
	{
		return 50.0;
	}

	/// <summary>
	/// When every row has the first row's length, each value is formatted with double.ToString in
	/// the current culture. Otherwise the owner's numeric series are used instead, each padded to
	/// the longest data row. For example, with a longest row of 3 and the series {0: 1.5, 2: 4},
	/// the texts are "1.5", "", "4" where the decimal separator is a period. data must contain at
	/// least one row.
	/// </summary>
	private List<List<string>> FormatValues(List<List<double>> data)
	{
		int count = data[0].Count;
		List<List<string>> list = new List<List<string>>();
		if (data.All((List<double> row) => row.Count == count))
		{
			foreach (List<double> row in data)
			{
				List<string> rowTexts = new List<string>();
				foreach (double value in row)
				{
					rowTexts.Add(value.ToString());
				}
				list.Add(rowTexts);
			}
			return list;
		}
		int maxCount = data.Max((List<double> row) => row.Count);
		foreach (Dictionary<int, double> series in GetOwner().ReadNumericSeries())
		{
			List<string> seriesTexts = new List<string>();
			for (int i = 0; i < maxCount; i++)
			{
				if (series.ContainsKey(i))
				{
					seriesTexts.Add(series[i].ToString());
				}
				else
				{
					seriesTexts.Add(string.Empty);
				}
			}
			list.Add(seriesTexts);
		}
		return list;
	}
}
