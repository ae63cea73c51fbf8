namespace WebAlvetor.WordGlue4.Rendering
{
    /// <summary>
    /// The kind of fill a shape is painted with, as CssValueParser.ParseBorderStyle reads it;
    /// ShapeConverter.DrawShape hands it on to BorderRendering.DrawImage.
    /// </summary>
    internal enum FillSettings
    {
        Solid,
        Pattern,
        Gradient,
        GradientRadial,
        GradientHorizontal,
        GradientVertical
    }
}
