/*
 * Lays out and draws the category labels along one edge of a bar chart, with an optional title
 * band and optional rows of group labels spanning runs of bars. __na1e70ae0828619034ecaf601 must
 * run before Render. It fills the bars, anchors, title and group band, and it may write a numeric
 * angle into the options. Render then draws the axis line, title, group rows, ticks and each
 * label, turning labels when a numeric angle is set. The two sizing overrides search for the
 * smallest width or height at which the labels reach the base font size, using MeasureFitSize on a
 * copy of the options.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using WebAlvetor.WordGlue4;
using WebAlvetor.WordGlue4.Rendering;

using Bitmap = System.Drawing.Bitmap;
using Color = WebAlvetor.WordGlue4.Rendering.Color;
using Font = WebAlvetor.WordGlue4.Rendering.Font;
using FontStyle = WebAlvetor.WordGlue4.Rendering.FontStyle;
using Graphics = System.Drawing.Graphics;
using Pen = WebAlvetor.WordGlue4.Rendering.Pen;
using Point = WebAlvetor.WordGlue4.Point;
using Rect = WebAlvetor.WordGlue4.Rect;
using SizeF = System.Drawing.SizeF;

internal sealed class BarAxisLabel : TextFitLayout
{
    /// <summary>
    /// Label strings in input order; one slot along the axis is kept per entry, even when thinning
    /// later hides some of them.
    /// </summary>
    private List<string> mLabelTexts;
    /// <summary>
    /// Positioned label blocks built by the layout pass; Render reads element 0 as the template for
    /// size and font, so it needs at least one entry.
    /// </summary>
    private List<TextBlock> mBars;
    /// <summary>
    /// One point per label slot: slot centres along the top or bottom edge for horizontal layouts,
    /// or row centres for vertical ones. Points are appended, never cleared here.
    /// </summary>
    private List<Point> mAnchors;
    private TextBlock mTitle;
    private List<TextBlock> mGroupLabels;
    /// <summary>
    /// Each dictionary is one group row, mapping a group's text to the index of its first bar; null
    /// means no group rows are reserved or drawn.
    /// </summary>
    private List<Dictionary<string, int>> mGroupLevels;
    /// <summary>
    /// Band above the title that holds all group rows, stacked downward from its top.
    /// </summary>
    private Rect mGroupRect;
    private Font mFont;
    /// <summary>
    /// Edge rectangle for the axis line and the group dividers; it is only updated when a clip is
    /// passed to the layout pass.
    /// </summary>
    private Rect mClipRect;

    /// <summary>
    /// The second base rectangle starts empty; the layout pass sets the target rect later. The
    /// title and group labels stay null until layout and Render create them.
    /// </summary>
    public BarAxisLabel(Rect bounds, List<string> labels, Dictionary<string, string> options, Font font, List<Dictionary<string, int>> groupLevels)
        : base(bounds, new Rect(0, 0, 0, 0), options)
    {
        SetLabelTexts(labels);
        SetBars(new List<TextBlock>());
        SetAnchors(new List<Point>());
        SetGroupLevels(groupLevels);
        SetFont(font);
    }

    private List<string> GetLabelTexts()
    {
        return this.mLabelTexts;
    }
    private void SetLabelTexts(List<string> value)
    {
        this.mLabelTexts = value;
    }
    private List<TextBlock> GetBars()
    {
        return this.mBars;
    }
    private void SetBars(List<TextBlock> value)
    {
        this.mBars = value;
    }
    public List<Point> GetAnchors()
    {
        return this.mAnchors;
    }
    public void SetAnchors(List<Point> value)
    {
        this.mAnchors = value;
    }
    private TextBlock GetTitle()
    {
        return this.mTitle;
    }
    private void SetTitle(TextBlock value)
    {
        this.mTitle = value;
    }
    private List<TextBlock> GetGroupLabels()
    {
        return this.mGroupLabels;
    }
    private void SetGroupLabels(List<TextBlock> value)
    {
        this.mGroupLabels = value;
    }
    private List<Dictionary<string, int>> GetGroupLevels()
    {
        return this.mGroupLevels;
    }
    private void SetGroupLevels(List<Dictionary<string, int>> value)
    {
        this.mGroupLevels = value;
    }
    private Rect GetGroupRect()
    {
        return this.mGroupRect;
    }
    private void SetGroupRect(Rect value)
    {
        this.mGroupRect = value;
    }
    private Font GetFont()
    {
        return this.mFont;
    }
    private void SetFont(Font value)
    {
        this.mFont = value;
    }
    private Rect GetClipRect()
    {
        return this.mClipRect;
    }
    private void SetClipRect(Rect value)
    {
        this.mClipRect = value;
    }

    /// <summary>
    /// Layout pass. The option under key StringTable.cin(301801916) picks the mode: two of its
    /// values give a horizontal strip of slots, any other value stacks the labels in equal rows.
    /// Bars are rebuilt on each call, but anchors are appended to the existing list.
    /// </summary>
    public override void __na1e70ae0828619034ecaf601(Graphics graphics, Rect? clip, Rect bounds, Color color)
    {
        if (clip != null)
        {
            SetClipRect(clip.Value);
        }
        SetTargetRect(bounds);
        // The fourth argument tells MeasureTextBlock whether a title option key is present at all,
        // so the measured holder can allow for the title.
        TextBlock mLabelHolderTemp = MeasureTextBlock(GetLabelTexts(), GetFont(), GetOptions().ContainsKey(StringTable.cin(301794745)));
        SetBars(new List<TextBlock>());

        double availableHeight;
        // Horizontal case: space left after the title is split into one label row plus one row per
        // group level.
        if (GetOptions()[StringTable.cin(301801916)] == StringTable.cin(301794206) || GetOptions()[StringTable.cin(301801916)] == StringTable.cin(301796342))
        {
            availableHeight = bounds.Height;
            double rowHeight;
            if (GetOptions().ContainsKey(StringTable.cin(301794745)) && GetOptions()[StringTable.cin(301794745)].Length > 0)
            {
                // The title is measured with the holder's font and capped at half the strip. For
                // example, a 100-high strip with a 70-high title keeps 50 for title and 50 for the
                // rest.
                SizeF sz = graphics.MeasureString(GetOptions()[StringTable.cin(301794745)], mLabelHolderTemp.ape());
                if (sz.Height > availableHeight / 2)
                {
                    sz = new SizeF(sz.Width, (float)availableHeight / 2);
                }
                availableHeight -= sz.Height;
                // The title box sits at the very bottom and is 1.5 times the measured height, so
                // it overlaps part of the space above it.
                Rect rTitle = BrushFactory.bhq(new Rect(GetTargetRect().X, GetTargetRect().Bottom - (sz.Height * 1.5), GetTargetRect().Width, sz.Height * 1.5));

                SetTitle(new TextBlock(GetOptions()[StringTable.cin(301794745)], rTitle, GetFont()));
                if (GetGroupLevels() != null)
                {
                    // With a 60-high remainder and 2 group levels, rowHeight is 60/3 = 20, and the
                    // group band (40 high) sits directly above the title.
                    rowHeight = availableHeight / (GetGroupLevels().Count + 1);
                    SetGroupRect(BrushFactory.bhq(new Rect(GetTargetRect().X, GetTargetRect().Bottom - sz.Height - rowHeight * GetGroupLevels().Count, GetTargetRect().Width, rowHeight * GetGroupLevels().Count)));
                }
                else
                {
                    rowHeight = availableHeight;
                }
            }
            else if (GetGroupLevels() != null)
            {
                rowHeight = availableHeight / (GetGroupLevels().Count + 1);
                SetGroupRect(BrushFactory.bhq(new Rect(GetTargetRect().X, GetTargetRect().Bottom - rowHeight * GetGroupLevels().Count, GetTargetRect().Width, rowHeight * GetGroupLevels().Count)));
            }
            else
            {
                rowHeight = availableHeight;
            }

            // The holder keeps its measured width but takes exactly one row's height, which is the
            // cell every label is fitted into.
            mLabelHolderTemp.apd(new Rect(0, 0, mLabelHolderTemp.apc().Width, rowHeight));
            double baseLine;
            if (GetOptions()[StringTable.cin(301801916)] == StringTable.cin(301794206))
            {
                // One direction value anchors labels to the top edge; the other anchors them to
                // the bottom edge.
                baseLine = GetTargetRect().Top;
            }
            else
            {
                baseLine = GetTargetRect().Bottom;
            }

            double labelTop = baseLine;
            for (int index = 0; index < GetLabelTexts().Count; index++)
            {
                // Slot centres: a 400-wide rect with 4 labels gives 100-wide slots and anchors at
                // X+50, X+150, X+250 and X+350.
                GetAnchors().Add(new Point(GetTargetRect().X + (GetTargetRect().Width / GetLabelTexts().Count / 2) + index * (GetTargetRect().Width / GetLabelTexts().Count), labelTop));
            }

            var fittedLabels = GetLabelTexts();
            double fitSize =
                BrushFactory.bhp(new TextBlock("", BrushFactory.bhq(mLabelHolderTemp.apc()), GetFont()), GetLabelTexts(), graphics).Size;
            // Fitting is only attempted when the labels overflow or would shrink below 60% of the
            // base font size. Otherwise every label keeps its line.
            if ((FitsWithinBounds(mLabelHolderTemp, GetLabelTexts(), graphics) || fitSize < GetFont().Size * 0.6))
            {
                if (!ShouldBreakLines(mLabelHolderTemp, GetLabelTexts(), fitSize, graphics))
                {
                    // Breaking lines is not advised here, so the list is thinned instead;
                    // FitLinesToBox may return fewer labels than it was given.
                    fittedLabels = FitLinesToBox(GetLabelTexts(), GetFont(), graphics, mLabelHolderTemp);
                }
                else
                {
                    // Rotation is only chosen automatically when no angle option is set or the
                    // option holds one of the two keywords. A numeric angle from the caller is
                    // left as it is.
                    bool isAngleKeyword = GetOptions().ContainsKey(StringTable.cin(301778456)) && (GetOptions()[StringTable.cin(301778456)] == StringTable.cin(301793727) || GetOptions()[StringTable.cin(301778456)] == StringTable.cin(301778901));
                    if ((!GetOptions().ContainsKey(StringTable.cin(301778456))) || isAngleKeyword)
                    {
                        if (!isAngleKeyword)
                        {
                            // The keyword is stored first, so the later angle checks still treat
                            // the label as unrotated if no angle wins below.
                            GetOptions().Add(StringTable.cin(301778456), StringTable.cin(301793727));
                        }
                        double angleTry = 30;
                        double bestAngle = 22.5;
                        double bestFit = 0;
                        if (GetGroupLevels() != null)
                        {
                            // With group rows the search tries only 90 degrees; otherwise it tries
                            // 30, 40 and so on up to 90.
                            angleTry = 90;
                        }
                        while (angleTry <= 90)
                        {
                            TextBlock mLabelTemp = RotateBlock(mLabelHolderTemp, angleTry, false);
                            double maxWidth = (GetTargetRect().X * 0.95 + mLabelHolderTemp.apc().Width) / Math.Cos(Math.PI * angleTry / 180);
                            if (mLabelTemp.apc().Width > maxWidth)
                            {
                                mLabelTemp.apd(new Rect(0, 0, maxWidth, mLabelTemp.apc().Height));
                            }

                            double testFit =
                                BrushFactory.bhp(mLabelTemp, GetLabelTexts(), graphics).Size;

                            // A larger fitted size wins. At 90 degrees, a size within 90% of the
                            // best so far also wins, so upright text is preferred when it is
                            // nearly as good.
                            if (testFit > bestFit || testFit >= bestFit * .9 && angleTry == 90)
                            {
                                bestFit = testFit;
                                bestAngle = angleTry;
                            }
                            angleTry += 10;
                        }


                        if (bestFit > GetFont().Size * 0.6 || GetLabelTexts().Count > 10)
                        {
                            // Angles are stored as degrees times -60000 and read back by dividing
                            // by -60000: 30 degrees becomes "-1800000". They are only stored if
                            // the text stays above 60% of the base font size or there are more
                            // than 10 labels.
                            GetOptions()[StringTable.cin(301778456)] = (bestAngle * -60000).ToString();
                        }
                    }
                }
            }
            // A numeric angle option is turned back into degrees; a keyword or no option means 0.
            double dCurrentAngle = GetOptions().ContainsKey(StringTable.cin(301778456)) && GetOptions()[StringTable.cin(301778456)] != StringTable.cin(301793727) && GetOptions()[StringTable.cin(301778456)] != StringTable.cin(301778901) ? double.Parse(GetOptions()[StringTable.cin(301778456)]) / -60000 : 0;

            // If even the current angle leaves the text under 60% of the base size, the label list
            // is thinned as a fallback.
            if (BrushFactory.bhp(RotateBlock(mLabelHolderTemp, dCurrentAngle, false), GetLabelTexts(), graphics).Size < (GetFont().Size * 0.6))
            {
                fittedLabels = FitLinesToBox(GetLabelTexts(), GetFont(), graphics, mLabelHolderTemp);
            }
            if (fittedLabels.Count < GetLabelTexts().Count)
            {
                // After thinning, the holder is measured again against the reduced list so that
                // its cell matches the labels that remain.
                mLabelHolderTemp = MeasureTextBlock(fittedLabels, GetFont(), GetOptions().ContainsKey(StringTable.cin(301794745)));
            }

            var sizingBlock = new TextBlock("", BrushFactory.bhq(mLabelHolderTemp.apc()), GetFont());
            if (GetOptions().ContainsKey(StringTable.cin(301778456)) && GetOptions()[StringTable.cin(301778456)] != StringTable.cin(301793727) && GetOptions()[StringTable.cin(301778456)] != StringTable.cin(301778901))
            {
                sizingBlock = RotateBlock(mLabelHolderTemp, double.Parse(GetOptions()[StringTable.cin(301778456)]) / -60000, false);
            }

            // The label font is the fitted size for the kept labels inside the (possibly rotated)
            // holder, capped at the base size.
            Font labelFont = BrushFactory.bhp(sizingBlock, fittedLabels, graphics);
            if (labelFont.Size > GetFont().Size)
            {
                labelFont = new Font(labelFont.Name, GetFont().Size, labelFont.Style); //in cases where no wrapping - we don't want to make letters bigger
            }
            labelTop = BrushFactory.bhq(GetTargetRect().Top);

            // Holds the text of the last label placed, so that runs of repeated text get only one
            // block when the list has been thinned.
            string x = "";
            for (int y = 0; y < GetAnchors().Count; y++)
            {
                // Blocks are made only for slots whose text survived thinning. Each block is
                // centred on its anchor and holds the holder's width and height.
                if (fittedLabels.Contains(GetLabelTexts()[y]))
                {
                    if (!(fittedLabels.Count < GetLabelTexts().Count && GetLabelTexts()[y] == x))
                    {
                        Point p = GetAnchors()[y];
                        GetBars().Add(new TextBlock(GetLabelTexts()[y], BrushFactory.bhq(p.X) - BrushFactory.bhq(mLabelHolderTemp.apc().Width / 2), labelTop,
                                         BrushFactory.bhq(mLabelHolderTemp.apc().Width), BrushFactory.bhq(mLabelHolderTemp.apc().Height), labelFont));
                        GetBars().Last().apx(color);
                        x = GetLabelTexts()[y];
                    }
                }
            }
        }
        else
        {
            // Vertical case: each label gets an equal full-width row, filled from the bottom up. A
            // 200-high rect with 4 labels gives 50-high rows, label 0 at Bottom-50 and its anchor
            // at Bottom-25.
            double dLabelWidth = GetTargetRect().Width;
            double dLabelHeight = GetTargetRect().Height / GetLabelTexts().Count;
            mLabelHolderTemp = new TextBlock("", 0, 0, BrushFactory.bhq(dLabelWidth), BrushFactory.bhq(dLabelHeight), GetFont());
            var labelFont =
                BrushFactory.bhp(mLabelHolderTemp, GetLabelTexts(), graphics);
            for (int y = 0; y < GetLabelTexts().Count; y++)
            {
                GetBars().Add(new TextBlock(GetLabelTexts()[y],
                        BrushFactory.bhq(GetTargetRect().X),
                        BrushFactory.bhq(GetTargetRect().Bottom - (y + 1) * dLabelHeight),
                        BrushFactory.bhq(dLabelWidth), BrushFactory.bhq(dLabelHeight), labelFont));
                GetBars()[y].apx(color);
                GetAnchors().Add(new Point(GetTargetRect().X, GetTargetRect().Bottom + dLabelHeight / 2 - (y + 1) * dLabelHeight));
            }
        }
    }

    /// <summary>
    /// Drawing pass. It measures text on a 1×1 bitmap at 96 DPI, so sizes do not depend on the
    /// output device.
    /// </summary>
    public override void Render(IRenderingContext rc)
    {
        Bitmap b = new Bitmap(1, 1);
        b.SetResolution(96, 96);
        Graphics graphics = Graphics.FromImage(b);

        string dir1 = StringTable.cin(301783519), dir2 = StringTable.cin(301796342);
        string direction = GetOptions()[StringTable.cin(301801916)];
        // The direction option chooses the edge of the clip rect that gets the axis line: left,
        // right, top, or bottom for any other value. It also picks the two strings handed to apm
        // for each unrotated label.
        if (direction == StringTable.cin(301783527))
        {
            dir1 = StringTable.cin(301783519);
            dir2 = StringTable.cin(301783519);
            rc.DrawLine(new Pen(Color.Black, 1), BrushFactory.bhq(GetClipRect().Left, GetClipRect().Bottom), BrushFactory.bhq(GetClipRect().Left, GetClipRect().Top));
        }
        else if (direction == StringTable.cin(301793589))
        {
            dir1 = StringTable.cin(301783527);
            dir2 = StringTable.cin(301783519);
            rc.DrawLine(new Pen(Color.Black, 1), BrushFactory.bhq(GetClipRect().Right, GetClipRect().Bottom), BrushFactory.bhq(GetClipRect().Right, GetClipRect().Top));
        }
        else if (direction == StringTable.cin(301796342))
        {
            dir1 = StringTable.cin(301783519);
            dir2 = StringTable.cin(301794206);
            rc.DrawLine(new Pen(Color.Black, 1), BrushFactory.bhq(GetClipRect().Left, GetClipRect().Top), BrushFactory.bhq(GetClipRect().Right, GetClipRect().Top));
        }
        else
        {
            rc.DrawLine(new Pen(Color.Black, 1), BrushFactory.bhq(GetClipRect().Left, GetClipRect().Bottom), BrushFactory.bhq(GetClipRect().Right, GetClipRect().Bottom));
        }

        if (GetTitle() != null)
        {
            // The title is drawn in bold with fixed arguments, whatever the label direction.
            GetTitle().apv(FontStyle.Bold);
            GetTitle().apq(graphics);
            GetTitle().apm(rc, graphics, StringTable.cin(301783519), StringTable.cin(301796342));
        }
        // Group labels are rebuilt on every render and then drawn using the font of the first bar.
        BuildGroupLabels(graphics);
        DrawGroupLabels(rc, graphics, GetGroupRect(), GetBars()[0].apg());
        DrawTickMarks(rc);

        Font probeFont = new Font(GetBars()[0].apg().Name, GetBars()[0].apg().Size, GetBars()[0].apg().Style);
        var probe =
            new TextBlock("", 0, 0, GetBars()[0].apc().Width, GetBars()[0].apc().Height, probeFont);
        // The probe has the first bar's size. If the labels overflow it, its width and height are
        // swapped and the font is refitted, as a measure for text turned on its side.
        bool overflows = FitsWithinBounds(probe, GetLabelTexts(), graphics);

        ShouldBreakLines(probe, GetLabelTexts(), GetBars()[0].ape().Size, graphics);
        if (overflows)
        {
            probe = new TextBlock("", 0, 0, GetBars()[0].apc().Height,
                       GetBars()[0].apc().Width, probeFont);
            probeFont = BrushFactory.bhp(probe, GetLabelTexts(), graphics);
        }

        var texts = new List<string>();
        foreach (TextBlock bar in GetBars())
        {
            texts.Add(bar.apa());
        }
        probe.apf(new System.Drawing.Font(probeFont.FontFamily.Name, (float) probeFont.Size));
        probe.aph(GetFont());
        // The final label font is fitted to the texts actually placed, which may be fewer after
        // thinning, and capped at the base font.
        Font labelFont = BrushFactory.bhp(probe, texts, graphics);
        if (labelFont.Size > GetFont().Size)
        {
            labelFont = GetFont();
        }

        // A third keyword also counts as "no rotation" here; only a numeric option value gives a
        // nonzero angle.
        double angle = GetOptions().ContainsKey(StringTable.cin(301778456)) && GetOptions()[StringTable.cin(301778456)] != StringTable.cin(301778841)
                       && GetOptions()[StringTable.cin(301778456)] != StringTable.cin(301793727) && GetOptions()[StringTable.cin(301778456)] != StringTable.cin(301778901)
                       ? double.Parse(GetOptions()[StringTable.cin(301778456)]) / -60000
                       : 0;
        foreach (TextBlock bar in GetBars())
        {
            if (angle == 0)
            {
                bar.apq(graphics);
                bar.apm(rc, graphics, dir1, dir2);
                continue;
            }
            TextBlock source = new TextBlock(bar.apa(), new Rect(bar.apc().X, bar.apc().Y,
                                             bar.apc().Width, bar.apc().Height), labelFont);
            TextBlock t = RotateBlock(source, angle, false);

            // Each rotated block gets its font refitted against the full label list, capped at the
            // base font.
            t.aph(BrushFactory.bhp(t, GetLabelTexts(), graphics));
            if (t.apg().Size > GetFont().Size)
            {
                t.aph(GetFont());
            }
            t.apf(new System.Drawing.Font(t.apg().Name, (float) t.apg().Size));
            t.apd(new Rect(t.apc().X, t.apc().Y, t.apc().Width, t.apc().Height));
            if (angle < 0 && ((bar.apc().Right) - (t.apc().Width*Math.Cos(angle)) < 0))
            {
                // When a negative angle would push the rotated block past x = 0, its width is cut
                // to 90% of the bar's right coordinate.
                t.apd(new Rect(t.apc().X, t.apc().Y, bar.apc().Right*.9, t.apc().Height));
            }

            t.apq(graphics);
            double d;
            // d is the longest drawn line: the whole text when there is no line split or only one
            // line, otherwise the widest of the lines from apk().
            if (t.apk() == null || t.apk().Count == 1)
            {
                d = graphics.MeasureString(t.apa(), t.ape()).Width;
            }
            else
            {
                d = t.apk().Max(line => graphics.MeasureString(line, t.ape()).Width);
            }
            d = BrushFactory.bhq(d);

            double cos = Math.Cos(Math.PI*angle/180);
            double sin = Math.Sin(Math.PI*angle/180);
            Point pLabelLocation;
            if (angle == 90 || angle == -90)
            {
                // Text at ±90 degrees is centred on the slot and placed down by its own length.
                pLabelLocation = new Point(bar.apc().X + (bar.apc().Width/2), bar.apc().Y + d);
            }
            else if (angle > 0)
            {
                // For positive angles, the horizontal span cos·d is centred in the slot when it
                // fits. For example, at 30° with d = 100 and a 100-wide slot, the span is 86.6 and
                // the text starts at X+6.7, Y+50. Otherwise it is right-aligned to the slot's
                // edge.
                if (cos*d <= bar.apc().Width)
                {
                    pLabelLocation = new Point(
                        bar.apc().X + (bar.apc().Width / 2) - ((cos * d) / 2),
                        bar.apc().Y + (sin * d));
                }
                else
                {
                    pLabelLocation = new Point(bar.apc().Right - (cos * d),
                                               bar.apc().Y + (sin * d));
                }
            }
            else
            {
                // Negative angles start at the block's top edge, either centred the same way or,
                // when too wide, left-aligned to the slot.
                if (cos*d <= bar.apc().Width)
                {
                    pLabelLocation = new Point(
                        bar.apc().X + (bar.apc().Width / 2) - ((cos * d) / 2),
                        bar.apc().Y);
                }
                else
                {
                    pLabelLocation = new Point(bar.apc().Left, bar.apc().Y);
                }
            }

            t.aps(rc, graphics, angle, pLabelLocation, true);
        }
    }

    /// <summary>
    /// Builds one row of blocks per group level, stacked from the top of the group band. A level is
    /// skipped when any of its bar indices is greater than the bar count.
    /// </summary>
    private void BuildGroupLabels(Graphics g)
    {
        if (GetGroupLevels() == null)
        {
            return; //sanity check;
        }

        SetGroupLabels(new List<TextBlock>());
        double rowHeight = GetGroupRect().Height/GetGroupLevels().Count;
        double barWidth = GetBars()[0].apc().Width;
        double rowTop = GetGroupRect().Y;

        foreach (Dictionary<string, int> level in GetGroupLevels().Where(x => !(x.Values.Any(ExceedsBarCount))))
        {
            List<TextBlock> rowLabels = new List<TextBlock>();
            List<KeyValuePair<string, int>> m = level.ToList();
            // Groups are ordered by their first bar index. Each group then spans up to the next
            // group's start: with {A:0, B:3, C:5} and 50-wide bars, A covers 150 from bar 0 and B
            // covers 100 from bar 3.
            m.Sort((left, right) => left.Value.CompareTo(right.Value));

            for (int index = 0; index < m.Count - 1; index++)
            {
                int span = m[index + 1].Value - m[index].Value;

                var label = new TextBlock(m[index].Key,
                    GetBars()[m[index].Value].apc().X, rowTop, span*barWidth, rowHeight, GetFont());

                rowLabels.Add(label);
            }

            // The last group has no successor, so it stretches from the previous label's right
            // edge, or from its own first bar when it is alone in the level, to the right edge of
            // the last bar.
            double groupLeft = rowLabels.Count > 0 ? rowLabels[rowLabels.Count - 1].apc().Right : GetBars()[m[0].Value].apc().X;
            rowLabels.Add(new TextBlock(m[m.Count - 1].Key,
                groupLeft, rowTop, (GetBars()[GetBars().Count - 1].apc().Right - groupLeft), rowHeight, GetFont()));

            GetGroupLabels().AddRange(rowLabels);
            rowTop += rowHeight;
        }
    }

    /// <summary>
    /// Draws each group label with a vertical divider at its left (only for the first label of a
    /// row) and at its right. Dividers reach the label's bottom, except in the last distinct row,
    /// where they stop at mid-height.
    /// </summary>
    private void DrawGroupLabels(IRenderingContext context, Graphics g, Rect area, Font f)
    {
        if (GetGroupLevels() == null)
        {
            return; //sanity check;
        }

        // Collects the distinct row tops, so the last row can be found by comparing the running
        // row number with this count.
        List<double> rowTops = new List<double>();
        foreach (TextBlock label in GetGroupLabels())
        {
            if (!rowTops.Contains(label.apc().Y))
            {
                rowTops.Add(label.apc().Y);
            }
        }

        int row = 0;
        Pen p = new Pen(Color.Black, 0.5);
        double lastTop = -1;
        foreach (TextBlock label in GetGroupLabels())
        {
            Point sta;
            Point end;
            if (label.apc().Y != lastTop)
            {
                row += 1;
                // The left divider starts from the bottom of the clip rect, so it runs through any
                // rows below this label.
                sta = new Point(label.apc().Left, BrushFactory.bhq(GetClipRect().Bottom));
                if (row < rowTops.Count)
                {
                    end = new Point(label.apc().Left, label.apc().Bottom);
                }
                else
                {
                    end = new Point(label.apc().Left, label.apc().Y + label.apc().Height/2);
                }
                context.DrawLine(p, sta, end);
                lastTop = label.apc().Y;
            }

            label.aph(f);
            label.apf(new System.Drawing.Font(f.FontFamily.Name, (float) f.Size));

            label.apq(g);
            label.apm(context, g, StringTable.cin(301783519), StringTable.cin(301796342));

            sta = new Point(label.apc().Right, label.apc().Top);
            double h = (row < rowTops.Count) ? label.apc().Bottom : label.apc().Y + (label.apc().Height / 2);
            end = new Point(label.apc().Right, h);

            context.DrawLine(p, sta, end);
        }
    }

    /// <summary>
    /// Draws one tick per anchor, spaced one slot apart. The position moves before each tick, so
    /// ticks fall on slot edges: 400 wide with 4 anchors gives ticks at Left+100, +200, +300 and
    /// +400.
    /// </summary>
    private void DrawTickMarks(IRenderingContext rc)
    {
        double step = ((GetOptions()[StringTable.cin(301801916)] == StringTable.cin(301794206)) ||
                     (GetOptions()[StringTable.cin(301801916)] == StringTable.cin(301796342)))
                        ? GetTargetRect().Width/GetAnchors().Count
                        : GetTargetRect().Height/GetAnchors().Count;
        step = BrushFactory.bhq(step);
        double position = ((GetOptions()[StringTable.cin(301801916)] == StringTable.cin(301794206)) ||
                             (GetOptions()[StringTable.cin(301801916)] == StringTable.cin(301796342)))
                        ? BrushFactory.bhq(GetTargetRect().Left)
                        : BrushFactory.bhq(GetTargetRect().Bottom);

        Pen p = new Pen(Color.Black, 0.5);
        // Ticks are drawn only if at least one of the two tick option keys is present. The first
        // key takes precedence with length 3, the second gives 5, and the value
        // StringTable.cin(301778915) flips the sign.
        if (!(!GetOptions().ContainsKey(StringTable.cin(301778935)) && !GetOptions().ContainsKey(StringTable.cin(301778443))))
        {
            double tickLength;
            if (GetOptions().ContainsKey(StringTable.cin(301778935)))
            {
                tickLength = (GetOptions()[StringTable.cin(301778935)] == StringTable.cin(301778915)) ? -3 : 3;
            }
            else
            {
                tickLength = (GetOptions()[StringTable.cin(301778443)] == StringTable.cin(301778915)) ? -5 : 5;
            }
            foreach (var v in GetAnchors())
            {
                if (GetOptions()[StringTable.cin(301801916)] == StringTable.cin(301783527))
                {
                    rc.DrawLine(p, new Point(BrushFactory.bhq(GetTargetRect().Right), position -= step), new Point(BrushFactory.bhq(GetTargetRect().Right + tickLength), position));
                }
                if (GetOptions()[StringTable.cin(301801916)] == StringTable.cin(301794206))
                {
                    rc.DrawLine(p, new Point(position += step, BrushFactory.bhq(GetTargetRect().Top)), new Point(position, BrushFactory.bhq(GetTargetRect().Top - tickLength)));
                }
                if (GetOptions()[StringTable.cin(301801916)] == StringTable.cin(301796342))
                {
                    // These two directions draw with a fixed length of 5 instead of tickLength.
                    rc.DrawLine(p, new Point(position += step, GetTargetRect().Top), new Point(position, GetTargetRect().Top + 5));
                }
                if (GetOptions()[StringTable.cin(301801916)] == StringTable.cin(301793589))
                {
                    rc.DrawLine(p, new Point(GetTargetRect().Left, position -= step), new Point(GetTargetRect().Left - 5, position));
                }
            }
        }

        // With group rows, every bar gets a divider at its right edge. The first bar also gets one
        // at its left edge when it starts inside the target rect.
        if (GetGroupLevels() != null)
        {
            for (int v = 0; v < GetBars().Count; v++)
            {
                Point q = new Point(GetBars()[v].apc().Right, GetBars()[v].apc().Top);
                Point w = new Point(GetBars()[v].apc().Right, GetBars()[v].apc().Bottom);
                rc.DrawLine(p, q, w);
            }

            if (GetBars()[0].apc().X >= BrushFactory.bhq(GetTargetRect().X))
            {
                Point q = new Point(GetBars()[0].apc().Left, GetBars()[0].apc().Top);
                Point w = new Point(GetBars()[0].apc().Left, GetBars()[0].apc().Bottom);
                rc.DrawLine(p, q, w);
            }
        }
    }

    /// <summary>
    /// Returns the width needed for a vertical label column of total height a. Each step widens a
    /// trial box by 10 and stops once the fitted size reaches the base font size or stops growing
    /// maxStalled times in a row.
    /// </summary>
    public override double __ne24623941dadaff4628e8379(double a)
    {
        Bitmap b = new Bitmap(1, 1);
        b.SetResolution(96, 96);
        Graphics graphics = Graphics.FromImage(b);

        double width = 10;
        double previousSize = -1;
        double size = MeasureFitSize(graphics, width, a);
        int stalled = 0;

        int maxStalled = 5;
        var numericLabels = GetLabelTexts().Where(label => double.TryParse(label, out _)).ToArray();
        // Mostly numeric labels (more than 90%, so 10 of 10 but not 9 of 10) give up after 3
        // stalled steps instead of 5.
        if (numericLabels.Length > GetLabelTexts().Count * 0.9)
        {
            maxStalled = 3;
        }

        Rect r = new Rect(0, 0, width, a/GetLabelTexts().Count);
        while (size < GetFont().Size && stalled < maxStalled)
        {
            previousSize = size;
            r = new Rect(0, 0, r.Width + 10, r.Height);
            size = BrushFactory.bhp(new TextBlock("", r, GetFont()), GetLabelTexts(), graphics).Size;

            if (size <= previousSize)
            {
                stalled++;
            }
            else
            {
                stalled = 0;
            }
        }
        width = r.Width;

        if (stalled != 0)
        {
            // Removes most of the widening spent on stalled steps: 3 stalls take back 20.
            width -= 10*(stalled - 1);
        }

        System.Drawing.Font f = new System.Drawing.Font(GetFont().FontFamily.Name, (float) GetFont().Size, GetFont().Style);
        if (GetOptions().ContainsKey(StringTable.cin(301794745)) && GetOptions()[StringTable.cin(301794745)].Length > 0)
        {
            width += graphics.MeasureString(GetOptions()[StringTable.cin(301794745)], f).Height*1.2;
        }

        if (GetGroupLevels() != null)
        {
            // Each group level adds a further a to the width.
            width += a*GetGroupLevels().Count;
        }
        return width;
    }

    /// <summary>
    /// Returns the font size at which the labels fit when a span b is split into one cell per label
    /// of height c. Any angle it chooses goes into a copy of the options, so the stored options are
    /// not changed.
    /// </summary>
    private double MeasureFitSize(Graphics a, double b, double c)
    {
        var d = new TextBlock("", 0, 0, b/GetLabelTexts().Count, c, GetFont());
        List<string> lines = new List<string>();
        double initialSize = BrushFactory.bhp(d, GetLabelTexts(), a).Size;
        Dictionary<string, string> options = new Dictionary<string,string>(GetOptions());
        if (GetTargetRect().Width == 0)
        {
            if (GetTargetRect().Height == 0)
            {
                // A target rect that is still all zero is replaced by the measuring box.
                SetTargetRect(new Rect(0, 0, b, c));
            }
        }
        // When the fit is under 70% of the base size, it either thins the labels or settles on an
        // angle. Otherwise all labels are measured as they are.
        if ((BrushFactory.bhp(new TextBlock("", d.apc(), GetFont()), GetLabelTexts(), a).Size/GetFont().Size < .7))
        {
            if (!ShouldBreakLines(d, GetLabelTexts(), initialSize, a) && !options.ContainsKey(StringTable.cin(301778456)))
            {
                lines = FitLinesToBox(GetLabelTexts(), GetFont(), a, d);
            }
            else
            {
                if (!options.ContainsKey(StringTable.cin(301778456)))
                {
                    // An absent angle defaults to 90 degrees, stored as -5400000; keyword values
                    // are replaced the same way.
                    options.Add(StringTable.cin(301778456), (-90*60000).ToString());
                }
                if (options[StringTable.cin(301778456)] == StringTable.cin(301793727) || options[StringTable.cin(301778456)] == StringTable.cin(301778901))
                {
                    options[StringTable.cin(301778456)] = (-90*60000).ToString();
                }
                if (FitsWithinBounds(d, GetLabelTexts(), a))
                {
                    lines = FitLinesToBox(GetLabelTexts(), GetFont(), a, d);
                }
                // If thinning kept every label, angles 10 to 90 are tried in steps of 10, with
                // ties going to 90. If it dropped any, all labels are measured again.
                if (lines.Count == GetLabelTexts().Count)
                {
                    double angle = 10;
                    double bestAngle = 30;
                    double size;
                    double bestSize = 0;
                    while (angle <= 90)
                    {
                        size = BrushFactory.bhp(RotateBlock(d, angle, false), GetLabelTexts(), a).Size;
                        if (size > bestSize || (size == bestSize && angle == 90))
                        {
                            bestSize = size;
                            bestAngle = angle;
                        }
                        angle += 10;
                    }
                    options[StringTable.cin(301778456)] = (bestAngle*-60000).ToString();
                }
                else
                {
                    lines = GetLabelTexts();
                }
            }
        }
        else
        {
            lines = GetLabelTexts();
        }
        d = new TextBlock("", 0, 0, b/lines.Count, c, GetFont());
        if (options.ContainsKey(StringTable.cin(301778456)) && options[StringTable.cin(301778456)] != StringTable.cin(301793727) && options[StringTable.cin(301778456)] != StringTable.cin(301778901))
        {
            // The target rect is swapped for the measuring box only while rotating, then restored.
            Rect st = GetTargetRect();
            SetTargetRect(new Rect(0, 0, b, c));
            d = RotateBlock(d, double.Parse(options[StringTable.cin(301778456)])/-60000, false);
            SetTargetRect(st);
        }
        if (lines.Count == 0)
        {
            // An empty list has no fitted size, so it reports 0.
            return 0;
        }
        return (BrushFactory.bhp(d, lines, a).Size);
    }

    /// <summary>
    /// Returns the height needed for a horizontal label strip of width a. Each step adds 10 and
    /// stops once the fitted size reaches the base font size or stalls.
    /// </summary>
    public override double __n9098b43f77cccce3db84f5b1(double a)
    {
        Bitmap b = new Bitmap(1, 1);
        b.SetResolution(96, 96);
        Graphics graphics = Graphics.FromImage(b);

        System.Drawing.Font titleFont = new System.Drawing.Font(GetFont().FontFamily.Name, (float) GetFont().Size, GetFont().Style);
        double height = 10;
        double previousSize = -1;
        double size = MeasureFitSize(graphics, a, height);
        int stalled = 0;
        int maxStalled = 5;
        var numericLabels = GetLabelTexts().Where(label => double.TryParse(label, out _)).ToArray();
        if (numericLabels.Length > (GetLabelTexts().Count*0.9))
        {
            maxStalled = 3;
        }
        while (size < GetFont().Size && stalled < maxStalled)
        {
            previousSize = size;
            height += 10;
            size = MeasureFitSize(graphics, a, height);
            // Gains under 0.2 also count as stalls, since each step runs a full MeasureFitSize.
            if (size <= previousSize || (size - previousSize < 0.2))
            {
                stalled++;
            }
            else
            {
                stalled = 0;
            }
        }

        if (stalled != 0)
        {
            height -= 10 * (stalled - 1);
        }

        if (size<1)
        {
            // A fitted size below 1 gets 5 extra height.
            height += 5;
        }

        if (GetOptions().ContainsKey(StringTable.cin(301794745)) && GetOptions()[StringTable.cin(301794745)].Length > 0)
        {
            height += graphics.MeasureString(GetOptions()[StringTable.cin(301794745)], titleFont).Height * 1.2;
        }

        if (GetGroupLevels() != null)
        {
            // Group levels each take a row as tall as the label row: a height of 30 with 2 levels
            // becomes 90.
            height += height*GetGroupLevels().Count;
        }

        return height;
    }

    public List<string> LabelTexts()
    {
        return GetLabelTexts();
    }

    public List<TextBlock> Bars()
    {
        return GetBars();
    }

    /// <summary>
    /// Used to skip group levels whose bar index is greater than the number of placed bars.
    /// </summary>
    private bool ExceedsBarCount(int i)
    {
        return i > GetBars().Count;
    }
}
