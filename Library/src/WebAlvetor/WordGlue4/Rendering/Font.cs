namespace WebAlvetor.WordGlue4.Rendering
{
    /// <summary>
    /// A font by name, size in points and style, backed by a System.Drawing font that is made on
    /// first use. A font loaded from a private font file (PrivateFontManager) carries that file's path.
    /// </summary>
    public class Font
    {
        private string name;

        private double size;

        private FontStyle style;

        private FontFamily fontFamily;

        private System.Drawing.Font drawingFont;

        private string filePath;

        private string unmodifiedName;

        public Font()
        {
        }

        public Font(string name, double size)
            : this(name, size, FontStyle.Regular)
        {
        }

        public Font(string name, double size, FontStyle style)
        {
            this.name = name;
            this.size = size;
            this.style = style;
        }

        public string Name => name;

        public double Size => size;

        public FontStyle Style => style;

        public bool Bold => (style & FontStyle.Bold) != 0;

        public bool Italic => (style & FontStyle.Italic) != 0;

        /// <summary>
        /// The family the drawing font resolved to, which differs from Name when the system
        /// substituted another font.
        /// </summary>
        public FontFamily FontFamily
        {
            get
            {
                if (fontFamily == null)
                {
                    fontFamily = new FontFamily(ToDrawingFont().FontFamily);
                }
                return fontFamily;
            }
        }

        /// <summary>
        /// The System.Drawing font in points, with the bold, italic and strikeout bits of the style.
        /// </summary>
        public System.Drawing.Font ToDrawingFont()
        {
            if (drawingFont == null)
            {
                drawingFont = new System.Drawing.Font(name, (float)size, (System.Drawing.FontStyle)((int)style & 0xF));
            }
            return drawingFont;
        }

        /// <summary>
        /// Sets the drawing font; name and size follow it.
        /// </summary>
        public void hfi(System.Drawing.Font font)
        {
            drawingFont = font;
            name = font.Name;
            size = font.Size;
        }

        public void hfj(FontStyle value)
        {
            style = value;
        }

        public void hfk(FontFamily value)
        {
            fontFamily = value;
        }

        /// <summary>
        /// The path of the private font file this font was loaded from, or null.
        /// </summary>
        public string hfn()
        {
            return filePath;
        }

        public void hfo(string path)
        {
            filePath = path;
        }

        /// <summary>
        /// Keeps the name asked for before any fallback replaced it.
        /// </summary>
        public void UnmodifiedFontName(string value)
        {
            unmodifiedName = value;
        }
    }
}
