namespace WebAlvetor.WordGlue4.Rendering
{
    /// <summary>
    /// How a pen joins the segments of a path.
    /// </summary>
    public enum LineJoin
    {
        Miter
    }
}
