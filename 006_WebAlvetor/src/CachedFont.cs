/*
 * Holds the metrics of one font face (family, style flags, x-height, underline and strikethrough
 * positions, a character-to-glyph map and per-glyph advance widths) and answers per-character
 * widths from them. Load builds an instance from a font file when the given path exists, and
 * otherwise from an installed family with fallbacks. Read and Write move the same data through a
 * versioned binary form. Widths returned by GetCharacterWidth are memoised in a per-instance cache
 * that Load and Read start empty.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows;
using System.Windows.Media;

internal sealed class CachedFont
{
	private string familyName;

	private bool isItalic;

	private bool isBold;

	private double xHeight;

	private double underlinePosition;

	private double strikethroughPosition;

	private IDictionary<int, ushort> charToGlyphMap;

	private IDictionary<ushort, double> advanceWidths;

	private Dictionary<int, double> widthCache;

	private string sourcePath;

	/// <summary>
	/// Tried in order after the requested family: two families from resource strings, then the
	/// family of the System.Drawing default font.
	/// </summary>
	private static readonly string[] fallbackFamilies = new string[3]
	{
		ResourceStrings.GetString(-1833370048),
		ResourceStrings.GetString(-1833371347),
		System.Drawing.SystemFonts.DefaultFont.FontFamily.Name
	};

	/// <summary>
	/// Tries the requested family first (i = -1), then each fallback with the same italic and bold
	/// settings, and returns the first face that yields a GlyphTypeface; each attempt's success
	/// flag goes to the logging call. Returns null for a null family or when nothing resolves.
	/// </summary>
	private static GlyphTypeface FindTypeface(string family, bool italic, bool bold)
	{
		if (family == null || fallbackFamilies == null)
		{
			return null;
		}
		for (int i = -1; i < fallbackFamilies.Length; i++)
		{
			Typeface typeface = new Typeface(new System.Windows.Media.FontFamily((i < 0) ? family : fallbackFamilies[i]), italic ? FontStyles.Italic : FontStyles.Normal, bold ? FontWeights.Bold : FontWeights.Normal, FontStretches.Normal);
			Assertions.LogFileMessage(typeface.TryGetGlyphTypeface(out var glyphTypeface), ResourceStrings.GetString(-1833371193) + typeface.FontFamily.ToString() + ResourceStrings.GetString(-1833349099), 146, ResourceStrings.GetString(-1833371164));
			if (glyphTypeface != null)
			{
				return glyphTypeface;
			}
		}
		return null;
	}

	/// <summary>
	/// Returns null when the file is missing or the GlyphTypeface cannot be built, because any
	/// exception is swallowed.
	/// </summary>
	private static GlyphTypeface LoadTypeface(string path)
	{
		GlyphTypeface result = null;
		try
		{
			if (System.IO.File.Exists(path))
			{
				result = new GlyphTypeface(new Uri(ResourceStrings.GetString(-1833356858) + path));
			}
		}
		catch
		{
		}
		return result;
	}

	/// <summary>
	/// An existing file at path takes precedence over the family lookup; if neither yields a face,
	/// no instance is created and null is returned.
	/// </summary>
	public static CachedFont Load(string family, bool italic, bool bold, string path)
	{
		GlyphTypeface glyphTypeface = (System.IO.File.Exists(path) ? LoadTypeface(path) : FindTypeface(family, italic, bold));
		if (glyphTypeface == null)
		{
			return null;
		}
		CachedFont cachedFont = new CachedFont();
		cachedFont.SetFamilyName(family);
		cachedFont.SetIsBold(bold);
		cachedFont.SetIsItalic(italic);
		cachedFont.SetXHeight(glyphTypeface.XHeight);
		cachedFont.SetUnderlinePosition(glyphTypeface.UnderlinePosition);
		cachedFont.SetStrikethroughPosition(glyphTypeface.StrikethroughPosition);
		cachedFont.SetCharToGlyphMap(glyphTypeface.CharacterToGlyphMap);
		cachedFont.SetAdvanceWidths(glyphTypeface.AdvanceWidths);
		cachedFont.SetWidthCache(new Dictionary<int, double>());
		cachedFont.SetSourcePath(path);
		return cachedFont;
	}

	public string GetFamilyName()
	{
		return familyName;
	}

	private void SetFamilyName(string value)
	{
		familyName = value;
	}

	public bool GetIsItalic()
	{
		return isItalic;
	}

	private void SetIsItalic(bool value)
	{
		isItalic = value;
	}

	public bool GetIsBold()
	{
		return isBold;
	}

	private void SetIsBold(bool value)
	{
		isBold = value;
	}

	public double GetXHeight()
	{
		return xHeight;
	}

	private void SetXHeight(double value)
	{
		xHeight = value;
	}

	public double GetUnderlinePosition()
	{
		return underlinePosition;
	}

	private void SetUnderlinePosition(double value)
	{
		underlinePosition = value;
	}

	public double GetStrikethroughPosition()
	{
		return strikethroughPosition;
	}

	private void SetStrikethroughPosition(double value)
	{
		strikethroughPosition = value;
	}

	public IDictionary<int, ushort> GetCharToGlyphMap()
	{
		return charToGlyphMap;
	}

	private void SetCharToGlyphMap(IDictionary<int, ushort> value)
	{
		charToGlyphMap = value;
	}

	public IDictionary<ushort, double> GetAdvanceWidths()
	{
		return advanceWidths;
	}

	private void SetAdvanceWidths(IDictionary<ushort, double> value)
	{
		advanceWidths = value;
	}

	private Dictionary<int, double> GetWidthCache()
	{
		return widthCache;
	}

	private void SetWidthCache(Dictionary<int, double> value)
	{
		widthCache = value;
	}

	public string GetSourcePath()
	{
		return sourcePath;
	}

	public void SetSourcePath(string value)
	{
		sourcePath = value;
	}

	/// <summary>
	/// Maps code point to glyph index to advance width, which GlyphTypeface gives in em units. If
	/// either step fails, East Asian or full-width characters get 1.0 em and all others get glyph
	/// 0's width, or 0 if glyph 0 has none. Example: a missing Latin code point with glyph 0 at 0.5
	/// yields 0.5, and that fallback is cached like any other width.
	/// </summary>
	public double GetCharacterWidth(int codePoint)
	{
		if (GetWidthCache().TryGetValue(codePoint, out var width))
		{
			return width;
		}
		ushort glyphIndex = 0;
		if (!GetCharToGlyphMap().TryGetValue(codePoint, out glyphIndex) || !GetAdvanceWidths().TryGetValue(glyphIndex, out width))
		{
			if (CharClassifier.GetScript(codePoint) == CharClass.EastAsian || CharClassifier.IsFullWidth(codePoint))
			{
				width = 1.0;
			}
			else
			{
				GetAdvanceWidths().TryGetValue(0, out width);
			}
		}
		GetWidthCache()[codePoint] = width;
		return width;
	}

	/// <summary>
	/// Expects the layout Write produces: an int32 version that must be 1, or ArgumentException is
	/// thrown; then the name, italic, bold, three metric doubles, a counted int32-to-uint16 glyph
	/// map and a counted uint16-to-double width table. The source path is not part of the format,
	/// and disposing the BinaryReader closes the stream.
	/// </summary>
	public void Read(Stream stream)
	{
		using BinaryReader binaryReader = new BinaryReader(stream);
		if (binaryReader.ReadInt32() != 1)
		{
			throw new ArgumentException(ResourceStrings.GetString(-1833372067));
		}
		SetFamilyName(binaryReader.ReadString());
		SetIsItalic(binaryReader.ReadBoolean());
		SetIsBold(binaryReader.ReadBoolean());
		SetXHeight(binaryReader.ReadDouble());
		SetUnderlinePosition(binaryReader.ReadDouble());
		SetStrikethroughPosition(binaryReader.ReadDouble());
		int glyphCount = binaryReader.ReadInt32();
		SetCharToGlyphMap(new Dictionary<int, ushort>(glyphCount));
		for (int i = 0; i < glyphCount; i++)
		{
			int key = binaryReader.ReadInt32();
			ushort value = binaryReader.ReadUInt16();
			GetCharToGlyphMap()[key] = value;
		}
		int widthCount = binaryReader.ReadInt32();
		SetAdvanceWidths(new Dictionary<ushort, double>(widthCount));
		for (int j = 0; j < widthCount; j++)
		{
			ushort key2 = binaryReader.ReadUInt16();
			double value2 = binaryReader.ReadDouble();
			GetAdvanceWidths()[key2] = value2;
		}
		SetWidthCache(new Dictionary<int, double>());
	}

	/// <summary>
	/// Writes version 1 and the fields in the order Read consumes them; disposing the BinaryWriter
	/// closes the stream.
	/// </summary>
	public void Write(Stream stream)
	{
		using BinaryWriter binaryWriter = new BinaryWriter(stream);
		int version = 1;
		binaryWriter.Write(version);
		binaryWriter.Write(GetFamilyName());
		binaryWriter.Write(GetIsItalic());
		binaryWriter.Write(GetIsBold());
		binaryWriter.Write(GetXHeight());
		binaryWriter.Write(GetUnderlinePosition());
		binaryWriter.Write(GetStrikethroughPosition());
		// Snapshots the map first so the count written matches the entries that follow.
		Dictionary<int, ushort> glyphMap = new Dictionary<int, ushort>(GetCharToGlyphMap());
		binaryWriter.Write(glyphMap.Count);
		foreach (KeyValuePair<int, ushort> item in glyphMap)
		{
			binaryWriter.Write(item.Key);
			binaryWriter.Write(item.Value);
		}
		Dictionary<ushort, double> widths = new Dictionary<ushort, double>(GetAdvanceWidths());
		binaryWriter.Write(widths.Count);
		foreach (KeyValuePair<ushort, double> item2 in widths)
		{
			binaryWriter.Write(item2.Key);
			binaryWriter.Write(item2.Value);
		}
	}
}
