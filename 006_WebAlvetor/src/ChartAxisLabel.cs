using System;
using System.Collections.Generic;
using System.Linq;
using WebAlvetor.WordGlue4;
using WebAlvetor.WordGlue4.Rendering;

/// <summary>
/// The labels of a chart axis.
/// </summary>
internal class ChartAxisLabel : DrawingNode {

    // the rect of the labels, this is needed as we got to rotate it    
    private Rect m_shape;
    // the direction the labels run in
    private string m_direction;
    // the attributes with the position info
    private Dictionary<string, string> m_style;
    /// <summary>
    /// ctor of the labels. Set sizes and position, too.
    /// </summary>
    /// <param name="pos">this is the node rect</param>
    /// <param name="format">this is the rect the labels are fitted into</param>
    /// <param name="attributes">this is a collection of attributes of the labels</param>
    protected ChartAxisLabel(Rect pos, Rect format, Dictionary<string, string> attributes)
        : base(pos, null) {
        // set initial values - the rect
        SetBounds3(format);

        // attributes.
        SetAttributes(attributes);

        // find our position/orientation.
        if (GetAttributes().ContainsKey(ResourceStrings.GetString(-1833341680))) {
            SetDirection(GetAttributes()[ResourceStrings.GetString(-1833341680)]);

            // translate the direction in orientation values.
            if (GetDirection() == ResourceStrings.GetString(-1833396917)) {
                // The checks are separate ifs, so a direction matching none of them leaves the
                // mode unchanged.
                SetMode(ElementFlags.Top);
            }
            if (GetDirection() == ResourceStrings.GetString(-1833351334)) {
                SetMode(ElementFlags.Bottom);
            }
            if (GetDirection() == ResourceStrings.GetString(-1833349735)) {
                SetMode(ElementFlags.Left);
            }
            if (GetDirection() == ResourceStrings.GetString(-1833349326)) {
                SetMode(ElementFlags.Right);
            }
        }
        else {
            SetDirection(ResourceStrings.GetString(-1833349326));
        }
    }

    /// <summary>
    /// Get the rectangle the labels are fitted into.
    /// </summary>
    /// <returns></returns>
    protected Rect GetBounds3() {
        return m_shape;
    }

    /// <summary>
    /// Set the rectangle the labels are fitted into.
    /// </summary>
    /// <param name="value"></param>
    protected void SetBounds3(Rect value) {
        m_shape = value;
    }

    /// <summary>
    /// Gets the direction the labels run in.
    /// </summary>
    /// <returns></returns>
    public string GetDirection() {
        return m_direction;
    }

    /// <summary>
    /// Sets the direction the labels run in.
    /// </summary>
    /// <param name="value"></param>
    public void SetDirection(string value) {
        m_direction = value;
    }

    /// <summary>
    /// Gets the attributes of the object.
    /// </summary>
    /// <returns></returns>
    public Dictionary<string, string> GetAttributes() {
        return m_style;
    }

    /// <summary>
    /// Sets the attributes of the object.
    /// </summary>
    /// <param name="value"></param>
    public void SetAttributes(Dictionary<string, string> value) {
        m_style = value;
    }

    // reduce the given lines so that the remaining ones fit at a larger size
    protected List<string> FitTextToLines(List<string> lines, Font myFont, System.Drawing.Graphics gr, TextBlock tempRctngl) {
        // find the kind of labels we have.
        string labelKind = DetectLabelKind(lines);
        // An unrecognised kind of label is returned untouched, with no thinning.
        if (labelKind.Length == 0) {
            return lines;
        }

        // if our lines needs to be reduced
        List<string> temp = lines;
        // Runs of equal neighbouring labels are first folded to one entry each; the outer i--
        // undoes the extra step of the inner skip loop.
        if (labelKind == ResourceStrings.GetString(-1833399671)) {
            temp = new List<string>();
            for (int i = 0; i < lines.Count; i++) {
                temp.Add(lines[i]);
                while ((i < lines.Count) && (lines[i] == temp.Last())) i++;     // need to skip rest of lines
                i--;
            }
            lines = temp;
        }
        List<string> sublist = lines;
        // The rotation attribute holds sixtieths of a thousandth of a degree with the opposite
        // sign, so -5400000 becomes 90 degrees.
        double orientation = GetAttributes().ContainsKey(ResourceStrings.GetString(-1833399628)) ? (Double.Parse(GetAttributes()[ResourceStrings.GetString(-1833399628)]) / -60000) % 360 : 0;

        double newSize = ChartRenderer.FitFontToLabels(tempRctngl, lines, gr).Size;
        double oldSize = 0;
        int counter = 1;
        int minCounter = 0;
        // Thinning stops once the fitted size reaches the font size, after ten tries in a row
        // without a gain, or once three labels or fewer remain.
        while ((newSize < myFont.Size) & (minCounter < 10) & (sublist.Count > 3)) {
            // Keeps every counter-th label, so with counter 3 the labels at 0, 3, 6 and on stay;
            // IndexOf uses the first match, so duplicates count by their first place.
            sublist = lines.Where((str) => lines.IndexOf(str) % counter == 0).ToList();
            // we got a new sub array with test lines, see if the result is better.

            // we guess the new rectangular for the sub list.
            double width = 0;
            double height = 0;
            // Labels running right or below share the width; the others share the height.
            if ((GetMode() == ElementFlags.Right) | (GetMode() == ElementFlags.Bottom)) {
                width = GetBounds3().Width / sublist.Count;
                height = GetBounds3().Height;
            }
            else {
                width = GetBounds3().Width;
                height = GetBounds3().Height / sublist.Count;
            }
            tempRctngl = new TextBlock(string.Empty, 0, 0, ChartRenderer.ToPixels(width), height, myFont);

            // Add the orientation to the bounding box for proper size measurement.
            tempRctngl = RotateLabel(tempRctngl, orientation, false);

            newSize = ChartRenderer.FitFontToLabels(tempRctngl, sublist, gr).Size;
            // A subset is only taken if it beats the best size so far by more than 5 percent and
            // still stays under the font size.
            if ((newSize > oldSize * 1.05) & (newSize < myFont.Size)) {
                // yes this sub list produced a better result.
                temp = sublist;
                oldSize = newSize;
                minCounter = 0;
            }
            else {
                minCounter++;
            }
            ++counter;
        }
        return temp;
    }

    // draw a short tick mark from the given point
    protected void DrawTickMark(IRenderingContext wgContext, WebAlvetor.WordGlue4.Point Mct, Pen mypen) {
        // With neither tick attribute no tick is drawn.
        if (!GetAttributes().ContainsKey(ResourceStrings.GetString(-1833399641)) & !GetAttributes().ContainsKey(ResourceStrings.GetString(-1833399461))) {
            return;
        }

        // the length and the side of the tick.
        double dPixelDistance = GetAttributes().ContainsKey(ResourceStrings.GetString(-1833399641)) ? 2.25 : 2;
        // A value matching the given string puts the tick on the other side, flipping the sign of
        // the offset.
        int getX = GetAttributes().ContainsKey(ResourceStrings.GetString(-1833399641)) ? GetAttributes()[ResourceStrings.GetString(-1833399641)] == ResourceStrings.GetString(-1833399473) ? -1 : 1 : GetAttributes()[ResourceStrings.GetString(-1833399461)] == ResourceStrings.GetString(-1833399473) ? -1 : 1;

        // calculate the end point of the tick.
        WebAlvetor.WordGlue4.Point point2 = Mct;
        if (GetDirection() == ResourceStrings.GetString(-1833396917)) {
            point2 = new WebAlvetor.WordGlue4.Point(Mct.X + getX * dPixelDistance, Mct.Y);
        }
        if (GetDirection() == ResourceStrings.GetString(-1833349735)) {
            point2 = new WebAlvetor.WordGlue4.Point(Mct.X - getX * dPixelDistance, Mct.Y);
        }
        if (GetDirection() == ResourceStrings.GetString(-1833349326)) {
            // The right and below directions move the tick the same way, along y.
            point2 = new WebAlvetor.WordGlue4.Point(Mct.X, Mct.Y - getX * dPixelDistance);
        }
        if (GetDirection() == ResourceStrings.GetString(-1833351334)) {
            point2 = new WebAlvetor.WordGlue4.Point(Mct.X, Mct.Y - getX * dPixelDistance);
        }

        // draw the tick.
        wgContext.DrawLine(mypen, Mct, point2);
    }

    // find the rect the labels are measured in, leaving room for the title if there is one
    protected TextBlock MeasureLabelArea(List<string> lines, Font myFont, bool hasTitle) {
        // A 1x1 bitmap at 96 dpi gives a Graphics for measuring text only.
        System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(1, 1);
        bitmap.SetResolution(96f, 96f);
        System.Drawing.Graphics gr = System.Drawing.Graphics.FromImage(bitmap);
        double width;
        double height;
        if ((GetDirection() == ResourceStrings.GetString(-1833396917)) || (GetDirection() == ResourceStrings.GetString(-1833349735))) {
            if (hasTitle) {
                TextBlock title = new TextBlock(GetAttributes()[ResourceStrings.GetString(-1833350891)], 0, 0, GetBounds3().Height, 200, myFont);
                System.Drawing.SizeF titleSize = gr.MeasureString(GetAttributes()[ResourceStrings.GetString(-1833350891)], title.GetSystemFont());
                // A title that fits on one line takes one and a half line heights; a wrapped title
                // takes a line height per line, up to half the space.
                if (titleSize.Width < GetBounds3().Height) {
                    width = GetBounds3().Width - titleSize.Height * 1.5;
                }
                else {
                    title.Layout(gr);
                    if ((title.GetLines() == null) || (title.GetLines().Count == 0)) {
                        width = GetBounds3().Width - titleSize.Height * 1.5;
                    }
                    else if (titleSize.Height * title.GetLines().Count < GetBounds3().Width / 2) {
                        width = GetBounds3().Width - titleSize.Height * title.GetLines().Count;
                    }
                    else {
                        width = GetBounds3().Width / 2;
                    }
                }
                // The label area never drops below half the bounds, however large the title.
                width = width < GetBounds3().Width / 2 ? GetBounds3().Width / 2 : width;
            }
            else {
                width = GetBounds3().Width;
            }
            // Each label gets an equal share; an empty list divides by zero.
            height = GetBounds3().Height / lines.Count;
        }
        else {
            width = GetBounds3().Width / lines.Count;
            if (hasTitle) {
                TextBlock title = new TextBlock(GetAttributes()[ResourceStrings.GetString(-1833350891)], 0, 0, GetBounds3().Width, 200, myFont);
                System.Drawing.SizeF titleSize = gr.MeasureString(GetAttributes()[ResourceStrings.GetString(-1833350891)], title.GetSystemFont());
                if (titleSize.Width < GetBounds3().Width) {
                    height = GetBounds3().Height - titleSize.Height * 1.5;
                }
                else {
                    title.Layout(gr);
                    if ((title.GetLines() == null) || (title.GetLines().Count == 0)) {
                        height = GetBounds3().Height - titleSize.Height * 1.5;
                    }
                    else if (titleSize.Height * title.GetLines().Count < GetBounds3().Height / 2) {
                        height = GetBounds3().Height - titleSize.Height * title.GetLines().Count;
                    }
                    else {
                        height = GetBounds3().Height / 2;
                    }
                }
                height = height < GetBounds3().Height / 2 ? GetBounds3().Height / 2 : height;
            }
            else {
                height = GetBounds3().Height;
            }
        }
        return new TextBlock(string.Empty, 0, 0, width, height, myFont);
    }

    // This method will find the size of a text rotated by the given angle from its start position.
    protected TextBlock RotateLabel(TextBlock rctngl, double value, bool doConstrain) {
        // Only 0 and exactly plus or minus 90 skip the trigonometry; other angles change both
        // sides of the box.
        if (value == 0) {
            return rctngl;
        }
        else if ((value == 90) || (value == -90)) {
            // At 90 degree angles width and height of the bounding box swap.
            return new TextBlock(rctngl.GetText(),   // text
                               rctngl.GetBounds().X,    // x start position
                               rctngl.GetBounds().Y,    // y start position
                               rctngl.GetBounds().Height,    // the new width
                               rctngl.GetBounds().Width,    // the new height
                               rctngl.GetFont());   // font
        }
        else if (value > 0) {
            // Get the angle from 90 degree to the hypotenuse.
            double angle1 = Math.PI * (90 - value) / 180;
            // Get the angle in degree of the hypotenuse.
            double angle2 = Math.PI * (value) / 180;
            // Get the hypotenuse of a triangle placed in the bounding box at angle to the old baseline.
            double side1 = rctngl.GetBounds().Width * Math.Cos(angle1);
            // Get the small side of the base line from where the angle end to the border of the bounding box.
            double side2 = side1 / Math.Tan(angle2);
            // Get the new height of the returned orginal height with angle to the bounding box border.
            double side3 = (rctngl.GetBounds().Height / Math.Sin(angle2)) - side2;
            return new TextBlock(rctngl.GetText(),   // text
                               rctngl.GetBounds().X,    // x start position
                               rctngl.GetBounds().Bottom,    // y start position
                               side3,  // the new width
                               side1,   // the constrainged height
                               rctngl.GetFont());   // font
        }
        else {
            value *= -1;
            // This is the angle with which the left north east corner of the bounding box is constrained to the top north east corner.
            double maxWidth = rctngl.GetBounds().Width * (value / 90);
            // Get the angle from 90 degree to the hypotenuse.
            double angle1 = Math.PI * (90 - value) / 180;
            // Get the angle in degree of the hypotenuse.
            double angle2 = Math.PI * (value) / 180;
            // Get the hypotenuse of a triangle placed in the bounding box at angle to the old baseline - constrained to max width
            double side1 = maxWidth * Math.Cos(angle1);
            // Get the small side of the base line from where the angle end to the border of the bounding box.
            double side2 = side1 / Math.Tan(angle2);
            // Get the new height of the returned orginal height with angle to the bounding box border.
            double side3 = (rctngl.GetBounds().Height / Math.Sin(angle2)) - side2;

            return new TextBlock(rctngl.GetText(),   // text
                               rctngl.GetBounds().X,    // x start position
                               rctngl.GetBounds().Y,    // y start position
                               side3,  // the new width
                               side1,   // the new height
                               rctngl.GetFont());   // font
        }
    }

    /// <summary>
    /// Finds out whether some of the labels should be skipped as they don't fit.
    /// </summary>
    /// <param name="rctngl"></param>
    /// <param name="lines"></param>
    /// <param name="size"></param>
    /// <param name="gr"></param>
    protected bool ShouldSkipLabels(TextBlock rctngl, List<string> lines, double size, System.Drawing.Graphics gr) {
        // only labels in this direction get skipped.
        if (GetDirection() != ResourceStrings.GetString(-1833349326)) {
            return false;
        }

        // Check if the labels are numbers.
        if (lines.All((line) => Double.TryParse(line, out _))) {
            // Numbers of exactly four characters are skipped from 20 labels up, other numbers only
            // from 100.
            if (lines.All((line) => (line.Length == 4))) {
                if (lines.Count < 20) {
                    return false;
                }
            }
            else {
                if (lines.Count < 100) {
                    return false;
                }
            }
        }
        else {
            // Fewer than six short text labels are always kept whole.
            if (lines.Count < 6) {
                if (lines.All((line) => (line.Length < 10))) {
                    return false;
                }
            }
        }

        foreach (string lin in lines) {
            TextBlock temp = new TextBlock(lin, 0, 0, rctngl.GetBounds().Height, rctngl.GetBounds().Width, rctngl.GetFont());
            temp.Layout(gr);
            // Any label wrapping to more than three lines in the swapped box rules out skipping.
            if ((temp.GetLines() != null) && (temp.GetLines().Count > 3)) {
                return false;
            }
        }

        // we found enough lines, see if the fitted size is large enough.
        return ChartRenderer.FitFontToLabels(new TextBlock(string.Empty, 0, 0, rctngl.GetBounds().Height, rctngl.GetBounds().Width
            , rctngl.GetFont()), lines, gr).Size > size;
    }

    /// <summary>
    /// Finds out whether the labels only fit at a very small size when laid out in the rotation.
    /// </summary>
    protected bool NeedsRotation(TextBlock rctngl, List<string> lines, System.Drawing.Graphics gr) {
        TextBlock rotRctngl;
        if (GetAttributes().ContainsKey(ResourceStrings.GetString(-1833399628)) && (GetAttributes()[ResourceStrings.GetString(-1833399628)] != ResourceStrings.GetString(-1833399431))) {
            rotRctngl = RotateLabel(rctngl, Double.Parse(GetAttributes()[ResourceStrings.GetString(-1833399628)]) / -60000, false);
        }
        else {
            rotRctngl = rctngl;
        }

        double fittedSize = ChartRenderer.FitFontToLabels(rotRctngl, lines, gr).Size;

        // Rotation is only asked for when the fitted size is both under 5 and under 80 percent of
        // the font size.
        return ((fittedSize < 5) && (fittedSize < (rctngl.GetFont().Size * 0.8)));
    }

    /// <summary>
    /// find out which kind of labels these are.
    /// </summary>
    /// <param name="textLines"></param>
    /// <returns></returns>
    protected string DetectLabelKind(List<string> textLines) {
        if (textLines.All((val) => Double.TryParse(val, out _))) {
            return ResourceStrings.GetString(-1833399447);
        }
        if (textLines.All((line) => (DateTime.TryParse(line, out _)))) {
            return ResourceStrings.GetString(-1833350690);
        }

        // find out if the first line has a run of digits in it.
        int startOfNumber = 0;
        // An empty list throws here, as the first label is read without a check.
        string text = textLines[0];
        int index = 0;
        while (index < text.Length) {
            if (Double.TryParse((text[index]).ToString(), out _)) {
                startOfNumber = index;

                while ((startOfNumber + 1 < text.Length) && (Double.TryParse((text[startOfNumber + 1]).ToString(), out _))) {
                    ++startOfNumber;
                }
                break;
            }
            ++index;
        }

        // A digit at position 0 leaves startOfNumber 0, so labels that start with a number are not
        // taken as this kind.
        if ((startOfNumber != 0) & (index != startOfNumber)) {
            if (textLines.Count(line =>
                 ((startOfNumber < line.Length) &&
                  (Double.TryParse(line.Substring(index, startOfNumber - index + 1), out _))))
                 >= (int)(textLines.Count * 0.95)) {
                return ResourceStrings.GetString(-1833399532);
            }
        }

        // non-usable lines
        var unusableLines = new List<string>();

        foreach (var line in textLines) {
            if (!DateTime.TryParse(line, out _)) {
                unusableLines.Add(line);
            }
        }
        // More than a third of the labels parsing as dates is enough for the date kind, e.g. 4 of
        // 10.
        if (textLines.Count - unusableLines.Count > textLines.Count / 3) {
            return ResourceStrings.GetString(-1833350690);
        }

        // Test if there is a pattern for when the repetition is starting and how much of the total length it fills.
        List<string> tempLines1 = new List<string>(textLines.Count);
        index = 0;
        while (index < textLines.Count) {
            tempLines1.Add(textLines[index]);
            while (index < textLines.Count && textLines[index] == tempLines1.Last()) ++index;   // need to skip rest of lines
        }

        // Labels fold to fewer than half their count when most come in runs, such as 12 labels in
        // 5 runs.
        if (tempLines1.Count < textLines.Count / 2) {
            return ResourceStrings.GetString(-1833399671);
        }
        else {
            return string.Empty;
        }
    }

    public virtual void Render(System.Drawing.Graphics gr, Rect? currentRect, Rect page, Color color) {
    }
}
