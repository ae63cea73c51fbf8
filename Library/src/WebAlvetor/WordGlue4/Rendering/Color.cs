namespace WebAlvetor.WordGlue4.Rendering
{
    /// <summary>
    /// An ARGB colour with 8 bits per channel. The default value is transparent black.
    /// </summary>
    public struct Color
    {
        private byte a;

        private byte r;

        private byte g;

        private byte b;

        public byte A => a;

        public byte R => r;

        public byte G => g;

        public byte B => b;

        public static Color FromArgb(byte a, byte r, byte g, byte b)
        {
            Color c = new Color();
            c.a = a;
            c.r = r;
            c.g = g;
            c.b = b;
            return c;
        }

        /// <summary>
        /// An opaque colour.
        /// </summary>
        public static Color FromArgb(byte r, byte g, byte b)
        {
            return FromArgb(255, r, g, b);
        }

        public static Color Black => FromArgb(0, 0, 0);

        public static Color White => FromArgb(255, 255, 255);

        public static Color Red => FromArgb(255, 0, 0);

        public static Color Green => FromArgb(0, 128, 0);

        public static Color Blue => FromArgb(0, 0, 255);

        public static Color Cyan => FromArgb(0, 255, 255);

        public static Color Magenta => FromArgb(255, 0, 255);

        public static Color Gray => FromArgb(128, 128, 128);

        public static Color Brown => FromArgb(165, 42, 42);

        public static Color Chocolate => FromArgb(210, 105, 30);
    }
}
