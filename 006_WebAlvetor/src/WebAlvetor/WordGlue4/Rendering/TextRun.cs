/*
 * Holds one run of text with a fixed brush, font, letter spacing and horizontal scale, plus the
 * advance width of each character. Widths are either supplied by the caller or computed in SetText
 * from a lazily created GlyphMetrics, which GetMetrics also returns.
 */
namespace WebAlvetor.WordGlue4.Rendering
{
	using System;

	public class TextRun
	{
		private readonly Brush _brush;
		private readonly Font _font;
		private readonly double _charSpacing;
		private readonly double _charScale;

		// the lower level parts are exposed to save cpu cycles and reduce allocations
		private string _text;
		private double[] _widths;
		private FontMetrics _getFontMetrics;

		/// <summary>
		/// Public runs have no extra spacing and a scale of 1.
		/// </summary>
		public TextRun(string s, Brush brush, Font font) : this(brush, font, 0, 1)
		{
			SetText(s, null);
		}

		/// <summary>
		/// Widths stay null until SetText is called.
		/// </summary>
		internal TextRun(Brush brush, Font font, double charSpacing, double charScale)
		{
			_font = font;
			_brush = brush;
			_charSpacing = charSpacing;
			_charScale = charScale;
			_text = string.Empty;
			_widths = null;
		}

		internal TextRun(string text, double[] widths, Brush brush, Font font, double charSpacing, double charScale)
		{
			_font = font;
			_brush = brush;
			_charSpacing = charSpacing;
			_charScale = charScale;
			SetText(text, widths);
		}

		internal void SetText(string text)
		{
			SetText(text, null);
		}

		internal void SetText(string text, double[] widths)
		{
			// Null text becomes empty, which gives an empty widths array.
			_text = text != null ? text : string.Empty;
			_widths = widths;

			if (_widths == null)
			{
				_widths = new double[_text.Length];
				if (_getFontMetrics == null) _getFontMetrics = new GlyphMetrics(_font);
				for (var i = 0; i < _text.Length; i++)
				{
					// Each width is the glyph width times scale plus spacing, floored at 0, e.g.
					// width 6, scale 0.5 and spacing -4 give -1, stored as 0.
					_widths[i] = Math.Max(0, (_getFontMetrics.CharWidthWl(_text[i]) * _charScale) + _charSpacing);
				}
			}
		}

		internal FontMetrics GetMetrics()
		{
			if (_getFontMetrics == null) _getFontMetrics = new GlyphMetrics(_font);
			return _getFontMetrics;
		}

		public string Text { get { return _text; } }
		/// <summary>
		/// Returns the stored array itself, so a caller's changes are seen by the run.
		/// </summary>
		public double[] Widths { get { return _widths; } }
		public Brush Brush { get { return _brush; } }
		public Font Font { get { return _font; } }
		public double CharSpacing { get { return _charSpacing; } }
		public double CharScale { get { return _charScale; } }
	}
}
