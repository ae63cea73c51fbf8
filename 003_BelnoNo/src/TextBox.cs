using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using Point = WebAlvetor.WordGlue4.Point;
using Rect = WebAlvetor.WordGlue4.Rect;
using Rendering = WebAlvetor.WordGlue4.Rendering;

/// <summary>
/// Manages a TextLayout
/// </summary>
///
internal sealed class TextBox
{
  /// <summary>
  /// The text.
  /// </summary>
  private string text;

  /// <summary>
  /// The rectangle.
  /// </summary>
  private Rect rect;

  /// <summary>
  /// The .NET Font object
  /// </summary>
  private Font fontMeasure;

  /// <summary>
  /// The WordGlue font.
  /// </summary>
  private Rendering.Font font;

  /// <summary>
  /// The text brush.
  /// </summary>
  private Rendering.Brush brush;

  /// <summary>
  /// Text that has been divided into lines.
  /// </summary>
  private List<string> lines;

  /// <summary>
  /// Gets the current text.
  /// </summary>
  /// <returns>
  /// The text.
  /// </returns>
  public string GetText()
  {
    return this.text;
  }

  /// <summary>
  /// Sets the current text.
  /// </summary>
  /// <param name='text'>
  /// The new text value.
  /// </param>
  public void SetText(string text)
  {
    this.text = text;
  }

  /// <summary>
  /// Gets the current rect.
  /// </summary>
  /// <returns>
  /// The rect.
  /// </returns>
  public Rect GetBounds()
  {
    return this.rect;
  }

  /// <summary>
  /// Sets the current rect.
  /// </summary>
  /// <param name='rect'>
  /// The new rect value.
  /// </param>
  public void SetBounds(Rect rect)
  {
    this.rect = rect;
  }

  /// <summary>
  /// Gets the current .NET Font object.
  /// </summary>
  /// <returns>
  /// The fontMeasure.
  /// </returns>
  public Font GetGdiFont()
  {
    return this.fontMeasure;
  }

  /// <summary>
  /// Sets the current .NET Font object.
  /// </summary>
  /// <param name='fontMeasure'>
  /// The new .NET font object.
  /// </param>
  public void SetGdiFont(Font fontMeasure)
  {
    this.fontMeasure = fontMeasure;
  }

  /// <summary>
  /// Gets the current WordGlue Font.
  /// </summary>
  /// <returns>
  /// The font.
  /// </returns>
  public Rendering.Font GetFont()
  {
    return this.font;
  }

  /// <summary>
  /// Sets the current WordGlue font.
  /// </summary>
  /// <param name='font'>
  /// The new WordGlue font.
  /// </param>
  public void SetFont(Rendering.Font font)
  {
    this.font = font;
  }

  /// <summary>
  /// Gets the current brush.
  /// </summary>
  /// <returns>
  /// The brush.
  /// </returns>
  public Rendering.Brush GetBrush()
  {
    return this.brush;
  }

  /// <summary>
  /// Sets the current brush.
  /// </summary>
  /// <param name='brush'>
  /// The new brush value.
  /// </param>
  public void SetBrush(Rendering.Brush brush)
  {
    this.brush = brush;
  }

  /// <summary>
  /// Gets the current lines.
  /// </summary>
  /// <returns>
  /// The lines.
  /// </returns>
  public List<string> GetLines()
  {
    return this.lines;
  }

  /// <summary>
  /// Sets the current lines.
  /// </summary>
  /// <param name='lines'>
  /// The new lines value.
  /// </param>
  public void SetLines(List<string> lines)
  {
    this.lines = lines;
  }

  /// <summary>
  /// Initializes a new instance of the <see cref="TextBox"/> class.
  /// </summary>
  ///
  /// <param name="text">
  /// The text.
  /// </param>
  ///
  /// <param name="x">
  /// The x coordinate.
  /// </param>
  ///
  /// <param name="y">
  /// The y coordinate.
  /// </param>
  ///
  /// <param name="width">
  /// The width.
  /// </param>
  ///
  /// <param name="height">
  /// The height.
  /// </param>
  ///
  /// <param name="font">
  /// The WordGlue font.
  /// </param>
  public TextBox(
    string text,
    double x,
    double y,
    double width,
    double height,
    Rendering.Font font)
  {
    SetText(text);
    SetBounds(new Rect(x, y, width, height));
    SetGdiFont(new Font(font.FontFamily.Name, (float)font.Size, (FontStyle)font.Style));
    SetLines(null);
    SetFont(new Rendering.Font(font.FontFamily.Name, font.Size, font.Style));
    SetBrush(new Rendering.Brush(WebAlvetor.WordGlue4.Rendering.Color.Black));
  }

  /// <summary>
  /// Initializes a new instance of the <see cref="TextBox"/> class.
  /// </summary>
  ///
  /// <param name="text">
  /// The text.
  /// </param>
  ///
  /// <param name="rect">
  /// An existing Rect object.
  /// </param>
  ///
  /// <param name="font">
  /// An existing Rendering.Font object
  /// </param>
  public TextBox(string text, Rect rect, Rendering.Font font)
  {
    SetText(text);
    SetBounds(rect);
    SetFont(font);
    SetGdiFont(new Font(font.FontFamily.Name, (float)font.Size, (FontStyle)font.Style));
    SetLines(null);
    SetBrush(new Rendering.Brush(WebAlvetor.WordGlue4.Rendering.Color.Black));
  }

  /// <summary>
  /// Draws the text, either as the distributed lines or as a single line.
  /// </summary>
  ///
  /// <param name="context">
  /// The rendering context.
  /// </param>
  ///
  /// <param name="graphics">
  /// A System.Drawing.Graphics object.
  /// </param>
  ///
  /// <param name="halign">
  /// The horizontal alignment: must be either "left", "center" or "right".
  /// </param>
  ///
  /// <param name="valign">
  /// The vertical alignment: must be either "top", "center" or "bottom".
  /// </param>
  public void DrawAligned(
    Rendering.IRenderingContext context,
    Graphics graphics,
    string halign,
    string valign)
  {
    if (GetLines() != null && GetLines().Count > 1)
    {
      // Multiline text
      var bounds = GetBounds();
      // The top edge is nudged up by the descent-to-em ratio; this term carries no font size, so
      // it moves the first line by less than one unit whatever the point size.
      var top = bounds.Y - GetGdiFont().FontFamily.GetCellDescent(GetGdiFont().Style) / GetGdiFont().FontFamily.GetEmHeight(GetGdiFont().Style);
      // Line advance in font units: size times line spacing over em height, e.g. 12 pt with
      // spacing 2355 and em 2048 gives about 13.8.
      double lineSpacing = GetGdiFont().Size * GetGdiFont().FontFamily.GetLineSpacing(GetGdiFont().Style) / GetGdiFont().FontFamily.GetEmHeight(GetGdiFont().Style);

      if (valign == "center")
      {
        bounds = GetBounds();
        // Centres the whole block: half the box height minus half of count times spacing, e.g. 3
        // lines of 14 in a 100-high box starting at 0 puts the top at 29.
        top = bounds.Y + bounds.Height / 2 - GetLines().Count * lineSpacing / 2;
      }

      if (valign == "bottom")
      {
        bounds = GetBounds();
        top = bounds.Bottom - GetLines().Count * lineSpacing;
      }

      // make sure our text grid is aligned
      lineSpacing = MathUtil.Round5(lineSpacing);

      for (int i = 0; i < GetLines().Count; i++)
      {
        var textSize = graphics.MeasureString(GetLines()[i], GetGdiFont());

        bounds = GetBounds();
        // Centred is the default; the left and right branches below overwrite it.
        var left = bounds.X + bounds.Width / 2 - MathUtil.Round5(textSize.Width / 2);

        var textRun = new Rendering.TextRun(GetLines()[i], GetBrush(), GetFont());

        if (halign == "left")
        {
          bounds = GetBounds();
          left = bounds.X;
        }

        if (halign == "right")
        {
          bounds = GetBounds();
          left = bounds.Right - MathUtil.Round5(textSize.Width);
        }

        var destPoint = new Point(left, top);
        context.DrawText(textRun, destPoint);

        // with multiple lines, set the top of the next text line
        top += lineSpacing;
      }

      return;
    }

    var lineSeparator = StringTable.Get(1755528483);

    // Explicit separators are only looked at when no wrapped lines with more than one entry
    // already exist, because that case returns above.
    if (GetText().IndexOf(lineSeparator) != -1)
    {
      // explicit line breaks: draw the parts as separate lines
      SetLines(GetText().Split(new string[] { lineSeparator }, StringSplitOptions.RemoveEmptyEntries).ToList());

      if (GetLines().Count > 1)
      {
        // The recursion ends because the lines list now holds more than one entry and the
        // multiline branch returns.
        DrawAligned(context, graphics, halign, valign);
        return;
      }
    }

    // Single line text
    var singleSize = graphics.MeasureString(GetText(), GetGdiFont());

    var singleBounds = GetBounds();
    var singleTop = singleBounds.Y;
    var singleLeft = singleBounds.X + singleBounds.Width / 2 - MathUtil.Round5(singleSize.Width / 2);

    if (valign == "center")
    {
      singleBounds = GetBounds();
      singleTop = singleBounds.Y + singleBounds.Height / 2 - MathUtil.Round5(singleSize.Height / 2);
    }

    if (valign == "bottom")
    {
      singleBounds = GetBounds();
      singleTop = singleBounds.Bottom - MathUtil.Round5(singleSize.Height);
    }

    if (halign == "left")
    {
      singleBounds = GetBounds();
      singleLeft = singleBounds.X;
    }

    if (halign == "right")
    {
      singleBounds = GetBounds();
      singleLeft = singleBounds.Right - MathUtil.Round5(singleSize.Width);
    }

    var singleRun = new Rendering.TextRun(GetText(), GetBrush(), GetFont());
    var singlePoint = new Point(singleLeft, singleTop);
    context.DrawText(singleRun, singlePoint);
  }

  /// <summary>
  /// Shrinks the font size such that all the text fits in the supplied rectangle.
  /// </summary>
  ///
  /// <param name="g">
  /// The Graphics object.
  /// </param>
  public void ShrinkToFit(Graphics g)
  {
    // keep shrinking whilst the text does not fit the bounds, or until the font size reaches its minimum
    var size = g.MeasureString(GetText(), GetGdiFont());

    var sFont = new Font(GetGdiFont().Name, GetGdiFont().Size, GetGdiFont().Style);

    double testSize = sFont.Size;

    // The probe box starts with the current font; only its GDI font is replaced while shrinking,
    // so its wrap check follows the test size.
    var m = new TextBox(
      GetText(),
      GetBounds().X,
      GetBounds().Y,
      GetBounds().Width,
      GetBounds().Height,
      GetFont());

    // The loop stops once the plain measurement fits, once the wrapped text fits, or when the size
    // drops to 0.2 or below, so the result can still overflow at the floor.
    while (
      testSize > 0.2
        &&
      (
        MathUtil.Round5(size.Width) > GetBounds().Width
          ||
        MathUtil.Round5(size.Height) > GetBounds().Height
      )
      && !m.FitsInBounds(g))
    {
      // Steps of 0.1 pt, e.g. 12 pt reaches 10 pt after 20 passes.
      testSize -= 0.1f;
      sFont = new Font(sFont.Name, (float)testSize, sFont.Style);
      size = g.MeasureString(GetText(), sFont);
      m.SetGdiFont(sFont);
    }

    SetGdiFont(sFont);
    // The WordGlue font is rebuilt from the shrunk GDI font so that drawing and measuring agree on
    // the size.
    SetFont(new Rendering.Font(GetGdiFont().Name, GetGdiFont().Size, (Rendering.FontStyle)sFont.Style));
  }

  /// <summary>
  /// Determines whether text can fit after word wrapping the supplied rectangle.
  /// </summary>
  /// <param name="g">
  /// The Graphics object.
  /// </param>
  public bool FitsInBounds(Graphics g)
  {
    // First, see if everything fits, which can be determined by just measuring it and comparing
    // the size to the area we have to fit into
    var sizeToFitTo = g.MeasureString(GetText(), GetGdiFont());

    if (sizeToFitTo.Width < GetBounds().Width)
    {
      if (sizeToFitTo.Height < GetBounds().Height)
      {
        // It all fits! Just return it now.
        return true;
      }
    }

    // Only single spaces separate words; repeated spaces yield empty words that are still measured
    // as a trailing space.
    var words = GetText().Split(' ');

    // Everything doesn't fit, but maybe if we count only all the complete words that do fit it will?
    // We just need to account for the newlines that we'll be adding back into the text.
    if (words.Length == 1)
    {
      // A single word that is too big cannot be helped by wrapping.
      return false;
    }

    var lines = 1;
    var workingWidth = 0.0;

    for (int i = 0; i < words.Length; i++)
    {
      // Each word is measured with its trailing space, matching how WrapText builds its lines.
      var currentWordWidth = MathUtil.Round5(g.MeasureString(words[i] + ' ', GetGdiFont()).Width);

      var testWidth = workingWidth + currentWordWidth;

      if (currentWordWidth > GetBounds().Width)
      {
        // A word wider than the box cannot be placed on any line, so wrapping fails.
        return false;
      }

      if (testWidth < GetBounds().Width)
      {
        // more text can fit
        workingWidth = testWidth;
      }
      else
      {
        // can't fit, start new line
        lines++;
        workingWidth = currentWordWidth;
      }
    }

    // One extra line is counted on top of the wrapped total, so the height test is stricter than
    // the actual number of lines.
    lines++;

    // now see if heights fit as well
    var lineHeight = MathUtil.Round5(GetGdiFont().Size * GetGdiFont().FontFamily.GetLineSpacing(GetGdiFont().Style) / GetGdiFont().FontFamily.GetEmHeight(GetGdiFont().Style));

    // Example: a 14-unit line height with 3 counted lines needs a box at least 42 high.
    return lineHeight * lines <= GetBounds().Height;
  }

  /// <summary>
  /// Distributes the text to fit the specified rectangle i.e. performs word wrapping.
  /// </summary>
  /// <param name="g">
  /// The Graphics object.
  /// </param>
  public void WrapText(Graphics g)
  {
    // Lines stay null when wrapping cannot fit, so DrawAligned then uses the single-line or
    // separator path.
    if (!FitsInBounds(g) || GetText().Length == 0)
    {
      return;
    }

    SetLines(new List<string>());
    var words = GetText().Split(' ');
    String currentString = string.Empty;

    for (int i = 0; i < words.Length; i++)
    {
      if (MathUtil.Round5(g.MeasureString(currentString + words[i] + ' ', GetGdiFont()).Width) < GetBounds().Width)
      {
        currentString += words[i] + ' ';
      }
      else
      {
        // A bare space comes from an empty word and is not kept as a line.
        if (currentString.Length > 0 && currentString != " ")
        {
          GetLines().Add(currentString);
        }

        // A word that overflows starts the next line, even if it is too wide on its own.
        currentString = words[i] + ' ';
      }
    }

    // Every kept line ends with a trailing space, which is included when lines are measured and
    // right-aligned later.
    if (currentString.Length > 0)
    {
      GetLines().Add(currentString);
    }
  }

  /// <summary>
  /// Calculates how to layout the text to the specified width and height, shrinking and wrapping
  /// text if necessary.
  /// </summary>
  /// <param name="g">
  /// The Graphics object.
  /// </param>
  public void Layout(Graphics g)
  {
    // Lines from an earlier layout are cleared, so a text that now fits is drawn as a single line.
    SetLines(null);

    // Measured with a fresh GDI font built from the WordGlue font, not the cached one, so an
    // earlier shrink is not applied to this first check.
    var size = g.MeasureString(GetText(), new Font(this.GetFont().FontFamily.Name, (float)this.GetFont().Size, (FontStyle)this.GetFont().Style));

    size.Width = (float)MathUtil.Round5(size.Width);
    size.Height = (float)MathUtil.Round5(size.Height);

    if (size.Width > GetBounds().Width || size.Height > GetBounds().Height)
    {
      if (FitsInBounds(g))
      {
        WrapText(g);
      }
      else
      {
        // Shrinking changes the GDI font in place; the following fit check and wrap both use the
        // smaller size.
        ShrinkToFit(g);

        if (FitsInBounds(g))
        {
          WrapText(g);
        }
      }
    }
  }

  /// <summary>
  /// Draws the bounds.
  /// </summary>
  /// <param name="context">
  /// The rendering context.
  /// </param>
  public void DrawFrame(Rendering.IRenderingContext context)
  {
    context.DrawRectangle(
      null,
      new WebAlvetor.WordGlue4.Rendering.Pen(WebAlvetor.WordGlue4.Rendering.Color.Red, 1),
      GetBounds());
  }

  /// <summary>
  /// Draws the text along a rotated path.
  /// </summary>
  ///
  /// <param name="context">
  /// The rendering context.
  /// </param>
  ///
  /// <param name="graphics">
  /// A System.Drawing.Graphics object.
  /// </param>
  ///
  /// <param name="angle">
  /// The angle in degrees, measured counter-clockwise.
  /// </param>
  ///
  /// <param name="point">
  /// The point where the rotation takes place.
  /// </param>
  ///
  /// <param name="centerOnPoint">
  /// Specify whether the area around the point should be considered for text angle calculations.
  /// </param>
  public void DrawRotated(
    Rendering.IRenderingContext context,
    Graphics graphics,
    double angle,
    Point point,
    bool centerOnPoint)
  {
    var g = graphics;
    var _angle = angle;
    // Same line advance as DrawAligned, without rounding.
    double spacing = GetGdiFont().Size * GetGdiFont().FontFamily.GetLineSpacing(GetGdiFont().Style) / GetGdiFont().FontFamily.GetEmHeight(GetGdiFont().Style);

    if (GetLines() == null || GetLines().Count <= 1)
    {
      // adjust the drawing start point so it is always centered on the image pixels
      if (centerOnPoint)
      {
        // A single line is shifted by half a line advance against the turn, positive angles moving
        // left, so it sits about the point.
        var offset = _angle > 0 ? -MathUtil.Round5(spacing / 2) : MathUtil.Round5(spacing / 2);
        point = new Point(point.X + offset, point.Y);
      }

      DrawAngledText(context, graphics, _angle, point, GetText());

      return;
    }

    if (!(_angle > 0))
    {
      // For zero or negative angles successive lines step the other way along X.
      spacing *= -1;
    }

    Func<string, double> measureAngled = (line) =>
    {
      // Approximate vertical extent of a turned line: width times sin of the angle's magnitude,
      // less 1/16 of the line height per character. Math.Sin takes radians while the angle is in
      // degrees.
      return g.MeasureString(line, GetGdiFont()).Width * Math.Sin(Math.PI * (_angle < 0 ? -_angle : _angle) / 180) - 0.0625f * line.Length * LineHeight();
    };

    // The tallest line sets the reference that shorter lines are centred against.
    var textHeight = this.GetLines().Max(measureAngled);

    double actualY;

    // adjust the drawing start point so it is always centered on the image pixels
    if (centerOnPoint)
    {
      // Despite its name, actualY runs along X: the lines stack horizontally, centred on point.X
      // when requested.
      actualY = point.X - (GetLines().Count) * spacing / 2;
    }
    else
    {
      actualY = point.X;
    }

    foreach (var line in GetLines())
    {
      Point offsetPoint;
      var lineHeight = measureAngled(line);

      if (lineHeight < textHeight)
      {
        if (_angle > 0)
        {
          // Shorter lines are shifted by half the height difference, up for positive angles and
          // down otherwise, so all lines share a centre.
          offsetPoint = new Point(actualY, point.Y - textHeight / 2d + lineHeight / 2d);
        }
        else
        {
          offsetPoint = new Point(actualY, point.Y + textHeight / 2d - lineHeight / 2d);
        }
      }
      else
      {
        offsetPoint = new Point(actualY, point.Y);
      }

      DrawAngledText(context, graphics, _angle, offsetPoint, line);

      actualY += spacing;

      // Only X advances; point.Y stays the original centre for every line.
      point = new Point(actualY, point.Y);
    }
  }

  /// <summary>
  /// Internal method only; used by the DrawRotated() method.
  ///
  /// Draws the text along a rotated path.
  /// </summary>
  ///
  /// <param name="context">
  /// The rendering context.
  /// </param>
  ///
  /// <param name="graphics">
  /// A System.Drawing.Graphics object.
  /// </param>
  ///
  /// <param name="angle">
  /// The angle in degrees, measured counter-clockwise.
  /// </param>
  ///
  /// <param name="point">
  /// The point where the rotation takes place.
  /// </param>
  ///
  /// <param name="measuredText">
  /// The measured text.
  /// </param>
  private void DrawAngledText(
    Rendering.IRenderingContext context,
    Graphics graphics,
    double angle,
    Point point,
    string measuredText)
  {
    var _angle = angle;

    if (measuredText.Length == 0)
    {
      return;
    }

    var gp = new System.Drawing.Drawing2D.GraphicsPath();

    // Only pure Bold is kept; Bold with Italic or any other style is drawn as Regular outlines.
    if (GetGdiFont().Style == FontStyle.Bold)
    {
      gp.AddString(measuredText, GetGdiFont().FontFamily, (int)System.Drawing.FontStyle.Bold, GetGdiFont().SizeInPoints, new PointF((float)point.X, (float)point.Y), System.Drawing.StringFormat.GenericDefault);
    }
    else
    {
      gp.AddString(measuredText, GetGdiFont().FontFamily, (int)System.Drawing.FontStyle.Regular, GetGdiFont().SizeInPoints, new PointF((float)point.X, (float)point.Y), System.Drawing.StringFormat.GenericDefault);
    }

    // Text that produces no outline, such as spaces only, is not drawn.
    if (gp.PointCount == 0)
    {
      return;
    }

    var radians = Math.PI * _angle / 180;

    // Rotation about the origin, given as matrix elements cos, -sin, sin, cos.
    var t = new Rendering.Transform(Math.Cos(radians), -Math.Sin(radians), Math.Sin(radians), Math.Cos(radians), 0, 0);

    var wgPath = ColorParser.PathFromGraphicsPath(gp);
    wgPath.Transform(t);

    var oldPoint = point;
    var newPoint = t.TransformPoint(oldPoint);
    // The second transform moves the rotated path back so that the start point stays fixed, making
    // the turn happen about that point and not the origin.
    t = new Rendering.Transform(1, 0, 0, 1, oldPoint.X - newPoint.X, oldPoint.Y - newPoint.Y);
    wgPath.Transform(t);

    context.DrawPath(GetBrush(), null, wgPath);
  }

  /// <summary>
  /// Measures Line height in points.
  /// </summary>
  /// <returns>
  /// The line height in points.
  /// </returns>
  public double LineHeight()
  {
    // Line spacing, ascent and descent are summed, so this is larger than the advance used when
    // drawing lines.
    var totalLineHeight = GetGdiFont().FontFamily.GetLineSpacing(GetGdiFont().Style) + GetGdiFont().FontFamily.GetCellAscent(GetGdiFont().Style) + GetGdiFont().FontFamily.GetCellDescent(GetGdiFont().Style);
    var lineHeight = ((double)totalLineHeight / GetGdiFont().FontFamily.GetEmHeight(GetGdiFont().Style)) * GetGdiFont().Size;

    return lineHeight;
  }

  /// <summary>
  /// Calculates the text rectangle.
  /// </summary>
  /// <param name="g">
  /// The g.
  /// </param>
  public void Measure(Graphics g)
  {
    SizeF size;

    if (GetLines() == null || GetLines().Count < 2)
    {
      size = g.MeasureString(GetText(), GetGdiFont());
    }
    else
    {
      var widest = GetLines().Max(line => g.MeasureString(line, GetGdiFont()).Width);
      // Every line is taken to be as tall as the first.
      var lineHeight = g.MeasureString(GetLines()[0], GetGdiFont()).Height;
      size = new SizeF(widest, lineHeight * GetLines().Count);
    }

    // The width is rounded and then grown by 10%; the height is grown by 10% and then rounded, so
    // the two can differ by a rounding step.
    SetBounds(new Rect(GetBounds().X, GetBounds().Y, MathUtil.Round5(size.Width) * 1.1, MathUtil.Round5(size.Height * 1.1)));
  }

  /// <summary>
  /// Sets the font style i.e. bold and/or italic.
  /// </summary>
  /// <param name="style">
  /// The font style.
  /// </param>
  public void SetFontStyle(Rendering.FontStyle style)
  {
    SetFont(new Rendering.Font(GetFont().Name, GetFont().Size, style));
    // Only the low four style bits (bold, italic, underline, strikeout in GDI+) are passed to
    // System.Drawing.
    var fontStyle = (System.Drawing.FontStyle)((int)style & 15);
    SetGdiFont(new Font(GetGdiFont().Name, GetGdiFont().Size, fontStyle));
  }

  /// <summary>
  /// Override the font.
  /// </summary>
  /// <param name="font">
  /// The WordGlue font object.
  /// </param>
  public void SetRenderFont(Rendering.Font font)
  {
    SetFont(font);
    var fontStyle = (System.Drawing.FontStyle)((int)font.Style & 15);
    SetGdiFont(new Font(font.Name, (float)font.Size, fontStyle));
  }

  /// <summary>
  /// Overrides the color.
  /// </summary>
  /// <param name="color">
  /// The color.
  /// </param>
  public void SetColor(Rendering.Color color)
  {
    SetBrush(new Rendering.Brush(color));
  }
}
