namespace WebAlvetor.WordGlue4.Rendering
{
    /// <summary>
    /// The pixel formats a Bitmap reports; None when it holds no drawing bitmap.
    /// </summary>
    public enum PixelFormat
    {
        None,
        Format1bppIndexed,
        Format32bppArgb
    }
}
