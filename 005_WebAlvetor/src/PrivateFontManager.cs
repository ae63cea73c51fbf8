/*
 * Loads font bytes from memory streams into private font collections backed by temporary files,
 * then hands out rendering fonts built on them. RegisterFont or RegisterFontWithKey must run
 * first: each writes the bytes to a file in its own new temp folder, loads a FontFileEntry, and
 * records the entry's names and style. CreateFont later finds an entry by name and style and
 * remembers which System.Drawing font it produced, so GetFontFilePath can map that font back to
 * its file. Dispose releases every entry and deletes the temp folders.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

internal sealed class PrivateFontManager : IDisposable
{
	/// <summary>
	/// FindEntry searches in registration order and returns the first match, so a later duplicate
	/// name and style is never found.
	/// </summary>
	private List<PrivateFontManager.FontFileEntry> _entries = new List<PrivateFontManager.FontFileEntry>();

	/// <summary>
	/// Written only by CreateFont and read only by GetFontFilePath.
	/// </summary>
	private Dictionary<Font, PrivateFontManager.FontFileEntry> _entriesByFont = new Dictionary<Font, PrivateFontManager.FontFileEntry>();

	private List<string> _tempFolders = new List<string>();

	public void Dispose()
	{
		foreach (PrivateFontManager.FontFileEntry entry in _entries)
		{
			if (entry != null)
			{
				entry.Dispose();
			}
		}
		_entries.Clear();
		foreach (string tempFolderPath in _tempFolders)
		{
			FileHelper.TryDeleteDirectory(tempFolderPath, false);
		}
		_tempFolders.Clear();
		_entriesByFont.Clear();
	}

	public void RegisterFontWithKey(string fontFaceName, FontStyle fontStyle, MemoryStream fontData, string guidString)
	{
		if (string.IsNullOrEmpty(fontFaceName) || fontData == null || string.IsNullOrEmpty(guidString))
		{
			throw new Exception(StringTable.cin(301763900));
		}
		// The stream is altered in place before registration, and the key must parse as a GUID or
		// Guid.Parse throws.
		UnmaskFontData(fontData, guidString);
		RegisterFont(fontFaceName, fontStyle, fontData);
	}

	public void RegisterFont(string fontFaceName, FontStyle fontStyle, MemoryStream fontData)
	{
		TempFile tempFile = new TempFile(".temp_ttf");
		// Each font gets its own folder, named by a new GUID, under the temp file's directory, and
		// the temp file's path is redirected into it; Dispose deletes these folders.
		string folder = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(tempFile.Path()), Guid.NewGuid().ToString());
		Directory.CreateDirectory(folder);
		_tempFolders.Add(folder);
		tempFile.SetPath(System.IO.Path.Combine(folder, System.IO.Path.GetFileName(tempFile.Path())));
		StreamUtil.SaveToFile(fontData, tempFile.Path());
		PrivateFontManager.FontFileEntry entry = new PrivateFontManager.FontFileEntry(tempFile.Path());
		entry.Names.Add(fontFaceName);
		entry.Style = fontStyle;
		entry.TempFile = tempFile;
		_entries.Add(entry);
		// Size 20 only serves to read back the font and family names; adding them lets FindEntry
		// match the given face name, the font name or the family name.
		Font font = new Font(entry.GetFamily(), 20f, fontStyle);
		if (font != null)
		{
			entry.Names.Add(font.Name);
			entry.Names.Add(font.FontFamily.Name);
		}
		// Also registers the file with FontCache under the given face name, using the italic and
		// bold bits of the style.
		FontCache.GetFont(fontFaceName, fontStyle.HasFlag(FontStyle.Italic), fontStyle.HasFlag(FontStyle.Bold), entry.TempFile.Path());
	}

	public WebAlvetor.WordGlue4.Rendering.Font CreateFont(string fontFaceName, float size, WebAlvetor.WordGlue4.Rendering.FontStyle fontStyle)
	{
		// Masking with 3 keeps only the System.Drawing Bold (1) and Italic (2) bits, so a value of
		// 7 becomes Bold|Italic and entries match on those two flags alone.
		FontStyle drawingStyle = (FontStyle)((int)fontStyle & 3);
		PrivateFontManager.FontFileEntry entry = FindEntry(fontFaceName, drawingStyle);
		// Null means no font with this name and masked style was registered.
		if (entry == null)
		{
			return null;
		}
		WebAlvetor.WordGlue4.Rendering.Font font = new WebAlvetor.WordGlue4.Rendering.Font();
		font.hfj(fontStyle);
		font.hfk(new WebAlvetor.WordGlue4.Rendering.FontFamily(entry.GetFamily()));
		font.hfo(entry.TempFile.Path());
		font.hfi(new Font(entry.GetFamily(), size, drawingStyle));
		// A later font that is equal as a dictionary key replaces this mapping.
		_entriesByFont[font.ToDrawingFont()] = entry;
		return font;
	}

	private PrivateFontManager.FontFileEntry FindEntry(string fontFaceName, FontStyle fontStyle)
	{
		foreach (PrivateFontManager.FontFileEntry entry in _entries)
		{
			if (entry.Names.Contains(fontFaceName) && entry.Style == fontStyle)
			{
				return entry;
			}
		}
		return null;
	}

	public string GetFontFilePath(Font font)
	{
		PrivateFontManager.FontFileEntry entry = null;
		_entriesByFont.TryGetValue(font, out entry);
		if (entry == null)
		{
			return null;
		}
		return entry.TempFile.Path();
	}

	private static void UnmaskFontData(MemoryStream fontDataStream, string guidString)
	{
		if (fontDataStream.Length < 32L)
		{
			throw new Exception(StringTable.cin(301773558));
		}
		// ToByteArray stores the first three GUID fields little-endian; the three partial
		// reversals undo that, and then all 16 bytes are reversed.
		byte[] bytes = Guid.Parse(guidString).ToByteArray();
		Array.Reverse(bytes, 0, 4);
		Array.Reverse(bytes, 4, 2);
		Array.Reverse(bytes, 6, 2);
		Array.Reverse(bytes, 0, 16);
		byte[] array = new byte[32];
		long position = fontDataStream.Position;
		fontDataStream.Position = 0L;
		if (fontDataStream.Read(array, 0, array.Length) != array.Length)
		{
			throw new IOException(StringTable.cin(301773524));
		}
		// Only the first 32 bytes are XORed, using the 16-byte key twice; applying the same XOR
		// again would restore them.
		for (int index = 0; index < 32; index++)
		{
			array[index] ^= bytes[index % bytes.Length];
		}
		fontDataStream.Position = 0L;
		fontDataStream.Write(array, 0, array.Length);
		// Restores the caller's position so later reads carry on from where they were.
		fontDataStream.Position = position;
	}

	private sealed class FontFileEntry : IDisposable
	{
		public FontStyle Style;

		public TempFile TempFile;

		public System.Drawing.Text.PrivateFontCollection PrivateFonts = new System.Drawing.Text.PrivateFontCollection();

		public HashSet<string> Names = new HashSet<string>();

		/// <summary>
		/// Throws if the file yields no family, so GetFamily normally returns the first family.
		/// </summary>
		public FontFileEntry(string filePath)
		{
			PrivateFonts.AddFontFile(filePath);
			if (PrivateFonts.Families.Length < 1)
			{
				throw new Exception(StringTable.cin(301763948));
			}
		}

		public void Dispose()
		{
			if (PrivateFonts != null)
			{
				PrivateFonts.Dispose();
			}

			PrivateFonts = null;
			if (TempFile != null)
			{
				TempFile.Dispose();
			}

			TempFile = null;
		}

		public FontFamily GetFamily()
		{
			if (PrivateFonts.Families.Length == 0)
			{
				return null;
			}
			return PrivateFonts.Families[0];
		}
	}
}
