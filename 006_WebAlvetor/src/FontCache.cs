/*
 * Keeps GlyphMetrics in one static dictionary that every caller shares, guarded by locking that
 * dictionary. GetFont looks up by font key when one is given and by styled name otherwise, creates
 * the metrics on a miss, then stores them under each of their names. Each lookup first runs
 * PurgeExpired.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.WordGlue4.Rendering;
internal sealed class FontCache {
public FontCache() {}
private static Dictionary<string,GlyphMetrics> fonts=new Dictionary<string,GlyphMetrics>();
private static DateTime nextPurge=DateTime.Now;
public static GlyphMetrics GetFont(Font font) {
    var drawingFont=font.ToDrawingFont();
    return FontCache.GetFont(drawingFont.Name,drawingFont.Italic,drawingFont.Bold,font.hfn());
}
/// <summary>
/// The actual name adds the same suffixes to the name the metrics report, so a substituted font can
/// also be found under its real name.
/// </summary>
public static GlyphMetrics GetFont(string name,bool italic,bool bold,string fontKey) {
    FontCache.PurgeExpired();
    var styledName=name+(bold?ResourceStrings.GetString(-1833372061):string.Empty)+(italic?ResourceStrings.GetString(-1833372050):string.Empty);
    var actualName=string.Empty;
    var font=default(GlyphMetrics);
    lock (fonts) {
        if (fontKey!=null) {
            fonts.TryGetValue(fontKey,out font);
        } else {
            fonts.TryGetValue(styledName,out font);
        }
    }
    if (font==null) {
        font=GlyphMetrics.Create(name,italic,bold,fontKey);
    }
    if (font!=null) {
        lock (fonts) {
            fonts[styledName]=font;
            actualName=font.GetFontName()+(bold?ResourceStrings.GetString(-1833372061):string.Empty)+(italic?ResourceStrings.GetString(-1833372050):string.Empty);
            if (styledName!=actualName) {fonts[actualName]=font;}
            if (fontKey!=null) {fonts[fontKey]=font;}
        }
    }
    return font;
}
public static void PurgeExpired() {
    lock (fonts) {
        if (System.DateTime.Now>nextPurge) { //every 20 seconds also check for fonts that don't exist any more
            // Keys are copied first because removing entries while enumerating a Dictionary
            // throws. Null entries and entries whose file is gone are dropped.
            var keys=new List<string>(fonts.Keys);
            foreach (var key in keys) {
                var cached=fonts[key];
                if (cached==null || (cached.GetFilePath()!=null && !System.IO.File.Exists(cached.GetFilePath()))) {
                    fonts.Remove(key);
                }
            }
        }
        nextPurge=System.DateTime.Now+System.TimeSpan.FromSeconds(20);
    }
}
}
