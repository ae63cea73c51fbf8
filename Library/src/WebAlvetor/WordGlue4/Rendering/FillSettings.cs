namespace WebAlvetor.WordGlue4.Rendering
{
    /// <summary>
    /// The fill a shape's image is drawn with (ShapeConverter.DrawShape hands it to
    /// BorderRendering.DrawImage).
    /// </summary>
    internal sealed class FillSettings
    {
    }
}
