/*
 * Small graphics helpers: clipping a rectangle to a bitmap, parsing an rgba(...) color string,
 * copying a WPF BitmapSource into a GDI+ bitmap, and finding a decoder for an image format. The
 * color parser shares a lazily built name table and lazily created character predicates held in
 * static fields.
 */
using System;
using System.Collections.Generic;

static class GraphicsUtil
{
	/// <summary>
	/// Holds lowercase KnownColor names plus "auto" mapped to Color.Empty, and is built on the
	/// first parse.
	/// </summary>
	private static Dictionary<string, System.Drawing.Color> knownColors;
	public static void ClipToImage(System.Drawing.Bitmap image, ref System.Drawing.Rectangle rect)
	{
		// Intersect shrinks rect in place; if rect lies wholly outside the image, the result is an
		// empty rectangle.
		rect.Intersect(new System.Drawing.Rectangle(0, 0, image.Width, image.Height));
	}
	/// <summary>
	/// Accepts only text whose first word is rgba, with a body that is either a color name or four
	/// integers. For "rgba(255, 0, 0, 128)" the body is "255, 0, 0, 128" and the result is
	/// FromArgb(128, 255, 0, 0). On any failure color is left as Color.Empty.
	/// </summary>
	public static bool TryParseColor(string text, out System.Drawing.Color color)
	{
		color = System.Drawing.Color.Empty;
		int pos = 0;
		TextHelpers.SkipWhitespace(text, ref pos);
		if (TextHelpers.ReadWord(text, ref pos) != "rgba")
		{
			return false;
		}
		TextHelpers.SkipWhitespace(text, ref pos);
		if (!TextHelpers.FindNextAfter(text, "(", ref pos))
		{
			return false;
		}
		// The body runs up to the closing parenthesis, or to the end of the text when there is none.
		text = TextHelpers.ReadToken(text, ref pos, PredicateCache.ClosingBracketPredicate ?? (PredicateCache.ClosingBracketPredicate = new System.Predicate<char>(PredicateCache.Instance.IsClosingBracket)));
		pos = 0;
		if (text == null)
		{
			return false;
		}
		// The table is filled in a local dictionary and published only once complete, so the field
		// never holds a partial table.
		if (knownColors == null)
		{
			Dictionary<string, System.Drawing.Color> colors = new Dictionary<string, System.Drawing.Color>();
			foreach (object value in Enum.GetValues(typeof(System.Drawing.KnownColor)))
			{
				System.Drawing.KnownColor knownColor = (System.Drawing.KnownColor)value;
				colors[value.ToString().ToLowerInvariant()] = System.Drawing.Color.FromKnownColor(knownColor);
			}
			colors["auto"] = System.Drawing.Color.Empty;
			knownColors = colors;
		}
		text = text.ToLowerInvariant().Trim();
		// A name body such as "rgba(Red)" or "rgba(auto)" succeeds here, after lowercasing and
		// trimming.
		if (knownColors.TryGetValue(text, out color))
		{
			return true;
		}
		// Leading whitespace and punctuation are skipped.
		TextHelpers.SkipWhile(text, ref pos, s => { return char.IsWhiteSpace(s) || char.IsPunctuation(s); });
		TextHelpers.SkipWhile(text, ref pos, PredicateCache.RedSeparatorPredicate ?? (PredicateCache.RedSeparatorPredicate = new System.Predicate<char>(PredicateCache.Instance.IsSeparatorBeforeRed)));
		int? red = TextHelpers.ParseInt(text, ref pos);
		if (!red.HasValue)
		{
			return false;
		}
		// Red, green and blue must each be followed by a comma; alpha needs none.
		if (!TextHelpers.FindNextAfter(text, ",", ref pos))
		{
			return false;
		}
		TextHelpers.SkipWhile(text, ref pos, PredicateCache.GreenSeparatorPredicate ?? (PredicateCache.GreenSeparatorPredicate = new System.Predicate<char>(PredicateCache.Instance.IsSeparatorBeforeGreen)));
		int? green = TextHelpers.ParseInt(text, ref pos);
		if (!green.HasValue)
		{
			return false;
		}
		if (!TextHelpers.FindNextAfter(text, ",", ref pos))
		{
			return false;
		}
		TextHelpers.SkipWhile(text, ref pos, PredicateCache.BlueSeparatorPredicate ?? (PredicateCache.BlueSeparatorPredicate = new System.Predicate<char>(PredicateCache.Instance.IsSeparatorBeforeBlue)));
		int? blue = TextHelpers.ParseInt(text, ref pos);
		if (!blue.HasValue)
		{
			return false;
		}
		if (!TextHelpers.FindNextAfter(text, ",", ref pos))
		{
			return false;
		}
		TextHelpers.SkipWhile(text, ref pos, PredicateCache.AlphaSeparatorPredicate ?? (PredicateCache.AlphaSeparatorPredicate = new System.Predicate<char>(PredicateCache.Instance.IsSeparatorBeforeAlpha)));
		int? alpha = TextHelpers.ParseInt(text, ref pos);
		if (!alpha.HasValue)
		{
			return false;
		}
		// FromArgb takes alpha first. A value outside 0 to 255 fails the parse.
		if (((alpha.Value | red.Value | green.Value | blue.Value) & ~0xFF) != 0)
		{
			// OR-ing the four values and masking off the low byte catches both 256 and any
			// negative value, since negatives have high bits set.
			return false;
		}
		color = System.Drawing.Color.FromArgb(alpha.Value, red.Value, green.Value, blue.Value);
		return true;
	}
	/// <summary>
	/// Creates a 32-bit ARGB bitmap of the source's pixel size and copies the source pixels
	/// straight into its locked buffer; Int32Rect.Empty asks for the whole source.
	/// </summary>
	public static System.Drawing.Bitmap ToBitmap(System.Windows.Media.Imaging.BitmapSource source)
	{
		System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(source.PixelWidth, source.PixelHeight, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
		System.Drawing.Rectangle bounds = new System.Drawing.Rectangle(0, 0, bitmap.Width, bitmap.Height);
		System.Drawing.Imaging.BitmapData data = bitmap.LockBits(bounds, System.Drawing.Imaging.ImageLockMode.WriteOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
		try
		{
			source.CopyPixels(System.Windows.Int32Rect.Empty, data.Scan0, data.Height * data.Stride, data.Stride);
		}
		finally
		{
			// Unlocking in finally releases the bits even when CopyPixels throws.
			bitmap.UnlockBits(data);
		}
		return bitmap;
	}
	/// <summary>
	/// Searches only the installed decoders and returns the first whose format id matches, or null.
	/// </summary>
	public static System.Drawing.Imaging.ImageCodecInfo FindCodecInfo(System.Drawing.Imaging.ImageFormat format)
	{
		foreach (System.Drawing.Imaging.ImageCodecInfo codec in System.Drawing.Imaging.ImageCodecInfo.GetImageDecoders())
		{
			if (codec.FormatID == format.Guid)
			{
				return codec;
			}
		}
		return null;
	}
	[System.Serializable]
	private sealed class PredicateCache
	{
		/// <summary>
		/// Each delegate is created on first use and stored here, so later parses reuse the same
		/// instance.
		/// </summary>
		public static Predicate<char> ClosingBracketPredicate, SeparatorPredicate, RedSeparatorPredicate, GreenSeparatorPredicate, BlueSeparatorPredicate, AlphaSeparatorPredicate;
		public static readonly PredicateCache Instance = new PredicateCache();
		internal bool IsClosingBracket(char c)
		{
			return c == ')';
		}
		internal bool IsSeparatorBeforeRed(char c)
		{
			return char.IsWhiteSpace(c) || char.IsPunctuation(c);
		}
		internal bool IsSeparatorBeforeGreen(char c)
		{
			return char.IsWhiteSpace(c) || char.IsPunctuation(c);
		}
		internal bool IsSeparatorBeforeBlue(char c)
		{
			return char.IsWhiteSpace(c) || char.IsPunctuation(c);
		}
		internal bool IsSeparatorBeforeAlpha(char c)
		{
			return char.IsWhiteSpace(c) || char.IsPunctuation(c);
		}
	}
}
