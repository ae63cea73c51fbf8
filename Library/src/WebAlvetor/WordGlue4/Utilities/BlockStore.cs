namespace WebAlvetor.WordGlue4.Utilities
{
    /// <summary>The block cache a DocumentContext owns.</summary>
    internal sealed class BlockStore
    {
    }
}
