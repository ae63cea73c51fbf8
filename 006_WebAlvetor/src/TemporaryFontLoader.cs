/*
 * Loads font files from memory streams for the life of one loader. Each font is written into its
 * own temporary directory, added to a private font collection and registered with FontCache.
 * CreateFont then finds fonts by family name and bold or italic style, and records each native
 * font it makes so that GetFontFilePath can return the backing file. Dispose releases the
 * collections and temporary files, then tries to delete the directories.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using WebAlvetor.WordGlue4.Rendering;

internal sealed class TemporaryFontLoader : IDisposable
{
    private List<LoadedFont> loadedFonts = new List<LoadedFont>();

    /// <summary>
    /// Filled only by CreateFont, so GetFontFilePath finds only native fonts made by this loader.
    /// </summary>
    private Dictionary<global::System.Drawing.Font, LoadedFont> fontsByNative = new Dictionary<global::System.Drawing.Font, LoadedFont>();

    private List<string> tempDirectories = new List<string>();

    public TemporaryFontLoader()
    {
    }

    public void Dispose()
    {
        foreach (LoadedFont item in loadedFonts)
        {
            if (item != null)
            {
                item.Dispose();
            }
        }
        loadedFonts.Clear();
        foreach (string item2 in tempDirectories)
        {
            FileHelper.TryDeleteDirectory(item2, false);
        }
        tempDirectories.Clear();
        fontsByNative.Clear();
    }

    public void InstallEncryptedFont(string fontFamilyName, global::System.Drawing.FontStyle fontStyle, MemoryStream fontData, string guid)
    {
        if (string.IsNullOrEmpty(fontFamilyName) || fontData == null || string.IsNullOrEmpty(guid))
        {
            throw new Exception(ResourceStrings.GetString(-1833385512));
        }
        // Rewrites the first 32 bytes of the caller's stream in place before installing, so the
        // caller's data is changed afterwards.
        DeobfuscateFont(fontData, guid);
        InstallFont(fontFamilyName, fontStyle, fontData);
    }

    public void InstallFont(string fontFamilyName, global::System.Drawing.FontStyle fontStyle, MemoryStream fontData)
    {
        TempFile tempFile = new TempFile(ResourceStrings.GetString(-1833385575));
        // A new GUID-named subfolder beside the temp file's location keeps files with the same
        // name from different installs apart.
        string directory = Path.Combine(Path.GetDirectoryName(tempFile.GetPath()), Guid.NewGuid().ToString());
        Directory.CreateDirectory(directory);
        // Recorded before any later step can fail, so Dispose removes the folder even if loading
        // the font throws.
        tempDirectories.Add(directory);
        tempFile.SetPath(Path.Combine(directory, Path.GetFileName(tempFile.GetPath())));
        StreamHelper.SaveToFile(fontData, tempFile.GetPath());
        LoadedFont item = new LoadedFont(tempFile.GetPath());
        item.familyNames.Add(fontFamilyName);
        item.fontStyle = fontStyle;
        item.tempFile = tempFile;
        loadedFonts.Add(item);
        global::System.Drawing.Font font = new global::System.Drawing.Font(item.GetFontFamily(), 20f, fontStyle);
        if (font != null)
        {
            // Adds the names that System.Drawing reports next to the requested one, so CreateFont
            // also finds the font by those names; the set drops duplicates.
            item.familyNames.Add(font.Name);
            item.familyNames.Add(font.FontFamily.Name);
        }
        FontCache.GetFont(fontFamilyName, (fontStyle & global::System.Drawing.FontStyle.Italic) != 0, (fontStyle & global::System.Drawing.FontStyle.Bold) != 0, item.tempFile.GetPath());
    }

    public Font CreateFont(string fontFamilyName, float size, FontStyle fontStyle)
    {
        // Only the bold and italic bits take part in matching, and the cast reuses the numeric
        // value of the local FontStyle. For example, Bold|Underline is looked up as Bold, while
        // the wrapper still receives the full style.
        global::System.Drawing.FontStyle fs = (global::System.Drawing.FontStyle)fontStyle & (global::System.Drawing.FontStyle.Bold | global::System.Drawing.FontStyle.Italic);
        LoadedFont loadedFont = FindFont(fontFamilyName, fs);
        if (loadedFont == null)
        {
            return null;
        }
        Font font = new Font();
        font.SetStyle(fontStyle);
        font.SetFamily(new FontFamily(loadedFont.GetFontFamily()));
        font.SetFilePath(loadedFont.tempFile.GetPath());
        font.SetNativeFont(new global::System.Drawing.Font(loadedFont.GetFontFamily(), size, fs));
        fontsByNative[font.GetNativeFont()] = loadedFont;
        return font;
    }

    private LoadedFont FindFont(string fontFamilyName, global::System.Drawing.FontStyle fs)
    {
        foreach (LoadedFont item in loadedFonts)
        {
            // The first match in install order wins. Family names compare case-sensitively, and
            // the stored style must equal the masked style exactly, so a font installed with
            // Underline set is never found.
            if (item.familyNames.Contains(fontFamilyName) && item.fontStyle == fs)
            {
                return item;
            }
        }
        return null;
    }

    public string GetFontFilePath(global::System.Drawing.Font font)
    {
        // A null font makes TryGetValue throw ArgumentNullException. Unknown fonts, and any font
        // after Dispose clears the map, give null.
        fontsByNative.TryGetValue(font, out LoadedFont value);
        if (value == null)
        {
            return null;
        }
        return value.tempFile.GetPath();
    }

    private static void DeobfuscateFont(MemoryStream src, string guidStr)
    {
        if (src.Length < 32)
        {
            throw new Exception(ResourceStrings.GetString(-1833385598));
        }
        // Guid.Parse throws FormatException for malformed text. The reversals turn ToByteArray's
        // mixed-endian layout into written order and then reverse all 16 bytes: for
        // 00112233-4455-6677-8899-AABBCCDDEEFF the key becomes FF EE DD … 11 00.
        Guid guid = Guid.Parse(guidStr);
        byte[] array = guid.ToByteArray();
        Array.Reverse(array, 0, 4);
        Array.Reverse(array, 4, 2);
        Array.Reverse(array, 6, 2);
        Array.Reverse(array, 0, 16);
        byte[] array2 = new byte[32];
        long position = src.Position;
        src.Position = 0L;
        if (src.Read(array2, 0, array2.Length) != array2.Length)
        {
            throw new IOException(ResourceStrings.GetString(-1833385568));
        }
        // XORs 32 bytes with the 16-byte key, so each key byte is used twice; for example, byte 0
        // and byte 16 both use key[0].
        for (int i = 0; i < 32; i++)
        {
            array2[i] ^= array[i % array.Length];
        }
        src.Position = 0L;
        src.Write(array2, 0, array2.Length);
        src.Position = position;
    }

    private sealed class LoadedFont : IDisposable
    {
        public global::System.Drawing.FontStyle fontStyle;

        public TempFile tempFile;

        public global::System.Drawing.Text.PrivateFontCollection fontCollection = new global::System.Drawing.Text.PrivateFontCollection();

        public HashSet<string> familyNames = new HashSet<string>();

        private LoadedFont()
        {
        }

        public LoadedFont(string path)
        {
            fontCollection.AddFontFile(path);
            // A file that yields no font family is rejected here, so a constructed instance always
            // has at least one family for GetFontFamily to return.
            if (fontCollection.Families.Length < 1)
            {
                throw new Exception(ResourceStrings.GetString(-1833385720));
            }
        }

        /// <summary>
        /// A second call does nothing further because the fields are nulled, but GetFontFamily
        /// throws NullReferenceException after disposal.
        /// </summary>
        public void Dispose()
        {
            if (fontCollection != null)
            {
                fontCollection.Dispose();
            }
            fontCollection = null;
            if (tempFile != null)
            {
                tempFile.Dispose();
            }
            tempFile = null;
        }

        public global::System.Drawing.FontFamily GetFontFamily()
        {
            if (fontCollection.Families.Length == 0)
            {
                return null;
            }
            return fontCollection.Families[0];
        }
    }
}
