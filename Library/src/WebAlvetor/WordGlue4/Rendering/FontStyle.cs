using System;

namespace WebAlvetor.WordGlue4.Rendering
{
    /// <summary>
    /// The low four bits are those of System.Drawing.FontStyle (bold 1, italic 2, strikeout 8), so
    /// masking with 0xF gives the drawing style; the higher bits are the renderer's own.
    /// </summary>
    [Flags]
    public enum FontStyle
    {
        Regular = 0,
        Bold = 1,
        Italic = 2,
        Strikeout = 8,
        Caps = 16,
        SmallCaps = 32,
        Hidden = 64
    }
}
