namespace WebAlvetor.WordGlue4.Utilities
{
    /// <summary>
    /// The one part an ExtendedPayload carries (nothing reads its members).
    /// </summary>
    internal sealed class Fragment
    {
    }
}
