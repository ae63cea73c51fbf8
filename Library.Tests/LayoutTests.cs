using System.Collections.Generic;
using System.Linq;
using WebAlvetor.WordGlue4;
using WebAlvetor.WordGlue4.Layout;
using WebAlvetor.WordGlue4.Rendering;
using WebAlvetor.WordGlue4.Utilities;
using Xunit;

/// <summary>
/// The reflow of the layout frames: content set in lines within the width, and a line too tall for
/// an empty column (a page's overflow is DocJobTests'). Fixed-size drawings stand in for text
/// (measuring text needs the default style, whose font names are hidden strings). And the font slot
/// a character is laid out with.
/// </summary>
public class LayoutTests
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

    [Fact]
    public void CharactersFallIntoTheirFontSlotByRange()
    {
        Xunit.Assert.Equal(CharacterClass.Ascii, CharacterClasses.GetCharClass('A'));
        Xunit.Assert.Equal(CharacterClass.HighAnsi, CharacterClasses.GetCharClass(0xE9));
        Xunit.Assert.Equal(CharacterClass.ComplexScript, CharacterClasses.GetCharClass(0x05D0));
        Xunit.Assert.Equal(CharacterClass.EastAsia, CharacterClasses.GetCharClass(0x4E2D));
        // A range that is not listed (Cyrillic) is drawn with the Ascii font.
        Xunit.Assert.Equal(CharacterClass.Ascii, CharacterClasses.GetCharClass(0x0416));
    }

    // Flipping mirrors a frame within the height: top 10 and height 20 in 100 puts its top at 70.
    [Fact]
    public void FlippingMirrorsAFrameWithinTheHeight()
    {
        ParagraphFrame frame = new ParagraphFrame();
        frame.Bounds = new Rect(0, 10, 50, 20);
        FrameTreeHelpers.FlipFramesVertically(new Frame[] { frame }, 100);
        Xunit.Assert.Equal(70d, frame.Bounds.Y);
    }

    private sealed class TenWide : IFontMetrics
    {
        public double MeasureChar(char c) { return 10; }
        public double Ascent() { return 8; }
        public double Descent() { return 2; }
        public double Leading() { return 0; }
        public double Height() { return 10; }
    }

    // Each line goes on from where the last one ended; a word too wide for the next line leaves
    // the wrapper where it was.
    [Fact]
    public void WrapperGoesOnFromWhereTheLastLineEnded()
    {
        WordWrapper wrapper = new WordWrapper("ab cdefgh", FontStyle.Regular, new TenWide(), null);
        wrapper.NextLine(35, false);
        Xunit.Assert.Equal("cdefgh", wrapper.GetRemaining());
        Xunit.Assert.Empty(wrapper.NextLine(30, false).runs);
        Xunit.Assert.Equal("cdefgh", wrapper.GetRemaining());
    }

    private static ParagraphFrame Kept(ColumnFrame column, bool pageBreakBefore, bool keepWithNext)
    {
        ParagraphFrame paragraph = new ParagraphFrame();
        paragraph.StyleStore.SetFlag(PropertyKey.ParagraphPagination, ParagraphKeepFlags.PageBreakBefore, pageBreakBefore);
        paragraph.StyleStore.SetFlag(PropertyKey.ParagraphPagination, ParagraphKeepFlags.KeepWithNext, keepWithNext);
        column.AppendChild(paragraph);
        return paragraph;
    }

    // A page starts at the first frame of the chain kept with the next one; a page break before a
    // frame outside the chain does not pull that frame in, one on a frame of the chain ends it.
    [Fact]
    public void PageStartsAtTheFirstFrameKeptWithTheNext()
    {
        ColumnFrame column = new ColumnFrame();
        Kept(column, false, false);
        Kept(column, true, false);
        ParagraphFrame kept = Kept(column, false, true);
        Kept(column, false, false);
        Xunit.Assert.Same(kept, FrameLocator.FindPageStart(column.Children.Last));

        column = new ColumnFrame();
        Kept(column, false, true);
        ParagraphFrame breaking = Kept(column, true, true);
        Kept(column, false, true);
        Kept(column, false, false);
        Xunit.Assert.Same(breaking, FrameLocator.FindPageStart(column.Children.Last));
    }

    // A cloned chain of states ends at the clone of the root, not at the original root.
    [Fact]
    public void ClonedStateChainEndsAtTheClonedRoot()
    {
        ReflowState root = NewState(new Rect(0, 0, 100, 100));
        ReflowState clone = ReflowState.CloneChain(new ReflowState(root, "child"));
        Xunit.Assert.NotSame(root, clone.Parent);
        Xunit.Assert.Null(clone.Parent.Parent);
    }

    // A timed interval, begun and ended, counts one hit.
    [Fact]
    public void TimedIntervalCountsOneHit()
    {
        TimingProfiler<PropertyKey>.TimingEntry<PropertyKey> timer = new TimingProfiler<PropertyKey>().GetTimer(PropertyKey.SpaceBefore);
        timer.Begin();
        timer.End();
        timer.Begin();
        timer.End();
        Xunit.Assert.Equal(2, timer.GetHitCount());
    }
}
