using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.IO;

/// <summary>
/// Given a font definition, memoizes and generates the metrics for it - which by itself is
/// very small.
/// </summary>
internal sealed class GlyphMetrics
{
	private string fontName;
	private bool isItalic;
	private bool isBold;
	private double xHeight;
	private double underlinePosition;
	private double strikethroughPosition;
	private IDictionary<int, UInt16> characterToGlyphMap;
	private IDictionary<UInt16, double> advanceWidths;
	private Dictionary<int, double> sizeCache;
	private string filePath;

	public GlyphMetrics()
	{
	}

	// If a font is not available, Arial is next, then Verdana. If neither is available,
	// use whatever name the machine thinks should be the default font
	private static readonly string[] fallbacks = new string[]{ "Arial", "Verdana", System.Drawing.SystemFonts.DefaultFont.FontFamily.Name };
	private static GlyphTypeface TypefaceFromName(string name, bool isItalic, bool isBold)
	{
		if (name == null || fallbacks == null)
		{
			return null;
		}
		// Index -1 tries the requested name first, then each fallback in order.
		for (int at = -1; at < fallbacks.Length; at++)
		{
			Typeface typeFace = new Typeface(new FontFamily(at < 0 ? name : fallbacks[at]), isItalic ? FontStyles.Italic : FontStyles.Normal, isBold ? FontWeights.Bold : FontWeights.Normal, FontStretches.Normal);
			GlyphTypeface glyphTypeface;
			bool found = typeFace.TryGetGlyphTypeface(out glyphTypeface);
			// The check records a miss, but the loop continues to the next fallback either way.
			Assert.LogWithLocation(found, "Found typeface " + typeFace.FontFamily.ToString() + "\")", 146, "wg.c.TypefaceFromName");
			if (glyphTypeface != null)
			{
				return glyphTypeface;
			}
		}
		return null;
	}

	/// <summary>
	/// Extracts metrics from native typeface descriptions
	/// </summary>
	private static GlyphTypeface glyphTypefaceFromName (string path) {
		GlyphTypeface glyphTypeface = null;
		try {
			if (File.Exists (path)) {
				// A failed load leaves null, and Create then returns null.
				glyphTypeface = new GlyphTypeface (new Uri("file://" + path));
			}
		} catch {
			// eat any errors - path-based metrics are a bonus, but should fallback
			// gracefully
		}
		return glyphTypeface;
	}

	/// <summary>
	/// The main public constructor. Takes the name parts of a font, along with an optional
	/// path to a font that should be used regardless
	/// </summary>
	public static GlyphMetrics Create(string name, bool isItalic, bool isBold, string path)
	{
		// A readable file path overrides the name; if the file cannot be loaded there is no
		// fallback to the name.
		GlyphTypeface glyphTypeFace = File.Exists(path) ? glyphTypefaceFromName(path) : TypefaceFromName(name, isItalic, isBold);
		if (glyphTypeFace == null)
		{
			return null;
		}
		GlyphMetrics use = new GlyphMetrics ();
		// The requested name is stored even when a fallback typeface supplied the metrics.
		use.setFontName(name);
		use.setIsBold(isBold);
		use.setIsItalic(isItalic);
		use.XHeight_Set(glyphTypeFace.XHeight);
		use.UnderlinePosition_Set(glyphTypeFace.UnderlinePosition);
		use.StrikethroughPosition_Set(glyphTypeFace.StrikethroughPosition);
		use.CharacterToGlyphMap_Set(glyphTypeFace.CharacterToGlyphMap);
		use.AdvanceWidths_Set(glyphTypeFace.AdvanceWidths);
		use.SizeCache_Set(new Dictionary<int, double>());
		use.SetFilePath(path);
		return use;
	}

	public string GetFontName() {
		return fontName;
	}

	private void setFontName (string value) {
		fontName = value;
	}

	public bool GetIsItalic() {
		return isItalic;
	}

	private void setIsItalic (bool value) {
		isItalic = value;
	}

	public bool GetIsBold() {
		return isBold;
	}

	private void setIsBold (bool value) {
		isBold = value;
	}

	public double GetXHeight () {
		return xHeight;
	}

	private void XHeight_Set (double value) {
		xHeight = value;
	}

	public double GetUnderlinePosition () {
		return underlinePosition;
	}

	private void UnderlinePosition_Set (double value) {
		underlinePosition = value;
	}

	public double GetStrikethroughPosition () {
		return strikethroughPosition;
	}

	private void StrikethroughPosition_Set (double value) {
		strikethroughPosition = value;
	}

	public IDictionary<int, UInt16> GetCharToGlyphMap () {
		return characterToGlyphMap;
	}

	private void CharacterToGlyphMap_Set (IDictionary<int, UInt16> value) {
		characterToGlyphMap = value;
	}

	public IDictionary<UInt16, double> GetAdvanceWidths () {
		return advanceWidths;
	}

	private void AdvanceWidths_Set (IDictionary<UInt16, double> value) {
		advanceWidths = value;
	}

	private Dictionary<int, double> SizeCache_Get()
	{
		return sizeCache;
	}

	private void SizeCache_Set(Dictionary<int, double> value)
	{
		sizeCache = value;
	}

	public string GetFilePath() {
		return filePath;
	}

	public void SetFilePath(string value) {
		filePath = value;
	}

	/// <summary>
	/// Returns the 'em width' of a character (in this font). Because this is memoized, it
	/// is fast. When an unknown character is seen, East Asian and wide characters measure 1,
	/// anything else takes the width of glyph 0
	/// </summary>
	public double GetCharWidth(int character)
	{
		double use = 0d;
		if (SizeCache_Get().TryGetValue(character, out use))
		{
			return use;
		}

		UInt16 glyph = 0;
		// A character missing from the map, or a glyph without a width, takes the fallback width.
		if (!GetCharToGlyphMap().TryGetValue(character, out glyph) || !GetAdvanceWidths().TryGetValue(glyph, out use))
		{
			// Test for fullwidth East Asian versions
			if (CharacterClasses.GetCharClass(character) == CharacterClass.EastAsia || CharacterClasses.IsWideSymbol(character))
			{
				use = 1.0;
			}
			else
			{
				// If glyph 0 has no width either, the width is 0.
				GetAdvanceWidths().TryGetValue((UInt16)0, out use);
			}
		}
		// ... and cache so we don't do that next time.
		SizeCache_Get()[character] = use;
		return use;
	}

	/// <summary>
	/// Reads back from a binary structure
	/// </summary>
	public void Read(Stream stream)
	{
		// Disposing the reader also closes the caller's stream.
		using(BinaryReader reader=new BinaryReader (stream)) {
			int streamVersion = reader.ReadInt32 ();
			// Only version 1 is accepted; the field order must match Write exactly.
			if (streamVersion != 1) {
				throw new ArgumentException("Unknown binary version");
			}
			setFontName(reader.ReadString());
			setIsItalic(reader.ReadBoolean());
			setIsBold(reader.ReadBoolean());
			XHeight_Set(reader.ReadDouble());
			UnderlinePosition_Set(reader.ReadDouble());
			StrikethroughPosition_Set(reader.ReadDouble());
			int characterMapping = reader.ReadInt32 ();
			CharacterToGlyphMap_Set (new Dictionary<int, UInt16> (characterMapping));
			for (int loop = 0; loop < characterMapping; loop++) {
				int character = reader.ReadInt32();
				UInt16 glyph = reader.ReadUInt16();
				GetCharToGlyphMap()[character] = glyph;
			}
			int glyphMapping = reader.ReadInt32 ();
			AdvanceWidths_Set (new Dictionary<UInt16, double> (glyphMapping));
			for (int loop = 0; loop < glyphMapping; loop++) {
				UInt16 glyph = reader.ReadUInt16();
				double measurement = reader.ReadDouble();
				GetAdvanceWidths()[glyph] = measurement;
			}
			// The cache is not persisted and starts empty after reading.
			SizeCache_Set (new Dictionary<int, double> ());
		}
	}

	/// <summary>
	/// Writes itself out to a binary structure
	/// </summary>
	public void Write(Stream stream) {
		// Disposing the writer closes the caller's stream.
		using(BinaryWriter writer=new BinaryWriter (stream)) {
			int version = 1;
			writer.Write (version);
			writer.Write (GetFontName ());
			writer.Write (GetIsItalic ());
			writer.Write (GetIsBold ());
			writer.Write (GetXHeight ());
			writer.Write (GetUnderlinePosition ());
			writer.Write (GetStrikethroughPosition ());
			// Snapshot the maps or the user might change the cache size and choke Write(), which 
			// writes nothing in the case of an exception
			Dictionary<int, UInt16> map = new Dictionary<int, UInt16> (GetCharToGlyphMap ());
			List<KeyValuePair<int, UInt16>> toMap = new List<KeyValuePair<int, UInt16>>(map);
			writer.Write(map.Count);
			foreach (KeyValuePair<int, UInt16> pair in toMap)
			{
				writer.Write(pair.Key);
				writer.Write(pair.Value);
			}
			Dictionary<UInt16, double> widths = new Dictionary<UInt16, double>(GetAdvanceWidths());
			List<KeyValuePair<UInt16, double>> toWidth = new List<KeyValuePair<UInt16, double>>(widths);
			writer.Write(widths.Count);
			foreach (KeyValuePair<UInt16, double> pair in toWidth)
			{
				writer.Write(pair.Key);
				writer.Write(pair.Value);
			}
		}
	}
}
