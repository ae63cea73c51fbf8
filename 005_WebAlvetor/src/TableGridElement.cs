/*
 * Lays out and draws a totals grid: one header row of empty cells aligned with the given text
 * blocks, then one row per heading with a title cell to the left and one amount cell per block.
 * Layout must run before Render, because the list of blocks is only created there. Cell text comes
 * from BuildCells, which turns the numbers into strings row by row, or reads indexed values from
 * the owner when rows differ in length. Render measures every block, gives them all one font at
 * the smallest measured size, and draws each with a black outline.
 */
using System.Collections.Generic;
using System.Linq;
using WebAlvetor.WordGlue4;
using WebAlvetor.WordGlue4.Rendering;

sealed class TableGridElement : LayoutElement
{
  private Rect area;
  private List<TextBlock> sourceBlocks;
  private List<string> headings;
  private List<List<double>> numbers;
  private Dictionary<string, string> template;
  private List<TextBlock> blocks;
  private Font totalsFont;

  /// <summary>
  /// The area starts empty and is replaced on each Layout call.
  /// </summary>
  public TableGridElement(Rect rect, ChartXmlReader context, List<TextBlock> tb, List<string> headings, List<List<double>> numbers, Dictionary<string, string> template, Font totalsFont) : base(rect, context)
  {
    SetArea(new Rect(0, 0, 0, 0));
    SetSourceBlocks(tb);
    SetHeadings(headings);
    SetNumbers(numbers);
    SetTemplate(template);
    SetContainer(LayoutContainer.Page);
    SetTotalsFont(totalsFont);
  }

  private Rect GetArea() => area;

  private void SetArea(Rect rect)
  {
    area = rect;
  }

  private List<TextBlock> GetSourceBlocks() => sourceBlocks;

  private void SetSourceBlocks(List<TextBlock> tb)
  {
    sourceBlocks = tb;
  }

  private List<string> GetHeadings() => headings;

  private void SetHeadings(List<string> headings)
  {
    this.headings = headings;
  }

  private List<List<double>> GetNumbers() => numbers;

  private void SetNumbers(List<List<double>> numbers)
  {
    this.numbers = numbers;
  }

  private Dictionary<string, string> GetTemplate() => template;

  private void SetTemplate(Dictionary<string, string> template)
  {
    this.template = template;
  }

  private List<TextBlock> GetBlocks() => blocks;

  private void SetBlocks(List<TextBlock> boxes)
  {
    blocks = boxes;
  }

  private Font GetTotalsFont() => totalsFont;

  private void SetTotalsFont(Font totalsFont)
  {
    this.totalsFont = totalsFont;
  }

  public void Layout(Rect rect1, List<TextBlock> tb)
  {
    SetArea(BrushFactory.Normalize(rect1));
    SetBlocks(new List<TextBlock>());
    // The title column takes whatever width the blocks leave; an area 500 wide with three blocks
    // 100 wide gives 200.
    double tbWidth = GetArea().Width - tb.Sum(t => t.GetBounds().Width);
    // The height is split evenly among the header row and one row per heading; 300 high with 2
    // headings gives rows 100 high.
    double height = GetArea().Height / (double)(GetHeadings().Count + 1);
    double tblLeft = GetArea().X;
    double tblTop = GetArea().Y;
    Rect rTB = new Rect(tblLeft, tblTop, tbWidth, height);
    TextBlock objTB;
    // Header row: an empty cell at each block's own bounds, in the totals font.
    foreach (var tb1 in tb)
    {
      objTB = new TextBlock(string.Empty, tb1.GetBounds(), GetTotalsFont());
      GetBlocks().Add(objTB);
    }

    var totalSplit = BuildCells(GetNumbers());
    for (int row = 0; row < GetHeadings().Count; row++)
    {
      // The title column sits directly to the left of the leftmost block; Min and tb[0] require tb
      // to be non-empty.
      tblLeft = tb.Min(t => t.GetBounds().X) - tbWidth;
      tblTop = GetArea().Y + row * height;
      rTB = new Rect(tblLeft, tblTop, tbWidth, height);
      // insert title
      objTB = new TextBlock(GetHeadings()[row], rTB, GetTotalsFont());
      GetBlocks().Add(objTB);
      // insert amounts
      tblLeft = rTB.Right;
      for (int col = 0; col < tb.Count; col++)
      {
        // Every amount cell uses the first block's width, so columns align only when all blocks
        // share that width.
        rTB = new Rect(tblLeft, tblTop, tb[0].GetBounds().Width, height);
        // Needs at least as many cell rows as headings and as many columns as blocks.
        objTB = new TextBlock(totalSplit[row][col], rTB, GetTotalsFont());
        GetBlocks().Add(objTB);
        tblLeft += rTB.Width;
      }
    }
  }
  public override void Render(IRenderingContext irc)
  {
    // A 1x1 bitmap at 96 DPI supplies a Graphics object used only to measure text.
    using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(1, 1))
    {
      bitmap.SetResolution(96, 96);
      using (System.Drawing.Graphics gfx = System.Drawing.Graphics.FromImage(bitmap))
      {

        Pen penb = new Pen(Color.Black, 1);
        
        for (int tbIndex = 0; tbIndex < GetBlocks().Count; tbIndex++)
        {
          GetBlocks()[tbIndex].Measure(gfx);
        }
        // The smallest size is taken after measuring, so all cells end up in one font, named after
        // the first block's font.
        float SmallestSize = GetBlocks().Min(p => p.GetFont().Size);
        Font minFont = new Font(GetBlocks()[0].GetFont().Name, SmallestSize);

        foreach (var t in GetBlocks())
        {
          t.SetFont(minFont);
          t.Draw(irc, gfx, StringTable.Get(301783519), StringTable.Get(301796342));
          irc.DrawRectangle(null, penb, t.GetBounds());
        }
      }
    }
  }

  /// <summary>
  /// Reports a fixed height whatever space is available.
  /// </summary>
  public override double MeasureHeight(double available) => 50.0;

  /// <summary>
  /// numbers must contain at least one row. When every row has as many values as the first, each
  /// value is formatted with ToString. Otherwise rows come from the owner's indexed values, padded
  /// to the longest row: with maxCol 3 and keys 0 and 2, the row becomes the value at key 0, an
  /// empty string, and the value at key 2.
  /// </summary>
  private List<List<string>> BuildCells(List<List<double>> numbers)
  {
    int colCountT = numbers[0].Count;
    var colCount = new List<List<string>>();
    if (numbers.All(y => y.Count == colCountT))
    {
      foreach (var row in numbers)
      {
        List<string> cell = new List<string>();
        foreach (double number in row)
        {
          cell.Add(number.ToString());
        }
        colCount.Add(cell);
      }
      return colCount;
    }
    int maxCol = numbers.Max(r => r.Count);
    foreach (var item in GetOwner().ReadIndexedValues())
    {
      List<string> cell = new List<string>();
      for (int i = 0; i < maxCol; i++)
      {
        if (item.ContainsKey(i))
        {
          cell.Add(item[i].ToString());
        }
        else
        {
          cell.Add(string.Empty);
        }
      }
      colCount.Add(cell);
    }
    return colCount;
  }
}
