/*
 * Computes and draws the category labels of one chart axis, and estimates how much room that axis
 * needs. Render must run before Draw: it fills the label blocks, anchor points, title block and
 * group bounds that Draw, BuildGroupBlocks, DrawGroupBlocks and DrawTickMarks later read, and it
 * uses the Graphics passed in to measure text. For two of the layout values, labels sit in equal
 * columns across the width and may be wrapped, thinned or rotated; for any other value they stack
 * in equal rows along the height. Rotation is kept in the shared attribute dictionary as degrees
 * times -60000, so the angle Render picks is the one Draw applies. MeasureWidth and MeasureHeight
 * grow the other dimension in steps of 10 until the fitted font reaches the base size or stops
 * improving.
 */
using System;
using System.Linq;

/// <summary>
/// Lays out one chart axis's category labels: Render computes label blocks and anchor points,
/// Draw draws them, and MeasureWidth/MeasureHeight estimate the space the axis needs.
/// </summary>
internal sealed class ChartAxisLayout : ChartAxisLabel
{
    /// <summary>
    /// The second base argument is an empty rectangle, and the block and anchor lists start empty.
    /// groups may be null, and the group code treats null as no grouping. Each group maps a caption
    /// to a label index.
    /// </summary>
    public ChartAxisLayout(WebAlvetor.WordGlue4.Rect rect, System.Collections.Generic.List<string> labels, System.Collections.Generic.Dictionary<string, string> options, WebAlvetor.WordGlue4.Rendering.Font fontBase, System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, int>> groups) : base(rect, new WebAlvetor.WordGlue4.Rect(0, 0, 0, 0), options)
    {
        SetLabels(labels);
        SetBlocks(new System.Collections.Generic.List<TextBlock>());
        SetAnchorPoints(new System.Collections.Generic.List<WebAlvetor.WordGlue4.Point>());
        SetGroups(groups);
        SetBaseFont(fontBase);
    }

    /// <summary>
    /// The accessors below return and replace the fields directly, so the public list accessors
    /// hand out the same lists that Render fills.
    /// </summary>
    private System.Collections.Generic.List<string> GetLabels()
    {
        return labels;
    }

    private void SetLabels(System.Collections.Generic.List<string> value)
    {
        labels = value;
    }

    private System.Collections.Generic.List<TextBlock> GetBlocks()
    {
        return blocks;
    }

    private void SetBlocks(System.Collections.Generic.List<TextBlock> value)
    {
        blocks = value;
    }

    public System.Collections.Generic.List<WebAlvetor.WordGlue4.Point> GetAnchorPoints()
    {
        return anchorPoints;
    }

    public void SetAnchorPoints(System.Collections.Generic.List<WebAlvetor.WordGlue4.Point> value)
    {
        anchorPoints = value;
    }

    private TextBlock GetTitleBlock()
    {
        return titleBlock;
    }

    private void SetTitleBlock(TextBlock value)
    {
        titleBlock = value;
    }

    private System.Collections.Generic.List<TextBlock> GetGroupBlocks()
    {
        return groupBlocks;
    }

    private void SetGroupBlocks(System.Collections.Generic.List<TextBlock> value)
    {
        groupBlocks = value;
    }

    private System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, int>> GetGroups()
    {
        return groups;
    }

    private void SetGroups(System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, int>> value)
    {
        groups = value;
    }

    private WebAlvetor.WordGlue4.Rect GetGroupBounds()
    {
        return groupBounds;
    }

    private void SetGroupBounds(WebAlvetor.WordGlue4.Rect value)
    {
        groupBounds = value;
    }

    private WebAlvetor.WordGlue4.Rendering.Font GetBaseFont()
    {
        return baseFont;
    }

    private void SetBaseFont(WebAlvetor.WordGlue4.Rendering.Font value)
    {
        baseFont = value;
    }

    private WebAlvetor.WordGlue4.Rect GetOuterBounds()
    {
        return outerBounds;
    }

    private void SetOuterBounds(WebAlvetor.WordGlue4.Rect value)
    {
        outerBounds = value;
    }

    /// <summary>
    /// labels holds the category texts in axis order. blocks holds one TextBlock per label that is
    /// shown, so it can be shorter than labels when Render thins them.
    /// </summary>
    System.Collections.Generic.List<string> labels;
    System.Collections.Generic.List<TextBlock> blocks;
    /// <summary>
    /// anchorPoints holds one point per label. In the column layouts this is the centre of each
    /// column on the axis edge; otherwise it is the middle of each row on the left edge. Render
    /// appends to this list and does not clear it first.
    /// </summary>
    System.Collections.Generic.List<WebAlvetor.WordGlue4.Point> anchorPoints;
    TextBlock titleBlock;
    System.Collections.Generic.List<TextBlock> groupBlocks;
    System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, int>> groups;
    /// <summary>
    /// groupBounds is the band set aside for the group rows. Only the column branch of Render sets
    /// it, and only when groups exist.
    /// </summary>
    WebAlvetor.WordGlue4.Rect groupBounds;
    WebAlvetor.WordGlue4.Rendering.Font baseFont;
    /// <summary>
    /// outerBounds changes only when Render receives an outer rectangle. Draw uses it for the axis
    /// line, and DrawGroupBlocks uses it for the separator lines.
    /// </summary>
    WebAlvetor.WordGlue4.Rect outerBounds;

    public override void Render(System.Drawing.Graphics g, System.Nullable<WebAlvetor.WordGlue4.Rect> outer, WebAlvetor.WordGlue4.Rect bounds, WebAlvetor.WordGlue4.Rendering.Color c)
    {
        // When no outer rectangle is given, the outer bounds from an earlier call are kept.
        if (outer.HasValue)
        {
            SetOuterBounds(outer.Value);
        }

        SetBounds3(bounds);
        // cur is a template block sized from the labels. Its width is reused for every label cell.
        // The third argument tells whether a title attribute is present.
        var cur = MeasureLabelArea(GetLabels(), GetBaseFont(), GetAttributes().ContainsKey(StringTable.dtg(-1933026797)));
        // The block list is rebuilt on every call, while the anchor list is not.
        SetBlocks(new System.Collections.Generic.List<TextBlock>());
        // Column branch: for these two layout values, the labels run along the width.
        if (GetAttributes()[StringTable.dtg(-1933017578)] == (StringTable.dtg(-1933026252)) || GetAttributes()[StringTable.dtg(-1933017578)] == (StringTable.dtg(-1933028260)))
        {
            double available;
            double rowHeight;
            // available starts as the full height. The title and then the group rows are taken out
            // of it in turn.
            available = bounds.Height;
            if (GetAttributes().ContainsKey(StringTable.dtg(-1933026797)) && GetAttributes()[StringTable.dtg(-1933026797)].Length > 0)
            {
                var titleSize = g.MeasureString(GetAttributes()[StringTable.dtg(-1933026797)], cur.GetSystemFont());
                // The title may use at most half of the height. For example, with a height of 40,
                // a title 25 high is cut to 20, which leaves 20.
                if (titleSize.Height > available / 2)
                {
                    titleSize = new System.Drawing.SizeF(titleSize.Width, (float)available / 2);
                }

                available = available - titleSize.Height;
                // The title block is 1.5 times the measured title height and sits against Bottom.
                // available, however, was reduced by only one title height.
                SetTitleBlock(new TextBlock(GetAttributes()[StringTable.dtg(-1933026797)], ChartRenderer.ToPixelRect(new WebAlvetor.WordGlue4.Rect(GetBounds3().X, GetBounds3().Bottom - titleSize.Height * 1.5, GetBounds3().Width, titleSize.Height * 1.5)), GetBaseFont()));
                if (GetGroups() != null)
                {
                    // The group rows and the label row share what is left equally. With 90 left
                    // and 2 groups, rowHeight is 30, and the group band is 60 high and ends one
                    // title height before Bottom. That leaves one row of 30 for the labels.
                    rowHeight = available / (GetGroups().Count + 1);
                    SetGroupBounds(ChartRenderer.ToPixelRect(new WebAlvetor.WordGlue4.Rect(GetBounds3().X, GetBounds3().Bottom - titleSize.Height - rowHeight * GetGroups().Count, GetBounds3().Width, rowHeight * GetGroups().Count)));
                }
                else
                {
                    // Without groups, the labels get all of the remaining height.
                    rowHeight = available;
                }
            }
            else
            {
                if (GetGroups() != null)
                {
                    rowHeight = available / (GetGroups().Count + 1);
                    SetGroupBounds(ChartRenderer.ToPixelRect(new WebAlvetor.WordGlue4.Rect(GetBounds3().X, GetBounds3().Bottom - rowHeight * GetGroups().Count, GetBounds3().Width, rowHeight * GetGroups().Count)));
                }
                else
                {
                    rowHeight = available;
                }
            }

            // The template keeps its measured width and takes the row height.
            cur.SetBounds(new WebAlvetor.WordGlue4.Rect(0, 0, cur.GetBounds().Width, rowHeight));
            double labelY;
            // Labels anchor to Bottom for one column layout value and to Top for the other.
            if (!(GetAttributes()[StringTable.dtg(-1933017578)] == (StringTable.dtg(-1933026252))))
            {
                labelY = GetBounds3().Bottom;
            }
            else
            {
                labelY = GetBounds3().Top;
            }

            for (int index = 0; index <= GetLabels().Count - 1; index++)
            {
                // Anchors are the column centres. A width of 300 with 3 labels gives X+50, X+150
                // and X+250.
                GetAnchorPoints().Add(new WebAlvetor.WordGlue4.Point(GetBounds3().X + GetBounds3().Width / GetLabels().Count / 2 + index * (GetBounds3().Width / GetLabels().Count), labelY));
            }

            // lines is the list that is actually drawn. It stays the full label list unless
            // wrapping or thinning shortens it.
            var lines = GetLabels();
            double fitSize;
            double angle;
            double bestAngle;
            double bestSize;
            double rotation;
            // fitSize is the largest font at which every label fits the unrotated template cell.
            fitSize = (ChartRenderer.FitFontToLabels(new TextBlock(string.Empty, ChartRenderer.ToPixelRect(cur.GetBounds()), GetBaseFont()), GetLabels(), g)).Size;
            // Other arrangements are tried only when the labels need more room or the fitted font
            // falls below 60% of the base size, for example under 6 for a base of 10.
            if (NeedsRotation(cur, GetLabels(), g) || fitSize < GetBaseFont().Size * 0.6)
            {
                // When ShouldSkipLabels returns false, the labels go through FitTextToLines. The
                // angle search runs only when it returns true.
                if (!ShouldSkipLabels(cur, GetLabels(), fitSize, g))
                {
                    lines = FitTextToLines(GetLabels(), GetBaseFont(), g, cur);
                }
                else
                {
                    // automatic is true when the rotation option holds either keyword value. A
                    // numeric rotation that is already set is kept as it is, and no search runs.
                    bool automatic = GetAttributes().ContainsKey(StringTable.dtg(-1932944974)) && (GetAttributes()[StringTable.dtg(-1932944974)] == (StringTable.dtg(-1933025771)) || GetAttributes()[StringTable.dtg(-1932944974)] == StringTable.dtg(-1932945281));
                    if (!GetAttributes().ContainsKey(StringTable.dtg(-1932944974)) || automatic)
                    {
                        if (!automatic)
                        {
                            // When the rotation option is missing, one keyword value is added, so
                            // later reads of the key succeed.
                            GetAttributes().Add(StringTable.dtg(-1932944974), StringTable.dtg(-1933025771));
                        }

                        // The search tries 30, 40 and so on up to 90 degrees. With groups, only 90
                        // is tried. bestAngle of 22.5 survives only if no angle beats a size of 0.
                        angle = 30;
                        bestAngle = 22.5;
                        bestSize = 0;
                        if (GetGroups() != null)
                        {
                            angle = 90;
                        }

                        while (angle <= 90)
                        {
                            var rotated = RotateLabel(cur, angle, false);
                            // maxWidth caps the rotated cell. At 60 degrees cos is 0.5, so with an
                            // X of 100 and a cell width of 50 the cap is (95 + 50) / 0.5 = 290.
                            double maxWidth = ((GetBounds3().X * 0.95) + cur.GetBounds().Width) / Math.Cos(Math.PI * angle / 180);
                            if (rotated.GetBounds().Width > maxWidth)
                            {
                                rotated.SetBounds(new WebAlvetor.WordGlue4.Rect(0, 0, maxWidth, rotated.GetBounds().Height));
                            }

                            double currentSize = (ChartRenderer.FitFontToLabels(rotated, GetLabels(), g)).Size;
                            // A larger font wins. 90 degrees also wins if it reaches 90% of the
                            // best size so far, so vertical text is preferred when it is nearly as
                            // good.
                            if (currentSize > bestSize || ((currentSize >= bestSize * 0.9) && angle == 90))
                            {
                                bestSize = currentSize;
                                bestAngle = angle;
                            }

                            angle += 10;
                        }

                        // The chosen angle is stored only if it gives more than 60% of the base
                        // size, or if there are more than 10 labels. An angle of 40 degrees is
                        // stored as -2400000.
                        if (bestSize > GetBaseFont().Size * 0.6 || GetLabels().Count > 10)
                        {
                            GetAttributes()[StringTable.dtg(-1932944974)] = (bestAngle * -60000).ToString();
                        }
                    }
                }
            }

            // The stored value is decoded here: -2400000 / -60000 = 40. A keyword value or a
            // missing option gives 0.
            rotation = GetAttributes().ContainsKey(StringTable.dtg(-1932944974)) && GetAttributes()[StringTable.dtg(-1932944974)] != (StringTable.dtg(-1933025771)) && GetAttributes()[StringTable.dtg(-1932944974)] != (StringTable.dtg(-1932945281)) ? double.Parse(GetAttributes()[StringTable.dtg(-1932944974)]) / -60000 : 0;
            // If even the rotated cell forces a font below 60% of the base size, the labels go
            // through FitTextToLines.
            if ((ChartRenderer.FitFontToLabels(RotateLabel(cur, rotation, false), GetLabels(), g)).Size < GetBaseFont().Size * 0.6)
            {
                lines = FitTextToLines(GetLabels(), GetBaseFont(), g, cur);
            }

            // When fewer lines than labels remain, the template is measured again from the shorter
            // list.
            if (lines.Count < GetLabels().Count)
            {
                cur = MeasureLabelArea(lines, GetBaseFont(), GetAttributes().ContainsKey(StringTable.dtg(-1933026797)));
            }

            // sizing is the cell that decides the label font. It is the plain template, or its
            // rotated form when a numeric rotation is set.
            var sizing = new TextBlock(string.Empty, ChartRenderer.ToPixelRect(cur.GetBounds()), GetBaseFont());
            if (GetAttributes().ContainsKey(StringTable.dtg(-1932944974)) && (GetAttributes()[StringTable.dtg(-1932944974)] != (StringTable.dtg(-1933025771)) && GetAttributes()[StringTable.dtg(-1932944974)] != (StringTable.dtg(-1932945281))))
            {
                sizing = RotateLabel(cur, double.Parse(GetAttributes()[StringTable.dtg(-1932944974)]) / -60000, false);
            }

            var labelFont = ChartRenderer.FitFontToLabels(sizing, lines, g);
            // The label font can shrink but never exceeds the base size.
            if (labelFont.Size > GetBaseFont().Size)
            {
                labelFont = new WebAlvetor.WordGlue4.Rendering.Font(labelFont.Name, GetBaseFont().Size, labelFont.Style);
            }

            // Label blocks are placed from Top in pixels, whichever edge the anchors used.
            labelY = ChartRenderer.ToPixels(GetBounds3().Top);
            string previous = string.Empty;
            // A block is added for each label that is still in lines. When lines is shorter than
            // labels, a label equal to the one just placed is skipped, so repeated neighbours
            // appear only once.
            for (int index = 0; index <= GetAnchorPoints().Count - 1; index++)
            {
                if (lines.Contains(GetLabels()[index]))
                {
                    if (lines.Count >= GetLabels().Count || (!(GetLabels()[index] == previous)))
                    {
                        // Each block is the template width centred on its anchor X. An anchor at
                        // 150 with a width of 80 gives a left edge of 110, in pixels.
                        GetBlocks().Add(new TextBlock(GetLabels()[index], ChartRenderer.ToPixels(GetAnchorPoints()[index].X) - ChartRenderer.ToPixels(cur.GetBounds().Width / 2), labelY, ChartRenderer.ToPixels(cur.GetBounds().Width), ChartRenderer.ToPixels(cur.GetBounds().Height), labelFont));
                        GetBlocks().Last().SetColor(c);
                        previous = GetLabels()[index];
                    }
                }
            }
        }
        else
        {
            // Row branch: the height is split into one equal row per label, and all labels share
            // one fitted font.
            cur = new TextBlock(string.Empty, 0, 0, ChartRenderer.ToPixels(GetBounds3().Width), ChartRenderer.ToPixels(GetBounds3().Height / GetLabels().Count), GetBaseFont());
            var labelFont = ChartRenderer.FitFontToLabels(cur, GetLabels(), g);
            for (int index = 0; index <= GetLabels().Count - 1; index++)
            {
                // Rows fill upward from Bottom. With a height of 120 and 3 labels, label 0 spans
                // Bottom-40 to Bottom and label 2 spans Bottom-120 to Bottom-80. Each anchor is at
                // the middle of its row, on the X edge.
                GetBlocks().Add(new TextBlock(GetLabels()[index], ChartRenderer.ToPixels(GetBounds3().X), ChartRenderer.ToPixels(GetBounds3().Bottom - ((index + 1) * GetBounds3().Height / GetLabels().Count)), ChartRenderer.ToPixels(GetBounds3().Width), ChartRenderer.ToPixels(GetBounds3().Height / GetLabels().Count), labelFont));
                GetBlocks()[index].SetColor(c);
                GetAnchorPoints().Add(new WebAlvetor.WordGlue4.Point(GetBounds3().X, GetBounds3().Bottom + (GetBounds3().Height / GetLabels().Count / 2) - ((index + 1) * GetBounds3().Height / GetLabels().Count)));
            }
        }
    }

    public override void Draw(WebAlvetor.WordGlue4.Rendering.IRenderingContext rc)
    {
        // A 1x1 bitmap at 96 dpi serves only to provide a Graphics for measuring and laying out
        // text. All drawing goes to rc.
        var ctmp = new System.Drawing.Bitmap(1, 1);
        ctmp.SetResolution(96, 96);
        var canvas = System.Drawing.Graphics.FromImage(ctmp);
        // alignX and alignY start with the values that the last branch keeps.
        string alignX = StringTable.dtg(-1932949899);
        string alignY = StringTable.dtg(-1933028260);
        string layout = GetAttributes()[StringTable.dtg(-1933017578)];
        // Each layout value picks the label alignment and the edge of the outer bounds where the
        // axis line is drawn: the left edge, the right edge, the top edge, or otherwise the bottom
        // edge.
        if (layout == StringTable.dtg(-1932949939))
        {
            alignX = StringTable.dtg(-1932949899);
            alignY = StringTable.dtg(-1932949899);
            rc.DrawLine(new WebAlvetor.WordGlue4.Rendering.Pen(WebAlvetor.WordGlue4.Rendering.Color.Black, 1), ChartRenderer.ToPixelPoint(GetOuterBounds().Left, GetOuterBounds().Bottom), ChartRenderer.ToPixelPoint(GetOuterBounds().Left, GetOuterBounds().Top));
        }
        else if (layout == StringTable.dtg(-1933025633))
        {
            alignX = StringTable.dtg(-1932949939);
            alignY = StringTable.dtg(-1932949899);
            rc.DrawLine(new WebAlvetor.WordGlue4.Rendering.Pen(WebAlvetor.WordGlue4.Rendering.Color.Black, 1), ChartRenderer.ToPixelPoint(GetOuterBounds().Right, GetOuterBounds().Bottom), ChartRenderer.ToPixelPoint(GetOuterBounds().Right, GetOuterBounds().Top));
        }
        else if (layout == StringTable.dtg(-1933028260))
        {
            alignX = StringTable.dtg(-1932949899);
            alignY = StringTable.dtg(-1933026252);
            rc.DrawLine(new WebAlvetor.WordGlue4.Rendering.Pen(WebAlvetor.WordGlue4.Rendering.Color.Black, 1), ChartRenderer.ToPixelPoint(GetOuterBounds().Left, GetOuterBounds().Top), ChartRenderer.ToPixelPoint(GetOuterBounds().Right, GetOuterBounds().Top));
        }
        else
        {
            rc.DrawLine(new WebAlvetor.WordGlue4.Rendering.Pen(WebAlvetor.WordGlue4.Rendering.Color.Black, 1), ChartRenderer.ToPixelPoint(GetOuterBounds().Left, GetOuterBounds().Bottom), ChartRenderer.ToPixelPoint(GetOuterBounds().Right, GetOuterBounds().Bottom));
        }

        if (!(GetTitleBlock() == null))
        {
            // The title is always drawn bold and with fixed alignment, whatever the layout.
            GetTitleBlock().SetFontStyle(WebAlvetor.WordGlue4.Rendering.FontStyle.Bold);
            GetTitleBlock().Layout(canvas);
            GetTitleBlock().DrawAligned(rc, canvas, StringTable.dtg(-1932949899), StringTable.dtg(-1933028260));
        }

        BuildGroupBlocks(canvas);
        // Blocks[0] is read here and below, so Render must have produced at least one label
        // block.
        DrawGroupBlocks(rc, canvas, GetGroupBounds(), GetBlocks()[0].GetFont());
        DrawTickMarks(rc);
        // fit starts as a copy of the first block's font. When NeedsRotation reports true, it is
        // refitted to a probe whose width and height are swapped.
        var fit = new WebAlvetor.WordGlue4.Rendering.Font(GetBlocks()[0].GetFont().Name, GetBlocks()[0].GetFont().Size, GetBlocks()[0].GetFont().Style);
        var probe = new TextBlock(string.Empty, 0, 0, GetBlocks()[0].GetBounds().Width, GetBlocks()[0].GetBounds().Height, fit);
        bool fits = NeedsRotation(probe, GetLabels(), canvas);
        ShouldSkipLabels(probe, GetLabels(), GetBlocks()[0].GetSystemFont().Size, canvas);
        if (fits)
        {
            probe = new TextBlock(string.Empty, 0, 0, GetBlocks()[0].GetBounds().Height, GetBlocks()[0].GetBounds().Width, fit);
            fit = ChartRenderer.FitFontToLabels(probe, GetLabels(), canvas);
        }

        // texts collects the block texts, which can be fewer than the labels when Render thinned
        // them.
        var texts = new System.Collections.Generic.List<string>();
        foreach (var item in GetBlocks())
        {
            texts.Add(item.GetText());
        }

        probe.SetSystemFont(new System.Drawing.Font(fit.FontFamily.Name, (float)fit.Size));
        probe.SetFont(GetBaseFont());
        // rotatedFont is fitted to the shown texts in the probe cell. It is the starting font for
        // every rotated block.
        var rotatedFont = ChartRenderer.FitFontToLabels(probe, texts, canvas);
        // The font used for rotation is capped at the base size, just as in Render.
        if (rotatedFont.Size > GetBaseFont().Size)
        {
            rotatedFont = GetBaseFont();
        }

        // The keyword values of the rotation option mean no rotation. Any other present value is
        // parsed as degrees times -60000.
        double rotation = GetAttributes().ContainsKey(StringTable.dtg(-1932944974)) && GetAttributes()[StringTable.dtg(-1932944974)] != (StringTable.dtg(-1932945357)) && GetAttributes()[StringTable.dtg(-1932944974)] != (StringTable.dtg(-1933025771)) && GetAttributes()[StringTable.dtg(-1932944974)] != (StringTable.dtg(-1932945281)) ? double.Parse(GetAttributes()[StringTable.dtg(-1932944974)]) / -60000 : 0;
        foreach (var label in GetBlocks())
        {
            // Unrotated labels reuse the block that Render built. Each rotated label gets a fresh
            // block.
            if (rotation == 0)
            {
                label.Layout(canvas);
                label.DrawAligned(rc, canvas, alignX, alignY);
            }
            else
            {
                var block = new TextBlock(label.GetText(), new WebAlvetor.WordGlue4.Rect(label.GetBounds().X, label.GetBounds().Y, label.GetBounds().Width, label.GetBounds().Height), rotatedFont);
                // RotateLabel gives the cell turned by the angle. The font is then refitted
                // against all labels and capped at the base size.
                block = RotateLabel(block, rotation, false);
                block.SetFont(ChartRenderer.FitFontToLabels(block, GetLabels(), canvas));
                if (block.GetFont().Size > GetBaseFont().Size)
                {
                    block.SetFont(GetBaseFont());
                }

                block.SetSystemFont(new System.Drawing.Font(block.GetFont().Name, (float)block.GetFont().Size));
                block.SetBounds(new WebAlvetor.WordGlue4.Rect(block.GetBounds().X, block.GetBounds().Y, block.GetBounds().Width, block.GetBounds().Height));
                // For negative angles, if the rotated width would reach past 0 to the left of the
                // label's right edge, the width is cut to 90% of that right edge.
                if (rotation < 0)
                {
                    if (label.GetBounds().Right - (block.GetBounds().Width * Math.Cos(Math.PI * rotation / 180)) < 0)
                    {
                        block.SetBounds(new WebAlvetor.WordGlue4.Rect(block.GetBounds().X, block.GetBounds().Y, label.GetBounds().Right * 0.9, block.GetBounds().Height));
                    }
                }

                block.Layout(canvas);
                double textWidth;
                // textWidth is the width of the single line, or of the widest line when the block
                // wrapped, converted to pixels.
                if (block.GetLines() == null || block.GetLines().Count == 1)
                {
                    textWidth = canvas.MeasureString(block.GetText(), block.GetSystemFont()).Width;
                }
                else
                {
                    textWidth = block.GetLines().Max((line) => canvas.MeasureString(line, block.GetSystemFont()).Width);
                }

                textWidth = ChartRenderer.ToPixels(textWidth);
                // cos and sin give the horizontal and vertical extent of the rotated text.
                double cos = Math.Cos(Math.PI * rotation / 180);
                double sin = Math.Sin(Math.PI * rotation / 180);
                WebAlvetor.WordGlue4.Point origin;
                // At ±90 degrees, the origin is the cell's centre X, and Y plus the text length.
                if (rotation == 90 || rotation == -90)
                {
                    origin = new WebAlvetor.WordGlue4.Point(label.GetBounds().X + (label.GetBounds().Width / 2), label.GetBounds().Y + textWidth);
                }
                else if (rotation > 0)
                {
                    // For positive angles, the text is centred when its horizontal extent fits the
                    // cell. For example, text 100 wide at 30 degrees spans 86.6, so the origin X
                    // is the centre minus 43.3 and Y is the top plus 50. Otherwise the text ends
                    // at the cell's right edge.
                    if ((cos * textWidth) <= label.GetBounds().Width)
                    {
                        origin = new WebAlvetor.WordGlue4.Point((label.GetBounds().X + (label.GetBounds().Width / 2)) - ((cos * textWidth) / 2), label.GetBounds().Y + (sin * textWidth));
                    }
                    else
                    {
                        origin = new WebAlvetor.WordGlue4.Point(label.GetBounds().Right - (cos * textWidth), label.GetBounds().Y + (sin * textWidth));
                    }
                }
                else
                {
                    // For negative angles, the text starts at the cell's Y. It is centred when its
                    // extent fits, and otherwise starts at the cell's left edge.
                    if ((cos * textWidth) <= label.GetBounds().Width)
                    {
                        origin = new WebAlvetor.WordGlue4.Point((label.GetBounds().X + (label.GetBounds().Width / 2)) - ((cos * textWidth) / 2), label.GetBounds().Y);
                    }
                    else
                    {
                        origin = new WebAlvetor.WordGlue4.Point(label.GetBounds().Left, label.GetBounds().Y);
                    }
                }

                block.DrawRotatedText(rc, canvas, rotation, origin, true);
            }
        }
    }

    /// <summary>
    /// Turns each group into one row of caption blocks that span the label cells they cover. It
    /// relies on the blocks and group bounds from Render.
    /// </summary>
    private void BuildGroupBlocks(System.Drawing.Graphics g)
    {
        if (GetGroups() == null)
        {
            return;
        }

        SetGroupBlocks(new System.Collections.Generic.List<TextBlock>());
        // The group band is split equally, one row per group. Every cell is as wide as the first
        // label block.
        double rowHeight = GetGroupBounds().Height / GetGroups().Count;
        double cellWidth = GetBlocks()[0].GetBounds().Width;
        var rowY = GetGroupBounds().Y;
        foreach (var group in GetGroups())
        {
            // A group that holds an index above the block count is skipped. rowY does not advance
            // for it, so the next group takes its row.
            if (group.Values.Any((position) => position > GetBlocks().Count))
            {
                continue;
            }

            var row = new System.Collections.Generic.List<TextBlock>();
            // Entries are sorted by label index, and each caption spans from its index to the next
            // one's. Indexes 0, 3 and 5 with a cell width of 40 give widths of 120 and 80,
            // starting at blocks 0 and 3.
            var entries = group.ToList();
            entries.Sort((first, second) => first.Value.CompareTo(second.Value));
            int minSpan = 10000;
            for (int i = 0; i <= entries.Count - 2; i++)
            {
                int span = entries[i + 1].Value - entries[i].Value;
                row.Add(new TextBlock(entries[i].Key, GetBlocks()[entries[i].Value].GetBounds().X, rowY, span * cellWidth, rowHeight, GetBaseFont()));
                minSpan = span < minSpan ? span : minSpan;
            }

            // The last entry extends to the right edge of the last label. It starts at the right
            // edge of the previous cell, or at its own first label when it is alone in the group.
            double rowLeft = row.Count > 0 ? row[row.Count - 1].GetBounds().Right : GetBlocks()[entries[0].Value].GetBounds().X;
            row.Add(new TextBlock(entries[entries.Count - 1].Key, rowLeft, rowY, GetBlocks()[GetBlocks().Count - 1].GetBounds().Right - rowLeft, rowHeight, GetBaseFont()));
            // Rows are appended in group order, so blocks that share a Y form one row.
            GetGroupBlocks().AddRange(row);
            rowY += rowHeight;
        }
    }

    /// <summary>
    /// Draws the group captions in the font given by Draw, together with the separator lines around
    /// them.
    /// </summary>
    private void DrawGroupBlocks(WebAlvetor.WordGlue4.Rendering.IRenderingContext rc, System.Drawing.Graphics g, WebAlvetor.WordGlue4.Rect rect, WebAlvetor.WordGlue4.Rendering.Font font)
    {
        if (GetGroups() == null)
        {
            return;
        }

        // rowTops holds each distinct row Y, which gives the number of rows.
        var rowTops = new System.Collections.Generic.List<double>();
        foreach (var block in GetGroupBlocks())
        {
            if (!rowTops.Contains(block.GetBounds().Y))
            {
                rowTops.Add(block.GetBounds().Y);
            }
        }

        int row = 0;
        var pen = new WebAlvetor.WordGlue4.Rendering.Pen(WebAlvetor.WordGlue4.Rendering.Color.Black, 0.5);
        double lastTop = -1;
        foreach (var block in GetGroupBlocks())
        {
            // At the first block of each row, a line runs from the outer bottom at that block's
            // left edge. It reaches the block's bottom, except in the last row, where it stops
            // halfway down the block.
            if (block.GetBounds().Y != lastTop)
            {
                row += 1;
                var p1 = new WebAlvetor.WordGlue4.Point(block.GetBounds().Left, ChartRenderer.ToPixels(GetOuterBounds().Bottom));
                WebAlvetor.WordGlue4.Point p2;
                if (row < rowTops.Count)
                {
                    p2 = new WebAlvetor.WordGlue4.Point(block.GetBounds().Left, block.GetBounds().Bottom);
                }
                else
                {
                    p2 = new WebAlvetor.WordGlue4.Point(block.GetBounds().Left, block.GetBounds().Y + (block.GetBounds().Height / 2));
                }

                rc.DrawLine(pen, p1, p2);
                lastTop = block.GetBounds().Y;
            }

            // Every caption takes the font passed in, which Draw takes from the first label block.
            block.SetFont(font);
            block.SetSystemFont(new System.Drawing.Font(font.FontFamily.Name, (float)font.Size));
            block.Layout(g);
            block.DrawAligned(rc, g, StringTable.dtg(-1932949899), StringTable.dtg(-1933028260));
            // A separator follows the right edge of each caption. It is full height, except in the
            // last row, where it is half height.
            var p3 = new WebAlvetor.WordGlue4.Point(block.GetBounds().Right, block.GetBounds().Top);
            double bottom;
            if (row < rowTops.Count)
            {
                bottom = block.GetBounds().Bottom;
            }
            else
            {
                bottom = block.GetBounds().Y + (block.GetBounds().Height / 2);
            }

            var p4 = new WebAlvetor.WordGlue4.Point(block.GetBounds().Right, bottom);
            rc.DrawLine(pen, p3, p4);
        }
    }

    /// <summary>
    /// Draws tick marks at equal steps along the axis, and then cell borders when groups exist.
    /// </summary>
    private void DrawTickMarks(WebAlvetor.WordGlue4.Rendering.IRenderingContext rc)
    {
        double step;
        if (GetAttributes()[StringTable.dtg(-1933017578)] == (StringTable.dtg(-1933026252)) || GetAttributes()[StringTable.dtg(-1933017578)] == (StringTable.dtg(-1933028260)))
        {
            // step is the axis length divided by the anchor count. A width of 300 with 3 anchors
            // gives 100.
            step = GetBounds3().Width / GetAnchorPoints().Count;
        }
        else
        {
            step = GetBounds3().Height / GetAnchorPoints().Count;
        }

        step = ChartRenderer.ToPixels(step);
        double position;
        if (GetAttributes()[StringTable.dtg(-1933017578)] == (StringTable.dtg(-1933026252)) || GetAttributes()[StringTable.dtg(-1933017578)] == (StringTable.dtg(-1933028260)))
        {
            position = ChartRenderer.ToPixels(GetBounds3().Left);
        }
        else
        {
            position = ChartRenderer.ToPixels(GetBounds3().Bottom);
        }

        var pen = new WebAlvetor.WordGlue4.Rendering.Pen(WebAlvetor.WordGlue4.Rendering.Color.Black, 0.5);
        // Ticks are drawn only when one of the two tick options is present. The first gives a
        // length of 3 and the second 5, and each is negated for one specific value. The first
        // takes priority when both are set.
        if (GetAttributes().ContainsKey(StringTable.dtg(-1932945315)) || GetAttributes().ContainsKey(StringTable.dtg(-1932944991)))
        {
            double tickLength = 0;
            if (GetAttributes().ContainsKey(StringTable.dtg(-1932945315)))
            {
                if (GetAttributes()[StringTable.dtg(-1932945315)] == (StringTable.dtg(-1932945335)))
                {
                    tickLength = -3;
                }
                else
                {
                    tickLength = 3;
                }
            }
            else
            {
                if (GetAttributes()[StringTable.dtg(-1932944991)] == (StringTable.dtg(-1932945335)))
                {
                    tickLength = -5;
                }
                else
                {
                    tickLength = 5;
                }
            }

            // position moves one step before each tick. It decreases from Bottom for the row
            // layouts and increases from Left for the column layouts, so the first tick lands at
            // the end of the first cell.
            foreach (var point in GetAnchorPoints())
            {
                if (GetAttributes()[StringTable.dtg(-1933017578)] == (StringTable.dtg(-1932949939)))
                {
                    rc.DrawLine(pen, new WebAlvetor.WordGlue4.Point(ChartRenderer.ToPixels(GetBounds3().Right), position = position - step), new WebAlvetor.WordGlue4.Point(ChartRenderer.ToPixels(GetBounds3().Right + tickLength), position));
                }

                if (GetAttributes()[StringTable.dtg(-1933017578)] == (StringTable.dtg(-1933026252)))
                {
                    rc.DrawLine(pen, new WebAlvetor.WordGlue4.Point(position = position + step, ChartRenderer.ToPixels(GetBounds3().Top)), new WebAlvetor.WordGlue4.Point(position, ChartRenderer.ToPixels(GetBounds3().Top - tickLength)));
                }

                if (GetAttributes()[StringTable.dtg(-1933017578)] == (StringTable.dtg(-1933028260)))
                {
                    rc.DrawLine(pen, new WebAlvetor.WordGlue4.Point(position = position + step, GetBounds3().Top), new WebAlvetor.WordGlue4.Point(position, GetBounds3().Top + 5));
                }

                if (GetAttributes()[StringTable.dtg(-1933017578)] == (StringTable.dtg(-1933025633)))
                {
                    rc.DrawLine(pen, new WebAlvetor.WordGlue4.Point(GetBounds3().Left, position = position - step), new WebAlvetor.WordGlue4.Point(GetBounds3().Left - 5, position));
                }
            }
        }

        // With groups, a border is drawn at the right edge of each label block. The first block
        // also gets its left edge when it starts at or after the axis start in pixels.
        if (GetGroups() != null)
        {
            for (int index = 0; index <= GetBlocks().Count - 1; index++)
            {
                var top = new WebAlvetor.WordGlue4.Point(GetBlocks()[index].GetBounds().Right, GetBlocks()[index].GetBounds().Top);
                var bottom = new WebAlvetor.WordGlue4.Point(GetBlocks()[index].GetBounds().Right, GetBlocks()[index].GetBounds().Bottom);
                rc.DrawLine(pen, top, bottom);
            }

            if (GetBlocks()[0].GetBounds().X >= ChartRenderer.ToPixels(GetBounds3().X))
            {
                var firstTop = new WebAlvetor.WordGlue4.Point(GetBlocks()[0].GetBounds().Left, GetBlocks()[0].GetBounds().Top);
                var firstBottom = new WebAlvetor.WordGlue4.Point(GetBlocks()[0].GetBounds().Left, GetBlocks()[0].GetBounds().Bottom);
                rc.DrawLine(pen, firstTop, firstBottom);
            }
        }
    }

    /// <summary>
    /// Given a height, returns a width: the column width at which labels in rows of height divided
    /// by count reach the base font, plus room for a title and for the groups.
    /// </summary>
    public override double MeasureHeight(double height)
    {
        var image = new System.Drawing.Bitmap(1, 1);
        image.SetResolution(96, 96);
        var canvas = System.Drawing.Graphics.FromImage(image);
        // width starts at 10 and grows by 10 until the fitted font reaches the base size, or until
        // the size fails to grow maxStalls times in a row.
        double width = 10;
        double previous = -1;
        double current = MeasureFitSize(canvas, width, height);
        int stalls = 0;
        int maxStalls = 5;
        // When more than 90% of the labels parse as numbers, the search stops after 3 stalls
        // instead of 5. With 10 labels, all 10 must parse.
        if (GetLabels().Where((text) => double.TryParse(text, out double _)).ToArray().Length > GetLabels().Count * 0.9)
        {
            maxStalls = 3;
        }

        while (current < GetBaseFont().Size && stalls < maxStalls)
        {
            previous = current;
            width += 10;
            current = ChartRenderer.FitFontToLabels(new TextBlock(string.Empty, new WebAlvetor.WordGlue4.Rect(0, 0, width, height / GetLabels().Count), GetBaseFont()), GetLabels(), canvas).Size;
            if (current <= previous)
            {
                stalls += 1;
            }
            else
            {
                stalls = 0;
            }
        }

        // Stalled steps beyond the first are taken back. 3 stalls ending at a width of 80 give 60.
        if (stalls != 0)
        {
            width = width - (10 * (stalls - 1));
        }

        var titleFont = new System.Drawing.Font(GetBaseFont().FontFamily.Name, (float)GetBaseFont().Size, (System.Drawing.FontStyle)GetBaseFont().Style);
        if (GetAttributes().ContainsKey(StringTable.dtg(-1933026797)) && GetAttributes()[StringTable.dtg(-1933026797)].Length > 0)
        {
            // A title adds 1.2 times its measured height, and each group then adds one full
            // height.
            width = width + (canvas.MeasureString(GetAttributes()[StringTable.dtg(-1933026797)], titleFont).Height * 1.2);
        }

        if (GetGroups() != null)
        {
            width = width + (height * GetGroups().Count);
        }

        return width;
    }

    /// <summary>
    /// Estimates the label font for a trial width and height. It chooses wrapping or rotation the
    /// way Render does, but works on a copy of the attributes, so the real options stay unchanged.
    /// </summary>
    private double MeasureFitSize(System.Drawing.Graphics g, double width, double height)
    {
        double initialSize = 0;
        // The trial cell for each label is the width divided by the label count, by the full
        // height.
        var initialFont = ChartRenderer.FitFontToLabels(new TextBlock(string.Empty, 0, 0, width / GetLabels().Count, height, GetBaseFont()), GetLabels(), g);
        var lines = new System.Collections.Generic.List<string>();
        initialSize = initialFont.Size;
        var options = new System.Collections.Generic.Dictionary<string, string>(GetAttributes());
        // The bounds are seeded only when both sides are zero, so that RotateLabel has bounds to
        // work against.
        if (GetBounds3().Width == 0)
        {
            if (GetBounds3().Height == 0)
            {
                SetBounds3(new WebAlvetor.WordGlue4.Rect(0, 0, width, height));
            }
        }

        // Other arrangements are tried only when the plain fit is below 70% of the base size.
        if ((ChartRenderer.FitFontToLabels(new TextBlock(string.Empty, new WebAlvetor.WordGlue4.Rect(0, 0, width / GetLabels().Count, height), GetBaseFont()), GetLabels(), g)).Size / GetBaseFont().Size < 0.7)
        {
            // If the labels need not be skipped and no rotation option exists, they are wrapped.
            // Otherwise rotation is assumed.
            if (!ShouldSkipLabels(new TextBlock(string.Empty, 0, 0, width / GetLabels().Count, height, GetBaseFont()), GetLabels(), initialSize, g) && !options.ContainsKey(StringTable.dtg(-1932944974)))
            {
                lines = FitTextToLines(GetLabels(), GetBaseFont(), g, new TextBlock(string.Empty, 0, 0, width / GetLabels().Count, height, GetBaseFont()));
            }
            else
            {
                if (!options.ContainsKey(StringTable.dtg(-1932944974)))
                {
                    // A missing rotation, or a keyword value, becomes 90 degrees: -5400000 = 90 *
                    // -60000.
                    options.Add(StringTable.dtg(-1932944974), (-5400000).ToString());
                }

                if (options[StringTable.dtg(-1932944974)] == (StringTable.dtg(-1933025771)) || options[StringTable.dtg(-1932944974)] == StringTable.dtg(-1932945281))
                {
                    options[StringTable.dtg(-1932944974)] = (-5400000).ToString();
                }

                var temp = new TextBlock(string.Empty, 0, 0, width / GetLabels().Count, height, GetBaseFont());
                if (NeedsRotation(new TextBlock(string.Empty, 0, 0, width / GetLabels().Count, height, GetBaseFont()), GetLabels(), g))
                {
                    lines = FitTextToLines(GetLabels(), GetBaseFont(), g, new TextBlock(string.Empty, 0, 0, width / GetLabels().Count, height, GetBaseFont()));
                }

                // When NeedsRotation was false, lines is still empty, so this test fails unless
                // there are no labels. The full labels are then used at 90 degrees. Otherwise,
                // angles from 10 to 90 in steps of 10 are tried, ties go to 90, and the winner is
                // written to the copy.
                if (lines.Count == GetLabels().Count)
                {
                    double angle = 10;
                    double bestAngle = 30;
                    double size;
                    double bestSize = 0;
                    while (angle <= 90)
                    {
                        size = (ChartRenderer.FitFontToLabels(RotateLabel(temp, angle, false), GetLabels(), g)).Size;
                        if (size > bestSize || (size == bestSize && angle == 90))
                        {
                            bestSize = size;
                            bestAngle = angle;
                        }

                        angle += 10;
                    }

                    options[StringTable.dtg(-1932944974)] = (bestAngle * -60000).ToString();
                }
                else
                {
                    lines = GetLabels();
                }
            }
        }
        else
        {
            lines = GetLabels();
        }

        // sizing divides the width by the shown lines, not by the labels, so fewer lines mean
        // wider cells.
        var sizing = new TextBlock(string.Empty, 0, 0, width / lines.Count, height, GetBaseFont());
        if (options.ContainsKey(StringTable.dtg(-1932944974)) && options[StringTable.dtg(-1932944974)] != (StringTable.dtg(-1933025771)) && options[StringTable.dtg(-1932944974)] != (StringTable.dtg(-1932945281)))
        {
            // RotateLabel reads the current bounds, so they are swapped to the trial size for the
            // call and then restored.
            var savedBounds = GetBounds3();
            SetBounds3(new WebAlvetor.WordGlue4.Rect(0, 0, width, height));
            sizing = RotateLabel(new TextBlock(string.Empty, 0, 0, width / lines.Count, height, GetBaseFont()), double.Parse(options[StringTable.dtg(-1932944974)]) / -60000, false);
            SetBounds3(savedBounds);
        }

        // An empty line list gives a size of 0.
        if (lines.Count == 0)
        {
            return 0;
        }

        var fitFont = ChartRenderer.FitFontToLabels(sizing, lines, g);

        return fitFont.Size;
    }

    /// <summary>
    /// Given a width, returns the height needed. It starts at 10 and adds 10 per step through
    /// MeasureFitSize until the font reaches the base size or stops improving.
    /// </summary>
    public override double MeasureWidth(double width)
    {
        var image = new System.Drawing.Bitmap(1, 1);
        image.SetResolution(96, 96);
        var canvas = System.Drawing.Graphics.FromImage(image);
        var titleFont = new System.Drawing.Font(GetBaseFont().FontFamily.Name, (float)GetBaseFont().Size, (System.Drawing.FontStyle)GetBaseFont().Style);
        double height = 10;
        double previous = -1;
        double current = MeasureFitSize(canvas, width, height);
        int stalls = 0;
        int maxStalls = 5;
        if (GetLabels().Where((text) => double.TryParse(text, out double _)).ToArray().Length > GetLabels().Count * 0.9)
        {
            maxStalls = 3;
        }

        while (current < GetBaseFont().Size && stalls < maxStalls)
        {
            previous = current;
            height += 10;
            current = MeasureFitSize(canvas, width, height);
            // A gain under 0.2 also counts as a stall, so slow growth ends the search.
            if (current <= previous || current - previous < 0.2)
            {
                stalls += 1;
            }
            else
            {
                stalls = 0;
            }
        }

        if (stalls != 0)
        {
            // As in MeasureHeight, stalled steps beyond the first are taken back.
            height = height - (10 * (stalls - 1));
        }

        // If the fitted font is still below 1, another 5 is added.
        if (current < 1)
        {
            height = height + 5;
        }

        if (GetAttributes().ContainsKey(StringTable.dtg(-1933026797)) && GetAttributes()[StringTable.dtg(-1933026797)].Length > 0)
        {
            height = height + (canvas.MeasureString(GetAttributes()[StringTable.dtg(-1933026797)], titleFont).Height * 1.2);
        }

        // Groups add the height built so far, title included, once per group. With 2 groups, 30
        // becomes 90.
        if (GetGroups() != null)
        {
            height = height + (height * GetGroups().Count);
        }

        return height;
    }

    /// <summary>
    /// Returns the label list the axis works on.
    /// </summary>
    public System.Collections.Generic.List<string> GetPublicLabels()
    {
        return GetLabels();
    }

    /// <summary>
    /// Returns the block list filled by Render. It is empty before Render runs.
    /// </summary>
    public System.Collections.Generic.List<TextBlock> GetPublicBlocks()
    {
        return GetBlocks();
    }
}
