/*
 * Measures characters for one text run by choosing, per character, the cached font for its script
 * class and scaling that font's em-relative width by the font size. The single-font constructor
 * shares one CachedFont across all four classes, while the four-font constructor takes its scale
 * from the ASCII font's size.
 */
using System.Drawing;

internal sealed class GlyphMetrics : FontMetrics
{
	private CachedFont asciiFont;

	private CachedFont highAnsiFont;

	private CachedFont complexScriptFont;

	private CachedFont eastAsianFont;

	private double scale;

	public GlyphMetrics(WebAlvetor.WordGlue4.Rendering.Font font)
	{
		SetScale(font.Size);
		asciiFont = highAnsiFont = complexScriptFont = eastAsianFont = FontCache.GetFont(font);
	}

	public GlyphMetrics(WebAlvetor.WordGlue4.Rendering.Font ascii, WebAlvetor.WordGlue4.Rendering.Font highAnsi, WebAlvetor.WordGlue4.Rendering.Font complexScript, WebAlvetor.WordGlue4.Rendering.Font eastAsian)
	{
		SetScale(ascii.Size);
		asciiFont = FontCache.GetFont(ascii);
		highAnsiFont = FontCache.GetFont(highAnsi);
		complexScriptFont = FontCache.GetFont(complexScript);
		eastAsianFont = FontCache.GetFont(eastAsian);
	}

	private CachedFont SelectFont(char c)
	{
		switch (CharClassifier.GetScript(c))
		{
		case CharClass.Ascii:
			if (asciiFont != null)
			{
				return asciiFont;
			}
			break;
		case CharClass.HighAnsi:
			if (highAnsiFont != null)
			{
				return highAnsiFont;
			}
			break;
		case CharClass.ComplexScript:
			if (complexScriptFont != null)
			{
				return complexScriptFont;
			}
			break;
		case CharClass.EastAsian:
			if (eastAsianFont != null)
			{
				return eastAsianFont;
			}
			break;
		}
		// A class with no font of its own falls back to the first available of ASCII, high-ANSI,
		// complex-script and East Asian.
		return asciiFont ?? highAnsiFont ?? complexScriptFont ?? eastAsianFont;
	}

	public double GetCharWidth(char c)
	{
		// Example: a width of 0.5 em at size 12 gives 6.0.
		return SelectFont(c).GetCharacterWidth(c) * Scale();
	}

	public double Scale()
	{
		return scale;
	}

	public void SetScale(double value)
	{
		scale = value;
	}

	/// <summary>
	/// Vertical metrics always come from the ASCII font.
	/// </summary>
	public double ScaledXHeight()
	{
		return asciiFont.GetXHeight() * Scale();
	}

	public double ScaledUnderlinePosition()
	{
		return asciiFont.GetUnderlinePosition() * Scale();
	}

	public double ScaledStrikethroughPosition()
	{
		return asciiFont.GetStrikethroughPosition() * Scale();
	}
}
