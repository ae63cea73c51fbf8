using System.Collections.Generic;
using System.Linq;
using WebAlvetor.WordGlue4;
using WebAlvetor.WordGlue4.Layout;
using WebAlvetor.WordGlue4.Utilities;
using Xunit;

/// <summary>
/// The reflow of the layout frames: content set in lines within the width, and content that
/// overflows a page going on on the next page. Fixed-size drawings stand in for text (measuring
/// text needs the default style, whose font names are hidden strings).
/// </summary>
public class LayoutReflowTests
{
    private static ReflowState NewState(Rect constraint)
    {
        ReflowState state = new ReflowState(new Document(), null, new Dictionary<long, TextRunFrame>(), new Options());
        state.Constraint = constraint;
        state.Cursor = constraint.Position;
        return state;
    }

    // The paragraph values the style defaults would give.
    private static CascadingStyleStore ParagraphDefaults()
    {
        CascadingStyleStore defaults = new CascadingStyleStore();
        defaults.SetTypedValue(PropertyKey.SpaceBefore, 0d);
        defaults.SetTypedValue(PropertyKey.SpaceAfter, 0d);
        defaults.SetTypedValue(PropertyKey.ParagraphIndentationLeft, 0d);
        defaults.SetTypedValue(PropertyKey.ParagraphIndentationRight, 0d);
        return defaults;
    }

    private static ParagraphFrame Paragraph(CascadingStyleStore defaults, params double[] drawingWidths)
    {
        ParagraphFrame paragraph = new ParagraphFrame();
        paragraph.StyleStore.BasedOn = defaults;
        foreach (double width in drawingWidths)
        {
            paragraph.AppendChild(new DrawingFrame { contentSize = new Size(width, 10) });
        }
        return paragraph;
    }

    [Fact]
    public void ParagraphBreaksItsContentIntoLinesWithinTheWidth()
    {
        ParagraphFrame paragraph = Paragraph(ParagraphDefaults(), 40, 40, 40, 40, 30);
        ReflowState state = NewState(new Rect(10, 20, 100, 500));

        paragraph.Reflow(state);

        List<LineFrame> lines = paragraph.Children.OfType<LineFrame>().ToList();
        Xunit.Assert.Equal(new[] { 2, 2, 1 }, lines.Select(l => l.Children.Count));
        foreach (LineFrame line in lines)
            Xunit.Assert.True(line.Children.Last.Value.Bounds.Right <= 110);
        // Lines stack below each other; each line starts back at the left edge.
        Xunit.Assert.Equal(new[] { 20d, 30d, 40d }, lines.Select(l => l.Bounds.Y));
        Xunit.Assert.Equal(10d, lines[1].Children.First.Value.Bounds.X);
        Xunit.Assert.Equal(30d, paragraph.Bounds.Height);
        Xunit.Assert.Equal(50d, state.Cursor.Y);
    }

    [Fact]
    public void ContentOverflowingAPageGoesOnOnTheNextPage()
    {
        CascadingStyleStore defaults = ParagraphDefaults();
        DocumentFrame document = new DocumentFrame();
        SectionFrame section = new SectionFrame();
        section.StyleStore.SetTypedValue(PropertyKey.PageSize, new Size(200, 100));
        section.StyleStore.SetTypedValue(PropertyKey.PageMargin, new Inset(10, 10, 10, 10));
        section.StyleStore.SetTypedValue(PropertyKey.ColumnCount, 1);
        document.AppendChild(section);
        for (int i = 0; i < 12; i++)
            section.AppendChild(Paragraph(defaults, 50));

        document.Reflow(NewState(new Rect()));

        // 80 points of body take 8 lines of 10; the other 4 paragraphs start page 2 at its top margin.
        List<PageFrame> pages = document.Children.OfType<PageFrame>().ToList();
        Xunit.Assert.Equal(2, document.Children.Count);
        Xunit.Assert.Equal(2, pages.Count);
        List<Frame> first = Drawings(pages[0]);
        List<Frame> second = Drawings(pages[1]);
        Xunit.Assert.Equal(8, first.Count);
        Xunit.Assert.Equal(4, second.Count);
        Xunit.Assert.True(first.All(d => d.Bounds.Bottom <= 90));
        Xunit.Assert.Equal(10d, second[0].Bounds.Y);
        Xunit.Assert.Same(section, pages[1].GetSectionFrame().GetBackwardContinuation());
    }

    [Fact]
    public void LineTallerThanAnEmptyColumnStaysInIt()
    {
        CascadingStyleStore defaults = ParagraphDefaults();
        ColumnFrame column = new ColumnFrame();
        ParagraphFrame paragraph = new ParagraphFrame();
        paragraph.StyleStore.BasedOn = defaults;
        paragraph.AppendChild(new DrawingFrame { contentSize = new Size(20, 80) });
        column.AppendChild(paragraph);

        LayoutAction result = column.Reflow(NewState(new Rect(0, 0, 100, 50)));

        // Nothing better would come of moving it on, so the column keeps it and lays out no more.
        Xunit.Assert.Equal(ActionKind.None, result.Kind);
        Xunit.Assert.Equal(80d, paragraph.Bounds.Height);
    }

    private static List<Frame> Drawings(Frame frame)
    {
        List<Frame> found = new List<Frame>();
        frame.Scan(f => { if (f is DrawingFrame) found.Add(f); });
        return found;
    }
}
