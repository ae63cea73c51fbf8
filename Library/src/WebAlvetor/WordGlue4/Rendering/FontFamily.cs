namespace WebAlvetor.WordGlue4.Rendering
{
    /// <summary>
    /// The family a font resolved to.
    /// </summary>
    public class FontFamily
    {
        private readonly string name;

        public FontFamily(System.Drawing.FontFamily family)
        {
            name = family.Name;
        }

        public string Name => name;
    }
}
