namespace WebAlvetor.WordGlue4.Layout
{
    internal enum KeepWithNextMode
    {
        None,
        Extended
    }
}
