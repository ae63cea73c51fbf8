/*
 * Drawing node that lays out a string in a font using a System.Drawing Graphics. Layout builds a
 * TextBlock for the pixel-converted bounds and Draw renders that block, so Layout must run before
 * Draw. MeasureWidth searches for the height at which the block can use the requested font size.
 */
#pragma warning disable
using System;
using System.Text;
using WebAlvetor.WordGlue4;
using WebAlvetor.WordGlue4.Rendering;
using Graphics = System.Drawing.Graphics;
internal sealed class TextBlockElement : DrawingNode
{
	private string text;

	private Font font;

	private TextBlock textBlock;

	private Graphics graphics;

	private string GetText()
	{
		return text;
	}

	private void SetText(string value)
	{
		text = value;
	}

	private Font GetFont()
	{
		return font;
	}

	private void SetFont(Font value)
	{
		font = value;
	}

	private TextBlock GetTextBlock()
	{
		return textBlock;
	}

	private void SetTextBlock(TextBlock value)
	{
		textBlock = value;
	}

	private Graphics GetGraphics()
	{
		return graphics;
	}

	private void SetGraphics(Graphics value)
	{
		graphics = value;
	}

	public TextBlockElement(Rect bounds, Graphics graphics, string text, Font font, Point? location)
		: base(bounds, null)
	{
		SetMode(ElementFlags.Hard);
		SetGraphics(graphics);
		// One resource string in the text is replaced by another before it is stored.
		SetText(text.Replace(ResourceStrings.GetString(-1833399925), ResourceStrings.GetString(-1833394194)));
		SetFont(font);
	}

	public override void Layout(Rect bounds)
	{
		bounds = ChartRenderer.ToPixelRect(bounds);
		SetTextBlock(new TextBlock(GetText(), bounds, GetFont()));
		GetTextBlock().Layout(GetGraphics());
	}

	public override void Draw(IRenderingContext context)
	{
		GetTextBlock().DrawAligned(context, GetGraphics(), ResourceStrings.GetString(-1833396877), ResourceStrings.GetString(-1833396877));
	}

	public override double MeasureWidth(double width)
	{
		Rect bounds = new Rect(0.0, 0.0, width, 20.0);
		TextBlock block = new TextBlock(GetText(), bounds, GetFont());
		block.Layout(GetGraphics());
		double previousSize = 0.0;
		double height = 20.0;
		int stalls = 0;
		// Starting at 20, the height grows 5 units per try while the laid-out font is smaller than
		// requested. height keeps the last height at which the font grew, and ten tries in a row
		// without growth end the search. For example, if the font reaches full size at 30, the
		// result is 30.
		while (block.GetSystemFont().Size < GetFont().Size && stalls < 10)
		{
			previousSize = block.GetSystemFont().Size;
			bounds = new Rect(0.0, 0.0, width, bounds.Height + 5.0);
			block = new TextBlock(GetText(), bounds, GetFont());
			block.Layout(GetGraphics());
			if (block.GetSystemFont().Size <= previousSize)
			{
				stalls++;
				continue;
			}
			stalls = 0;
			height = bounds.Height;
		}
		return height;
	}

	public override double MeasureHeight(double value)
	{
		// This element reports no height from this measure.
		return 0.0;
	}
}
