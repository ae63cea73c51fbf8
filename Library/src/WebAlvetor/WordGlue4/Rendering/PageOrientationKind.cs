namespace WebAlvetor.WordGlue4.Rendering
{
    internal enum PageOrientationKind
    {
        Auto,
        Portrait,
        Landscape
    }
}
